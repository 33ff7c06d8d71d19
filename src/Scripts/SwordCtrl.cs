using UnityEngine;

[System.Serializable]
public class SwordCtrl : MonoBehaviour {
	
	public GameObject sabre;
	
	//sword sfx
	public AudioClip drawSwordSFX;
	public AudioClip swingSwordSFX;
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void ShowSword (){
		sabre.SetActive(true);
		// Needs an AudioSource on this object.
		audio.clip = drawSwordSFX;
		audio.Play();
	}
	
	public void HideSword (){
		sabre.SetActive(false);
	}
	
	public void SwingSword (){
		// Swinging also shows the sabre, so it works after HideSword without ShowSword first.
		sabre.SetActive(true);
		audio.clip = swingSwordSFX;
		audio.Play();
	}
}
