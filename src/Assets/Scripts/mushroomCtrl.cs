/*
 * Bounces anything tagged Player upward after zeroing its velocity, using dblForce once StretchNow
 * has charged the mushroom and force otherwise; Pirate-tagged objects get force. StretchNow acts
 * once per spawn: it shows a "+50" text, adds 50 through GameCtrl.ptJump, places an effect and
 * plays the load sound a frame later. OnSpawned clears canStretch again, and Start must run first
 * because it sets anim and GameCtrl.
 */
using UnityEngine;
using System.Collections;

public class mushroomCtrl : MonoBehaviour {

	public GameObject ptText;
	public Vector3 offset;
	
	GameObject GameCtrller;
	GameCtrl GameCtrl;

	public GameObject leavesParticle;
	
	public AudioClip loadSFX;
	public AudioClip releaseSFX;
	
	public GameObject effects;
	
	Animator anim;
	
	public int force = 500;
	public int dblForce = 1200;
	
	bool canStretch;
	
	void OnSpawned(){
		canStretch = false;
	}
	
	void Start(){
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = GameCtrller.GetComponent("GameCtrl") as GameCtrl;
		anim = transform.GetComponentInChildren(typeof(Animator)) as Animator;
	}
	
	public IEnumerator StretchNow(){
		// A second call does nothing until OnSpawned clears canStretch.
		if (!canStretch){
			canStretch = true;
			anim.SetBool("squash", true);
			GameObject ppText = (GameObject)Instantiate(ptText, transform.position + offset, Quaternion.identity);
			(ppText.GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + 50;
			GameCtrl.ptJump(50);
			
			GameObject spawnedFX;
			if (this.gameObject.tag == "BigMushroom"){
				spawnedFX = CFX_SpawnSystem.GetNextObject(effects, true);
				// A BigMushroom places its effect 3.5 units right of and 1 unit below itself.
				spawnedFX.transform.position = transform.position + new Vector3(3.5f, -1, 0);
				// The load sound plays one frame after the effect is placed.
				yield return null;
				AudioSource.PlayClipAtPoint(loadSFX, transform.position);
			}
			else {
				spawnedFX = CFX_SpawnSystem.GetNextObject(effects, true);
				spawnedFX.transform.position = transform.position + new Vector3(-0.1f, 0, 0);
				yield return null;
				AudioSource.PlayClipAtPoint(loadSFX, transform.position);
			}
		}
		
	}
	
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Player") {
			// The force goes to the parent's rigidbody, so the trigger must hit a child collider
			// of the player body.
			Rigidbody playerRBody = other.transform.parent.rigidbody;
			if (canStretch){
				// Zeroing the velocity first keeps the bounce height independent of the fall
				// speed.
				playerRBody .velocity = Vector3.zero;
				playerRBody .AddForce(0,dblForce,0);
				anim.SetBool("stretch", true);
				AudioSource.PlayClipAtPoint(releaseSFX, transform.position);
			}
			else{
				playerRBody .velocity = Vector3.zero;
				playerRBody .AddForce(0,force,0);
				anim.SetBool("squash", true);
				anim.SetBool("stretch", true);
				AudioSource.PlayClipAtPoint(releaseSFX, transform.position);
			}
		}
		else if (other.gameObject.tag == "Pirate") {
			other.transform.rigidbody.AddForce(0,force,0);
		}
	}
}
