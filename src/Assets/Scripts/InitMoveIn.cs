/*
 * Moves and animates the character this script is on. KnockBack pushes it to x = 7.5 over 0.5 s,
 * and iTween then calls MoveBack, which eases it to x = 8 over 1 s. The startMove coroutine
 * enables footsteps, starts the move-in animation and help text, then sends PlayRawr to barty
 * after 0.5 s and to pirate 1 s later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InitMoveIn : MonoBehaviour {
	
	public float staticPos = -6.3f;
	public float speed = 6f; 
	public GameObject pirate;
	public GameObject barty;
	private Vector3 currentPos;
		

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}	
	
	/// <summary>
	/// y and z are read when the tween starts, so only x changes.
	/// </summary>
	public virtual void KnockBack(){
		iTween.MoveTo(gameObject, iTween.Hash(
				"position", new Vector3(7.5f, transform.position.y, transform.position.z),
				"time", 0.5f,
				"easeType", "easeOutQuad",
				"loopType","none",
				"oncomplete", "MoveBack"
			));
	}
	
	public virtual void MoveBack(){
		iTween.MoveTo(gameObject, iTween.Hash(
				"position", new Vector3(8, transform.position.y , transform.position.z),
				"time", 1,
				"easeType", "easeInOutQuad",
				"loopType", "none"
			));
		
	}
	
	public virtual IEnumerator startMove () {
		GetComponent<BartyFootStepCtrl>().enabled = true;
		
		GetComponent<Animator>().SetBool("MoveIn", true);
		transform.FindChild("HelpText").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		barty.SendMessage("PlayRawr");
		yield return new WaitForSeconds(1f);
		
		pirate.SendMessage("PlayRawr");
		
	}
	
}
