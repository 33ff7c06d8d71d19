// Plain stand-ins for the services the game talks to and that cannot be had here (Google Play
// games, native dialogs and notifications; Google in-app billing; AdMob). Each prints one line of
// what it was asked; nothing is sent anywhere.
using UnityEngine;

// Stands in for Google Play games services (achievements, events), the native dialogs and the
// notification plug-in: the objects googlePlayCtrl, notificationCtrl and gameCenter.
public class GooglePlayCtrl : MonoBehaviour
{
    public void reportCustomAchievement(string id) { Debug.Log("googlePlay: achievement " + id); }
    public void reportAchievementById(string id) { Debug.Log("googlePlay: achievement " + id); }
    public void SendButtonEvent(string e) { Debug.Log("googlePlay: button event " + e); }
    public void SendGameOverEvent(string e) { Debug.Log("googlePlay: game over event " + e); }
    public void SendBuyEvent(string e) { Debug.Log("googlePlay: buy event " + e); }
    public void SendIAPButtonEvent(string e) { Debug.Log("googlePlay: IAP button event " + e); }
    public void displayFeedback(string text) { Debug.Log("googlePlay: feedback " + text); }

    // A native dialog shows its question; nobody answers it.
    public void DialogPopUp() { Debug.Log("googlePlay: dialog \"Turn the tutorial on? This run ends.\" (no answer)"); }
    public void DialogPopUpNoGold() { Debug.Log("googlePlay: dialog \"Not enough gold. Get more gold?\" (no answer)"); }
    public void DialogPopUpDFruit() { Debug.Log("googlePlay: dialog \"Not enough devil's fruit. Get more?\" (no answer)"); }
}

// Stands in for Google in-app billing (the object googleIAPCtrl). There is no store: every
// purchase is answered unpaid and grants nothing.
public class GoogleIAPCtrl : MonoBehaviour
{
    // The store listing, in the order GameCtrl.SetItemsPrice reads it: gold pack, gold bag,
    // gold chest, gold mountain, currency prefix, no ads, coin doubler. Set by the host.
    public string[] prices;

    void Start()
    {
        GameObject game = GameObject.FindGameObjectWithTag("GameController");
        if (prices != null && game != null) game.SendMessage("SetItemsPrice", prices);
    }

    public void RemoveAds() { Unpaid("RemoveAds"); }
    public void CoinDbl() { Unpaid("CoinDbl"); }
    public void GoldPack() { Unpaid("GoldPack"); }
    public void GoldBag() { Unpaid("GoldBag"); }
    public void GoldChest() { Unpaid("GoldChest"); }
    public void GoldMountain() { Unpaid("GoldMountain"); }

    void Unpaid(string item) { Debug.Log("googleIAP: purchase " + item + " answered unpaid (no store), nothing granted"); }
}

// Stands in for AdMob (the object admobCtrl, kept across levels).
public class AdmobCtrl : MonoBehaviour
{
    void Awake() { DontDestroyOnLoad(gameObject); }

    // A reward video that plays nothing and reports itself watched to the button's siblings
    // (the free-revive button's path to reviveCtrl.GetReward).
    public void ShowRewardVideo(GameObject button)
    {
        Debug.Log("admob: reward video for " + button.name + " (nothing plays), reported watched");
        button.transform.parent.BroadcastMessage("GetReward", SendMessageOptions.DontRequireReceiver);
    }
}
