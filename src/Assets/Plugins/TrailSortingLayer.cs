/*
 * At start, puts this object's trail renderer on the "foreground" sorting layer at order 32.
 */
using System;
using UnityEngine;

[Serializable]
public class TrailSortingLayer : MonoBehaviour
{
	public virtual void Start()
	{
		var tr = (TrailRenderer)GetComponent(typeof(TrailRenderer));
		tr.sortingLayerName = "foreground";
		tr.sortingOrder = 32;
	}
}
