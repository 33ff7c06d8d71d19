/*
 * Runs the shield, head-ram and coin-magnet power-ups as timed coroutines. Each coroutine sets
 * public flags that BartyCtrl and others read, shows its image under PowerUpImgGrp and plays a
 * roar by message first. Durations are base seconds plus saved upgrade levels, loaded in Start
 * together with the GameCtrl lookup. Start must run before any power-up starts.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BartyPowerUpCtrl : MonoBehaviour
{	
	//numeric values
	public bool isCoinMagnetOn;
	public bool isShieldOn;
	public bool isHeadRamOn;
	
	//public game objects or prefabs
	public GameObject pirate;
	
	//private values
	private float coinMagnetDur;
	private float shieldDur;
	private float headRamDur;
	private GameObject GameCtrller;
	private GameCtrl GameCtrl;
	private Transform powerUpGrp;

	// Use this for initialization
	public void Start () {
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		this.GameCtrl = (GameCtrl) GameCtrller.GetComponent ("GameCtrl");
		GetPowerUpDur();
		powerUpGrp = transform.FindChild("PowerUpImgGrp");
	}
	
	public void GetPowerUpDur(){
		// An unsaved key reads as 0, giving the base time; for example, magnetDurLvl 3 gives 11
		// seconds.
		coinMagnetDur = 8 + PlayerPrefs.GetInt("magnetDurLvl");
		shieldDur = 6 + PlayerPrefs.GetInt("shieldDurLvl");
		headRamDur = 6 + PlayerPrefs.GetInt("ramDurLvl");
	}
	
	public IEnumerator StartShield() {
		gameObject.SendMessage("PlayRawr");
			
		isShieldOn = true;
		GameObject shieldImg = powerUpGrp.FindChild("Shield").gameObject;
		GameObject bubbleImg = powerUpGrp.FindChild("Bubble").gameObject;
		shieldImg.SetActive(true);
		bubbleImg.SetActive(true);
		yield return new WaitForSeconds(shieldDur);
		shieldImg.SetActive(false);
		bubbleImg.SetActive(false);
		isShieldOn = false;
	}
	
	public IEnumerator StartHeadRam() {
		gameObject.SendMessage("PlayRawr");
		
		// Head ram sets the shield flag too, so hits and stamina drain are ignored while it runs.
		isShieldOn = true;
		isHeadRamOn = true;
		GameObject headRamImg = powerUpGrp.FindChild("HeadRam").gameObject;
		headRamImg.SetActive(true);
		
		float currentDiffFactor = GameCtrl.diffFactor;
		
		// Speeds play to at least 2.2, or by 30% if already there: 2.0 becomes 2.2, and 3.0
		// becomes 3.9.
		if(GameCtrl.diffFactor < 2.2f) GameCtrl.diffFactor = 2.2f;
		else GameCtrl.diffFactor = GameCtrl.diffFactor * 1.3f;
		float ramDiffFactor = GameCtrl.diffFactor;
		
		((Animator)this.GetComponent(typeof(Animator))).SetBool("Charge", true);
		((Animator)pirate.GetComponent(typeof(Animator))).SetBool("PigCharging", true);
		yield return new WaitForSeconds(headRamDur);
		//Back to normal
		GameCtrl.diffFactor = currentDiffFactor + GameCtrl.diffFactor - ramDiffFactor;
		yield return new WaitForSeconds(1);
		
		headRamImg.SetActive(false);
		// Protection lasts one second past the speed restore.
		isShieldOn = false;
		isHeadRamOn = false;
		((Animator)this.GetComponent(typeof(Animator))).SetBool("Charge", false);
		((Animator)pirate.GetComponent(typeof(Animator))).SetBool("PigCharging", false);
	}
	
	public IEnumerator StartCoinMagnet() {
		gameObject.SendMessage("PlayRawr");
		
		isCoinMagnetOn = true;
		GameObject coinMagnetImg = powerUpGrp.FindChild("CoinMagnet").gameObject;
		coinMagnetImg.SetActive(true);
		
		yield return new WaitForSeconds(coinMagnetDur);
		coinMagnetImg.SetActive(false);
		isCoinMagnetOn = false;
	}
}
