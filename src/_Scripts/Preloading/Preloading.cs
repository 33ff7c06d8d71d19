/*
 * Instantiates each preload prefab, keeps it for one frame and destroys it. After the last one it
 * collects garbage, enables the fade-out tween, moves the main menu in, and then removes the
 * blocker and this object.
 */
using System;
[System.Serializable]
public class Preloading : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] preloadObj;

	public UnityEngine.GameObject blocker;

	public UnityEngine.GameObject fadeOut;

	public UnityEngine.GameObject mainMenu;

	public virtual System.Collections.IEnumerator Start()
	{
		for (int i = 0; i < preloadObj.Length; i++)
		{
			UnityEngine.GameObject currentPreloadObj = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(preloadObj[i], transform.position, UnityEngine.Quaternion.identity));
			// The instance exists for one frame before it is destroyed.
			yield return null;
			UnityEngine.Object.Destroy(currentPreloadObj);
			// With an empty array the loop never runs, so the fade and menu never start.
			if (i == preloadObj.Length - 1)
			{
				yield return null;
				System.GC.Collect();
				((TweenAlpha)fadeOut.GetComponent(typeof(TweenAlpha))).enabled = true;
				((UnityEngine.Animator)mainMenu.GetComponent(typeof(UnityEngine.Animator))).SetBool("MoveIn", true);
				yield return null;
				UnityEngine.Object.Destroy(blocker);
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}
