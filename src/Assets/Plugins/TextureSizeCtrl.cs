/*
 * Rescales this GUITexture's pixel inset once at start by screen width over 771, keeping its
 * aspect ratio.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureSizeCtrl : MonoBehaviour
{
	public virtual void Start()
	{
		var view_width = 771.0f;
		var orig_width = base.guiTexture.pixelInset.width;
		var orig_height = base.guiTexture.pixelInset.height;
		var screen_width = (float)Screen.width;
		// Example: on a 1542-wide screen, a 100 by 50 inset becomes 200 by 100.
		var new_width = screen_width / view_width * orig_width;
		// The inset Rect is read as a copy, so it must be edited and assigned back.
		var r = base.guiTexture.pixelInset;
		r.width = new_width;
		base.guiTexture.pixelInset = r;
		var new_height = screen_width / view_width * orig_height;
		r = base.guiTexture.pixelInset;
		r.height = new_height;
		base.guiTexture.pixelInset = r;
	}
}
