/*
 * Lets a pooled object, once spawned, place a random prefab from modules into the "Enemies" pool
 * about a quarter of the time, on the first layer-11 surface found along its down axis, shifted by
 * offsetX and offsetY.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

[System.Serializable] public class SpawnPowerUps : MonoBehaviour {
	
	public  GameObject[]	modules;
	public	float			offsetX;
	public	float			offsetY;
	
	private float			newY;
	private float			randomMod;
	private int 			layerMask;
	
	public void  Start (){
		layerMask = 1 << 11;
	}
	public  IEnumerator  OnSpawned (){
		yield return new WaitForSeconds(0.1f);
		float canSpawn = Random.Range(0f, 1f);
		if (canSpawn <= .25f){
			// The int overload excludes the maximum, so the stored value is 0 to modules.Length -
			// 1.
			randomMod = Random.Range(0, modules.Length);
			StartCoroutine(SpawnModules());
		}
	}
	public  IEnumerator  SpawnModules (){
	
		yield return null;
		RaycastHit hit;
		if(Physics.Raycast (transform.position, -transform.up, out hit, Mathf.Infinity, layerMask)) {
			var distanceToGround = hit.distance;
			newY = transform.position.y - distanceToGround;
			
			PoolManager.Pools["Enemies"].Spawn(modules[(int)randomMod].transform, new Vector3(transform.position.x + offsetX, newY + offsetY, transform.position.z), Quaternion.identity);
		} 
	}
}
