/*
 * Slides the rock left each frame at the speed held by the MovementCtrl on the GameController
 * object. On touching a Player-tagged object it sends minusHp and removes itself, while Hit
 * removes it without doing damage.
 */
using UnityEngine;

public class RockCtrl : MonoBehaviour {
	private MovementCtrl movementScript;
	
	GameObject GameCtrller;
	
	// Use this for initialization
	void Start () {
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		movementScript = GameCtrller.GetComponent("MovementCtrl") as MovementCtrl;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(-movementScript.speed * Time.deltaTime, 0, 0);
	}
	
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Player") {
			other.SendMessage("minusHp");
			Destroy(this.gameObject);
		}
	}
	
	public void Hit(){
		Destroy(this.gameObject);
	}
}
