/*
 * Makes a progress bar trail the player's stamina, easing from the last settled value toward the
 * current one whenever they differ.
 */
using UnityEngine;

[System.Serializable]
public class StaminaBarDelayCtrl : MonoBehaviour {
	
	public GameObject player;
	private float currentValue;
	private float realStamina;
	private float tParam;
	
	public void Start (){
	    (GetComponent(typeof(UIProgressBar)) as UIProgressBar).value = 1;
		currentValue = ((player.GetComponent(typeof(BartyCtrl)) as BartyCtrl).stamina * (1.0f/100));
	}
	
	public void Update (){
		realStamina = ((player.GetComponent(typeof(BartyCtrl)) as BartyCtrl).stamina * (1.0f/100));
		if ((GetComponent(typeof(UIProgressBar)) as UIProgressBar).value != realStamina){
			(GetComponent(typeof(UIProgressBar)) as UIProgressBar).value = Mathf.Lerp(currentValue, realStamina, tParam);
			// tParam reaches 1 after about one second, when Lerp returns realStamina exactly.
			tParam += Time.deltaTime * 1;
		}else{
			tParam = 0;
			// The next change then eases from this value.
			currentValue = realStamina;
		}
	}
}
