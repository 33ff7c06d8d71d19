/*
 * Sets this object's sorting order to layerOrder, on its SkinnedMeshRenderer if present, otherwise
 * on its MeshRenderer; with neither, nothing changes.
 */
using UnityEngine;

[System.Serializable] public class TextSortingOrder : MonoBehaviour {
	
	public int layerOrder = 30;
	
	public void Start () {
		MeshRenderer regularMesh = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		SkinnedMeshRenderer skinnedMesh = (SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));
			
		if (skinnedMesh) skinnedMesh.sortingOrder = layerOrder;
		else if (regularMesh) regularMesh.sortingOrder = layerOrder;
	}
}
