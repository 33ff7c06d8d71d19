/*
 * Breaks a stone step once per spawn, from a Disappear call or when a "Player"-tagged collider
 * whose BartyPowerUpCtrl has isHeadRamOn enters the trigger: sets the Animator's "break" flag,
 * shows "+50" and a pooled effect above the StoneSteps01 child, adds 50 through the
 * GameController's GameCtrl, and plays the break sound a frame later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class SpikeCtrl : MonoBehaviour {
	
	private Animator anim;
	private GameObject GameCtrller;
	private GameCtrl GameCtrl;
	private bool hasDisappeared;
	
	public 	GameObject ptText;	
	public	GameObject effects;
	
	public	AudioClip breakSFX;
	
	public void  OnSpawned (){
		// Clearing the flag lets a reused pooled spike break again.
		hasDisappeared = false;		
	}
	public void  Start (){
		GameCtrller = GameObject.FindGameObjectWithTag ("GameController");
		this.GameCtrl = (GameCtrl)GameCtrller.GetComponent("GameCtrl");
		anim = (Animator)GetComponent(typeof(Animator));
	}	
	public  IEnumerator  Disappear (){
		if (!hasDisappeared){
			anim.SetBool("break",true);
			
			var ppText = (GameObject)Instantiate(ptText, transform.FindChild("StoneSteps01").position + new Vector3(0,1,0), Quaternion.identity);
			
			((TextMesh)ppText.GetComponent(typeof(TextMesh))).text = "+50";
			
			var spawnedFX = CFX_SpawnSystem.GetNextObject(effects, true);
			spawnedFX.transform.position = transform.FindChild("StoneSteps01").position + new Vector3(-.5f,1,0);
			
			this.GameCtrl.ptJump(50);
			
			// Set before the yield, so a second call in the same frame already finds it and does
			// nothing.
			hasDisappeared = true;
			
			yield return null;
			AudioSource.PlayClipAtPoint(breakSFX, transform.position);
		}
	}
	//rushing into the stone. (bluld) also should work only for rushing.
	public void  OnTriggerEnter ( Collider other ){
		if (other.gameObject.tag == "Player"){
			if(((BartyPowerUpCtrl)other.gameObject.GetComponent(typeof(BartyPowerUpCtrl))).isHeadRamOn == true){
				StartCoroutine(Disappear());
			}
		}
	}
}
