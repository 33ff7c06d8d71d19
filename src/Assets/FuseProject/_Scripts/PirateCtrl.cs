/*
 * Controls the pirate enemy. Attack is an endless coroutine that keeps setting the attack flag.
 * SpawnFX turns off mouse input, places a fight effect near the piggy and calls GameOver on the
 * GameController two seconds later. Each Play method picks a random clip from its array and stays
 * silent while this object's own AudioSource is playing.
 */
using System;
[System.Serializable]
public class PirateCtrl : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject fightFx;

	public UnityEngine.GameObject piggy;

	public UnityEngine.AudioClip fightSFX;

	public UnityEngine.AudioClip[] rawrSFX;

	public UnityEngine.AudioClip[] fillerSFX;

	public UnityEngine.AudioClip[] angrySFX;

	public UnityEngine.AudioClip[] gameOverSFX;

	private UnityEngine.Animator anim;

	private UnityEngine.Animator pirateModelAnimPlaying;

	private UnityEngine.GameObject GameCtrller;

	public virtual void Start()
	{
		GameCtrller = UnityEngine.GameObject.FindGameObjectWithTag("GameController");
		anim = ((UnityEngine.Animator)GetComponent(typeof(UnityEngine.Animator)));
		pirateModelAnimPlaying = ((UnityEngine.Animator)transform.FindChild("PirateDectectGrp").FindChild("Pirate_FaceFx").GetComponent(typeof(UnityEngine.Animator)));
	}

	public virtual System.Collections.IEnumerator Attack()
	{
		// The loop has no exit, so it runs until the coroutine is stopped or the object is
		// disabled. Every 0.66 s it also resets the AudioSource volume to 0.6.
		for (; ; )
		{
			yield return new UnityEngine.WaitForSeconds(0.66f);
			audio.volume = 0.6f;
			anim.SetBool("attack", true);
		}
	}

	public virtual void JumpAttack()
	{
		anim.SetBool("attack", true);
	}

	public virtual void SpawnFX()
	{
		((MouseCtrl)UnityEngine.Camera.main.GetComponent(typeof(MouseCtrl))).canInput = false;
		UnityEngine.GameObject fightFxGrp = CFX_SpawnSystem.GetNextObject(fightFx, true);
		// The effect comes from CFX_SpawnSystem and is placed 1.5 units along -x, 1 up and 20
		// along -z from the piggy.
		fightFxGrp.transform.position = piggy.transform.position + new UnityEngine.Vector3(-1.5f, 1, -20);
		StartCoroutine(DelayGameOver());
		UnityEngine.AudioSource.PlayClipAtPoint(fightSFX, transform.position);
	}

	public virtual System.Collections.IEnumerator DelayGameOver()
	{
		yield return new UnityEngine.WaitForSeconds(2);
		GameCtrller.SendMessage("GameOver");
	}

	public virtual void PlayRawr()
	{
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1. An
		// empty array would throw.
		if (!audio.isPlaying)
			UnityEngine.AudioSource.PlayClipAtPoint(rawrSFX[UnityEngine.Random.Range(0, rawrSFX.Length)], transform.position);
	}

	public virtual void PlayFiller()
	{
		if (!audio.isPlaying)
			UnityEngine.AudioSource.PlayClipAtPoint(fillerSFX[UnityEngine.Random.Range(0, fillerSFX.Length)], transform.position);
	}

	public virtual void PlayAngrySFX()
	{
		if (!audio.isPlaying)
			UnityEngine.AudioSource.PlayClipAtPoint(angrySFX[UnityEngine.Random.Range(0, angrySFX.Length)], transform.position);
	}

	public virtual void PlayGameOverSFX()
	{
		if (!audio.isPlaying)
			UnityEngine.AudioSource.PlayClipAtPoint(gameOverSFX[UnityEngine.Random.Range(0, gameOverSFX.Length)], transform.position);
	}
}
