/*
 * Each frame, casts a ray along -transform.up onto the layers in layerMask and puts the shadow
 * child under the object at the hit height, tilted to the surface normal. Over water the shadow is
 * hidden.
 */
using System;
[System.Serializable]
public class ShadowCtrl : UnityEngine.MonoBehaviour
{
	private UnityEngine.Transform shadow;

	private float initShadowY;

	private UnityEngine.SpriteRenderer spriteRender;

	private int layerMask;

	public ShadowCtrl()
	{
		// 2048 is 1 << 11, so the ray only hits colliders on layer 11.
		layerMask = 2048;
	}

	public virtual void Start()
	{
		shadow = transform.Find("shadow");
		spriteRender = ((UnityEngine.SpriteRenderer)shadow.GetComponent(typeof(UnityEngine.SpriteRenderer)));
	}

	public virtual void Update()
	{
		UnityEngine.RaycastHit hit;
		if (UnityEngine.Physics.Raycast(transform.position, -transform.up, out hit, float.PositiveInfinity, layerMask))
		{
			float distance = hit.distance;
			UnityEngine.Vector3 currentPos = transform.position;
			// When upright, y minus the hit distance is the ground height. For example, y 3 with
			// distance 2 gives 1, and the shadow goes at 0.94.
			float yPos = currentPos.y - distance;
			shadow.transform.position = new UnityEngine.Vector3(currentPos.x, yPos - 0.06f, currentPos.z);
			shadow.transform.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal);
			// Alpha is set to 0 on colliders tagged water and to 1 elsewhere. If the ray misses,
			// the shadow keeps its last pose and alpha.
			if (hit.collider.tag == "water")
			{
				UnityEngine.Color color = spriteRender.color;
				color.a = 0;
				spriteRender.color = color;
			}
			else
			{
				UnityEngine.Color color = spriteRender.color;
				color.a = 1;
				spriteRender.color = color;
			}
		}
	}
}
