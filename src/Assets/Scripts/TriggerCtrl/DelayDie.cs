/*
 * Destroys its own GameObject after duration seconds from Start, three by default.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class DelayDie : MonoBehaviour
{
    public float duration;
    public DelayDie (){
		duration = 3;
	}
    public virtual IEnumerator  Start (){
		yield return new WaitForSeconds(duration);
		Destroy(gameObject);
	}
    public virtual void  Update (){
	}
}
