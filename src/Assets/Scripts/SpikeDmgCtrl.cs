/*
 * Damages a "Player"-tagged collider entering the trigger by sending TakeDamage with "Spike",
 * unless the first Animator found under the root has "break" set, then plays the damage sound a
 * frame later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class SpikeDmgCtrl : MonoBehaviour {
	
	public 	GameObject ptText;	
	
	public	AudioClip dmgSFX;
	private GameObject GameCtrller;
	private GameCtrl GameCtrl;
	private Animator anim;
	
	
	public void  Start (){
		GameCtrller = GameObject.FindGameObjectWithTag ("GameController");
		this.GameCtrl = (GameCtrl)GameCtrller.GetComponent("GameCtrl");
		anim = (Animator)transform.root.GetComponentInChildren(typeof(Animator));
	}
	public  IEnumerator  OnTriggerEnter ( Collider other ){
		if (other.gameObject.tag == "Player" && !anim.GetBool("break")){
			other.gameObject.SendMessage("TakeDamage","Spike");
			yield return null;
			AudioSource.PlayClipAtPoint(dmgSFX, transform.position);
		}
	}
}
