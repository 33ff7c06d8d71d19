/*
 * Shows one randomly chosen randomText entry on this object's UILabel at start.
 */
using System;
[System.Serializable]
public class RandomShopText : UnityEngine.MonoBehaviour
{
	public string[] randomText;

	public virtual void Start()
	{
		((UILabel)GetComponent(typeof(UILabel))).text = randomText[UnityEngine.Random.Range(0, randomText.Length)];
	}
}
