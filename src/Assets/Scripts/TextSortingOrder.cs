using UnityEngine;

[System.Serializable] public class TextSortingOrder : MonoBehaviour {
	
	public int layerOrder = 30;
	
	public void Start () {
		MeshRenderer skinnedMesh = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		SkinnedMeshRenderer regularMesh = (SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));
			
		if (regularMesh) regularMesh.sortingOrder = layerOrder;
		else if (skinnedMesh) skinnedMesh.sortingOrder = layerOrder;
	}
}
