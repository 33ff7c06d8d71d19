/*
 * At start, scales the GUIText font size by screen width over 1500: size 30 at width 750 becomes
 * 15.
 */
using UnityEngine;

[System.Serializable]
public class TextSizeCtrl : MonoBehaviour {
	
	public void Start () {
		int designWidth = 1500;
		int designSize = guiText.fontSize;
		float screenWidth = Screen.width;
		guiText.fontSize = (int)((screenWidth / designWidth) * designSize);
	}
}
