/*
 * Runs an elephant hazard that reacts when the player enters its trigger. If head ram is on,
 * TrunksDown squashes it once, playing effects, awarding 50 points and enabling its Cube child
 * colliders. Otherwise the elephant either kicks or is scared, and it damages the player either
 * way. hasCollided guards the squash, and OnDespawned clears it and disables the Cube colliders
 * again.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;
[System.Serializable]
public class ElephantCtrl : MonoBehaviour
{
    public GameObject ptText;
    public GameObject dustParticle;
    public GameObject effects;
	public GameObject soulFX;
    public AudioClip kickSFX;
    public AudioClip jumpSFX;
    public AudioClip faintSFX;
    public bool hasCollided;
    private Animator anim;
    private GameObject GameCtrller;
    private GameCtrl GameCtrl;

	public virtual void  OnDespawned ()
	{
		foreach(Transform child in transform)
		{
			if(child.name == "Cube")
			{
				child.collider.enabled = false;
			}
		}
		hasCollided = false;
	}
	
    public virtual void  Start (){
		anim = (Animator)GetComponentInChildren(typeof(Animator));
		
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = (GameCtrl) GameCtrller.GetComponent("GameCtrl");
	}

	public virtual IEnumerator  TrunksDown (){
		// Runs at most once until OnDespawned clears the flag. A hit without head ram also sets
		// the flag, so a later ram on the same elephant does nothing.
		if(!hasCollided)
		{
			hasCollided = true;
			anim.SetBool("squashed", true);
			Instantiate(dustParticle, transform.position + new Vector3(0, 0.5f, 5), Quaternion.Euler(0, 0, 0));
			
            GameObject spawnedSoulFX = CFX_SpawnSystem.GetNextObject(soulFX, true);
            spawnedSoulFX.transform.position = transform.position + new Vector3(0, 2.5f, 5);
            
			GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(effects, true);
			spawnedFX.transform.position = transform.position + new Vector3(0, 0.5f, 5);
			
			var ppText = (GameObject)Instantiate(ptText, transform.position + new Vector3(0, 4, 0), Quaternion.identity);    
			var textMesh = (TextMesh) ppText.GetComponent(typeof(TextMesh));
            textMesh.text = "+50";
            
			GameCtrl.ptJump(50f);
			// The Cube colliders stay enabled until OnDespawned turns them off.
			foreach(Transform child in transform)
			{
				if(child.name == "Cube")
				{
					child.collider.enabled = true;
				}
			}
			
			yield return null;
			AudioSource.PlayClipAtPoint(faintSFX, transform.position);
		}
	}
	
    public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.tag == "Player")
		{
			// check Barty boost state
			var headRamOn = ((BartyPowerUpCtrl)other.gameObject.GetComponent(typeof(BartyPowerUpCtrl))).isHeadRamOn;
			
			if(headRamOn)
				StartCoroutine(TrunksDown());
			else
			{
				hasCollided = true;
				
				// An elephant that is already squashed neither kicks nor is scared.
				if(!anim.GetBool("squashed"))
				{
					float randomNum = UnityEngine.Random.Range(0.0f, 1.0f);
					
					// The float Range includes both ends, so values up to 0.5 take the kick path,
					// about half the time.
					if(randomNum <= 0.5)
					{
						yield return new WaitForSeconds(0.4f);
						
						AudioSource.PlayClipAtPoint(kickSFX, transform.position);
						anim.SetBool("kick", true);
						other.gameObject.SendMessage("TakeDamage", "Elephant");
					}
					else
					{
						// Scared path: after 0.1 s the animation and sound start, and 0.5 s later
						// the player is damaged, with dust and effects 2 units along x.
						yield return new WaitForSeconds(0.1f);
						
						anim.SetBool("scared", true);
						AudioSource.PlayClipAtPoint(jumpSFX, transform.position);
						
						yield return new WaitForSeconds(0.5f);
						
						other.gameObject.SendMessage("TakeDamage", "Elephant");
						Instantiate(dustParticle, transform.position + new Vector3(2, 0.5f, 5), Quaternion.Euler(0, 0, 0));
						
						GameObject spawnedFX = CFX_SpawnSystem.GetNextObject(effects, true);
						spawnedFX.transform.position = transform.position + new Vector3(2, 0.5f, 5);
					}
				}	
			}
		}
	}
}
