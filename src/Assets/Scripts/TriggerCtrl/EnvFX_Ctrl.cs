/*
 * Randomly activates each child at start: Range(0,100) yields 0–99, so values 51–99 (a 49% chance)
 * turn it on.
 */
using PathologicalGames;
using UnityEngine;
[System.Serializable]
public class EnvFX_Ctrl : MonoBehaviour
{
    public virtual void  Start (){
		foreach(Transform child in transform)
		{
			var spawnInt = UnityEngine.Random.Range(0,100);
			if(spawnInt > 50)
				child.gameObject.SetActive(true);
			else
				child.gameObject.SetActive(false);
		}
	}
}
