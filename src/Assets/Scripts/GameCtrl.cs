/*
 * Runs one play session. Awake resets time scale, difficulty and speed and reads the coin-doubling
 * flag, and Start finds the player, applies the saved sound setting and launches ReadyGo. ReadyGo
 * shows a countdown, then tells the player root and the tutorial object to begin. Each frame
 * Update adds distance and points, refreshes the HUD labels and raises difficulty every ten
 * seconds. Other objects call the combo, point, gold, revive, shop and counter methods, and
 * GameOver adds the session's gold to PlayerPrefs before loading scene 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameCtrl : MonoBehaviour {
	
	//Public Controls
	public Transform setPrice;

	public GameObject enemiesPool;
	public GameObject uiRoot;
	
	public GameObject fadeout;
	public GameObject ready;
	public GameObject go;

	public GameObject DistanceTxt;
	public GameObject GoldTxt;
	public GameObject comboLabel;

	public int goldCount;
	public float gameSpeed = 6.6f;
	public float dist;
	public float points;
	public float diffFactor;
	public float pauseSpeed;
	public float stamina = 100;
	public float damage = 30;
	
	public int combo;
	
	public int bananaEatenCount;
	public int bananaHitPirateCount;
	public int poisonBananaHitPirateCount;
	public int wastedBananaCount;
		
	public bool rewardVideoCached = false;// if reward video is cache
	public bool hasGetReward = false;

	//Private Controls
	private GameObject player;
	private float lastIncDiffTime;
	private bool isDblCoin;
	
	
	private string gPackPrice;
	private string gBagPrice;
	private string gChestPrice;
	private string gMountPrice;
	private string dFruitPrice;
	private string noAdsPrice;
	private string coinDblPrice;
	
	
	// Use this for initialization
	public virtual void Awake () {
		// Time.timeScale is set back to 1 so timed waits such as ReadyGo's WaitForSeconds run at
		// normal speed.
		Time.timeScale = 1;
		diffFactor = 1;
		gameSpeed = 6.6f;
		CheckIfDblCoin();
	}
	
	public virtual void Start () {
		Shader.WarmupAllShaders();// Prewarm all shaders
		player = GameObject.FindGameObjectWithTag("Player");
		Screen.sleepTimeout = 0;
		
		lastIncDiffTime = Time.time;
		
		// Sound is muted only when the key exists and holds 0; a missing key leaves volume at 1.
		if (PlayerPrefs.HasKey("Sound") && PlayerPrefs.GetInt("Sound") == 0)
			AudioListener.volume = 0;
		else
			AudioListener.volume = 1;	
		
		StartCoroutine(ReadyGo());
	}
	
	public virtual IEnumerator ReadyGo(){
		ready.SetActive(true);
		yield return new WaitForSeconds(1);
		ready.SetActive(false);
		go.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		go.SetActive(false);
		
		// Update multiplies its distance and points gain by pauseSpeed, so setting it to 1 here
		// starts that gain.
		pauseSpeed = 1;
		player.transform.root.SendMessage("startMove");
		GameObject.FindGameObjectWithTag("tutorial").SendMessage("BartyTutorial");
	}
	

	// Update is called once per frame
	public virtual void Update () {			
		// For nonzero gameSpeed the two gameSpeed terms cancel, so both counters grow by 10 ×
		// diffFactor × pauseSpeed per second; at diffFactor 1.3 and pauseSpeed 1 that is 13 per
		// second.
		dist += ((10f * (diffFactor * gameSpeed/gameSpeed))*pauseSpeed * Time.deltaTime);
		points += ((10f * (diffFactor * gameSpeed/gameSpeed))*pauseSpeed  * Time.deltaTime);
		
		// The label shows points, not dist, rounded to a whole number.
		DistanceTxt.GetComponent<UILabel>().text = Mathf.Round(points). ToString() + " pts";
		GoldTxt.GetComponent<UILabel>().text = goldCount.ToString();
		
		// Faster runs once more than ten seconds have passed since the last increase, and the
		// interval then restarts from now.
		if (!(Time.time - lastIncDiffTime <= 10))
		{
			Faster();
			lastIncDiffTime = Time.time;
		}
		
		// A full collection is forced on every 30th frame, about twice a second at 60 fps.
		if(Time.frameCount % 30 == 0)
			System.GC.Collect();
	}
	
	/// <summary>
	/// Expects at least seven entries. Index 4 is a prefix put before each of the others and is not
	/// assigned to any item; e.g. prices[0] "0.99" with prefix "$" gives the gold pack "$0.99".
	/// </summary>
	public virtual void SetItemsPrice(string[] prices){
		string prefix = prices[4];
		setPrice.FindChild("GoldPackContainer").GetComponent<ShopItemsCtrl>().shopCost = prefix + prices[0];
		setPrice.FindChild("GoldBagContainer").GetComponent<ShopItemsCtrl>().shopCost = prefix + prices[1];
		setPrice.FindChild("GoldChestContainer").GetComponent<ShopItemsCtrl>().shopCost = prefix + prices[2];
		setPrice.FindChild("GoldMountainContainer").GetComponent<ShopItemsCtrl>().shopCost = prefix + prices[3];
		setPrice.FindChild("NoAdsContainer").GetComponent<ShopItemsCtrl>().shopCost = prefix + prices[5];
		setPrice.FindChild("CoinDblContainer").GetComponent<ShopItemsCtrl>().shopCost = prefix + prices[6];
	}

	public virtual void RewardVideoCached(){//if reward video is cached
		rewardVideoCached = true;
	}
	
	/// <summary>
	/// The label only appears from the second consecutive call; a combo of 1 just counts.
	/// </summary>
	public virtual void AddCombo(){
		combo += 1;
		
		if(combo > 1){
			// Alpha 0 marks the label as hidden, so the slide-in tween plays only when it first
			// becomes visible; later calls only replay the scale pulse with the new count.
			if(comboLabel.GetComponent<UILabel>().alpha == 0){ // 1st activation
				comboLabel.GetComponent<UILabel>().alpha = 1;	
				TweenPosition tweenLoc = (TweenPosition)comboLabel.GetComponent("TweenPosition");
				tweenLoc.ResetToBeginning();
				tweenLoc.PlayForward();					
				}
			comboLabel.GetComponent<UILabel>().text = "BANANA \n COMBO x" + combo;
			TweenScale tweenScale = (TweenScale)comboLabel.GetComponent("TweenScale");
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
	}
	
	public virtual void ResetCombo(){
		// Pays combo × 80 bonus points and picks a word by tier: 2–4 GREAT, 5–9 AWESOME, 10–14
		// FANTASTIC, 15 and up SUPERB. For example, a combo of 6 shows AWESOME! +480PTS.
		if(combo > 1){ // do an action when combo break
			TweenPosition tweenLoc = (TweenPosition)comboLabel.GetComponent("TweenPosition");
			tweenLoc.ResetToBeginning();
			tweenLoc.PlayForward();					
		
			ptJump(combo * 80);

			string cmb = null;
			if(combo < 5)
				cmb = "GREAT!";
			else if(combo >= 5 && combo < 10)
				cmb = "AWESOME!";
			else if(combo >= 10 && combo < 15)
				cmb = "FANTASTIC!";
			else if(combo >= 15)
				cmb = "SUPERB!";
			comboLabel.GetComponent<UILabel>().text = cmb + "\n +" + (combo * 80) + "PTS";
			// combo is cleared only after the text is built, because the text still needs its
			// value.
			combo = 0;
			
			// The alpha tween is enabled as well as replayed so the label's alpha animation runs
			// after the break message.
			TweenAlpha tweenAlpha = (TweenAlpha)comboLabel.GetComponent("TweenAlpha");
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
			tweenAlpha.enabled = true;
		}
		else if (combo <= 1)
			combo = 0;
	}
	
	/// <summary>
	/// Adds points directly, apart from Update's steady gain, and enables the label's scale tween
	/// as a pulse.
	/// </summary>
	public virtual void ptJump(float pointsValue){
		points += pointsValue;
		DistanceTxt.GetComponent<TweenScale>().enabled = true;
	}

	/// <summary>
	/// With the doubler owned each value counts twice. The sum is truncated to int, e.g. 10 gold
	/// plus 2.5 doubled gives 15.
	/// </summary>
	public virtual void goldJump(float coinValue){
		if(isDblCoin)
			goldCount = (int)(goldCount + (coinValue * 2));
		else
			goldCount = (int)(goldCount + (coinValue));
		GoldTxt.GetComponent<TweenScale>().enabled = true;
		
	}
	
	/// <summary>
	/// Called from Update about every ten seconds. It adds 0.03 while the factor is below 3, then
	/// 0.015. Going from 1 to 3 takes 67 steps, at least eleven minutes.
	/// </summary>
	public virtual void Faster(){
		//Difficulit by how fast gamespeed
		if(diffFactor < 3)
			diffFactor += 0.03f;
		else
			diffFactor += 0.015f;
	}
	
	/// <summary>
	/// Only ever sets the flag true, and a missing key reads as 0.
	/// </summary>
	public virtual void CheckIfDblCoin(){
		if(PlayerPrefs.GetInt("coinDbler") == 1)
			isDblCoin = true;
	}
	
	public virtual void UnMute(){
		uiRoot.GetComponent<AudioSource>().mute = false;
		uiRoot.transform.FindChild("ShopContainer").FindChild("Shop Panel").GetComponent<AudioSource>().mute = false;
		uiRoot.transform.FindChild("PauseContainer").FindChild("Pause Panel").GetComponent<AudioSource>().mute = false;
	}
	
	public virtual void RevivePanel(){
		uiRoot.transform.FindChild("ReviveContainer").gameObject.SetActive(true);
	}
	
	public virtual void ReviveBack(){
		uiRoot.transform.FindChild("ReviveContainer").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The message that opens the fruit page goes to the first ArrowNext found under the shop.
	/// </summary>
	public virtual IEnumerator Shop(){
		GameObject shop = uiRoot.transform.FindChild("ShopContainer").gameObject;
		shop.SetActive(true);
		yield return null;//let the shop start first
		shop.GetComponentInChildren<ArrowNext>().SendMessage("GoToShopDevilsFruit");
	}
	
	/// <summary>
	/// Adds this session's gold to the stored total, where a missing key counts as 0, before
	/// leaving for scene index 1.
	/// </summary>
	public virtual void GameOver(){
		PlayerPrefs.SetInt("CurrentGold", PlayerPrefs.GetInt("CurrentGold") + goldCount);
		Application.LoadLevel(1);
	}
	
	public virtual void AddBananaEatenCount(){
		bananaEatenCount += 1;
	}
	
	public virtual void AddBananaHitPirateCount(){
		bananaHitPirateCount += 1;
	}
	
	public virtual void AddPoisonBananaHitPirateCount(){
		poisonBananaHitPirateCount += 1;
	}
	
	public virtual void AddWastedBananaCount(){
		wastedBananaCount += 1;
	}
}
