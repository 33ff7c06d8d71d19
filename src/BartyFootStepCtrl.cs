using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

[System.Serializable]
public class BartyFootStepCtrl : MonoBehaviour
{
	//public game objects or prefabs
	
	public AudioClip[] footstepSFX;
	
	public void Start()
	{
		BeginToPlayFootstep();
	}

	// Update is called once per frame
	public void Update ()
	{
	}
	
	public void BeginToPlayFootstep()
	{
		// Plays a step every quarter second until game over cancels it by name. Revive calls this
		// again to restart it.
		InvokeRepeating("PlayFootStepSFX", 0, 0.25f);
	}
	
	public void PlayFootStepSFX()
	{
		AudioClip sfx = footstepSFX[UnityEngine.Random.Range(0, footstepSFX.Length)];
		audio.PlayOneShot(sfx, 1);
	}
}
