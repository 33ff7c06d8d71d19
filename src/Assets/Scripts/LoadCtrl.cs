/*
 * Drives the loading screen. Awake shows one randomly chosen background and creates the ad
 * controller only if no object tagged AdmobCtrl exists. Start begins loading the configured scene
 * asynchronously and sets the mainMenu flag, and Update mirrors the load progress onto the bar.
 */
using UnityEngine;

[System.Serializable]
public class LoadCtrl : MonoBehaviour {
	
	public int scene;
	public GameObject progressBar;
	
	public GameObject bartyImg;
	
	public GameObject admobCtrl;
	
	public GameObject[] backgroundImg;
	
	private AsyncOperation mainMenu;
	
	public virtual void Awake () {
		int randomBackgroundNum = Random.Range(0, backgroundImg.Length);
		backgroundImg[randomBackgroundNum].SetActive(true);
		
		GameObject adRoot = GameObject.FindGameObjectWithTag("AdmobCtrl");
		if (!adRoot)
			Instantiate(admobCtrl, Vector3.zero, Quaternion.identity);
	}

	public virtual void Start () {
		mainMenu = Application.LoadLevelAsync(scene);
		PlayerPrefs.SetInt("mainMenu",1);
	}
	
	
	public virtual void CacheMenuFinished(){
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The bar sits 0.11 above the reported progress, e.g. 0.5 shows as 0.61.
		progressBar.GetComponent<UIProgressBar>().value = mainMenu.progress + 0.11f;

	}
}
