/*
 * Runs a four-tab shop carousel and its buy button. Each FixedUpdate finds the child of the active
 * tab's container nearest the view centre, reads its ShopItemsCtrl, plays a sound when the
 * selection changes, and shows one of three buttons based on levels stored in PlayerPrefs. Next
 * and Prev use the same nearest-child search to centre a neighbouring item. The tab methods change
 * tabNum and rebind centerOnChildScript together, because FixedUpdate, Next and Prev read both.
 * Buy either forwards money items to the in-app purchase object or spends gold and raises the
 * stored level.
 */
using UnityEngine;
using System.Collections;

public class ArrowNext : MonoBehaviour
{
    
    /// <summary>
    /// Index i of scollViews, centerOnChild and invis belongs to tab i; the tab methods touch
    /// indices 0 to 3, so each array needs at least four entries.
    /// </summary>
    public GameObject[] scollViews;
    public GameObject[] centerOnChild;
    public GameObject[] invis;
    
    public GameObject googleIAPCtrl;
    public GameObject notificationCtrl;
    public GameObject gameCenter;
    public GameObject upgradeButton;
    public GameObject upgradedButton;
    public GameObject purchasedButton;
    public GameObject firstTab;
    public GameObject fourthTab;
    
	private UICenterOnChild centerOnChildScript;
	private ShopItemsCtrl itemInfo;
	private float itemCost;
	private string itemType;
	private string itemLvlName;
	/// <summary>
	/// -10 matches no child index, so the first FixedUpdate after start or after a tab change
	/// always reloads the item info and plays the sound.
	/// </summary>
	private int nearestIndex = -10;
	private int tabNum;
	private GameObject GameCtrller;
	
	private string upgradeHealth = "ACHIEVEMENT_ID_UPGRADE_HEALTH";
	private string upgradeShield = "ACHIEVEMENT_ID_UPGRADE_SHIELD";
	private string upgradeMagnet = "ACHIEVEMENT_ID_UPGRADE_MAGNET";
	private string upgradeRam = "ACHIEVEMENT_ID_UPGRADE_RAM";
	private string upgradeFinger = "ACHIEVEMENT_ID_UPGRADE_FINGER";
	private string upgradeBanana = "ACHIEVEMENT_ID_UPGRADE_BANANA";
	private string upgradeLunchBox = "ACHIEVEMENT_ID_UPGRADE_LUNCH_BOX";
	private string backUpPlan = "ACHIEVEMENT_ID_BACK_UP_PLAN";
	private string invincible = "ACHIEVEMENT_ID_INVINCIBLE";
    
    public void Start () 
    {
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		// tabNum is still 0 here, so the first container is bound until a tab method rebinds it.
		centerOnChildScript = centerOnChild[tabNum].GetComponent<UICenterOnChild>();
    }

    public void FixedUpdate()
    {
		// Corners 0 and 2 are opposite corners, so their midpoint is the panel centre; for
		// example, corners (0,0) and (4,2) give (2,1).
		Vector3[] panelCenter = centerOnChildScript.mScrollView.panel.worldCorners;
	    Vector3 viewCenter = (panelCenter[2] + panelCenter[0]) * 0.5f;
	    // Subtracting the scaled momentum aims at where the scroll is heading rather than where it
	    // is now.
	    Vector3 drag = viewCenter - centerOnChildScript.mScrollView.currentMomentum * (centerOnChildScript.mScrollView.momentumAmount * 0.1f);
	    
	    
	    var childCount = centerOnChild[tabNum].transform.childCount;
	    // Starting at MaxValue lets the first child always win; the strict < keeps the lower index
	    // on ties.
	    var delta = float.MaxValue;
	    Transform nearest = null;
	    int index = 0;
	    for (var i = 0 ; i < childCount; ++i)
	    {
	        var child = centerOnChild[tabNum].transform.GetChild(i);
	        var d = Vector3.SqrMagnitude(child.position - drag);
	        // Compares squared distances, which avoids square roots and gives the same ordering.
	        if (d < delta)
	        {
	            delta = d;
	            nearest = child;
	            index = i;
	        }
	    }
	    if(nearestIndex != index)
	    {	
		    // The selected child must carry a ShopItemsCtrl, and the container needs at least one
		    // child, or GetChild(0) fails.
		    itemInfo = centerOnChild[tabNum].transform.GetChild(index).gameObject.GetComponent<ShopItemsCtrl>();
		    itemType = itemInfo.itemType;
		    itemLvlName = itemInfo.levelName;
		    nearestIndex = index;
			transform.parent.GetComponent<AudioSource>().Play();
	    }
	    // Cost is reread every step, even when the selection is unchanged.
	    itemCost = itemInfo.cost;
	    
	    // Button state is refreshed every physics step, so it also follows level changes made by
	    // Buy.
	    CheckButton();
    }
    
    public void CheckButton()
    {
    	// GetInt returns 0 for an unset key, so an item never bought shows the upgrade button.
    	// Caps are 3 for health and 6 for powerDuration, powerRate and lunchBox. devilFruits
    	// always stays buyable, comingSoon always shows the upgraded button, and any other type
    	// caps at 1.
    	switch(itemType)
    	{
    		case "moneyItem":
    			// A money item at level 1 or higher shows the purchased button instead of the
    			// upgraded one.
    			if(PlayerPrefs.GetInt(itemLvlName) >= 1)
				{
					upgradedButton.SetActive(false);
		        	upgradeButton.SetActive(false);
		        	purchasedButton.SetActive(true);
				}else
				{
					UpgradeButtonActive();
				}
				break;
    		case "health":
    			if(PlayerPrefs.GetInt(itemLvlName) >= 3)
    			{
    				UpgradedButtonActive();
    			}else
    			{
    				UpgradeButtonActive();
    			}
    			break;
    		case "powerDuration":
    			if(PlayerPrefs.GetInt(itemLvlName) >= 6)
    			{
    				UpgradedButtonActive();
    			}else
    			{
    				UpgradeButtonActive();
    			}
    			break;
    		case "powerRate":
    			if(PlayerPrefs.GetInt(itemLvlName) >= 6)
    			{
    				UpgradedButtonActive();
    			}else
    			{
    				UpgradeButtonActive();
    			}
    			break;
			case "lunchBox":
    			if(PlayerPrefs.GetInt(itemLvlName) >= 6)
    			{
    				UpgradedButtonActive();
    			}else
    			{
    				UpgradeButtonActive();
    			}
    			break;
    		case "devilFruits":
    			UpgradeButtonActive();
		        break;
		    case "comingSoon":
    			UpgradedButtonActive();
		        break;
    		default:
    			if(PlayerPrefs.GetInt(itemLvlName) >= 1)
    			{
    				UpgradedButtonActive();
    			}else
    			{
    				UpgradeButtonActive();
    			}
		        break;
    	}
    }
    /// <summary>
    /// Exactly one of the three buttons is left active.
    /// </summary>
    public void UpgradeButtonActive()
    {
    	upgradedButton.SetActive(false);
        upgradeButton.SetActive(true);
        purchasedButton.SetActive(false);
    }
    /// <summary>
    /// The upgraded button is shown alone.
    /// </summary>
    public void UpgradedButtonActive()
    {
    	upgradedButton.SetActive(true);
        upgradeButton.SetActive(false);
        purchasedButton.SetActive(false);
    }
    /// <summary>
    /// Centres the next item after the nearest one. On the last child, index+1 equals childCount,
    /// so the current item is centred again.
    /// </summary>
    public void Next()
    {
    	Vector3[] panelCenter = centerOnChildScript.mScrollView.panel.worldCorners;
    	Vector3 viewCenter = (panelCenter[2] + panelCenter[0]) * 0.5f;
    	Vector3 drag = viewCenter - centerOnChildScript.mScrollView.currentMomentum * (centerOnChildScript.mScrollView.momentumAmount * 0.1f);
	    
	    
	    var childCount = centerOnChild[tabNum].transform.childCount;
	    var delta = float.MaxValue;
	    Transform nearest = null;
	    int index = 0;
	    
	    for (var i = 0 ; i < childCount; ++i)
	    {
	        var child = centerOnChild[tabNum].transform.GetChild(i);
	        var d = Vector3.SqrMagnitude(child.position - drag);
	        if (d < delta)
	        {
	            delta = d;
	            nearest = child;
	            index = i;
	        }
	    }
	    if(index+1 < childCount)
	    {	
	    	centerOnChildScript.CenterOn(centerOnChild[tabNum].transform.GetChild(index+1));
	    }else
	    {
	    	centerOnChildScript.CenterOn(centerOnChild[tabNum].transform.GetChild(index));
	    }
    }
    
    /// <summary>
    /// Centres the previous item. At index 0 the current item is recentred instead of going below
    /// zero.
    /// </summary>
    public void Prev()
    {
    	Vector3[] panelCenter = centerOnChildScript.mScrollView.panel.worldCorners;
    	Vector3 viewCenter = (panelCenter[2] + panelCenter[0]) * 0.5f;
    	Vector3 drag = viewCenter - centerOnChildScript.mScrollView.currentMomentum * (centerOnChildScript.mScrollView.momentumAmount * 0.1f);
	    
	    
	    var childCount = centerOnChild[tabNum].transform.childCount;
	    var delta = float.MaxValue;
	    Transform nearest = null;
	    int index = 0;
	    
	    for (var i = 0 ; i < childCount; ++i)
	    {
	        var child = centerOnChild[tabNum].transform.GetChild(i);
	        var d = Vector3.SqrMagnitude(child.position - drag);
	        if (d < delta)
	        {
	            delta = d;
	            nearest = child;
	            index = i;
	        }
	    }
	    if(index-1 >= 0)
	    {	
	    	centerOnChildScript.CenterOn(centerOnChild[tabNum].transform.GetChild(index-1));
	    }else
	    {
	    	centerOnChildScript.CenterOn(centerOnChild[tabNum].transform.GetChild(index));
	    }
    }
    
    /// <summary>
    /// A coroutine, so it only runs through StartCoroutine. It shows tab 0, clicks the first tab
    /// through SendMessage, centres child 0, and after one frame centres child 3. The container
    /// needs at least four children.
    /// </summary>
    public IEnumerator GoToShopGold()
    {
    	scollViews[0].SetActive(true);
    	scollViews[1].SetActive(false);
    	scollViews[2].SetActive(false);
    	scollViews[3].SetActive(false);
    	
    	invis[0].SetActive(true);
    	invis[1].SetActive(false);
    	invis[2].SetActive(false);
    	invis[3].SetActive(false);
    	
    	firstTab.SendMessage("OnClick");
    	// The preset index means that if child 0 is first detected, FixedUpdate does not reload it
    	// or play the sound.
    	nearestIndex = 0;
    	centerOnChildScript.CenterOn(centerOnChild[0].transform.GetChild(0));
		yield return null;
    	centerOnChildScript.CenterOn(centerOnChild[0].transform.GetChild(3));  
    }
    /// <summary>
    /// Shows the fourth tab and clicks it. Centring is split across one yielded frame, and the last
    /// call targets child 0 of container 3.
    /// </summary>
    public IEnumerator GoToShopDevilsFruit()
    {
    	scollViews[0].SetActive(false);
    	scollViews[1].SetActive(false);
    	scollViews[2].SetActive(false);
    	scollViews[3].SetActive(true);
    	
    	invis[0].SetActive(false);
    	invis[1].SetActive(false);
    	invis[2].SetActive(false);
    	invis[3].SetActive(true);
    	
    	fourthTab.SendMessage("OnClick");
    	nearestIndex = 3;
    	centerOnChildScript.CenterOn(centerOnChild[0].transform.GetChild(3));
		yield return null;
    	centerOnChildScript.CenterOn(centerOnChild[3].transform.GetChild(0)); 
    }
    /// <summary>
    /// Each tab method resets nearestIndex, plays audio through the root's PlayAudio receiver, and
    /// rebinds centerOnChildScript before the next FixedUpdate uses it. It then shows only its own
    /// scroll view and invis object.
    /// </summary>
    public void firstButton()
    {
    	nearestIndex = -10;
    	transform.root.gameObject.SendMessage("PlayAudio");
    	tabNum = 0;
    	// Rebinding here keeps the script in step with tabNum; otherwise FixedUpdate would search
    	// one container while centring another.
    	centerOnChildScript = centerOnChild[tabNum].GetComponent<UICenterOnChild>();
    	scollViews[0].SetActive(true);
    	scollViews[1].SetActive(false);
    	scollViews[2].SetActive(false);
    	scollViews[3].SetActive(false);
    	
    	invis[0].SetActive(true);
    	invis[1].SetActive(false);
    	invis[2].SetActive(false);
    	invis[3].SetActive(false);
    }
    public void SecondButton()
    {
    	nearestIndex = -10;
    	transform.root.gameObject.SendMessage("PlayAudio");
    	tabNum = 1;
    	centerOnChildScript = centerOnChild[tabNum].GetComponent<UICenterOnChild>();
    	scollViews[0].SetActive(false);
    	scollViews[1].SetActive(true);
    	scollViews[2].SetActive(false);
    	scollViews[3].SetActive(false);
    	
    	invis[0].SetActive(false);
    	invis[1].SetActive(true);
    	invis[2].SetActive(false);
    	invis[3].SetActive(false);
    }
    public void ThirdButton()
    {
    	nearestIndex = -10;
    	transform.root.gameObject.SendMessage("PlayAudio");
    	tabNum = 2;
    	centerOnChildScript = centerOnChild[tabNum].GetComponent<UICenterOnChild>();
    	scollViews[0].SetActive(false);
    	scollViews[1].SetActive(false);
    	scollViews[2].SetActive(true);
    	scollViews[3].SetActive(false);
    	
    	invis[0].SetActive(false);
    	invis[1].SetActive(false);
    	invis[2].SetActive(true);
    	invis[3].SetActive(false);
    }
    public void FourthButton()
    {
    	nearestIndex = -10;
    	transform.root.gameObject.SendMessage("PlayAudio");
    	tabNum = 3;
    	centerOnChildScript = centerOnChild[tabNum].GetComponent<UICenterOnChild>();
    	scollViews[0].SetActive(false);
    	scollViews[1].SetActive(false);
    	scollViews[2].SetActive(false);
    	scollViews[3].SetActive(true);
    	
    	invis[0].SetActive(false);
    	invis[1].SetActive(false);
    	invis[2].SetActive(false);
    	invis[3].SetActive(true);
    }
    /// <summary>
    /// The order of checks matters. moneyItem goes to the purchase object with no gold check or
    /// deduction. Next come devilFruits, bouncyBanana and magicFinger, and last the generic
    /// level-up. Every gold branch needs currentGold &gt;= itemCost; otherwise the no-gold dialog
    /// opens.
    /// </summary>
    public void Buy()
    {
    	int currentGold = PlayerPrefs.GetInt("CurrentGold");
    	int itemLevel;
    	if(itemType == "moneyItem")
    	{
    		itemLevel = PlayerPrefs.GetInt(itemLvlName);
    		// Only the six listed names are forwarded; any other money item name does nothing.
    		switch(itemLvlName)
    		{
    			case "noAds":
    			googleIAPCtrl.SendMessage("RemoveAds");
    			notificationCtrl.SendMessage("SendIAPButtonEvent", "No Ads Pressed");
    			break;
    			case "coinDbler":
    			googleIAPCtrl.SendMessage("CoinDbl");
    			notificationCtrl.SendMessage("SendIAPButtonEvent", "Coin Dbl Pressed");
    			break;
    			case "goldPack":
    			googleIAPCtrl.SendMessage("GoldPack");
    			notificationCtrl.SendMessage("SendIAPButtonEvent", "Gold Pack Pressed");
    			break;
    			case "goldBag":
    			googleIAPCtrl.SendMessage("GoldBag");
    			notificationCtrl.SendMessage("SendIAPButtonEvent", "Gold Bag Pressed");
    			break;
    			case "goldChest":
    			googleIAPCtrl.SendMessage("GoldChest");
    			notificationCtrl.SendMessage("SendIAPButtonEvent", "Gold Chest Pressed");
    			break;
    			case "goldMountain":
    			googleIAPCtrl.SendMessage("GoldMountain");
    			notificationCtrl.SendMessage("SendIAPButtonEvent", "Gold Mountain Pressed");
    			break;
    		}
    	}else
    	if(currentGold >= itemCost && itemType == "devilFruits")
    	{
    		// The float result is truncated to int; for example, 100 gold minus cost 30 stores 70.
    		PlayerPrefs.SetInt("CurrentGold", (int)(currentGold - itemCost));
    		var currentUses = PlayerPrefs.GetInt("devilFruits");
    		// Each purchase adds 5 uses to the stored count rather than setting it.
    		PlayerPrefs.SetInt("devilFruits", currentUses+5);
    		Debug.Log(PlayerPrefs.GetInt("devilFruits"));
    		notificationCtrl.SendMessage("displayFeedback","Received 5 Devil's Fruits");
    		notificationCtrl.SendMessage("SendBuyEvent", "DevilsFruit");
    		notificationCtrl.SendMessage("reportAchievementById", backUpPlan);
    	}else
    	if(currentGold >= itemCost && itemType == "bouncyBanana")
    	{
    		PlayerPrefs.SetInt("CurrentGold", (int)(currentGold - itemCost));
    		// The level is set to 1 rather than incremented.
    		PlayerPrefs.SetInt("bouncyBananaLvl", 1);
    		notificationCtrl.SendMessage("displayFeedback","Bounce enabled");
    		notificationCtrl.SendMessage("SendBuyEvent", "BouncyBanana");
    		notificationCtrl.SendMessage("reportAchievementById", upgradeBanana);
    	}else
    	if(currentGold >= itemCost && itemType == "magicFinger")
    	{
    		PlayerPrefs.SetInt("CurrentGold", (int)(currentGold - itemCost));
    		PlayerPrefs.SetInt("magicFingerLvl", 1);
    		notificationCtrl.SendMessage("displayFeedback","There's sparks on my finger!");
    		notificationCtrl.SendMessage("SendBuyEvent", "magicFinger");
    		notificationCtrl.SendMessage("reportAchievementById", upgradeFinger);
    	}else
    	if(currentGold >= itemCost && itemType != "moneyItem")
    	{
    		PlayerPrefs.SetInt("CurrentGold", (int)(currentGold - itemCost));
    		// Generic upgrade. If the stored level is 2, it becomes 3, and itemInfo.level is
    		// updated to match.
    		itemLevel = PlayerPrefs.GetInt(itemLvlName);
    		PlayerPrefs.SetInt(itemLvlName, itemLevel + 1);
    		itemInfo.level = PlayerPrefs.GetInt(itemLvlName);
    		notificationCtrl.SendMessage("displayFeedback","Upgrade successful");
    		// The event name is itemLvlName followed by the level before the purchase; a level-2
    		// item appends "2".
    		notificationCtrl.SendMessage("SendBuyEvent", itemLvlName+itemLevel);
    		switch(itemType)
    		{
    			case "health":
    				// Health reports its achievement once the new level reaches the cap of 3.
    				if(PlayerPrefs.GetInt(itemLvlName) >= 3)
    				{
    					notificationCtrl.SendMessage("reportAchievementById", upgradeHealth);
    				}
    				break;
				case "powerDuration":
					// The shield, magnet and ram achievements need both the duration and the rate
					// level at 6. Whichever of the two reaches 6 second triggers the report.
					if(PlayerPrefs.GetInt(itemLvlName) >= 6)
					{
						switch(itemLvlName)
						{
							case "shieldDurLvl":
								if(PlayerPrefs.GetInt("shieldRateLvl") >= 6)
								{
									notificationCtrl.SendMessage("reportAchievementById", upgradeShield);
								}
								break;
							case "magnetDurLvl":
								if(PlayerPrefs.GetInt("magnetRateLvl") >= 6)
								{
									notificationCtrl.SendMessage("reportAchievementById", upgradeMagnet);
								}
								break;
							case "ramDurLvl":
								if(PlayerPrefs.GetInt("ramRateLvl") >= 6)
								{
									notificationCtrl.SendMessage("reportAchievementById", upgradeRam);
								}
								break;
						}
					}
					break;
				case "powerRate":
					// This mirrors the duration check: the matching duration level must already be
					// 6.
					if(PlayerPrefs.GetInt(itemLvlName) >= 6)
					{
						switch(itemLvlName)
						{
							case "shieldRateLvl":
								if(PlayerPrefs.GetInt("shieldDurLvl") >= 6)
								{
									notificationCtrl.SendMessage("reportAchievementById", upgradeShield);
								}
								break;
							case "magnetRateLvl":
								if(PlayerPrefs.GetInt("magnetDurLvl") >= 6)
								{
									notificationCtrl.SendMessage("reportAchievementById", upgradeMagnet);
								}
								break;
							case "ramRateLvl":
								if(PlayerPrefs.GetInt("ramDurLvl") >= 6)
								{
									notificationCtrl.SendMessage("reportAchievementById", upgradeRam);
								}
								break;
						}
					}
					break;
				case "lunchBox":
					// Lunch box reports its achievement at level 6.
					if(PlayerPrefs.GetInt(itemLvlName) >= 6)
					{
						notificationCtrl.SendMessage("reportAchievementById", upgradeLunchBox);
					}
					break;
			}
    	}else
    	{
    		// Reached when gold is short for any non-money item.
    		Debug.Log("NOT ENOUGH GOLD");
    		notificationCtrl.SendMessage("DialogPopUpNoGold");
    	}
    }
}
