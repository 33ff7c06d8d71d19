/*
 * Drives a crocodile hazard whose sibling StoneStep collider holds its state: enabled means
 * asleep, with Z text repeating over it, and disabled means awake, with an exclamation mark. A
 * player entering the trigger while it sleeps scores 50 points. While it is awake, the player is
 * splashed, damaged and bounced upward. SpawnExclaim wakes the croc, and SpawnZzz counts taps on
 * the awake croc and puts it back to sleep. OnSpawned and OnDespawned reset the state and clear
 * the spawned text.
 */
using PathologicalGames;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class CrocTriggerCtrl : MonoBehaviour
{
    public GameObject ptText;
    public GameObject zText;
    public GameObject exclaim;
    public GameObject splash;
    public Vector3 offset;
    public int tapCount;
    public AudioClip awakenSFX;
    public AudioClip eatSFX;
    public AudioClip bashSFX;
    private Animator anim;
    private bool hasCollided;
    private GameObject GameCtrller;
    private GameCtrl GameCtrl;
    private GameObject spawnedText;
    private Collider stopStepCollider;
    public virtual void  Awake (){
		anim = (Animator) transform.parent.GetComponent(typeof(Animator));
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = (GameCtrl) GameCtrller.GetComponent("GameCtrl");
		
		stopStepCollider = transform.parent.FindChild("StoneStep").collider;
	}
    public virtual void  OnSpawned (){
		hasCollided = false;
		tapCount = 0;
		stopStepCollider.enabled = true;
		
		// A parent tagged croc starts asleep, with Z text at once and then every 0.5 s. Any other
		// parent wakes immediately, because the collider was just enabled and so SpawnExclaim's
		// check passes.
		if(transform.parent.tag == "croc")
			InvokeRepeating("SpawnZtext", 0, 0.5f);
		else
			SpawnExclaim();
	}
    public virtual void  OnDespawned (){
		CancelInvoke("SpawnZtext");
		// Removes every TextMesh child, both the Z text and the exclamation, so a reused object
		// starts with none.
		Component[] components = GetComponentsInChildren(typeof(TextMesh));
		foreach(TextMesh component in components)
		    Destroy(component.gameObject);
	}
    public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.tag == "Player"
		&& !transform.parent.FindChild("StoneStep").collider.enabled)
		{
			hasCollided = true;
			
			//Splash
			GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(splash, true);
			spawnedFX.transform.position = transform.position + new Vector3(2, -3, 5);
			
			yield return new WaitForSeconds(0.1f);
			
			//Eat Barty
			anim.SetBool("jump", true);
			
			AudioSource.PlayClipAtPoint(eatSFX, transform.position);
			other.gameObject.SendMessage("TakeDamage", "Croc");
			
			// The launch force is 1000 divided by diffFactor, clamped to 600–1200. A factor of 1
			// gives 1000, 2 gives 500 (raised to 600), and 0.5 gives 2000 (cut to 1200).
			var vforce = Mathf.Clamp((6.6f/(6.6f * GameCtrl.diffFactor) * 1000), 600, 1200);
			// Velocity is zeroed first, so the bounce does not depend on how fast the player was
			// falling.
			other.transform.parent.rigidbody.velocity = Vector3.zero;
			other.transform.parent.rigidbody.AddForce(0, vforce, 0);
		}
		else if(other.gameObject.tag == "Player"
		&& transform.parent.FindChild("StoneStep").collider.enabled)
		{
			var ppText = (GameObject)Instantiate(ptText, transform.position + offset, Quaternion.identity);    
			 var textMesh = (TextMesh) ppText.GetComponent(typeof(TextMesh));
			 textMesh.text = "+50";
			 
			GameCtrl.ptJump(50f);
		}
	}
    public virtual void  SpawnZtext (){
		var zzText = (GameObject)Instantiate(zText, transform.position + new Vector3(1.8f, -2.2f, 0), Quaternion.identity);
		zzText.transform.parent = transform;
	}
    public virtual void  SpawnExclaim (){
		if(stopStepCollider.enabled == true)
		{
			CancelInvoke("SpawnZtext");
			stopStepCollider.enabled = false;
			
			Component[] components = GetComponentsInChildren(typeof(TextMesh));
			foreach(TextMesh component in components)
			    Destroy(component.gameObject);
			
			AudioSource.PlayClipAtPoint(awakenSFX, transform.position);
			
			spawnedText = (GameObject)Instantiate(exclaim, transform.position + new Vector3(1, -2.2f, 0), Quaternion.Euler(0, 0, 0));
			spawnedText.transform.parent = transform;
		}
	}
    public virtual IEnumerator  SpawnZzz (){
		// tapCount goes 0→1→2 through the else branch, pulsing the exclamation each time. The
		// third call finds 2 and returns the croc to sleep, without resetting the count.
		if(tapCount == 2)
		{
			if(!stopStepCollider.enabled)
			{
				Component[] components = GetComponentsInChildren(typeof(TextMesh));
				foreach(TextMesh component in components)
				    Destroy(component.gameObject);
				
				InvokeRepeating("SpawnZtext", 0, 0.5f);
				stopStepCollider.enabled = true;
				
				yield return null;
				AudioSource.PlayClipAtPoint(bashSFX, transform.position);
			}
		}
		else
		{
			tapCount++;
			
			var tweenScale = (TweenScale) spawnedText.GetComponent(typeof(TweenScale));
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
			
			yield return null;
			AudioSource.PlayClipAtPoint(bashSFX, transform.position);
		}
	}
}
