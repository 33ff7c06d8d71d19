/*
 * Runs the player character's stamina. Stamina drains each frame unless the head-ram or shield
 * power-up on the same object is active, and it is shown on a main bar and a trailing delay bar.
 * Falling below 33 turns low-health effects on, and rising above 33 turns them off. Reaching zero
 * halts play through GameCtrl.pauseSpeed, disables the collider and, half a second later, asks the
 * GameController object for the revive panel. Revive undoes that state and starts a shield. Start
 * must find GameCtrl and the bar components before Update runs, and it loads per-hit damage and
 * drain rate from saved upgrade levels.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BartyCtrl : MonoBehaviour
{
	//numeric values
	public int hp;
	public float stamina = 100;
	public float damage = 50;
	public float jumpHeight = 2;
	public GameObject[] lifeMeter;
	public GameObject fightEffects;
	public GameObject staminaBar;
	public GameObject staminaDelayBar;
	public GameObject bloodFx;
	public GameObject pirate;
	public GameObject pig;
	public GameObject googlePlayCtrl;
	public int sacrifice = 0;
	/// <summary>
	/// Static, so it is shared by every instance; GetHealthLvl copies the saved bouncyBananaLvl
	/// into it.
	/// </summary>
	[System.NonSerialized]public static int canBounce; 
	
	//Sound effects
	public AudioClip reviveShieldSFX;
	public AudioClip[] bartyRawr;
	public AudioClip[] takeDmg;
	
	//private values
	private UIProgressBar staminaBarValue;
	private UIProgressBar staminaDelayBarValue;
	private Transform staminaForeground;
	private UISprite staminaSprite;
	private TweenColor staminaDelayTweenColor;
	private GameObject GameCtrller;
	private GameCtrl GameCtrl;
	private int defaultHp = 2;
	private bool canJump = true;
	public bool isGameOver;
	/// <summary>
	/// Interpolation progress of the delay bar; it grows 0.5 per second, so a catch-up animation
	/// takes two seconds.
	/// </summary>
	private float tParam;
	/// <summary>
	/// Bar value the delay bar animates from; Update resets it to the current value whenever the
	/// bar snaps.
	/// </summary>
	private float staminaDelayBarTempValue;
	/// <summary>
	/// Stamina lost per second while pauseSpeed is 1; GetHealthLvl and GodMode overwrite it.
	/// </summary>
	private float lifeDrain = 2.5f;
	
	/// <summary>
	/// Records which low-health state is showing, so each effect toggles once per crossing of 33
	/// instead of every frame.
	/// </summary>
	private bool goodHealth = true;
	private Color32 lerpedColor;
	private Color32 colorGreen = Color.green;
	private Color32 colorYellow = Color.yellow;
	private Color32 colorRed = Color.red;
	private string enemyName;
	
	public void Awake() {
	}

	// Use this for initialization
	public void Start () {
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		this.GameCtrl = (GameCtrl) GameCtrller.GetComponent ("GameCtrl");
		
		hp = defaultHp;
		staminaBarValue = (UIProgressBar)staminaBar.GetComponent(typeof(UIProgressBar));
		staminaDelayBarValue = (UIProgressBar)staminaDelayBar.GetComponent(typeof(UIProgressBar));
		// Matches a full bar, so the first delay animation starts from 1.
		staminaDelayBarTempValue = 1;
		
		staminaForeground = staminaBar.transform.FindChild("Foreground");
		staminaSprite = (UISprite)staminaForeground.GetComponent(typeof(UISprite));
		
		staminaDelayTweenColor = (TweenColor) staminaDelayBar.transform.FindChild("Foreground").GetComponent(typeof(TweenColor));	
		GetHealthLvl();
		sacrifice = 0;
	}
	
	// Update is called once per frame
	public void Update () {
		
		bool isHeadRamOn = ((BartyPowerUpCtrl)GetComponent(typeof(BartyPowerUpCtrl))).isHeadRamOn;
		bool isShieldOn = ((BartyPowerUpCtrl)GetComponent(typeof(BartyPowerUpCtrl))).isShieldOn;
		
		// At the default 2.5 and pauseSpeed 1, a full 100 stamina lasts 40 seconds; pauseSpeed 0
		// stops the drain entirely.
		if(!isHeadRamOn && !isShieldOn) stamina -= lifeDrain * GameCtrl.pauseSpeed * Time.deltaTime;
		
		// Maps stamina 0–100 onto the progress bar's 0–1 range.
		float currentStamina = stamina * 0.01f;
		staminaBarValue.value = currentStamina;
		
		float staminaDelayDif = staminaDelayBarValue.value - currentStamina;
		// The threshold is one second of drain as a bar fraction. With the default drain of 2.5, a
		// hit taking stamina from 100 to 50 leaves a gap of 0.5, above 0.025, so the delay bar
		// lerps from 1 toward 0.5. Smaller gaps from normal drain make it snap and restart from
		// the current value.
		if(staminaDelayDif > lifeDrain * 0.01f)
		{
			staminaDelayBarValue.value = Mathf.Lerp(staminaDelayBarTempValue, currentStamina, tParam);
			tParam += Time.deltaTime * 0.5f;
		}else
		{
			staminaDelayBarValue.value = currentStamina;
			tParam = 0;
			staminaDelayBarTempValue = currentStamina;
		}
		
		// Clamps over-full stamina. An exact value of 33 matches neither low-health branch, so the
		// state is kept.
		if(stamina > 100) {
			stamina = 100;
		}else if(stamina > 33 && !goodHealth) {
			goodHealth = true;
			
			//Stamina Bar FX
			((TweenColor)staminaForeground.GetComponent(typeof(TweenColor))).enabled = false;
			((UISprite)staminaForeground.GetComponent(typeof(UISprite))).color = new Color32(255,125,109,255);
			((AudioSource) transform.FindChild("LowHealthSFX").GetComponent(typeof(AudioSource))).Stop();
			
			//Panting anim
			((Animator) GetComponent(typeof(Animator))).SetBool("LowHealth", false);
			
			//Bloody screen
			transform.FindChild("CFXM2_BloodHeavy").gameObject.SetActive(false);
		}else if(stamina < 33 && goodHealth) {
			goodHealth = false;
			
			//Stamina Bar FX
			((TweenColor)staminaForeground.GetComponent(typeof(TweenColor))).enabled = true;
			((AudioSource) transform.FindChild("LowHealthSFX").GetComponent(typeof(AudioSource))).Play();
			
			//Panting anim
			((Animator) GetComponent(typeof(Animator))).SetBool("LowHealth", true);
			
			//Bloody screen
			transform.FindChild("CFXM2_BloodHeavy").gameObject.SetActive(true);
		}else if(stamina <= 0 && !isGameOver) {
			// Reached only once goodHealth is already false. A hit that drops stamina from above
			// 33 to zero turns on the low-health effects first, then ends the game on the next
			// frame.
			isGameOver = true;
			stamina = 0;
			// Zero pauseSpeed also stops the drain in Update.
			GameCtrl.pauseSpeed = 0;
			((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = false;
			
			AudioSource.PlayClipAtPoint(takeDmg[UnityEngine.Random.Range(0, takeDmg.Length)], transform.position);
			
			((Animator) GetComponent(typeof(Animator))).SetBool("GameOver", true);
			//Turn off lowHealth SFX
			((AudioSource) transform.FindChild("LowHealthSFX").GetComponent(typeof(AudioSource))).Stop();
			
			//Turn off runSmoke
			transform.parent.FindChild("RunSmoke").gameObject.SetActive(false);
			
			//Turn off SFX
			((BartyFootStepCtrl) transform.root.GetComponent(typeof(BartyFootStepCtrl))).CancelInvoke("PlayFootStepSFX");
			
			//Show revive panel after delay
			StartCoroutine(DelayRevivePanel());
		}
	}
	
	public IEnumerator DelayRevivePanel(){
		yield return new WaitForSeconds(0.5f);
		// Delivered by name to every component on the GameController object.
		GameCtrller.SendMessage("RevivePanel");
	}
	
	public void Revive(){
		// Reverses the game-over branch. The shield started below blocks damage and drain for its
		// duration.
		stamina = 100;
		isGameOver = false;
		GameCtrl.pauseSpeed = 1;
		((BoxCollider) GetComponent(typeof(BoxCollider))).enabled = true;
		gameObject.SendMessage("StartShield");
		AudioSource.PlayClipAtPoint(reviveShieldSFX, transform.position);
		((Animator) GetComponent(typeof(Animator))).SetBool("GameOver", false);
		((Animator) GetComponent(typeof(Animator))).SetTrigger("Revive");
		//Turn on runSmoke
		transform.parent.FindChild("RunSmoke").gameObject.SetActive(true);
		//Turn on SFX
		((BartyFootStepCtrl) transform.root.GetComponent(typeof(BartyFootStepCtrl))).BeginToPlayFootstep();
		googlePlayCtrl.SendMessage("SendButtonEvent", "DevilsFruitEaten");
	}
	
	public void PirateGameOverAction() {
		pirate.SendMessage("Attack");
		pirate.SendMessage("PlayFiller");
		googlePlayCtrl.SendMessage("SendGameOverEvent", enemyName);
	}
	
	public void minusHp(){
		hp--;
	}
	
	/// <summary>
	/// Per-hit damage by healthLvl: 100 empties a full bar in one hit, 50 takes two, 34 takes three
	/// (102), and 25 takes four. Levels 1–4 read lifeMeter entries 0–2. Any other value, including
	/// 0 for an unsaved key, keeps the field defaults.
	/// </summary>
	public void GetHealthLvl(){
		int healthLvl = PlayerPrefs.GetInt("healthLvl");
		switch (healthLvl) {
			case 1:
				damage = 100;
				lifeMeter[0].SetActive(false);
				lifeMeter[1].SetActive(false);
				lifeMeter[2].SetActive(false);
				break;
			case 2:
				damage = 50;
				lifeMeter[0].SetActive(true);
				lifeMeter[1].SetActive(false);
				lifeMeter[2].SetActive(false);
				break;
			case 3:
				damage = 34;
				lifeMeter[0].SetActive(false);
				lifeMeter[1].SetActive(true);
				lifeMeter[2].SetActive(false);
				break;
			case 4:
				damage = 25;
				lifeMeter[0].SetActive(false);
				lifeMeter[1].SetActive(false);
				lifeMeter[2].SetActive(true);
				break;
			default:
				break;	
		}
		
		// Levels 1–6 cut the drain from 2.5 down to 0 in steps of 0.5. At level 6 stamina only
		// drops from hits.
		int lunchBoxLvl = PlayerPrefs.GetInt("lunchBoxLvl");
		switch (lunchBoxLvl) {
			case 1:
				lifeDrain = 2.5f;
				break;
			case 2:
				lifeDrain = 2;
				break;
			case 3:
				lifeDrain = 1.5f;
				break;
			case 4:
				lifeDrain = 1f;
				break;
			case 5:
				lifeDrain = 0.5f;
				break;
			case 6:
				lifeDrain = 0f;
				break;
			default:
				break;	
		}
		
		//Bouncy Banana Shizz
		canBounce = PlayerPrefs.GetInt("bouncyBananaLvl");
	}
	
	public void PlayRawr() {
		// Checks the object's own AudioSource, while PlayClipAtPoint plays the clip elsewhere, so
		// overlapping roars are limited only by that source.
		if(!audio.isPlaying)
		AudioSource.PlayClipAtPoint(bartyRawr[UnityEngine.Random.Range(0, bartyRawr.Length)], transform.position);
	}
	
	public IEnumerator TakeDamage(string eName) {
		bool isShieldOn = ((BartyPowerUpCtrl)GetComponent(typeof(BartyPowerUpCtrl))).isShieldOn;
		bool isHeadRamOn = ((BartyPowerUpCtrl)GetComponent(typeof(BartyPowerUpCtrl))).isHeadRamOn;
		
		// Remembered for PirateGameOverAction, which reports the last enemy that hit.
		enemyName = eName;
		
		// Head ram also sets isShieldOn, so both ignore the hit completely, including the combo
		// reset.
		if(!isShieldOn){
			float rand = UnityEngine.Random.Range(0,1f);
			
			//Reset Combo
			GameCtrl.ResetCombo();
			
			//Lose energy
			stamina -= damage;
			//Animate Pirate
			if(rand > 0.7f && stamina > 0)pirate.SendMessage("PlayFiller");
			
			//Take damage SFX
			AudioSource.PlayClipAtPoint(takeDmg[UnityEngine.Random.Range(0, takeDmg.Length)], transform.position);
			
			//Take damage FX
			GameObject effect = CFX_SpawnSystem.GetNextObject(bloodFx, true);
			// Spawns the blood effect half a unit above the character's position.
			effect.transform.position = transform.position + new Vector3(0, 0.5f, 0);			
			//Flash Texture
			
			Component[] meshChildren = null; //SkinnedMeshRenderer
			bool flash = true;
			int i = 0;
			
			meshChildren = GetComponentsInChildren(typeof(SkinnedMeshRenderer));
			
			// Loop FX
			while(flash) {
				foreach(SkinnedMeshRenderer smr in meshChildren) {
					smr.enabled = false;
				}
				yield return new WaitForSeconds(0.05f);
				foreach(SkinnedMeshRenderer smr in meshChildren) {
					smr.enabled = true;
				}
				yield return new WaitForSeconds(0.05f);
				
				i++;
				// One blink of 0.1 seconds per pass, ending after the seventeenth pass: about 1.7
				// seconds of flashing.
				if(i > 16) {
					flash = false;
				}
			}
		}
		
	}
	
	//Godmode: For testing lols
	public void GodMode() {
		sacrifice++;
		// From the fifth call on, a drain of -50 adds 50 stamina per second, which the clamp in
		// Update caps at 100.
		if(sacrifice >= 5) lifeDrain = -50;
	}
	
	//Jump
	public IEnumerator Jump() {
		if(canJump)
		{
			// Pushes the parent's rigidbody up, then blocks further jumps for half a second.
			transform.parent.rigidbody.AddForce(0 , 500, 0);
			canJump = false;
			yield return new WaitForSeconds(0.5f);
			canJump = true;
		}
	}
}
