/*
 * Resolves the player touching an axe pirate. With head-ram on, it sends PantsDown to the
 * PirateAxe child. Otherwise, unless the animator's loose flag is already set, it starts the
 * attack and marks the swipe script as collided, so a later ram scores nothing. It then sends
 * TakeDamage half a second later.
 */
using System;
[System.Serializable]
public class PirateAxeCollideCtrl : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ptText;

	public UnityEngine.AudioClip atkSFX;

	private UnityEngine.Animator anim;

	private UnityEngine.GameObject GameCtrller;

	private GameCtrl GameCtrl;

	public virtual void Start()
	{
		anim = ((UnityEngine.Animator)transform.root.GetComponentInChildren(typeof(UnityEngine.Animator)));
		GameCtrller = UnityEngine.GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = ((GameCtrl)GameCtrller.GetComponent("GameCtrl"));
	}

	public virtual void Update()
	{
	}

	public virtual System.Collections.IEnumerator OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			bool headRamOn = ((BartyPowerUpCtrl)other.gameObject.GetComponent(typeof(BartyPowerUpCtrl))).isHeadRamOn;
			if (headRamOn)
			{
				transform.root.FindChild("PirateAxe").gameObject.SendMessage("PantsDown");
			}
			else
			{
				// The loose flag is set by PirateAxeSwipeCtrl.PantsDown, so a beaten pirate no
				// longer attacks.
				if (!anim.GetBool("loose"))
				{
					anim.SetBool("attack", true);
					UnityEngine.AudioSource.PlayClipAtPoint(atkSFX, transform.position);
					((PirateAxeSwipeCtrl)transform.root.GetComponentInChildren(typeof(PirateAxeSwipeCtrl))).hasCollided = true;
					yield return new UnityEngine.WaitForSeconds(0.5f);
					other.SendMessage("TakeDamage", "PirateAxe");
				}
			}
		}
	}
}
