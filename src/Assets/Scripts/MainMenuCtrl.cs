/*
 * Runs the main menu. Start reads the saved tutorial setting, labels the toggle and copies the
 * setting into every detected* key through Reset. It then preloads scene 4 but holds back
 * activation until LoadPlay releases it. TutorialToggle flips the setting between 0 and 1 and
 * saves it.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuCtrl : MonoBehaviour {

	private AsyncOperation playScreen;
	
	public int tutToggle;
	public GameObject tutLabel;
	
	// Use this for initialization
	public virtual void Start () {
		// A missing key reads as 0, and any value other than 1 counts as tutorial on.
		tutToggle = PlayerPrefs.GetInt("tutToggle");
		if(tutToggle != 1){
			tutLabel.GetComponent<UILabel>().text = "Tutorial On";
			Reset();
		}
		else{
			tutLabel.GetComponent<UILabel>().text = "Tutorial Off";	
			Reset(); // turn off tut
		}

		playScreen = Application.LoadLevelAsync(4);
		playScreen.allowSceneActivation = false;
	}
	
	public virtual void LoadPlay(){
		playScreen.allowSceneActivation = true;
	}

	
	/// <summary>
	/// Any value other than 1 switches to 1, and the new value is saved before Reset copies it.
	/// </summary>
	public virtual void TutorialToggle(){
		if(tutToggle == 1){
			tutToggle = 0;
			PlayerPrefs.SetInt("tutToggle", 0);
			tutLabel.GetComponent<UILabel>().text = "Tutorial On";	
			Reset();
		}
		else {
			tutToggle = 1;
			PlayerPrefs.SetInt("tutToggle", 1);
			tutLabel.GetComponent<UILabel>().text = "Tutorial Off";	
			Reset();
		}
	}
	
	/// <summary>
	/// Writes the current tutToggle into all eleven detected* keys, so they all follow the toggle.
	/// </summary>
	public virtual void Reset(){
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
	
}
