/*
 * Returns this object to the "Enemies" pool in any frame its x falls below -despawnPos.
 */
using PathologicalGames;
using UnityEngine;
[System.Serializable]
public class DespawnOutOfScreen : MonoBehaviour
{
    public int despawnPos;
    public DespawnOutOfScreen (){
		despawnPos = -24;
	}
    public virtual void  Start (){
	}
    public virtual void  Update (){
		// With the default despawnPos of -24, this fires whenever x is below 24.
		if(transform.position.x < -despawnPos){
			PoolManager.Pools["Enemies"].Despawn(transform);
		}
	}
}
