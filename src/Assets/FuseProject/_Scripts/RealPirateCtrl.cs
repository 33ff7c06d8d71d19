/*
 * Starts this object's own AudioSource when PlayAudio is called. Start does nothing.
 */
using System;
[System.Serializable]
public class RealPirateCtrl : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void PlayAudio()
	{
		audio.Play();
	}
}
