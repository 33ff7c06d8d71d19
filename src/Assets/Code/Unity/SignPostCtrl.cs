/*
 * Moves a sign post along x by a random amount on start. When it touches a "limit" trigger, it
 * labels the post with a distance taken from the game controller.
 */
using UnityEngine;
[System.Serializable]
public class SignPostCtrl : MonoBehaviour
{
	GameObject GameCtrller;
	GameCtrl GameCtrl;
	public virtual void Start()
	{
		Vector3 position = this.transform.position;
		position.x += Random.Range(-30f, 30f);
		this.transform.position = position;
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "limit")
		{
			// Example: dist 100, diffFactor 2 and pauseSpeed 1 give 100 + 54 = 154m.
			this.GameCtrl = (GameCtrl) GameCtrller.GetComponent("GameCtrl");
			((TextMesh) this.GetComponentInChildren(typeof(TextMesh))).text = Mathf.RoundToInt(this.GameCtrl.dist + 27 * this.GameCtrl.diffFactor * this.GameCtrl.pauseSpeed) + "m";
		}

	}

}
