/*
 * Scrolls the object left each frame, at a speed scaled by the game controller's difficulty and
 * pause factors. Looping objects jump back to newPosX once past outOfScreenX. Other objects are
 * destroyed under a "forest" root, or else returned to the "Enemies" pool.
 */
using UnityEngine;
using System.Collections;

public class Barty2DEnvMove_Ctrl : MonoBehaviour {

	public float speed = 5;
	public float outOfScreenX = -24;
	public float newPosX = 30;
	public bool doLoop = true;
	
	private GameObject GameCtrller;
	private GameCtrl GameCtrl;
	
	private int frameSinceLastMove;
	private float disTravelled;
	
	
	
	// Use this for initialization
	public void Start () {
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		GameCtrl = (GameCtrl)GameCtrller.GetComponent("GameCtrl");
		if(gameObject.tag == "foregroundElements" ||gameObject.tag == "Loop")
		{
			doLoop = true;
		}else
		{
			doLoop = false;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
		// Speed is tripled: speed 5 with both factors at 1 moves 15 units per second.
		transform.Translate (-speed*3 * GameCtrl.diffFactor * GameCtrl.pauseSpeed * Time.deltaTime,0,0,Space.World);
		
		if(transform.position.x < outOfScreenX && doLoop)
		{
			Vector3 pos = transform.position;
			pos.x = newPosX;
			transform.position = pos;
		}else if(transform.position.x < outOfScreenX * 1.2f && !doLoop)
		{
			if(transform.root.tag == "forest")
			{
				Destroy(gameObject);
			}else//object pooling
			{
				PathologicalGames.PoolManager.Pools["Enemies"].Despawn(transform);
			}
		}	
	}
	
	public IEnumerator AddFrameCount () {
		yield return new WaitForEndOfFrame();
		frameSinceLastMove += 1;
	}
}
