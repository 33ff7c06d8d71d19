/*
 * Runs a revive panel. While it is enabled, GetInventory refreshes the saved devil-fruit count and
 * the cost label every second. RevivePressed spends reviveCost fruit, raises the cost, sends
 * ReviveBack and reports achievements from the saved revive total; without enough fruit it opens
 * either the shop or a dialog at random. GiveUp sends ReviveBack, ends the pirate's run and counts
 * deaths toward achievements. GetReward adds one fruit and hides the free-revive button.
 */
using UnityEngine;

public class reviveCtrl : MonoBehaviour {

	public GameObject notificationCtrl;
	public GameObject gameCenter;

	public GameObject inventoryFruitLabel;
	public GameObject reviveCostLabel;

	public GameObject barty;
	public GameObject gameCtrl;
	
	public GameObject pauseButton;
	
	public GameObject devilsFruit;
	
	int reviveCost;
	int devilsFruitInventory;
	int reviveCount;
	
	public reviveCtrl(){
		// OnEnable does not reset the cost, so it keeps rising for as long as this component
		// exists.
		reviveCost = 1;
	}
	
	void OnEnable(){
		
	
		// A delay of 0 and a repeat of 1 run GetInventory at once and then every second until
		// OnDisable cancels it.
		InvokeRepeating("GetInventory",0,1);
		
		TweenPosition tween;
		tween = transform.parent.FindChild("FreeReviveButton").GetComponent(typeof(TweenPosition)) as TweenPosition;
		// Rewinding the tween first makes the slide-in play again each time the panel opens.
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	void OnDisable(){
		CancelInvoke("GetInventory");
	}
	
	public void GetInventory(){
		devilsFruitInventory = PlayerPrefs.GetInt("devilFruits");
		(inventoryFruitLabel.GetComponent(typeof(UILabel)) as UILabel).text = "" + devilsFruitInventory;	
		(reviveCostLabel.GetComponent(typeof(UILabel)) as UILabel).text = "x " + reviveCost;
		
		GameCtrl gCtrl = gameCtrl.GetComponent(typeof(GameCtrl)) as GameCtrl;
		// When the game is paused partway through a run, the pause button stops taking clicks
		// until a revive turns it back on.
		if (gCtrl.pauseSpeed == 0 && gCtrl.dist > 0){
			(pauseButton.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;

		}
	}
	
	public void GetReward(){
		devilsFruitInventory = PlayerPrefs.GetInt("devilFruits");
		
		PlayerPrefs.SetInt("devilFruits", (devilsFruitInventory+1));
		(gameCtrl.GetComponent(typeof(GameCtrl)) as GameCtrl).hasGetReward = true;
		transform.parent.FindChild("FreeReviveButton").gameObject.SetActive(false);
		GetInventory();
		
	}
	
	public void RevivePressed(){
		// This check uses the count cached by the last GetInventory call; it does not read
		// PlayerPrefs again.
		if (devilsFruitInventory >= reviveCost){
			(pauseButton.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = true;
			Instantiate(devilsFruit, new Vector3(-6, 6, 0), Quaternion.identity);
			
			gameCtrl.SendMessage("ReviveBack");
			
			PlayerPrefs.SetInt("devilFruits", (devilsFruitInventory-reviveCost));
			
			// Each revive costs one more than the last: 1, then 2, then 3, so three revives spend
			// 6 fruit.
			reviveCost++;
			
			reviveCount = PlayerPrefs.GetInt("reviveCount");
			reviveCount++;
			
			// Thresholds are cumulative: a total of 3 reports zombie_master and helping_hand, and
			// a total of 100 adds immortal.
			if (reviveCount >= 100) {
				notificationCtrl.SendMessage("reportCustomAchievement", "achievement_immortal");
				notificationCtrl.SendMessage("reportCustomAchievement", "achievement_zombie_master");
				notificationCtrl.SendMessage("reportCustomAchievement", "achievement_helping_hand");
			}
			else if (reviveCount >= 3) {
				notificationCtrl.SendMessage("reportCustomAchievement", "achievement_zombie_master");
				notificationCtrl.SendMessage("reportCustomAchievement", "achievement_helping_hand");
			}
			else if (reviveCount >= 1) notificationCtrl.SendMessage("reportCustomAchievement", "achievement_helping_hand");
				
			
			PlayerPrefs.SetInt("reviveCount", reviveCount);
			Debug.Log(reviveCount);
		}
		else {
			// Random.Range(0f, 1f) spans 0 to 1 inclusive, so about 40% of the time this opens the
			// shop.
			float dFruitChance = Random.Range(0f, 1f);
			if (dFruitChance > 0.6f) gameCtrl.SendMessage("Shop");
			else notificationCtrl.SendMessage("DialogPopUpDFruit");
		}
	}
	
	public void GiveUp(){
		CancelInvoke("GetInventory");
		
		gameCtrl.SendMessage("ReviveBack");
		barty.SendMessage("PirateGameOverAction");
		
		//REPORT ACHIEVEMENT
		int deathCount = PlayerPrefs.GetInt("DeathCount");
		deathCount ++;
		PlayerPrefs.SetInt("DeathCount", deathCount);
		
		// A death total of 10 to 99 reports only more_than_a_cat; 100 or more also reports
		// never_give_up.
		if (deathCount >= 100) {
			notificationCtrl.SendMessage("reportCustomAchievement", "achievement_never_give_up");
			notificationCtrl.SendMessage("reportCustomAchievement", "achievement_more_than_a_cat");
		}
		else if (deathCount >= 10) notificationCtrl.SendMessage("reportCustomAchievement", "achievement_more_than_a_cat");
	}
}
