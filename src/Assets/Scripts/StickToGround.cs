using UnityEngine;

// Raycast to check ground
[System.Serializable]
public class StickToGround : MonoBehaviour {
	
	public float offset;
	
	private int layerMask;
	
	public StickToGround () {
		layerMask = 1 << 11;
	}
	
	public void Start () {
		RaycastHit hit;
		if(Physics.Raycast (//get the ground
		    transform.position, -transform.up, out hit, Mathf.Infinity, layerMask)) {
		    
			var distanceToGround = hit.distance;//get the real distance of the ground
			var newY = transform.position.y - distanceToGround;
			var newYWithOffset = newY + offset;
			transform.position = new Vector3 (transform.position.x, newYWithOffset, transform.position.z);
		} 
	}

	public void Update () {
		
	}
}
