/*
 * Knocks off a native's shield when the collide script sends ShieldsOff. It plays the shieldsOff
 * animation, disables the collide script's attack, and turns the hidden kinematic shield into a
 * visible physics body flung by forces. It also spawns a +60 popup and adds 60 points through
 * GameCtrl. Awake caches the shield's local position and rotation so OnSpawned can put the shield
 * back hidden and kinematic.
 */
using System;
[System.Serializable]
public class NativeSwipeCtrl : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ptText;

	public UnityEngine.AudioClip flySFX;

	private UnityEngine.Animator anim;

	private NativeCollideCtrl collideDetect;

	private bool hasCollided;

	private UnityEngine.GameObject GameCtrller;

	private GameCtrl GameCtrl;

	private UnityEngine.Transform shield;

	private UnityEngine.Vector3 shieldInitPos;

	private UnityEngine.Quaternion shieldInitRot;

	public virtual void Awake()
	{
		anim = ((UnityEngine.Animator)transform.root.GetComponentInChildren(typeof(UnityEngine.Animator)));
		collideDetect = ((NativeCollideCtrl)transform.root.GetComponentInChildren(typeof(NativeCollideCtrl)));
		GameCtrller = UnityEngine.GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = ((GameCtrl)GameCtrller.GetComponent("GameCtrl"));
		shield = transform.root.FindChild("Native_Shield");
		shieldInitPos = shield.localPosition;
		shieldInitRot = shield.localRotation;
	}

	public virtual void OnSpawned()
	{
		hasCollided = false;
		shield.renderer.enabled = false;
		shield.rigidbody.useGravity = false;
		shield.rigidbody.isKinematic = true;
		shield.localPosition = shieldInitPos;
		shield.localRotation = shieldInitRot;
	}

	public virtual System.Collections.IEnumerator ShieldsOff()
	{
		// hasCollided makes repeated rams within one spawn award the points only once.
		if (!hasCollided)
		{
			hasCollided = true;
			anim.SetBool("shieldsOff", true);
			collideDetect.isDisabled = true;
			shield.renderer.enabled = true;
			shield.rigidbody.useGravity = true;
			shield.rigidbody.isKinematic = false;
			// The explosion centre sits 1.5 units along -x from the shield, so the push goes
			// toward +x, with radius 5 and upward lift 3. The extra z force then sends the shield
			// along +z.
			shield.rigidbody.AddExplosionForce(1500, shield.transform.position - new UnityEngine.Vector3(1.5f, 0, 0), 5, 3);
			shield.rigidbody.AddForce(0, 0, 1000);
			UnityEngine.GameObject ppText = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(ptText, transform.position + new UnityEngine.Vector3(0, 2, 0), UnityEngine.Quaternion.identity));
			((UnityEngine.TextMesh)ppText.GetComponent(typeof(UnityEngine.TextMesh))).text = "+60";
			GameCtrl.ptJump(60);
			// Pauses the coroutine for a frame, so the fly sound plays one frame after the score
			// is added.
			yield return typeof(UnityEngine.WaitForEndOfFrame);
			UnityEngine.AudioSource.PlayClipAtPoint(flySFX, transform.position);
		}
	}
}
