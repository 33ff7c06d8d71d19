/*
 * Copies the parent popup's text into this TextMesh and draws it at sorting order 33, behind the
 * parent's 35.
 */
using System;
[System.Serializable]
public class PointsShadowCtrl : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		renderer.sortingOrder = 33;
		((UnityEngine.TextMesh)GetComponent(typeof(UnityEngine.TextMesh))).text = ((UnityEngine.TextMesh)transform.parent.GetComponent(typeof(UnityEngine.TextMesh))).text;
	}
}
