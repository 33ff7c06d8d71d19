/*
 * Pays coinValue through GameCtrl.goldJump once per spawn, then takes the coin out of play by
 * turning off its collider and renderer until OnSpawned turns them back on. GetCoin is the only
 * collection path; it is called from outside, or from Update while the player's coin magnet is on
 * and the player is nearer than magnetRange.
 */
using UnityEngine;

public class CoinCtrl : MonoBehaviour {
	
	public float coinValue = 1;
	public float magnetRange = 4;
	
	GameObject GameCtrller;
	GameCtrl GameCtrl;
	GameObject player;
	BartyPowerUpCtrl powerUpScript;
	
	bool isCollected;
	
	void OnSpawned(){
		isCollected = false;
		collider.enabled = true;
		renderer.enabled = true;
	}
	
	void Start(){
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = GameCtrller.GetComponent("GameCtrl") as GameCtrl;
		player = GameObject.FindGameObjectWithTag("Player");
		powerUpScript = player.GetComponent(typeof(BartyPowerUpCtrl)) as BartyPowerUpCtrl;
	}
	
	void Update(){
		//coin magnet: coins near Barty are collected as if tapped
		if (powerUpScript.isCoinMagnetOn && Vector3.Distance(transform.position, player.transform.position) < magnetRange)
			GetCoin();
	}
	
	public void GetCoin(){
		if (!isCollected){
			isCollected = true;
			GameCtrl.goldJump(coinValue);
			//out of play until its group is spawned again
			collider.enabled = false;
			renderer.enabled = false;
		}
	}
}
