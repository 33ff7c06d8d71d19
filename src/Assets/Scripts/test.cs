using UnityEngine;

public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void LoadMenu(){
		Application.LoadLevel(1);
	}
	
	public void LoadTest(){
		Application.LoadLevel(2);
	}
	
	public void LoadEmpty(){
		Application.LoadLevel(3);
	}
}
