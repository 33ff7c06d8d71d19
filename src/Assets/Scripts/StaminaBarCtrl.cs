/*
 * Each frame, shows the player's stamina on this progress bar, divided by 100: stamina 40 gives
 * 0.4.
 */
using UnityEngine;

[System.Serializable] public class StaminaBarCtrl : MonoBehaviour {
	public GameObject player;
	public void  Start (){
	}
	public void  Update (){
		(GetComponent(typeof(UIProgressBar)) as UIProgressBar).value = ((player.GetComponent(typeof(BartyCtrl)) as BartyCtrl).stamina * (1.0f/100));
	}
}
