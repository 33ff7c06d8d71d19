using UnityEngine;

public class MovementCtrl : MonoBehaviour {

	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float defaultSpeed;
	
	// Use this for initialization
	void Start () {
		defaultSpeed = 3;
		speed = defaultSpeed;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
