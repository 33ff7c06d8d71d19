/*
 * Seeds default shop item levels in PlayerPrefs on first run and keeps the gold label matched to
 * the saved CurrentGold value.
 */
using System;
[System.Serializable]
public class ShopCtrl : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject currentGoldLabel;

	public UnityEngine.GameObject googleIAP;

	public int currentGold;

	public virtual void Awake()
	{
		// The itemLvlInit key marks the seeding as done, so later launches keep the saved levels.
		// Most items start at 1, magic finger and bouncy banana start at 0, and devil fruits start
		// at 5.
		if (UnityEngine.PlayerPrefs.HasKey("itemLvlInit")) return;
		UnityEngine.PlayerPrefs.SetInt("itemLvlInit", 1);
		UnityEngine.PlayerPrefs.SetInt("magicFingerLvl", 0);
		UnityEngine.PlayerPrefs.SetInt("healthLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("shieldDurLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("shieldRateLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("magnetDurLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("magnetRateLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("ramDurLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("ramRateLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("lunchBoxLvl", 1);
		UnityEngine.PlayerPrefs.SetInt("bouncyBananaLvl", 0);
		UnityEngine.PlayerPrefs.SetInt("devilFruits", 5);
	}

	public virtual void FixedUpdate()
	{
		// Gold is read from PlayerPrefs every physics step, so values saved elsewhere appear
		// without a message. A missing key reads as 0.
		currentGold = UnityEngine.PlayerPrefs.GetInt("CurrentGold");
		((UILabel)currentGoldLabel.GetComponent(typeof(UILabel))).text = currentGold + " gold";
	}
}
