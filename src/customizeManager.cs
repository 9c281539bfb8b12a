/*
 * Drives one shop item that selects a theme, font or music. Start seeds the item keys in
 * PlayerPrefs on first run and shows the item as owned when its key reads 0. Each changer compares
 * the saved coin balance with coinReq, applies the choice, charges the price, closes the panel and
 * re-enables swipe on gManager. A paid purchase also writes 0 to the item's key, so afterwards it
 * stays unlocked and free. With too few coins, the shop panel opens instead.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
using GameAnalyticsSDK;

public class customizeManager : MonoBehaviour {

	public int customType;
	public int itemNumber;
	public int coinReq;
	public int activeItem;

	public GameObject gManager;

	public GameObject lockImage;
	public GameObject coinReqText;
	public int currentCoin;


	public string playerPrefsName;
	public GameObject shopPanel;
	public GameObject themePanel;

	public GameObject coinParentPop;
	public GameObject winPopPrefab;
	public GameObject coinText;
	private AudioSource CCMusic;
	public AudioClip coinCounterMusic;

	void Start () {
		CCMusic = GetComponent<AudioSource> ();
		CCMusic.clip = coinCounterMusic;

		currentCoin = PlayerPrefs.GetInt ("pcurrentCoin");

		// Runs only while the flag is 0. Afterwards pFirstThemeActive is 0 and every other listed
		// key is 1, so only that theme starts owned.
		if (PlayerPrefs.GetInt ("pFTimeLoadCustomiz") == 0) {
			PlayerPrefs.SetInt ("pFTimeLoadCustomiz", 1);
			PlayerPrefs.SetInt ("pFirstThemeActive", 0);
			PlayerPrefs.SetInt ("pSoushiThemeActive",1);
			PlayerPrefs.SetInt ("pGardenThemeActive",1);
			PlayerPrefs.SetInt ("pWinterThemeActive", 1);
			PlayerPrefs.SetInt ("pNorouzThemeActive", 1);

			PlayerPrefs.SetInt ("pTipToeQuestMusicActive", 1);


			PlayerPrefs.SetInt ("pFarnazFontActive", 1);
			PlayerPrefs.SetInt ("pRoyaFontActive", 1);
			PlayerPrefs.SetInt ("pSepideFontActive", 1);
			PlayerPrefs.SetInt ("pKDFontActive", 1);
			PlayerPrefs.SetInt ("pDFont", 1);
		}

		// playerPrefsName selects this item's key; 0 means owned, which hides the lock, whitens
		// the button and makes the price zero.
		activeItem = PlayerPrefs.GetInt (playerPrefsName);

		if (activeItem == 0) {
			// lockImage may be unassigned, so it is checked before use.
			if(lockImage){
			lockImage.SetActive (false);
			}
			GetComponent<Image> ().color = Color.white;
			coinReq = 0;
		}


	}
	

	void Update () {
	
	}


	/// <summary>
	/// The theme is applied through the FChangeTheme message before coins are deducted. The design
	/// event is always sent, but a price of zero sends no resource event and shows no pop.
	/// </summary>
	public void themeChanger(){
		
		currentCoin = PlayerPrefs.GetInt ("pcurrentCoin");
		if (currentCoin >= coinReq) {
			gManager.SendMessage ("FChangeTheme",itemNumber);
			currentCoin -= coinReq;
			PlayerPrefs.SetInt ("pcurrentCoin", currentCoin);
			coinText.GetComponent<Text> ().text = "   " + currentCoin.ToString ();
			// Only a real charge is reported as a coin sink.
			if (coinReq > 0) {
				GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "coin", coinReq, "themeItem", itemNumber.ToString ());
			}
			gADesignEvent ("dialog:custom:themeChange"+itemNumber);

			themePanel.SetActive (false);
			gManager.SendMessage ("enableSwipe");

			// Marking the item owned and free means later selections skip both the charge and the
			// pop.
			if(coinReq > 0){
			PlayerPrefs.SetInt (playerPrefsName, 0);
			activeItem = PlayerPrefs.GetInt (playerPrefsName);

			if (activeItem == 0) {
				if(lockImage){
				lockImage.SetActive (false);
				}
				GetComponent<Image> ().color = Color.white;
				coinReq = 0;
			}

			RewardPop ();
			}

		} else {
			themePanel.SetActive (false);
			shopPanel.SetActive (true);
		}
	}
	public void gADesignEvent(string designEvent){
		GameAnalytics.NewDesignEvent (designEvent);
	}

	/// <summary>
	/// Same flow as themeChanger, except the choice is stored as pCurrentFontNumber instead of
	/// being messaged to gManager.
	/// </summary>
	public void fontChanger(){

		currentCoin = PlayerPrefs.GetInt ("pcurrentCoin");
		if (currentCoin >= coinReq) {
			PlayerPrefs.SetInt ("pCurrentFontNumber", itemNumber);
			currentCoin -= coinReq;
			PlayerPrefs.SetInt ("pcurrentCoin", currentCoin);
			coinText.GetComponent<Text> ().text = "   " + currentCoin.ToString ();
			if (coinReq > 0) {
				GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "coin", coinReq, "fontItem", itemNumber.ToString ());
			}
			gADesignEvent ("dialog:custom:fontChange"+itemNumber);

			themePanel.SetActive (false);
			gManager.SendMessage ("enableSwipe");
			if(coinReq > 0){
			PlayerPrefs.SetInt (playerPrefsName, 0);
			activeItem = PlayerPrefs.GetInt (playerPrefsName);

			if (activeItem == 0) {
				if(lockImage){
				lockImage.SetActive (false);
				}
				GetComponent<Image> ().color = Color.white;
				coinReq = 0;
			}

			RewardPop ();
			}

		} else {
			themePanel.SetActive (false);
			shopPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Same flow again, saving pMusicNum and setting pSoundStat to 5; unlike the other changers it
	/// sends no analytics events.
	/// </summary>
	public void musicChanger(){

		currentCoin = PlayerPrefs.GetInt ("pcurrentCoin");
		if (currentCoin >= coinReq) {
			PlayerPrefs.SetInt ("pMusicNum", itemNumber);
			PlayerPrefs.SetInt ("pSoundStat", 5);
			currentCoin -= coinReq;
			PlayerPrefs.SetInt ("pcurrentCoin", currentCoin);
			coinText.GetComponent<Text> ().text = "   " + currentCoin.ToString ();
			themePanel.SetActive (false);
			gManager.SendMessage ("enableSwipe");

			if(coinReq > 0){
			PlayerPrefs.SetInt (playerPrefsName, 0);
			activeItem = PlayerPrefs.GetInt (playerPrefsName);

			if (activeItem == 0) {
				if(lockImage){
				lockImage.SetActive (false);
				}
				GetComponent<Image> ().color = Color.white;
				coinReq = 0;
			}

			RewardPop ();
			}

		} else {
			themePanel.SetActive (false);
			shopPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Plays the purchase sound with no sound-setting check, then shows a pop under coinParentPop
	/// that is removed after 2.5 seconds.
	/// </summary>
	public void RewardPop(){
		CCMusic.Play ();
		GameObject winpopIn = Instantiate (winPopPrefab, coinParentPop.transform.position, Quaternion.identity);
		winpopIn.transform.localScale = new Vector3 (0.007f, 0.007f, 0.007f);
		winpopIn.transform.SetParent (coinParentPop.transform);
		winpopIn.transform.localPosition = new Vector3 (0, 0, -1);
		Destroy (winpopIn, 2.5f);
	}
}
