using UnityEngine;

public class treesCtrl : MonoBehaviour {
	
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
		
		if (transform.position.x < -20)
		Destroy(this.gameObject);
	}
}
