/*
 * Activates the head-ram pickup only while the tagged player's BartyCtrl stamina is above zero. It
 * sends StartHeadRam to the player, plays the sound there and despawns the pickup's root into the
 * Enemies pool.
 */
using System;
[System.Serializable]
public class PowerHeadRamCtrl : UnityEngine.MonoBehaviour
{
	public UnityEngine.AudioClip powerSFX;

	public virtual void TriggerPower()
	{
		UnityEngine.GameObject player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
		float stamina = ((BartyCtrl)player.GetComponent(typeof(BartyCtrl))).stamina;
		if (!(stamina <= 0))
		{
			player.SendMessage("StartHeadRam");
			UnityEngine.AudioSource.PlayClipAtPoint(powerSFX, player.transform.position);
			PathologicalGames.PoolManager.Pools["Enemies"].Despawn(transform.root);
		}
	}
}
