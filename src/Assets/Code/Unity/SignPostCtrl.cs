using UnityEngine;
[System.Serializable]
public class SignPostCtrl : MonoBehaviour
{
	GameObject GameCtrller;
	GameCtrl GameCtrl;
	public virtual void Start()
	{
		float localPositionX = this.transform.position.x;
		float randomaizedX = localPositionX + Random.Range(-30f, 30f);
		Vector3 localPosition = this.transform.position;
		float localPosition2 = randomaizedX;
		localPosition.x = localPosition2;
		Vector3 localPosition3;
		this.transform.position = localPosition3 = localPosition;
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "limit")
		{
			this.GameCtrl = (GameCtrl) GameCtrller.GetComponent("GameCtrl");
			((TextMesh) this.GetComponentInChildren(typeof(TextMesh))).text = Mathf.RoundToInt(this.GameCtrl.dist + 27 * this.GameCtrl.diffFactor * this.GameCtrl.pauseSpeed) + "m";
		}

	}

}
