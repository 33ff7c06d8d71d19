/*
 * Scores the axe pirate's defeat. PantsDown, sent by the collide script on a head-ram hit, sets
 * the loose animator flag, spawns a +40 popup, adds 40 points and plays a sound one frame later.
 * hasCollided is public so an attack can also block scoring, and OnSpawned clears it.
 */
using System;
[System.Serializable]
public class PirateAxeSwipeCtrl : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ptText;

	public UnityEngine.AudioClip pantsSFX;

	private UnityEngine.GameObject GameCtrller;

	private GameCtrl GameCtrl;

	private UnityEngine.Animator anim;

	public bool hasCollided;

	public virtual void Start()
	{
		anim = ((UnityEngine.Animator)GetComponent(typeof(UnityEngine.Animator)));
		GameCtrller = UnityEngine.GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = ((GameCtrl)GameCtrller.GetComponent("GameCtrl"));
	}

	public virtual void OnSpawned()
	{
		hasCollided = false;
	}

	public virtual System.Collections.IEnumerator PantsDown()
	{
		if (!hasCollided)
		{
			hasCollided = true;
			anim.SetBool("loose", true);
			UnityEngine.GameObject ppText = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(ptText, transform.position + new UnityEngine.Vector3(0, 1, 0), UnityEngine.Quaternion.identity));
			((UnityEngine.TextMesh)ppText.GetComponent(typeof(UnityEngine.TextMesh))).text = "+40";
			GameCtrl.ptJump(40);
			yield return typeof(UnityEngine.WaitForEndOfFrame);
			UnityEngine.AudioSource.PlayClipAtPoint(pantsSFX, transform.position);
		}
	}

	/// <summary>
	/// Clears the attack flag that PirateAxeCollideCtrl sets on this animator.
	/// </summary>
	public virtual void StopAttack()
	{
		anim.SetBool("attack", false);
	}
}
