/*
 * Runs one-time in-game tutorials: the first time a tagged object reaches this trigger, the game
 * freezes, a captioned panel and an animated guide appear, and a PlayerPrefs flag records that the
 * tutorial has been seen. Start finds the GameCtrl, and the saved flags load one frame later.
 * OnTriggerEnter and BartyTutorial check those flags to pick a tutorial and set isTuting, state
 * and detectedCollider. Resume undoes the freeze, hides the panel and destroys the guide objects
 * through DestroyGuide. Each tutorial clears MouseCtrl.canInput on inputCtrl, and labelReset sets
 * it again after about one real second.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialDetectCtrl : MonoBehaviour
{
    public GameObject oldPaper;

    /// <summary>
    /// Camera object carrying the MouseCtrl component; its canInput flag is the single switch this
    /// class uses to block and restore player input.
    /// </summary>
    public Camera inputCtrl;

    public GameObject finger;

    public GameObject tutArrow;

    public GameObject curveArrow;

    public GameObject label;

    public GameObject newEnemyLabel;

    public GameObject enemyTypeLabel;

    public GameObject redCross;

    public GameObject blackImg;

    public GameObject pauseButton;

    public Camera mainCamera;

    /// <summary>
    /// True from the start of any tutorial until Resume runs; Resume does nothing while it is
    /// false.
    /// </summary>
    public bool isTuting;

    /// <summary>
    /// Chooses the second branch of Resume. That branch skips ChangeLayerToBack, because the
    /// crocodile tutorial never moves anything to the front layer.
    /// </summary>
    public bool isCrocing = false;

    /// <summary>
    /// Each detected* field is 0 until its tutorial has been shown and 1 afterwards, mirroring the
    /// PlayerPrefs key of the same name. A value of 0 is what lets the matching branch in
    /// OnTriggerEnter run.
    /// </summary>
    public int detectedFruits;

    public int detectedCoin;

    public int detectedMushroom;

    public int detectedAxe;

    public int detectedCroc;

    public int detectedSpike;

    public int detectedElephant;

    public int detectedShield;

    public int detectedAwakeCroc;

    public int detectedPoisonMonkey;

    public int detectedBigMushroom;

    public bool canSwipeTapFruits;

    public bool canSwipeTapCoin;

    public bool canSwipeTapMushroom;

    public bool canSwipeTapAxe;

    public bool canSwipeTapCroc;

    public bool canSwipeTapSpike;

    public bool canSwipeTapElephant;

    public bool canSwipeTapShield;

    public bool canSwipeTapAwakeCroc;

    public bool canSwipeTapPoisonMonkey;

    public bool canSwipeTapBigMushroom;

    /// <summary>
    /// Holds the looping finger guide or, in the crocodile tutorial, the red cross; DestroyGuide
    /// removes whichever was created last.
    /// </summary>
    public GameObject instFinger;

    public GameObject barty;

    /// <summary>
    /// Arrow guide created by some tutorials; coin, spike, awake-crocodile and sleeping-crocodile
    /// tutorials leave it unchanged.
    /// </summary>
    private GameObject instTutArrow;

    private GameObject GameCtrller;

    private GameCtrl GameCtrl;

    private bool tutOn = true;

    /// <summary>
    /// Object whose hierarchy ChangeLayerToFront and ChangeLayerToBack recolour. It must be set
    /// before either method runs, so every branch that calls ChangeLayerToFront assigns it first.
    /// </summary>
    private Collider detectedCollider;

    /// <summary>
    /// Delay in scaled seconds; callers multiply it by Time.timeScale so that, at a scale of 0.001,
    /// a value of 1 waits about one real second.
    /// </summary>
    private float waitTime = 1f;

    /// <summary>
    /// Records which tutorial is currently active.
    /// </summary>
    public TutState state;

    /// <summary>
    /// Sets the same values as the field initialisers.
    /// </summary>
    public TutorialDetectCtrl()
    {
        tutOn = true;
        waitTime = 1f;
    }

    /// <summary>
    /// Caches the GameCtrl, whose pauseSpeed every tutorial sets to 0 and Resume sets back to 1,
    /// then schedules loading of the saved flags.
    /// </summary>
    public virtual void Start()
    {
        GameCtrller = GameObject.FindGameObjectWithTag("GameController");
        // Looks up the component by its type name string, which is then cast.
        GameCtrl = (GameCtrl)GameCtrller.GetComponent("GameCtrl");
        GetTutState();
    }

    /// <summary>
    /// Loading is deferred through a coroutine so it happens after the first frame rather than
    /// inside Start.
    /// </summary>
    public virtual void GetTutState()
    {
        StartCoroutine(GetTutStateAtEndFrame());
    }

    public virtual System.Collections.IEnumerator GetTutStateAtEndFrame()
    {
        // Waits one frame before reading the saved flags.
        yield return null;
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install every flag is 0
        // and every tutorial is eligible.
        detectedFruits = PlayerPrefs.GetInt("detectedFruits");
        detectedCoin = PlayerPrefs.GetInt("detectedCoin");
        detectedMushroom = PlayerPrefs.GetInt("detectedMushroom");
        detectedAxe = PlayerPrefs.GetInt("detectedAxe");
        detectedCroc = PlayerPrefs.GetInt("detectedCroc");
        detectedSpike = PlayerPrefs.GetInt("detectedSpike");
        detectedElephant = PlayerPrefs.GetInt("detectedElephant");
        detectedShield = PlayerPrefs.GetInt("detectedShield");
        detectedAwakeCroc = PlayerPrefs.GetInt("detectedAwakeCroc");
        detectedPoisonMonkey = PlayerPrefs.GetInt("detectedPoisonMonkey");
        detectedBigMushroom = PlayerPrefs.GetInt("detectedBigMushroom");
    }

    /// <summary>
    /// Introductory stamina tutorial, shown only while the fruit tutorial has not been seen. It
    /// does not set any flag itself; only the fruit branch of OnTriggerEnter writes detectedFruits,
    /// so this can run again on later calls until fruit is met.
    /// </summary>
    public virtual System.Collections.IEnumerator BartyTutorial()
    {
        if (detectedFruits == 0)
        {

            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            // The barty collider stands in as the detected object, so ChangeLayerToFront below
            // moves Barty's hierarchy to layer 16.
            this.detectedCollider = (BoxCollider)barty.GetComponent(typeof(BoxCollider));


            // Starts labelReset here, and ChangeLayerToFront below starts it a second time; both
            // restart the same tweens.
            StartCoroutine(labelReset());

            isTuting = true;
            state = TutState.bartying;

            // The game is frozen by two means at once: GameCtrl's own pauseSpeed and Unity's
            // global time scale. Resume restores both values.
            GameCtrl.pauseSpeed = 0;
            // A small non-zero scale is used, so scaled waits still finish: each WaitForSeconds
            // below multiplies its real-time length by this factor.
            Time.timeScale = 0.001f;
            ((TweenPosition)newEnemyLabel.GetComponentInParent(typeof(TweenPosition))).from = new Vector3(1500, -200, 0);
            ((TweenPosition)newEnemyLabel.GetComponentInParent(typeof(TweenPosition))).to = new Vector3(340, -200, 0);
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW MISSION!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "ESCAPE FROM THE PIRATE!";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "This is Barty's stamina, it drains as he runs! [FF0000]Touch anywhere[-] to continue!";

            // Must follow the assignment of detectedCollider above, since ChangeLayerToFront reads
            // it.
            ChangeLayerToFront();

            // Dims the scene here in addition to the DimBackground call made later by labelReset;
            // depth 0 places the overlay sprite in NGUI draw order.
            blackImg.SetActive(true);
            ((UISprite)blackImg.GetComponent(typeof(UISprite))).depth = 0;
            TweenAlpha blackImgTweenAlpha = (TweenAlpha)blackImg.GetComponentInChildren(typeof(TweenAlpha));
            blackImgTweenAlpha.ResetToBeginning();
            blackImgTweenAlpha.PlayForward();
            // 1 × 0.001 = 0.001 scaled seconds, which at a time scale of 0.001 takes about one
            // real second.
            yield return new WaitForSeconds(1 * Time.timeScale);
            // The curved arrow goes at a fixed world position rather than relative to a collider,
            // rotated 300 degrees about Z.
            instTutArrow = (GameObject)GameObject.Instantiate(curveArrow, new Vector3(5, 7, -20), Quaternion.Euler(0, 0, 300));
            // 0.3 × 0.001 scaled seconds, about 0.3 real seconds, after which input is re-enabled
            // directly rather than waiting on labelReset.
            yield return new WaitForSeconds(0.3f * Time.timeScale);
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = true;
        }
    }

    /// <summary>
    /// Unity runs this trigger message as a coroutine. The else-if chain picks at most one tutorial
    /// per contact: the first branch whose tag matches and whose flag is still 0.
    /// </summary>
    public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
    {
        // Only the fruit branch (and BartyTutorial) assigns the TweenPosition start and end
        // points. Every later branch reuses whatever values were last assigned, so its panel
        // slides along the fruit path.
        if (other.gameObject.tag == "fruits" && detectedFruits == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            // Stored so that Resume can later call ChangeLayerToBack on the same object.
            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.fruiting;

            // The flag is saved at once, before the player completes the tutorial, so quitting
            // mid-tutorial still counts it as seen.
            PlayerPrefs.SetInt("detectedFruits", 1);
            detectedFruits = 1;

            GameCtrl.pauseSpeed = 0;
            // Set after ChangeLayerToFront has started labelReset. labelReset reads Time.timeScale
            // only after its first yield, so its wait also sees 0.001.
            Time.timeScale = 0.001f;
            ((TweenPosition)newEnemyLabel.GetComponentInParent(typeof(TweenPosition))).from = new Vector3(-1500, 338, 0);
            ((TweenPosition)newEnemyLabel.GetComponentInParent(typeof(TweenPosition))).to = new Vector3(-535, 338, 0);
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW CREATURE!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "FOREST MONKEY";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]Swipe[-] to throw fruits to Barty to regain stamina!";

            // waitTime 1 × 0.001 = 0.001 scaled seconds, about one real second before the guide
            // appears.
            yield return new WaitForSeconds(waitTime * Time.timeScale);

            // The guide is placed at the object's position offset by -20 on Z.
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(0, 0, -20), Quaternion.identity);
            // ignoretimescale makes the finger loop at real-time speed even though the game runs
            // at 0.001; here it moves 2 units left and 1 up every second, then restarts.
            iTween.MoveBy(instFinger, iTween.Hash("x", -2, "y", 1, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            // The straight arrow is rotated 335 degrees about Z to match the finger's diagonal
            // path.
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(-1, 1, -20), Quaternion.Euler(0, 0, 335));
        }
        else if (other.gameObject.tag == "coin" && detectedCoin == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.coining;

            PlayerPrefs.SetInt("detectedCoin", 1);
            detectedCoin = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ITEM!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "GOLD COINS!";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]tap[-] to collect coins! \nCoins are used to buy powerful upgrades!";

            // Coin and spike tutorials show only a tapping finger that bobs 0.35 or 0.5 units
            // every half second; they create no arrow.
            yield return new WaitForSeconds(waitTime * Time.timeScale);
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(0, 0, -20), Quaternion.identity);
            // A short vertical bob imitates a tap rather than a swipe.
            iTween.MoveBy(instFinger, iTween.Hash("y", 0.35f, "time", 0.5f, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
        }
        else if (other.gameObject.tag == "mushroom" && detectedMushroom == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.mushrooming;

            PlayerPrefs.SetInt("detectedMushroom", 1);
            detectedMushroom = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW PLANT!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "WILD MUSHROOM";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]swipe down[-] to charge mushroom for a powerful jump!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(-0.15f, 1, -20), Quaternion.identity);
            iTween.MoveBy(instFinger, iTween.Hash("y", -2, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(-0.15f, 0, -20), Quaternion.Euler(0, 0, 90));
        }
        else if (other.gameObject.tag == "BigMushroom" && detectedBigMushroom == 0)
        {
            // Runs before the freeze, so it uses normal scaled time. With a diffFactor of 2, the
            // pause starts 0.15 s after contact; a larger diffFactor gives a shorter delay.
            yield return new WaitForSeconds(0.3f / this.GameCtrl.diffFactor);
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.bigMushrooming;

            PlayerPrefs.SetInt("detectedBigMushroom", 1);
            detectedBigMushroom = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW PLANT!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "BIG MUSHROOM TRAP";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]swipe down[-] to charge mushroom to jump over the spikey spikes!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            // Guide and arrow are offset 1.3 units right and 3 or 2 units up from the trigger's
            // position, apparently so they sit over the mushroom rather than the trap.
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(1.3f, 3, -20), Quaternion.identity);
            iTween.MoveBy(instFinger, iTween.Hash("y", -2, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(1.3f, 2, -20), Quaternion.Euler(0, 0, 90));
        }
        else if (other.gameObject.tag == "pirateAxe" && detectedAxe == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.axeing;

            PlayerPrefs.SetInt("detectedAxe", 1);
            detectedAxe = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "PIRATE AXE";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]Swipe horizontally[-] to distract Pirate Axe!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            // The finger starts right of the axe and sweeps 3 units left; the arrow is unrotated.
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(0.7f, 2.4f, -20), Quaternion.identity);
            iTween.MoveBy(instFinger, iTween.Hash("x", -3, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(-1.4f, 2.7f, -20), Quaternion.Euler(0, 0, 0));
        }
        else if (other.gameObject.tag == "croc" && detectedCroc == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            // Unlike the other branches, this one leaves detectedCollider and layers untouched,
            // and Resume's crocodile path matches this by skipping ChangeLayerToBack.
            isTuting = true;
            state = TutState.crocing;

            PlayerPrefs.SetInt("detectedCroc", 1);
            detectedCroc = 1;

            // Started directly because ChangeLayerToFront, which starts it in the other branches,
            // is not called here.
            StartCoroutine(labelReset());

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "SLEEPING CROCODILE";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "Do not awaken the sleeping crocodile! \n[FF0000]Touch anywhere[-] to continue";

            // A red cross replaces the finger and is stored in instFinger so DestroyGuide removes
            // it. There is no waitTime delay, so it appears immediately.
            instFinger = (GameObject)GameObject.Instantiate(redCross, other.transform.position + new Vector3(-1, -2, -20), Quaternion.identity);

            // isCrocing becomes true only after this one-frame wait; if Resume runs during that
            // frame, it takes the non-crocodile path.
            yield return null;

            isCrocing = true;
        }
        else if (other.gameObject.tag == "spike" && detectedSpike == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.spiking;

            PlayerPrefs.SetInt("detectedSpike", 1);
            detectedSpike = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "SHARP SPIKE";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]Tap[-] to destroy the dangerous spike!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(0, 0, -20), Quaternion.identity);
            iTween.MoveBy(instFinger, iTween.Hash("y", 0.5f, "time", 0.5f, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
        }
        else if (other.gameObject.tag == "elephant" && detectedElephant == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            state = TutState.elephanting;

            PlayerPrefs.SetInt("detectedElephant", 1);
            detectedElephant = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "PINK ELEPHANT";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]swipe down[-] to let Barty cross over \nthe huge elephant!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(0, 5, -20), Quaternion.identity);
            iTween.MoveBy(instFinger, iTween.Hash("y", -2, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(0, 3, -20), Quaternion.Euler(0, 0, 90));
        }
        else if (other.gameObject.tag == "native" && detectedShield == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            // Here and in the next two branches, the saved flag is written before state is set;
            // the order has no effect on the outcome.
            PlayerPrefs.SetInt("detectedShield", 1);
            state = TutState.shielding;

            detectedShield = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "NATIVE SHIELD WARRIOR";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]swipe up[-] to expose his weakness!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(-1, 1, -20), Quaternion.identity);
            // The finger moves upward and the arrow is rotated -90 degrees to match a swipe up.
            iTween.MoveBy(instFinger, iTween.Hash("y", 2, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(-1, 4, -20), Quaternion.Euler(0, 0, -90));
        }
        else if (other.gameObject.tag == "crocAwake" && detectedAwakeCroc == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            PlayerPrefs.SetInt("detectedAwakeCroc", 1);
            state = TutState.awakeCrocing;

            detectedAwakeCroc = 1;

            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "AWAKEN CROCODILE";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]tap 3 times[-] to knock this awakened crocodile unconscious!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            // Reuses the tap-style bob and places the finger below and left of the crocodile.
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(-1, -2, -20), Quaternion.identity);
            iTween.MoveBy(instFinger, iTween.Hash("y", 0.5f, "time", 0.5f, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
        }
        else if (other.gameObject.tag == "poisonFruits" && detectedPoisonMonkey == 0)
        {
            ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = false;

            this.detectedCollider = other;
            ChangeLayerToFront();

            isTuting = true;
            PlayerPrefs.SetInt("detectedPoisonMonkey", 1);
            state = TutState.poisonFruiting;

            detectedPoisonMonkey = 1;


            GameCtrl.pauseSpeed = 0;
            Time.timeScale = 0.001f;
            ((UILabel)newEnemyLabel.GetComponent(typeof(UILabel))).text = "NEW ENEMY!";
            ((UILabel)enemyTypeLabel.GetComponent(typeof(UILabel))).text = "POISON MONKEY";
            ((UILabel)label.GetComponent(typeof(UILabel))).text = "[FF0000]EEKK![-] Get this away from me!!";

            yield return new WaitForSeconds(waitTime * Time.timeScale);
            instFinger = (GameObject)GameObject.Instantiate(finger, other.transform.position + new Vector3(0, 0, -20), Quaternion.identity);
            // The finger swipes up and to the right, away from the fruit, with the arrow rotated
            // 200 degrees.
            iTween.MoveBy(instFinger, iTween.Hash("x", 2, "y", 1, "time", 1, "easeType", "easeOutQuad", "loopType", "loop", "ignoretimescale", true));
            instTutArrow = (GameObject)GameObject.Instantiate(tutArrow, other.transform.position + new Vector3(1, 0.9f, -20), Quaternion.Euler(0, 0, 200));
        }
    }

    /// <summary>
    /// Ends the active tutorial. If no tutorial is running, it does nothing.
    /// </summary>
    public virtual System.Collections.IEnumerator Resume()
    {
        // Normal path: restores time before hiding the panel, and returns the detected object to
        // layer 10 using the detectedCollider saved on entry.
        if (isTuting && !isCrocing)
        {
            GameCtrl.pauseSpeed = 1;
            Time.timeScale = 1;
            isTuting = false;
            // Every object in the affected hierarchy goes to layer 10, whatever layer it was on
            // before the tutorial.
            ChangeLayerToBack();
            // The coroutine pauses here and continues on a later frame, so the panel hides one
            // frame after the game unfreezes.
            yield return typeof(WaitForEndOfFrame);
            // Hides the overlay, the three labels and the paper panel, then re-enables the pause
            // button that labelReset disabled.
            blackImg.SetActive(false);
            newEnemyLabel.SetActive(false);
            enemyTypeLabel.SetActive(false);
            label.SetActive(false);
            oldPaper.SetActive(false);
            ((BoxCollider)pauseButton.GetComponent(typeof(BoxCollider))).enabled = true;
            StartCoroutine(DestroyGuide());
        }
        else if (isTuting && isCrocing)
        {
            // Both flags are cleared first so a repeated call finds isTuting false and does
            // nothing.
            isTuting = false;
            isCrocing = false;
            blackImg.SetActive(false);
            newEnemyLabel.SetActive(false);
            enemyTypeLabel.SetActive(false);
            label.SetActive(false);
            oldPaper.SetActive(false);
            ((BoxCollider)pauseButton.GetComponent(typeof(BoxCollider))).enabled = true;
            // In this path the panel is hidden in the same frame, before time is restored.
            GameCtrl.pauseSpeed = 1;
            Time.timeScale = 1;
            StartCoroutine(DestroyGuide());
        }
    }

    /// <summary>
    /// Waits a frame before destroying the guides, so they are removed after the rest of the
    /// overlay has been hidden.
    /// </summary>
    public virtual System.Collections.IEnumerator DestroyGuide()
    {
        yield return null;
        // Removes whichever guide objects were last stored, including the red cross held in
        // instFinger.
        UnityEngine.Object.Destroy(instFinger);
        UnityEngine.Object.Destroy(instTutArrow);
    }

    /// <summary>
    /// Re-enables player input directly, without the delay used in labelReset.
    /// </summary>
    public virtual void SetInputTrue()
    {
        ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = true;
    }

    /// <summary>
    /// Shows the overlay and replays its fade from the start. GetComponentInChildren also searches
    /// blackImg itself, so the tween may sit on the overlay or on a child.
    /// </summary>
    public virtual void DimBackground()
    {
        blackImg.SetActive(true);
        TweenAlpha blackImgTweenAlpha = (TweenAlpha)blackImg.GetComponentInChildren(typeof(TweenAlpha));
        blackImgTweenAlpha.ResetToBeginning();
        blackImgTweenAlpha.PlayForward();
    }

    /// <summary>
    /// Starts labelReset, then moves the detected object to layer 16. detectedCollider must already
    /// be set, or the transform access fails.
    /// </summary>
    public virtual void ChangeLayerToFront()
    {
        StartCoroutine(labelReset());
        // Starts from the top-level ancestor so that, in the usual case, the whole object
        // including its siblings of the collider changes layer together.
        Transform collidedObject = this.detectedCollider.transform.root;
        // When the root is on layer 11, only the collider's own subtree is moved, leaving the rest
        // of the root's hierarchy untouched.
        if (collidedObject.gameObject.layer != 11)
        {
            // GetComponentsInChildren includes the root's own Transform, so the root also moves to
            // the new layer.
            Component[] childrenTransforms = collidedObject.GetComponentsInChildren(typeof(Transform));
            foreach (Transform childTransform in childrenTransforms)
            {
                childTransform.gameObject.layer = 16;
            }
        }
        else
        {
            Component[] childrenTransforms = this.detectedCollider.transform.GetComponentsInChildren(typeof(Transform));
            foreach (Transform childTransform in childrenTransforms)
            {
                childTransform.gameObject.layer = 16;
            }
        }
    }

    /// <summary>
    /// Mirror of ChangeLayerToFront: the same layer-11 rule picks the same set of objects, which
    /// are all put on layer 10.
    /// </summary>
    public virtual void ChangeLayerToBack()
    {
        Transform collidedObject = this.detectedCollider.transform.root;
        if (collidedObject.gameObject.layer != 11)
        {
            Component[] childrenTransforms = collidedObject.GetComponentsInChildren(typeof(Transform));
            foreach (Transform childTransform in childrenTransforms)
            {
                childTransform.gameObject.layer = 10;
            }

        }
        else
        {
            Component[] childrenTransforms = this.detectedCollider.transform.GetComponentsInChildren(typeof(Transform));
            foreach (Transform childTransform in childrenTransforms)
            {
                childTransform.gameObject.layer = 10;
            }
        }
    }

    /// <summary>
    /// Shows and re-animates the tutorial panel, dims the scene, then re-enables input about one
    /// real second later. Every tutorial path starts it.
    /// </summary>
    public virtual System.Collections.IEnumerator labelReset()
    {
        // Panels hidden by Resume are reactivated here; the pause button's collider is disabled so
        // the pause menu cannot open over the tutorial.
        newEnemyLabel.SetActive(true);
        enemyTypeLabel.SetActive(true);
        label.SetActive(true);
        oldPaper.SetActive(true);
        ((BoxCollider)pauseButton.GetComponent(typeof(BoxCollider))).enabled = false;

        TweenPosition oldPaperTween = (TweenPosition)oldPaper.GetComponent(typeof(TweenPosition));
        // Each tween is restarted only if present; the implicit bool conversion of a Unity object
        // is false when the component is missing.
        if (oldPaperTween)
        {
            oldPaperTween.ResetToBeginning();
            oldPaperTween.PlayForward();
        }
        TweenScale newEnemyLabelTween = (TweenScale)newEnemyLabel.GetComponent(typeof(TweenScale));
        if (newEnemyLabelTween)
        {
            newEnemyLabelTween.ResetToBeginning();
            newEnemyLabelTween.PlayForward();
        }
        TweenScale enemyTypeLabelTween = (TweenScale)enemyTypeLabel.GetComponent(typeof(TweenScale));
        if (enemyTypeLabelTween)
        {
            enemyTypeLabelTween.ResetToBeginning();
            enemyTypeLabelTween.PlayForward();
        }
        TweenAlpha labelTween = (TweenAlpha)label.GetComponent(typeof(TweenAlpha));
        if (labelTween)
        {
            labelTween.ResetToBeginning();
            labelTween.PlayForward();
        }
        TweenPosition labelTween2 = (TweenPosition)label.GetComponent(typeof(TweenPosition));
        if (labelTween2)
        {
            labelTween2.ResetToBeginning();
            labelTween2.PlayForward();
        }

        // Yields one frame so the callers' Time.timeScale = 0.001 assignment, made in the same
        // frame, is in effect before the wait below is computed.
        yield return null;
        DimBackground();
        // 1 × 0.001 scaled seconds at a time scale of 0.001 lasts about one real second, after
        // which player input is allowed again.
        yield return new WaitForSeconds(1 * Time.timeScale);
        ((MouseCtrl)inputCtrl.GetComponent(typeof(MouseCtrl))).canInput = true;
    }
}
