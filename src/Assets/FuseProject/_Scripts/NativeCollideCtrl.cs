/*
 * Handles the player touching a native enemy. If the player's head-ram power is on, it sends
 * ShieldsOff to the NativeSwipeDetect child. Otherwise an active native attacks once and damages
 * the player after 0.2 seconds, while a disabled native only plays its hit reaction. OnSpawned
 * clears both flags so a respawned native can attack again.
 */
using System;
[System.Serializable]
public class NativeCollideCtrl : UnityEngine.MonoBehaviour
{
	public bool isDisabled;

	public UnityEngine.GameObject ptText;

	public UnityEngine.AudioClip bashSFX;

	private UnityEngine.Animator anim;

	private UnityEngine.GameObject GameCtrller;

	private GameCtrl GameCtrl;

	private bool hasAttacked;

	public virtual void OnSpawned()
	{
		hasAttacked = false;
		isDisabled = false;
	}

	public virtual void Start()
	{
		anim = ((UnityEngine.Animator)GetComponent(typeof(UnityEngine.Animator)));
		GameCtrller = UnityEngine.GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = ((GameCtrl)GameCtrller.GetComponent("GameCtrl"));
	}

	public virtual System.Collections.IEnumerator OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			bool headRamOn = ((BartyPowerUpCtrl)other.gameObject.GetComponent(typeof(BartyPowerUpCtrl))).isHeadRamOn;
			if (headRamOn)
			{
				transform.root.FindChild("NativeSwipeDetect").gameObject.SendMessage("ShieldsOff");
			}
			else
			{
				// hasAttacked allows one attack per spawn. isDisabled is set by
				// NativeSwipeCtrl.ShieldsOff once the shield is knocked off.
				if (!isDisabled && !hasAttacked)
				{
					hasAttacked = true;
					anim.SetBool("attack", true);
					UnityEngine.AudioSource.PlayClipAtPoint(bashSFX, transform.position);
					// The attack flag is cleared before damage is sent, so damage lands 0.2 s
					// after the attack animation starts.
					yield return new UnityEngine.WaitForSeconds(0.2f);
					anim.SetBool("attack", false);
					other.gameObject.SendMessage("TakeDamage", "Native");
				}
				else if (isDisabled)
				{
					anim.SetBool("getHit", true);
					UnityEngine.AudioSource.PlayClipAtPoint(bashSFX, transform.position);
				}
			}
		}
	}
}
