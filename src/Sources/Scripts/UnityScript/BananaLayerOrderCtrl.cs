/*
 * Sets this sprite's sorting order to 6 when the root's z exceeds 10; otherwise it uses 34 under a
 * "poisonFruits" parent and 33 elsewhere.
 */
using UnityEngine;

public class BananaLayerOrderCtrl : MonoBehaviour {

	public void Start () {

	}
	
	public void LayerOrder () {
		if(transform.root.position.z > 10)
		{
			GetComponent<SpriteRenderer>().sortingOrder = 6;
		}else
		{
			if(transform.parent.tag == "poisonFruits")
			{	
				GetComponent<SpriteRenderer>().sortingOrder = 33 + 1;
			}else
			{
				GetComponent<SpriteRenderer>().sortingOrder = 33 + 0;
			}
		}
	}
}
