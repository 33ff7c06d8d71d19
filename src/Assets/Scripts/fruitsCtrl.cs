/*
 * Runs one fruit carried by a monkey group. Start picks a physics layer from BartyCtrl.canBounce
 * and sets the group's speed and size by its depth. When the player collider touches the fruit,
 * Fly detaches it from the monkey, aims its sprite and launches it with an impulse while Update
 * spins it. OnCollisionEnter then scores, plays effects and destroys the fruit, depending on what
 * it hit and whether it is tagged "fruits" or "poisonFruits". isFlying, isEscaping, bounceCount,
 * PosZ and initPos carry state between these steps.
 */
using UnityEngine;
using System.Collections;

public class fruitsCtrl : MonoBehaviour {
	
	public GameObject ptText;
	public Vector3 offset;
	public GameObject effects;
	public GameObject effects2;
	public GameObject heartEffect;
	public GameObject poisonFXLocal;
	public GameObject poisonFXWorld;
	public GameObject poisonFXExplode;
	public GameObject fruitJuice;
	GameObject player;
	Transform monkeyRoot;
	Barty2DEnvMove_Ctrl moveScript;
	
	public bool isEscaping;
	
	float factor = 35;
	bool isFlying;
	
	int rotateSpeed;
	
	bool farFruit;
	float PosZ;
	
	GameObject GameCtrller;
	GameCtrl GameCtrl;
	
	Vector3 initPos;
	Vector3 initScale;
	
	public AudioClip flySFX;
	public AudioClip dropSFX;
	public AudioClip bounceSFX;
	public AudioClip collectSFX;
	
	Transform parent;

	Transform monkeyChild;
	
	int bounceCount;
	
	/// <summary>
	/// Needs a GameController-tagged object with GameCtrl, a Player-tagged object, and a root with
	/// a "monkey" child holding "FruitSwipeDetectBig"; if "monkey" is missing, the lookup on the
	/// next line throws.
	/// </summary>
	void Awake(){
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		player = GameObject.FindGameObjectWithTag("Player");
		GameCtrl = GameCtrller.GetComponent("GameCtrl") as GameCtrl;
		monkeyRoot = transform.root;
		monkeyChild = monkeyRoot.transform.FindChild("monkey");
		moveScript = monkeyRoot.GetComponent(typeof(Barty2DEnvMove_Ctrl)) as Barty2DEnvMove_Ctrl;
		parent = monkeyChild.FindChild("FruitSwipeDetectBig");
		initScale = transform.localScale;
	}
	
	void Start(){
		
		// Layer 19 when bouncing is enabled, 18 otherwise; Fly later switches the fruit to 20, or
		// to 19 after game over.
		if (BartyCtrl.canBounce == 1) gameObject.layer = 19;
		else gameObject.layer = 18;
		//THIS IS REQUIRED TO RESET ALL BANANA TO FRONT
		Component[] bananaLayerOrderCtrl = monkeyRoot.GetComponentsInChildren(typeof(BananaLayerOrderCtrl));
        foreach (BananaLayerOrderCtrl ba in bananaLayerOrderCtrl){
			ba.LayerOrder();
		}
		
		// Groups deeper than z = 20 count as far: they move at half speed (1.1 against 2.2) and
		// shrink to 0.6 so they look distant.
		if (monkeyRoot.position.z > 20){
			farFruit = true;
			moveScript.speed = 1.1f;
			transform.root.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		}
		else{
			farFruit = false;
			moveScript.speed = 2.2f;
			transform.root.localScale = new Vector3(1, 1, 1);
		}
	}
	
	void Update(){
		// rotateSpeed is in degrees per second about z; Fly sets it to 1–999 and a floor bounce
		// sets it to 0.
		if (isFlying) transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
		
		if (isEscaping){
			// An escaping fruit returns its whole monkey root to the "Enemies" pool once past x =
			// 12.
			if (monkeyRoot.position.x > 12) PathologicalGames.PoolManager.Pools["Enemies"].Despawn(monkeyRoot);
		}
	}
    /// <summary>
    /// Grows the bananaBunch child by 1.666 and moves this object by -PosZ over one second; a
    /// sorting order that starts below 10 is raised toward 30, e.g. from 4, halfway through it is
    /// (int)Lerp(4,30,0.5) = 17.
    /// </summary>
    IEnumerator TravelToZ(){ 
    	Transform fruitSprite = transform.FindChild("bananaBunch");
    	iTween.ScaleBy(fruitSprite.gameObject, iTween.Hash("amount", new Vector3(1.666f, 1.666f, 1.666f), "time",1));
    	
    	iTween.MoveBy(gameObject, iTween.Hash("z",-PosZ,"time",1));
    	
    	int currentSorting = (fruitSprite.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder;
    	if (currentSorting < 10) {
    	float startTime = Time.time;
	        while (Time.time < startTime + 1) {
	            (fruitSprite.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = (int) Mathf.Lerp(currentSorting,30, (Time.time - startTime) / 1);
	            yield return null;
	        }
        }
    }
	
	/// <summary>
	/// Declared as a coroutine so the Pirate branch can wait before destroying the fruit.
	/// </summary>
	IEnumerator OnCollisionEnter(Collision other){
		// An escaping fruit that is not flying and bumps a non-escaping fruit makes that fruit's
		// monkey escape too.
		if (other.gameObject.tag == "fruits" && !isFlying && isEscaping){
			fruitsCtrl otherFruit = other.gameObject.GetComponent(typeof(fruitsCtrl)) as fruitsCtrl;
			if (!otherFruit.isEscaping){
				MonkeyEscapeCtrl ms = other.transform.root.GetComponentInChildren(typeof(MonkeyEscapeCtrl)) as MonkeyEscapeCtrl;
				if (ms) ms.Escape();
			}
		}
		
		else if (other.gameObject.tag == "playerCollider") {
			if (this.gameObject.tag == "fruits"){
				if (!(player.GetComponent(typeof(BartyCtrl)) as BartyCtrl).isGameOver){
					// Fly starts only if the fruit is not already flying, but scoring below runs
					// either way.
					if (!isFlying) StartCoroutine(Fly(Vector3.zero));
				
					BartyCtrl bCtrl = player.GetComponent(typeof(BartyCtrl)) as BartyCtrl;
		        	// Stamina grows by the damage value; Fly reads stamina to scale the horizontal
		        	// launch.
		        	bCtrl.stamina += bCtrl.damage;
					GameCtrl.AddCombo();
					float raWRchance = Random.Range(0.0f, 1.0f);
					if (raWRchance > 0.8f){ //raWr!!!!! 20% chance to raWr when collecting fruits
						bCtrl.PlayRawr();
					}
					GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(heartEffect, true);
					spawnedFX.transform.position = other.transform.position + new Vector3(1,2,0);
					GameObject ppText = (GameObject)Instantiate(ptText, transform.position + offset , Quaternion.identity);
					(ppText.GetComponent(typeof(Barty2DEnvMove_Ctrl)) as Barty2DEnvMove_Ctrl).enabled = false;
					(ppText.GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + 100;
					GameCtrl.ptJump(100);
					GameCtrller.SendMessage("AddBananaEatenCount");
				
					GameObject seffect2 = CFX_SpawnSystem.GetNextObject(fruitJuice, true);
					seffect2.transform.position = other.transform.position + new Vector3(1,1,0);
				}
			}
			
			else if (this.gameObject.tag == "poisonFruits"){
				GameCtrl.ResetCombo();
				// A poison fruit damages the player's face child and sets the monkey's "fly"
				// animator flag.
				other.transform.FindChild("Piggy_FaceFX@runChase").SendMessage("TakeDamage", "PoisonBanana");
				GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(poisonFXExplode, true);
				spawnedFX.transform.position = transform.position;
				(monkeyChild.GetComponent(typeof(Animator)) as Animator).SetBool("fly", true);
			}
			
			(other.transform.FindChild("Piggy_FaceFX@runChase").GetComponent(typeof(Animator)) as Animator).SetTrigger("Eat");
			AudioSource.PlayClipAtPoint(collectSFX, transform.position);
			
			Reset();
		}
		
		else if (other.gameObject.tag == "Pirate"){
			// Hitting a pirate gives 150 points for a normal fruit and 400 for a poison one.
			GameObject ppText = (GameObject)Instantiate(ptText, transform.position + offset , Quaternion.identity);
			(ppText.GetComponent(typeof(Barty2DEnvMove_Ctrl)) as Barty2DEnvMove_Ctrl).enabled = false;
			
			if (this.gameObject.tag == "fruits"){
				(ppText.GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + 150;
				GameCtrl.ptJump(150);
				GameObject seffect2 = CFX_SpawnSystem.GetNextObject(fruitJuice, true);
				seffect2.transform.position = other.transform.position + new Vector3(2,1,0);
				GameCtrller.SendMessage("AddBananaHitPirateCount");
			}
			else if (this.gameObject.tag == "poisonFruits"){
				GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(poisonFXExplode, true);
				spawnedFX.transform.position = transform.position;
				(ppText.GetComponent(typeof(TextMesh)) as TextMesh).text = "+" + 400;
				GameCtrl.ptJump(400);
				GameCtrller.SendMessage("AddPoisonBananaHitPirateCount");
			}
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -6);

			AudioSource.PlayClipAtPoint(dropSFX, transform.position);
			
			(other.gameObject.GetComponentInChildren(typeof(Animator)) as Animator).SetTrigger("DrawSword");
			GameCtrl.AddCombo();
			
			float angerChance = Random.Range(0.0f, 1.0f);
			if (angerChance > 0.6f){ //Angry chance is 40% when hitting pirates
				GameObject angryMonkey = other.transform.root.gameObject;
				angryMonkey.SendMessage("PlayAngrySFX");
			}
			
			// The fruit stays for 0.2 s before destruction, so further collisions in that time
			// still reach this method.
			yield return new WaitForSeconds(0.2f);
			
			Reset();
		}
		
		else if (other.gameObject.tag == "floor") {
			// Only one bounce: bounceCount rises on every floor contact, so a non-poison fruit
			// with canBounce == 1 gets a small upward push on its first contact, and the second
			// contact falls to the else branch.
			if (bounceCount < 1 && this.gameObject.tag != "poisonFruits" && BartyCtrl.canBounce == 1){
				rigidbody.AddForce(new Vector3(0, 10, 0));
				AudioSource.PlayClipAtPoint(bounceSFX, transform.position);
				rotateSpeed = 0;
			}
			else{
				// A fruit that lands is wasted: it splashes, resets the combo, is destroyed and is
				// counted.
				if (this.gameObject.tag == "fruits"){
					GameObject sEffect = CFX_SpawnSystem.GetNextObject(fruitJuice, true);
					sEffect.transform.position = transform.position;
				}
				else if (this.gameObject.tag == "poisonFruits"){
					GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(poisonFXExplode, true);
					spawnedFX.transform.position = transform.position;
				}
				GameCtrl.ResetCombo();
				AudioSource.PlayClipAtPoint(dropSFX, transform.position);
				Reset();
				GameCtrller.SendMessage("AddWastedBananaCount");
			}
			bounceCount++;
		}
		else if (other.gameObject.tag == "limit" && isEscaping && !isFlying){
			PathologicalGames.PoolManager.Pools["Enemies"].Despawn(monkeyRoot);
		}
		else{
			AudioSource.PlayClipAtPoint(bounceSFX, transform.position);
		}
	}
	
	void Reset(){
		// Destroys only this fruit object, after 0.02 s.
		Destroy(this.gameObject, 0.02f);
		
	}
	
	//a bit of physics to send fruits in the air
	IEnumerator Fly(Vector3 gforce){
		// Game-over state is read once, so every launch choice below uses the value from the
		// moment of launch.
		bool isGameOver = (player.GetComponent(typeof(BartyCtrl)) as BartyCtrl).isGameOver;
		
		//DEFINE WHICH CHILD THE FRUIT BELONGS - big set or small set
		Transform fruitCat;
		// With a monkey child, the fruit goes under the detector's parent and the sprite path
		// gains "SwipeFruits/", e.g. "SwipeFruits/FruitSprite (FruitSwipeDetectBig)".
		if (monkeyChild != null) fruitCat = parent.parent;
		else fruitCat = parent;
		
		//UNPARENT THE FRUIT FROM MONKEY GROUP AND PARENT IT TO CHILD SET
		transform.parent = fruitCat;
		
		//GET THE GENERAL DIRECTION POSITION OF THE FRUIT BASED ON THE FRUIT CHILD NAME
		Transform sprite;
		if (monkeyChild != null) sprite = fruitCat.FindChild("SwipeFruits/FruitSprite (" + parent.name + ")");
		else sprite = fruitCat.FindChild("FruitSprite (" + parent.name + ")");
		
		//ACTIVATE THE CORRECT FRUIT
		parent.gameObject.SetActive(false);
		transform.gameObject.SetActive(true);
		sprite.gameObject.SetActive(true);
		
		// Depth below 15 counts as 0, so the sprite does not travel in z; e.g. local z -25 gives
		// PosZ 25 and a sprite target z of -25.
		PosZ = Mathf.Abs(fruitCat.transform.localPosition.z);
		float travelPosZ = PosZ;
		
		if (PosZ < 15) {
			PosZ = 0;
			travelPosZ = 0;
		}
		if (isGameOver){ //When hitting fruits after game over, change the travelZ to get out of the wood/obstacle way.
			// After game over, with the detector at z 0, travelPosZ -20 sends the sprite to z =
			// 20.
			if (parent.localPosition.z == 0){ //hitting obstacle
				travelPosZ = -20;
			}
		}
		//GET THE POSITION OF THE FRUIT + +z VALUE OF THE FRUIT, 
		//THIS VALUE IS WHERE THE FRUIT WILL BE ORIENTED TO AT THE TIME IT FLIES OUT OF THE SCREEN
		Transform bananaBunchTransform = sprite;
		
			// initPos is only recorded while still zero, so a later Fly keeps the first launch
			// point; the sprite's sorting order 4 is set at the same time.
			if (initPos.x == 0 && initPos.y == 0){
				initPos.x = transform.position.x;
				initPos.y = transform.position.y;
				(bananaBunchTransform.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 4;
			}
		
		if (bananaBunchTransform){
			float finalZ = travelPosZ;
			// The sprite moves over one second to the fixed point (9.85, 0.063, -finalZ).
			iTween.MoveTo(bananaBunchTransform.gameObject, iTween.Hash("position", new Vector3(9.85f,0.063f, -finalZ), "time", 1));
			
		}
		
		BartyCtrl bCtrl = player.GetComponent(typeof(BartyCtrl)) as BartyCtrl;
		if (isGameOver){
			gameObject.layer = 19;
			rigidbody.velocity = Vector3.zero;
			// After game over, the fruit is thrown at the pig: an offset of (6,8) has distance 10,
			// so the impulse is (6,8)×15 = (90,120), with z 0.
			Vector3 launchVect = new Vector3(bCtrl.pig.transform.position.x - initPos.x, bCtrl.pig.transform.position.y - initPos.y);
			float distance = Mathf.Sqrt(Mathf.Pow(launchVect.x, 2) + Mathf.Pow(launchVect.y, 2));
	        rigidbody.AddForce(launchVect * (10 + distance/2f), ForceMode.Impulse);
			enabled = true;
		}

		else {
			rigidbody.velocity = Vector3.zero;
			// Horizontal impulse grows with stamina: stamina 260 gives 10 + 60/30 = 12, with 13
			// upward.
			rigidbody.AddForce(new Vector3(10 + ((bCtrl.stamina - 200)/30) ,13,0) ,ForceMode.Impulse); 
			gameObject.layer = 20;
		}
		
		// A new AudioSource is added on each call.
		AudioSource aSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		aSource.clip = flySFX;
		aSource.Play();
		
		//REPOSITION COLLIDER
		transform.localScale = sprite.localScale;
		if (bananaBunchTransform){
			transform.localPosition = bananaBunchTransform.localPosition;
			transform.localEulerAngles = new Vector3(0,0,0);
	
		}
		
	
		// The upper bound of the integer Random.Range is exclusive, so the spin is 1–999.
		rotateSpeed = Random.Range(1,1000);
		isFlying = true;
		
		yield return new WaitForSeconds(.05f);
	}
}
