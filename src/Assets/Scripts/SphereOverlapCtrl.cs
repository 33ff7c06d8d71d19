/*
 * Two seconds after OnSpawned starts, it finds coins within radius 5 whose root object is tagged
 * noLoop and removes them.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

[System.Serializable] public class SphereOverlapCtrl : MonoBehaviour {
	public  IEnumerator  OnSpawned (){
		yield return new WaitForSeconds(2);
		
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5);
		for (var i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].gameObject.tag == "coin"){
				if (hitColliders[i].transform.root.tag == "noLoop"){
					// Despawns the whole root object, not just the coin, back to the Enemies pool.
					PoolManager.Pools["Enemies"].Despawn(hitColliders[i].transform.root);
				}
			}
		}
	}
}
