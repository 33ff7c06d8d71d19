/*
 * When this object's collider is clicked, writes namet to the Unity console.
 */
using UnityEngine;

[System.Serializable] public class TestClick : MonoBehaviour {
	
	public string namet;
	
	public	int		guiDepth;
	

	public void  Start (){
	}
	
	public void Update (){
		
	}

	public void OnMouseDown (){
		Debug.Log(namet);
	}

}
