/*
 * Marks this GameObject in Awake so it survives scene loads.
 */
using UnityEngine;

public class loadingDoNotDe : MonoBehaviour {

	
	void Awake () {
		
		DontDestroyOnLoad(transform.gameObject);
	}
}
