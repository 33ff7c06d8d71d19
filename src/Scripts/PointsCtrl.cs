/*
 * Draws a score popup at sorting order 35 and moves it 1.5 units up over one second with ease-out.
 */
using System;
[System.Serializable]
public class PointsCtrl : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		renderer.sortingOrder = 35;
		iTween.MoveBy(gameObject, iTween.Hash("y", 1.5f, "time", 1, "easeType", "easeOutQuad"));
	}
}
