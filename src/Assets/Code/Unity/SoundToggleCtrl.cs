/*
 * Mutes or unmutes global audio, restoring the saved choice at startup and saving each flip.
 */
using UnityEngine;
[System.Serializable]
public class SoundToggleCtrl : MonoBehaviour
{
	public virtual void Awake()
	{
		// No saved key means audio starts on.
		if (PlayerPrefs.HasKey("Sound") && PlayerPrefs.GetInt("Sound") == 0)
		{
			AudioListener.volume = 0;
			((UIToggle) this.GetComponent(typeof(UIToggle))).startsActive = true;
		}
		else
		{
			AudioListener.volume = 1;
			((UIToggle) this.GetComponent(typeof(UIToggle))).startsActive = false;
		}

	}

	public virtual void Update()
	{
	}

	public virtual void ToggleSound()
	{
		// Any volume other than exactly 1 is treated as muted and unmuted.
		if (AudioListener.volume == 1)
		{
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("Sound", 0);
		}
		else
		{
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Sound", 1);
		}

	}

}
