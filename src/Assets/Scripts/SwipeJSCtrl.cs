/*
 * Turns touches into game actions. On touch start a ray from the main camera into layers 10 and 16
 * marks the touched target, or acts at once for spikes, crocs and coins, and spawns a trail; while
 * moving, it throws a marked monkey's fruit or collects coins along the path; on release it reads
 * the swipe as down, sideways or up and fires the matching target. Most actions then send Resume
 * to the tutorial object. All touches share one set of fields.
 */
using UnityEngine;

[System.Serializable] public class SwipeJSCtrl : MonoBehaviour {
	private float startTime;
	
	public GameObject swipeTrail;
	
	private Vector2 fp;
	private Vector2 lp;
	
	private Transform fruitGOC;
	private int layerMask;
	
	private bool hitMonkey;
	private bool hitPirateAxe;
	private bool hitElephant;
	private bool hitMushroom;
	private bool hitSpike;
	private bool hitCroc;
	private bool hitCoin;
	private bool hitNative;
	/// <summary>
	/// Ray hit from the last touch start, read again on Ended to reach the marked target; the
	/// Linecast fallbacks overwrite it.
	/// </summary>
	private RaycastHit hit;
	
	private GameObject trail;
	
	private GameObject tutor;
	private TutorialDetectCtrl tutorScript;
	
	private TrailRenderer trailRenderer;
	
	//to save the last position to calculate the distance as speed
	private Vector3 prevPosition;
	
	private Vector3 lpR;
	private Vector3 fpR;
	
	public void Start () {
		// Bits 10 and 16, so the ray, line and sphere checks only see colliders on those two
		// layers.
		layerMask = 1 << 10 | 1 << 16;
		
		tutor = GameObject.FindGameObjectWithTag ("tutorial");
		tutorScript = (TutorialDetectCtrl)tutor.GetComponent("TutorialDetectCtrl");
	}
	
	public void Update () {
	
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Began) {
				//Track reference of the first touch, get initial position at that point
				fp = t.position;
				lp = t.position;
				startTime = Time.time;
				
				var ray = Camera.main.ScreenPointToRay(t.position);
				
				// The depth passed is minus the main camera's z, so with a camera at z = -10
				// looking along +z the point lands on the z = 0 plane.
				Vector3 m_WorldPos = camera.ScreenToWorldPoint (new Vector3(fp.x, fp.y, -Camera.main.transform.position.z));
				prevPosition = m_WorldPos;
				trail = (GameObject)Instantiate (swipeTrail, m_WorldPos,Quaternion.identity);
				
				// Any new touch sends Resume while the tutorial has isCrocing set, whatever the
				// touch hits.
				if (tutorScript.isTuting == true && tutorScript.isCrocing == true){
					tutor.SendMessage("Resume");
				}
				
				if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {
					//TOUCH MONKEY TO PROCESS
					if (hit.collider.tag == "monkey" && tutorScript.detectedFruits > 0) {
						//if its not tutorial or its tutorial for fruits
						if(!tutorScript.isTuting || tutorScript.state == TutState.fruiting){
							// Each target uses the same gate: its detected counter above zero and,
							// during a tutorial, only its own step. The monkey is only marked
							// here; the fruit is thrown on Moved.
							hitMonkey = true;
							
							//get the coconut child object in the monkey
							fruitGOC = hit.transform.FindChild("fruits");
						}
					}
					//TOUCH ELEPHANT TO PROCESS
					else if (hit.collider.tag == "elephant" && tutorScript.detectedElephant > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.elephanting){
							hitElephant = true;
						}
					}
					//TOUCH PIRATE TO PROCESS
					else if (hit.collider.tag == "pirateAxe" && tutorScript.detectedAxe > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.axeing){
							hitPirateAxe = true;
						}
					}
					//TOUCH MUSHROOM TO PROCESS
					else if (hit.collider.tag == "mushroom" && tutorScript.detectedMushroom > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.mushrooming){
							hitMushroom = true;
						}
					}
					//TOUCH NATIVE TO PROCESS
					else if (hit.collider.tag == "native" && tutorScript.detectedShield > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.shielding){
							hitNative = true;
						}
					}
					//TOUCH SPIKE TO PROCESS
					else if (hit.collider.tag == "spike" && tutorScript.detectedSpike > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.spiking){
							// The spike acts at once on touch, so its flag is raised and cleared
							// in the same step and never reaches the Ended checks.
							hitSpike = true;
							//TO MADE ITS COLLIDER NON-ACTIVE instantly
							hit.collider.gameObject.SendMessage("Disappear");
							hitSpike = false;
							tutor.SendMessage("Resume");
						}
					}
					//TOUCH CROC TO PROCESS
					else if (hit.collider.tag == "croc" && tutorScript.detectedCroc > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.crocing){
							Transform child;
							child = hit.transform.FindChild("crocJumpTrigger");
							// Croc touch shows the exclamation on the crocJumpTrigger child and
							// turns off the StoneStep child's collider right away.
							child.SendMessage("SpawnExclaim");
							Transform stone;
							stone = hit.transform.FindChild("StoneStep");
							stone.collider.enabled = false;
							hitCroc = true;
						}
					}
					//TOUCH COIN TO PROCESS
					else if (hit.collider.tag == "coin" && tutorScript.detectedCoin > 0) {
						if(!tutorScript.isTuting || tutorScript.state == TutState.coining){
							hit.collider.SendMessage("GetCoin");
							tutor.SendMessage("Resume");
						}
					}
				}
			}
			
			if (t.phase == TouchPhase.Moved) {
				//get the end point
				lp = t.position;

				Vector3 lpWorld = camera.ScreenToWorldPoint (new Vector3(lp.x, lp.y, -Camera.main.transform.position.z));
						
				Vector3 fpWorld = camera.ScreenToWorldPoint (new Vector3(fp.x, fp.y, -Camera.main.transform.position.z));
			
				if (trail) trail.transform.position = lpWorld;
				
				//if its not tutorial or its tutorial for fruits
				if (hitMonkey && ((Time.time - startTime > 0.2f) || ((lpWorld - fpWorld).magnitude > 1))
					&& tutorScript.detectedFruits > 0
					&& (!tutorScript.isTuting || tutorScript.state == TutState.fruiting)){
					// Flick velocity is the world drag divided by its duration: start (0,0), end
					// (2,1) after 0.25 s gives (8,4), then z is dropped and y scaled by 1.5 to
					// (8,6,0). It fires once the drag passes 0.2 s or one unit.
					Vector3 fv; 
					fv = lpWorld - fpWorld;
					fv /= (Time.time - startTime);
					
					fv.z = 0;
					fv.y *= 1.5f;
					
					hitMonkey = false;
					
					//throw the coconut!!
					fruitGOC.gameObject.SendMessage("Fly",fv);
					tutor.SendMessage("Resume");
				}
				//get coin
				else if ((lpWorld - fpWorld).magnitude > 0.5f) {
					// Coin pickup starts once the finger is half a unit from its start, testing a
					// 0.5-unit sphere at the current point.
					Collider[] hitColliders = Physics.OverlapSphere(lpWorld, 0.5f, layerMask);
					
					for (var i = 0; i < hitColliders.Length; i++) {
						if (hitColliders[i].tag == "coin" && tutorScript.detectedCoin > 0){
							if(!tutorScript.isTuting || tutorScript.state == TutState.coining){
								hitColliders[i].SendMessage("GetCoin");
								tutor.SendMessage("Resume");
							}
						}
					}
					
					// A fast drag can jump past coins between frames, so gaps over one unit are
					// sampled in between.
					float distance = Vector3.Distance(prevPosition, lpWorld);

					if(distance >1){
						for (var j=1 ; j <= Mathf.Floor(distance) ; j++){       // loop depends on dragging distance, more distance, more check
							// Sample fraction is Clamp(j-1,1,10) over Clamp(floor(distance),2,10):
							// for a 3.4-unit jump, j = 1, 2, 3 sample at 1/3, 1/3 and 2/3 of the
							// way from prevPosition, keeping lpWorld's z.
							Vector3 checkVector3 = new Vector3 ((Mathf.Clamp(j-1, 1, 10)) *(lpWorld.x - prevPosition.x)/(Mathf.Clamp(Mathf.Floor(distance), 2, 10)) + prevPosition.x,
																(Mathf.Clamp(j-1, 1, 10))*(lpWorld.y - prevPosition.y)/(Mathf.Clamp(Mathf.Floor(distance), 2, 10)) + prevPosition.y,
																lpWorld.z);
							hitColliders = Physics.OverlapSphere(checkVector3, 0.5f, layerMask);
					
							for (var i = 0; i < hitColliders.Length; i++) {
								if (hitColliders[i].tag == "coin"  && tutorScript.detectedCoin > 0){
									if(!tutorScript.isTuting || tutorScript.state == TutState.coining){
										hitColliders[i].SendMessage("GetCoin");
										tutor.SendMessage("Resume");
									}
								}
							}
						}
					}
				}
				prevPosition = lpWorld;
			}
			
			//Check that the touch phase is 'Ended' and check only for slides, 
			else if (t.phase == TouchPhase.Ended) {
				// Ended runs the direction checks: downward, then mainly sideways, then upward,
				// each needing more than one world unit of travel.
				if (trail) Destroy (trail);
				Vector3 fpWorld = camera.ScreenToWorldPoint (new Vector3(fp.x, fp.y, -Camera.main.transform.position.z));
				Vector3 lpWorld = camera.ScreenToWorldPoint (new Vector3(lp.x, lp.y, -Camera.main.transform.position.z));
				
				if (fp.y > lp.y && Mathf.Abs(fpWorld.y - lpWorld.y) > Mathf.Abs(fpWorld.x - lpWorld.x)
					&& (lpWorld - fpWorld).magnitude > 1){
				
					//TOUCHED ELEPHANT?
					if(hitElephant){
						(hit.transform).gameObject.SendMessage("TrunksDown");
						tutor.SendMessage("Resume");
					}
					//TOUCHED MUSHROOM?
					else if (hitMushroom){
					
						// A cast of a missing component converts to false, so a mushroom without
						// its own mushroomCtrl falls back to starting the child's StretchNow
						// coroutine directly.
						if ((mushroomCtrl)(hit.transform).gameObject.GetComponent(typeof(mushroomCtrl))){
							(hit.transform).gameObject.SendMessage("StretchNow");
						}else{
							StartCoroutine(((mushroomCtrl)(hit.transform).gameObject.GetComponentInChildren(typeof(mushroomCtrl))).StretchNow());
						}	
						tutor.SendMessage("Resume");
					}
					else if (Physics.Linecast(fpWorld, lpWorld, out hit, layerMask)){//RAYCAST, check touch downwards
						// Without a marked elephant or mushroom, a line along the whole swipe
						// tests the first collider it crosses on layers 10 or 16.
						if (hit.collider.tag == "elephant" && tutorScript.detectedElephant > 0){
							if(!tutorScript.isTuting || tutorScript.state == TutState.elephanting){
								(hit.transform).gameObject.SendMessage("TrunksDown");
								tutor.SendMessage("Resume");
							}
						}else if (hit.collider.tag == "mushroom" && tutorScript.detectedMushroom > 0){
							if(!tutorScript.isTuting || tutorScript.state == TutState.mushrooming){
								if ((mushroomCtrl)(hit.transform).gameObject.GetComponent(typeof(mushroomCtrl))){
									(hit.transform).gameObject.SendMessage("StretchNow");
								}else{
									StartCoroutine(((mushroomCtrl)(hit.transform).gameObject.GetComponentInChildren(typeof(mushroomCtrl))).StretchNow());
								}
								tutor.SendMessage("Resume");
							}
						}
					}
				}
				else if (Mathf.Abs(lpWorld.x - fpWorld.x) > Mathf.Abs(lpWorld.y - fpWorld.y)
					&& (lpWorld - fpWorld).magnitude > 1){
					//TOUCHED PIRATE AXE?
					if(hitPirateAxe){//RAYCAST
						(hit.transform).gameObject.SendMessage("PantsDown");
						tutor.SendMessage("Resume");
					}else if (Physics.Linecast(fpWorld, lpWorld, out hit, layerMask)){//RAYCAST, check touch downwards
						if (hit.collider.tag == "pirateAxe" && tutorScript.detectedAxe > 0){
							if(!tutorScript.isTuting || tutorScript.state == TutState.axeing){
								(hit.transform).gameObject.SendMessage("PantsDown");
								tutor.SendMessage("Resume");
							}
						}
					}
				}
				else if (fp.y < lp.y && Mathf.Abs(fpWorld.y - lpWorld.y) > Mathf.Abs(fpWorld.x - lpWorld.x)
					&& (lpWorld - fpWorld).magnitude > 1){
					// Upward swipes over a native switch its shields off, either the one marked on
					// touch start or the first met along the swipe.
					if(hitNative){
						(hit.transform).gameObject.SendMessage("ShieldsOff");
						tutor.SendMessage("Resume");
					} else if (Physics.Linecast(fpWorld, lpWorld, out hit, layerMask)){//RAYCAST, check touch downwards
						if (hit.collider.tag == "native" && tutorScript.detectedShield > 0){
							if(!tutorScript.isTuting || tutorScript.state == TutState.shielding){
								(hit.transform).gameObject.SendMessage("ShieldsOff");
								tutor.SendMessage("Resume");
							}
						}
					}
				}
				
				//RESET!!!
				hitMonkey = false;
				// Clearing every flag on release ties a marked target to the single swipe that
				// began on it.
				hitElephant = false;
				hitPirateAxe = false;
				hitMushroom = false;
				hitSpike = false;
				hitCroc = false;
				hitCoin = false;
				hitNative = false;
				prevPosition = lpWorld;
			}
		}
	}
}
