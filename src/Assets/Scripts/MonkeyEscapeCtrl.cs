/*
 * Makes a fruit-carrying monkey flee when the player touches its trigger without head ram active.
 * Start caches the root and its mover. Escape sets the root animator's escape flag, plays a random
 * escape clip, reverses the mover and marks the fruit as escaping. Poison-fruit instances disable
 * their collider and never escape.
 */
using UnityEngine;

[System.Serializable]
public class MonkeyEscapeCtrl : MonoBehaviour {

	public bool isPoisonFruit;
	
	public AudioClip[] escapeSFX;
	Barty2DEnvMove_Ctrl moveScript;//monkey
	Transform rootParent ;
	
	// Use this for initialization
	public virtual void Start () {
		rootParent = transform.root;
		moveScript = (Barty2DEnvMove_Ctrl)rootParent.GetComponent("Barty2DEnvMove_Ctrl");
		
		if(isPoisonFruit)
			GetComponent<BoxCollider>().enabled = false;
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player" && !isPoisonFruit){
			if(!other.gameObject.GetComponent<BartyPowerUpCtrl>().isHeadRamOn)
				Escape();
		}
	}
	
	public virtual void Escape() {
		if(!isPoisonFruit){
			// Only monkeys left of x = 10 escape; escapeSFX must not be empty.
			if(rootParent.position.x < 10){
				
				Animator animReference = (Animator)transform.root.GetComponentInChildren(typeof(Animator));
					animReference.SetBool ("escape", true);
				AudioSource.PlayClipAtPoint(escapeSFX[Random.Range(0, escapeSFX.Length)], transform.position);
				// Reverses and slows the mover, e.g. speed 5 becomes about -2.27.
				moveScript.speed = -moveScript.speed / 2.2f;
				
				// Deactivating this object does not stop the rest of this method, so the fruit
				// flag and dust effect below are still set.
				gameObject.SetActive(false);
				((fruitsCtrl)rootParent.GetComponentInChildren(typeof(fruitsCtrl))).isEscaping = true;
				rootParent.FindChild("monkey").FindChild("CFXM2_runDust").gameObject.SetActive(true);
			}
		}
	}
	
	public virtual void LookAround(){
	}
}
