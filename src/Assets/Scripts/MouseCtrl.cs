/*
 * Turns mouse or touch gestures into game actions through three branches of Update keyed on
 * isPressing. On the press frame it raycasts under the pointer, sends power-up triggers, handles
 * spikes and crocs at once and collects coins near the point. It also records in the hit* flags
 * and the shared hit field which target was pressed. While the button is held it drags the trail,
 * flings fruit from a pressed monkey and, with the magic finger upgrade, sweeps coins along the
 * path. On release it classifies the swipe as down, sideways or up and sends the matching message,
 * falling back to a linecast along the swipe.
 */
using UnityEngine;

[System.Serializable]
public class MouseCtrl : MonoBehaviour {
	public bool canInput = true;
	public GameObject swipeTrail;
	
	private Vector2 fp;
	private Vector2 lp;
	private float startTime;
	private Transform fruitGOC;
	private int layerMask;
	private bool hitMonkey = false;
	private bool hitPirateAxe = false;
	private bool hitElephant = false;
	private bool hitMushroom = false;
	private bool hitSpike = false;
	private bool hitCroc = false;
	private bool hitAwakeCroc = false;
	private bool hitCoin = false;
	private bool hitNative = false;
	private bool hitPoisonMonkey = false;
	private bool hitBigMushroom = false;
	private RaycastHit hit;
	private GameObject trail;
	
	private GameObject tutor;
	private TutorialDetectCtrl tutorScript;
	
	private TrailRenderer trailRenderer;//set a reference to the trail renderer
	
	bool isPressing = false;//if is pressing
	
	private Vector3 prevPosition;
	private Vector3 lpR;
	private Vector3 fpR;
	
	bool canCoinSwipe;


	// Use this for initialization
	public virtual void Start () {
		// << binds tighter than |, so this selects layers 10 and 16 (1024 + 65536 = 66560). Every
		// raycast, overlap and linecast below uses this mask.
		layerMask = 1 << 10 | 1 << 16;
				
		tutor = GameObject.FindGameObjectWithTag("tutorial");
		// tutorScript supplies the detected* counts and tutorial state that gate each interaction;
		// tutor receives Resume after each successful one.
		tutorScript = (TutorialDetectCtrl)tutor.GetComponent("TutorialDetectCtrl");
		
		CheckSwipeCoin();
	}


	/// <summary>
	/// Reads the upgrade once at Start. canCoinSwipe is only ever set true, so a level of 1 or more
	/// enables path sweeping for the scene.
	/// </summary>
	public virtual void CheckSwipeCoin(){
		int magicFingerLvl;
		
		magicFingerLvl = PlayerPrefs.GetInt("magicFingerLvl");
		if(magicFingerLvl >= 1)
			canCoinSwipe = true;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// canInput gates only the press and hold branches; the release branch below runs
		// regardless.
		if (Input.GetButton("Fire1") && !isPressing && canInput)
		{
			fp = Input.mousePosition;//when fp is called the 1st time, store the start position of swip
			startTime = Time.time;//a timer var to processing
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Depth is the negated main-camera z, so a camera at z = -10 maps the point 10 units
			// in front of it. This local fpR hides the field of the same name.
			Vector3 fpR = camera.ScreenToWorldPoint(new Vector3(fp.x,fp.y,-Camera.main.transform.position.z));
			prevPosition = fpR;
			//make the trail
			trail = (GameObject)Instantiate(swipeTrail, fpR, Quaternion.identity);
				
			// Tags are tested in order and at most one branch runs. The common gate lets an action
			// through only when that target has been detected (count above 0) and either no
			// tutorial is running or the tutorial is on that target's step.
			if (Physics.Raycast(ray,out hit,Mathf.Infinity,layerMask))
			{
				if (hit.collider.tag == "monkey")
				{//only process when the is a monkey
					if(tutorScript.detectedFruits >0){
						if (!tutorScript.isTuting || tutorScript.state == TutState.fruiting)
						{
							hitMonkey = true;
							// The fruit child is remembered so the hold branch can fling it.
							fruitGOC = hit.transform.FindChild("fruits");
						}
					}

				}
				else if (hit.collider.tag =="elephant" )
				{//only process when the is an elephant
					if(tutorScript.detectedElephant >0){
						if (!tutorScript.isTuting || tutorScript.state == TutState.elephanting)
						{
							hitElephant = true;
						}
					}

				}
				else if (hit.collider.tag =="pirateAxe" && tutorScript.detectedAxe >0)
				{
					if (!tutorScript.isTuting || tutorScript.state == TutState.axeing)
					{
						hitPirateAxe = true;
					}
				}
				else if (hit.collider.tag =="mushroom" && tutorScript.detectedMushroom >0)
				{
					if (!tutorScript.isTuting || tutorScript.state == TutState.mushrooming)
					{
						hitMushroom = true;
					}
				}
				else if (hit.collider.tag =="BigMushroom" && tutorScript.detectedBigMushroom >0)
				{
					if (!tutorScript.isTuting || tutorScript.state == TutState.bigMushrooming)
					{
						hitBigMushroom = true;
					}
				}
				else if (hit.collider.tag =="native")
				{
					if(tutorScript.detectedShield >0){
						if (!tutorScript.isTuting || tutorScript.state == TutState.shielding)
						{
							hitNative = true;
						}
					}
				}
				else if (hit.collider.tag =="spike")
				{
					if(tutorScript.detectedSpike >0){
						if (!tutorScript.isTuting || tutorScript.state == TutState.spiking)
						{
							// Spikes act on the press itself, so the flag is set and cleared at
							// once.
							hitSpike = true;
							hit.collider.gameObject.SendMessage("Disappear");
							hitSpike = false;
							tutor.SendMessage("Resume");
						}
					}

				}
				else if (hit.collider.tag == "croc")
				{
					// Sleeping crocs respond only outside the tutorial.
					if(tutorScript.detectedCroc >0 && !tutorScript.isTuting)
					{
						hit.transform.FindChild("crocJumpTrigger").SendMessage("SpawnExclaim");
						hitCroc = true;
					}
				}
				else if (hit.collider.tag == "crocAwake")
				{
					if(tutorScript.detectedAwakeCroc >0){
						if (!tutorScript.isTuting || tutorScript.state == TutState.awakeCrocing)
						{
							Transform trigger = hit.transform.FindChild("crocJumpTrigger");
							// tapCount is read before SpawnZzz, so the croc counts as hit when the
							// count was already 2 before this tap.
							var count = ((CrocTriggerCtrl)trigger.GetComponent("CrocTriggerCtrl")).tapCount;
							
							trigger.SendMessage("SpawnZzz");
							
							if(count == 2){
								hitAwakeCroc = true;
								tutor.SendMessage("Resume");
							}	
						}
					}
				}
				else if (hit.collider.tag =="poisonFruits")
				{
					if(tutorScript.detectedPoisonMonkey >0){
						if (!tutorScript.isTuting || tutorScript.state == TutState.poisonFruiting)
						{
							hitPoisonMonkey = true;
							fruitGOC = hit.transform.FindChild("fruits");
						}
					}
				}
				else if (hit.collider.tag == "CoinMagnet"){
					hit.collider.gameObject.SendMessage("TriggerPower");
				}
				else if (hit.collider.tag == "HeadRam"){
					hit.collider.gameObject.SendMessage("TriggerPower");
				}
				else if (hit.collider.tag == "Shield"){
					hit.collider.gameObject.SendMessage("TriggerPower");
				}
			}
			else if(tutorScript.isTuting && tutorScript.isCrocing)
			{
				// Pressing empty space advances the tutorial during its croc and Barty steps.
				tutor.SendMessage("Resume");
			}
			else if(tutorScript.isTuting && tutorScript.state == TutState.bartying)
			{
				tutor.SendMessage("Resume");
			}
			
			// Coins within 0.5 of the press point are collected on every press, whether or not the
			// upgrade is owned.
			Collider[] hitColliders = Physics.OverlapSphere(fpR, 0.5f, layerMask);
			int k = 0;
			while (k < hitColliders.Length)
			{
				if (hitColliders[k].tag == "coin" && tutorScript.detectedCoin>0)
				{
					if(!tutorScript.isTuting || tutorScript.state == TutState.coining){
						hitColliders[k].SendMessage("GetCoin");
						tutor.SendMessage("Resume");
					}
				}
				k++;
			}
			
			
			isPressing = true;//set pressing to prevent the 1st start point always change
		}
		else if (Input.GetButton("Fire1") && isPressing && canInput)
		{//when mouse button keep pressing
			lp = Input.mousePosition;
			// fpR is recomputed from the screen start point every frame, so it follows camera
			// movement.
			Vector3 lpR = camera.ScreenToWorldPoint(new Vector3(lp.x,lp.y,-Camera.main.transform.position.z));
			fpR = camera.ScreenToWorldPoint(new Vector3(fp.x,fp.y,-Camera.main.transform.position.z));
			
			if(trail)
				trail.transform.position = lpR;
			
			//monkey
			if(hitMonkey){
				// A fling needs the press to last over 0.3 s or the pointer to be more than 2
				// units from its start.
				if((Time.time - startTime >0.3f || !((lpR-fpR).magnitude<=2)) && tutorScript.detectedFruits >0){
					if (!tutorScript.isTuting || tutorScript.state == TutState.fruiting)
					{
						// Speed is the average over the whole hold. For example, a move of (3, 2)
						// in 0.5 s gives (6, 4), and the y boost makes it (6, 6, 0).
						Vector3 velocity = lpR - fpR;//compute the distance between the inite pos and end pos
						velocity = (velocity / (Time.time-startTime));//divided by time to get the flying speed	
						velocity.z = 0;
						velocity.y = velocity.y * 1.5f;//float power
						hitMonkey = false;
						
						if(fruitGOC)
							fruitGOC.gameObject.SendMessage("Fly", velocity);
						tutor.SendMessage("Resume");
						prevPosition = lpR;
						// Returning skips the coin sweep and the end-of-frame prevPosition update,
						// which is why prevPosition is set just before.
						return;
					}
				}

			}
			if(hitPoisonMonkey){
				if((Time.time - startTime >0.3f || !((lpR-fpR).magnitude<=2)) && tutorScript.detectedPoisonMonkey >0){
					if (!tutorScript.isTuting || tutorScript.state == TutState.poisonFruiting)
					{
						Vector3 velocity = lpR - fpR;//compute the distance between the inite pos and end pos
						velocity = (velocity / (Time.time-startTime));//divided by time to get the flying speed	
						velocity.z = 0;
						velocity.y = velocity.y * 1.5f;//float power
						hitPoisonMonkey = false;
						
						fruitGOC.gameObject.SendMessage("Fly", velocity);
						tutor.SendMessage("Resume");
						prevPosition = lpR;
						return;
					}
				}
			}

			// The sweep runs only for swipes more than 1 unit from the start and held less than 1
			// s. Inside, it also needs the pointer to have moved more than 0.2 since the last
			// frame.
			if(!((lpR-fpR).magnitude<=1) && !(Time.time-startTime>=1))//iff the swipe distance is less than 1, abort the scan
			{	
				if( !((lpR-prevPosition).magnitude<=0.2f) && canCoinSwipe){
					Collider[] hitColliders = Physics.OverlapSphere(lpR, 0.4f, layerMask);
					int k = 0;
					while (k < hitColliders.Length)
					{
						if (hitColliders[k].tag == "coin" && tutorScript.detectedCoin >0)
						{
							
							if(!tutorScript.isTuting || tutorScript.state == TutState.coining){
								hitColliders[k].SendMessage("GetCoin");
								tutor.SendMessage("Resume");
							}
						}
						k++;
					}
					
					// Frame steps longer than 1 unit get extra probes between the previous and
					// current points, so coins between two frames' positions are also tested.
					float dist = Vector3.Distance(prevPosition, lpR);
					if(dist > 1 && canCoinSwipe){
						for(int i = 1 ; i <= Mathf.Floor(dist) ; i++){
							// Each probe sits at fraction clamp(i-1, 1, 10) / clamp(floor(dist),
							// 2, 10) of the step. A step of 1.5 gives one probe at 1/2, and a step
							// of 3.5 gives probes at 1/3, 1/3 and 2/3.
							Vector3 posOver1 = new Vector3(
							(Mathf.Clamp(i-1,1,10) * (lpR.x - prevPosition.x) / Mathf.Clamp(Mathf.Floor(dist), 2, 10)) + prevPosition.x, 
							(Mathf.Clamp(i-1,1,10) * (lpR.y - prevPosition.y) / Mathf.Clamp(Mathf.Floor(dist), 2, 10)) + prevPosition.y, 
								lpR.z);
							Collider[] hitColliders2 = Physics.OverlapSphere(posOver1, 0.4f, layerMask);
							int j = 0;
							while (j < hitColliders2.Length)
							{
								if (hitColliders2[j].tag == "coin" && tutorScript.detectedCoin >0)
								{
									if(!tutorScript.isTuting || tutorScript.state == TutState.coining){
										hitColliders2[j].SendMessage("GetCoin");
										tutor.SendMessage("Resume");
									}
								}
								j++;
							}
						}
					}

				}	
			}
			// Updated on every held frame, including frames with no sweep, so each step is
			// measured from the previous frame.
			prevPosition = lpR;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// This branch runs once, on the release frame, and lp still holds the last position
			// recorded while held.
			if (trail) Destroy(trail);
			fpR = camera.ScreenToWorldPoint(new Vector3(fp.x,fp.y,-Camera.main.transform.position.z));
			lpR = camera.ScreenToWorldPoint(new Vector3(lp.x,lp.y,-Camera.main.transform.position.z));
			
		     //if the swipe is going downward, check for elephant and mushroom
			if (fp.y>lp.y && (Mathf.Abs(fpR.y-lpR.y) > Mathf.Abs(fpR.x-lpR.x)))
			{
				// This block handles downward swipes. Screen y grows upward, so fp.y > lp.y means
				// the pointer moved down, while the dominance and length tests use world
				// positions. Swipes of 1 world unit or less are ignored here and in the other two
				// directions.
				if(!((lpR-fpR).magnitude<=1)){
					// The hit flags are set only on the press frame, so hit still refers to the
					// target pressed then.
					if(hitElephant){
						hit.transform.gameObject.SendMessage("TrunksDown");
						tutor.SendMessage("Resume");
					}
					else if(hitMushroom || hitBigMushroom){
						// The mushroom controller may be on the hit object or on a child; in the
						// child case StretchNow is started as a coroutine directly.
						if(hit.transform.gameObject.GetComponent<mushroomCtrl>()){
							hit.transform.gameObject.SendMessage("StretchNow");
						}
						else{
							StartCoroutine(
								hit.transform.gameObject.GetComponentInChildren<mushroomCtrl>().StretchNow());
						}
						tutor.SendMessage("Resume");
					}
					else if (Physics.Linecast(fpR,lpR,out hit,layerMask))
					{
						// Here hit comes from a linecast along the swipe, which replaces the press
						// result when no target was pressed and finds the first masked collider
						// crossed.
						if(hit.collider.tag == "elephant"){
							if(tutorScript.detectedElephant >0){
								if (!tutorScript.isTuting || tutorScript.state == TutState.elephanting)
								{
									hit.transform.gameObject.SendMessage("TrunksDown");
									tutor.SendMessage("Resume");
								}
							}
						}
						else if(hit.collider.tag =="mushroom"){
							if(tutorScript.detectedMushroom >0){
								if (!tutorScript.isTuting || tutorScript.state == TutState.mushrooming)
								{
									if(hit.transform.gameObject.GetComponent<mushroomCtrl>())
										hit.transform.gameObject.SendMessage("StretchNow");
									else
										StartCoroutine(
											hit.transform.gameObject.GetComponentInChildren<mushroomCtrl>().StretchNow());
									tutor.SendMessage("Resume");
								}
							}
						}
					}
				}
			}
			else if (Mathf.Abs(lpR.x-fpR.x) > Mathf.Abs(lpR.y-fpR.y))
			{//if the mouse is going horizontal
				// Sideways swipes in either direction reach this block when horizontal movement
				// dominates.
				if(!((lpR-fpR).magnitude<=1)){
					
					if(hitPirateAxe){
						hit.transform.gameObject.SendMessage("PantsDown");
						tutor.SendMessage("Resume");
					}
					else if (Physics.Linecast(fpR,lpR,out hit,layerMask))
					{
						if (hit.collider.tag=="pirateAxe")
						{
							if(tutorScript.detectedAxe >0)
								if (!tutorScript.isTuting || tutorScript.state == TutState.axeing)
								{
									
										hit.transform.gameObject.SendMessage("PantsDown");
										tutor.SendMessage("Resume");
								}
						}
					}
				}
			}
			
			// This block is a separate if, but its conditions rule out both branches above.
			if (fp.y<lp.y && (Mathf.Abs(fpR.y-lpR.y) > Mathf.Abs(fpR.x-lpR.x)))
			{//if its an upward swip, check shield
				if(!((lpR-fpR).magnitude<=1)){
					if(hitNative){
						hit.transform.gameObject.SendMessage("ShieldsOff");
						tutor.SendMessage("Resume");
					}
					else if (Physics.Linecast(fpR,lpR,out hit,layerMask))
					{
						if (hit.collider.tag == "native")
						{
							if(tutorScript.detectedShield >0)
								if (!tutorScript.isTuting || tutorScript.state == TutState.shielding)
								{
									hit.transform.gameObject.SendMessage("ShieldsOff");
									tutor.SendMessage("Resume");
								}
						}
					}
				}
			}
			
			//hittest
			hitMonkey = false;
			hitElephant = false;
			hitPirateAxe = false;
			hitMushroom = false;
			hitSpike = false;
			hitCroc = false;
			hitAwakeCroc = false;
			hitCoin = false;
			hitNative = false;
			hitPoisonMonkey = false;
			hitBigMushroom = false;
			
			// isPressing is cleared after all flags so the next press frame starts a new gesture.
			isPressing = false;
			prevPosition = lpR;
		}

	}	
}
