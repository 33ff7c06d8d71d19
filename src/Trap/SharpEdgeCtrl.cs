/*
 * Sends TakeDamage with SharpEdge as the source to any collider tagged Player that enters this
 * trigger.
 */
using System;
[System.Serializable]
public class SharpEdgeCtrl : UnityEngine.MonoBehaviour
{
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.tag == "Player")
			other.gameObject.SendMessage("TakeDamage", "SharpEdge");
	}
}
