/*
 * When a Player-tagged collider enters, this waits three seconds, then destroys the whole
 * hierarchy from its root.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class DespawnConnector : MonoBehaviour
{
    public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.tag == "Player")
		{
			yield return new WaitForSeconds(3);
			Transform topParent = transform.root;
			Destroy(topParent.gameObject);
		}
	}
}
