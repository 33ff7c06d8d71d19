/*
 * Keeps a saved tutorial flag ("tutToggle", where 1 shows the "Tutorial off" sprite) in step with
 * that sprite and with a set of saved "detected" item flags. Start reads the flag and finds the
 * GameController. TutorialToggle flips the flag: it turns the tutorial back on only when
 * GameCtrl.dist is 0, and otherwise sends googlePlayCtrl a DialogPopUp message. Both paths set
 * tutToggle before calling Reset, which copies it into every detected key.
 */
using UnityEngine;

public class DoNotDestroy : MonoBehaviour {
	public GameObject googlePlayCtrl;
	
	int tutToggle;
	GameObject GameCtrller;
	
	public void Start(){
		// PlayerPrefs.GetInt returns 0 for a missing key, so on first run the tutorial counts as
		// on and the sprite is hidden.
		tutToggle = PlayerPrefs.GetInt("tutToggle");
		
		if (tutToggle != 1) transform.FindChild("Tutorial off").GetComponent<UISprite>().enabled = false;
		else transform.FindChild("Tutorial off").GetComponent<UISprite>().enabled = true;
		
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
	}
	
	public void TutorialToggle(){
		tutToggle = PlayerPrefs.GetInt("tutToggle");
		
		if (tutToggle == 1) {
			if (GameCtrller.GetComponent<GameCtrl>().dist == 0) SetTutToOn();
			else googlePlayCtrl.SendMessage("DialogPopUp");
		}
		else {
			tutToggle = 1;
			PlayerPrefs.SetInt("tutToggle", 1);
			transform.FindChild("Tutorial off").GetComponent<UISprite>().enabled = true;
			Reset();
		}
	}
	public void Reset(){
		// Writing 1 marks every item as already detected; writing 0 clears them all.
		PlayerPrefs.SetInt("detectedFruits", tutToggle);
		PlayerPrefs.SetInt("detectedCoin", tutToggle);
		PlayerPrefs.SetInt("detectedMushroom", tutToggle);
		PlayerPrefs.SetInt("detectedAxe", tutToggle);
		PlayerPrefs.SetInt("detectedCroc", tutToggle);
		PlayerPrefs.SetInt("detectedSpike", tutToggle);
		PlayerPrefs.SetInt("detectedElephant", tutToggle);
		PlayerPrefs.SetInt("detectedShield", tutToggle);
		PlayerPrefs.SetInt("detectedAwakeCroc", tutToggle);
		PlayerPrefs.SetInt("detectedPoisonMonkey", tutToggle);
		PlayerPrefs.SetInt("detectedBigMushroom", tutToggle);
	}
	
	public void SetTutToOn(){
		tutToggle = 0;
		PlayerPrefs.SetInt("tutToggle", 0);
		PlayerPrefs.SetInt("easyModeCount", 6);
		
		transform.FindChild("Tutorial off").GetComponent<UISprite>().enabled = false;
		Reset();
		
	}
}
