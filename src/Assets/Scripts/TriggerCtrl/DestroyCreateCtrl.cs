/*
 * Module pieces record their root and own positions when spawned from a pool and restore them on
 * despawn, unless tagged randomRiver. Entering a "limit" trigger starts a five-second wait, then
 * despawns the root to the "Mod" pool. Time in that wait counts only while the player's BartyCtrl
 * is not game over. A "finalLimit" trigger destroys the root outright instead.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;
[System.Serializable]
public class DestroyCreateCtrl : MonoBehaviour
{
    public GameObject[] modules;
    public string moduleName;
    public bool destroyAfterCollide;
    private GameObject GameCtrller;
    private GameObject player;
    private GameCtrl GameCtrl;
    private Vector3 initRootPos;
    private Vector3 initPos;
    public DestroyCreateCtrl (){
		destroyAfterCollide = true;
	}
    public virtual void  Start (){
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = (GameCtrl) GameCtrller.GetComponent("GameCtrl");
		player = GameObject.FindGameObjectWithTag("Player");
	}
    public virtual void  OnSpawned (){
        initRootPos = transform.root.position;
        initPos = transform.position;
    }
    public virtual void  OnDespawned (){
        if(gameObject.tag != "randomRiver")
        {
            transform.root.position = initRootPos;
            transform.position = initPos;
        }
    }
    public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.tag == "limit")
		{
			if(destroyAfterCollide)
			{
				var timeI = 0.0f;
				while(timeI < 5){
					// Game over pauses the countdown here, and the outer loop keeps yielding until
					// play resumes and timeI reaches 5.
					while(!((BartyCtrl)player.GetComponent(typeof(BartyCtrl))).isGameOver && timeI < 5){
						timeI += 1 * Time.deltaTime;
						yield return null;
					}
					yield return null;
				}
			PoolManager.Pools["Mod"].Despawn(transform.root.transform);
			}
		}
		else if(other.gameObject.tag == "finalLimit")
			Destroy(transform.root.gameObject);
	}
}
