using UnityEngine;

public class handIconCtrl : MonoBehaviour {

	LineRenderer line;
	
	// Use this for initialization
	void Start () {
		line = GetComponent(typeof(LineRenderer)) as LineRenderer;
		line.sortingOrder = 32;
		line.SetPosition(0, transform.position + new Vector3(-.15f, .4f, 0));
	}
	
	// Update is called once per frame
	void Update () {
		line.SetPosition(1, transform.position + new Vector3(0, 0.4f, 0));
	}
}
