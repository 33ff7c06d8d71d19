/*
 * Runs a collectible fruit that is thrown upward with an explosion effect when it starts and spins
 * about its z axis at 720 degrees per second. When it touches an object tagged playerCollider, it
 * plays effects and sends Revive to the player.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class DevilsFruitControl : MonoBehaviour
{
    public GameObject explosion;
    public GameObject eatenFX;
	public GameObject magicPoof;
    public AudioClip collectSFX;
    private GameObject barty;
			
    public virtual void  Start (){
		barty = GameObject.FindGameObjectWithTag("Player");
		rigidbody.AddForce(new Vector3(0, 600, 0));
		
		GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(explosion, true);
		spawnedFX.transform.position = transform.position;
	}
    public virtual void  Update (){
		transform.Rotate(0, 0, 720 * Time.deltaTime);
	}
    public virtual IEnumerator  OnCollisionEnter ( Collision other  ){
		if(other.gameObject.tag == "playerCollider")
		{
			AudioSource.PlayClipAtPoint(collectSFX, transform.position);
			
			GameObject spawnedmagicPoof = CFX_SpawnSystem.GetNextObject(magicPoof, true);
			spawnedmagicPoof.transform.position = other.transform.position + new Vector3(1, 2, 0);
			
			GameObject spawnedHeartFX = CFX_SpawnSystem.GetNextObject(eatenFX, true);
			spawnedHeartFX.transform.position = other.transform.position + new Vector3(1, 2, 0);
			
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = false;
			yield return new WaitForSeconds(0.2f);
			
			barty.SendMessage("Revive");
			
			yield return null;
			
			Destroy(gameObject);
		}
	}
}
