/*
 * Tracks a saved counter that fills a book slider toward maxVal and pays coins when the book is
 * full. resizeBookIcon adds one to the counter. While the counter is at or over maxVal, Update
 * enables the reward controls each frame and requests one rewarded video. It also drives a
 * star-and-coin spawn effect while start is 1. A reward is claimed through rewardHideWord, either
 * directly or from the video's reward callback. That method credits rewardAmount times a
 * multiplier, subtracts maxVal from the counter and resets the video request state. Coin and
 * counter values live in PlayerPrefs and are written back after each change.
 */
using UnityEngine;

using UnityEngine.UI;
using ArabicSupport;
using UnityEngine.SceneManagement;
using TapsellPlusSDK;
using GameAnalyticsSDK;

public class bookResize : MonoBehaviour {

	public int hideCounter;
	public GameObject bookSlider;
	public GameObject hideCounterText;
	public int currentCoin,currentScore;

	public int freeHelpCount, refreshHelpCount;
		
	public GameObject coinText,scoreText;
	public GameObject starPref,coinPref;
	public int counter;
	public float fCount;
	public float timer;
	public int start;
	public float timer2;
	public int counter2;

	public Transform coinSourc,scoreSourc;
	public GameObject coinTextRew,scoreTextRew,fHelpTextRew,rHelpTextRew;

	public GameObject gManager;
	public AudioClip coinCounterMusic;
	private AudioSource CCMusic;

	public GameObject winPopPrefab;

	public GameObject rewPop;
	public GameObject winPopPrefabScore;

	public GameObject coinParentPop,scoreParentPop;
	public int maxVal;
	public int rewardAmount;

	public GameObject rewardButton,reward2xButton;
	public GameObject closeButton;

	public GameObject highLight;
	public GameObject bookPanel;

	public int reqVidState;

	void Start () {

		CCMusic = GetComponent<AudioSource>();
		CCMusic.clip = coinCounterMusic;

		hideCounter=PlayerPrefs.GetInt ("pHideCounters");

		bookSlider.GetComponent<Slider> ().value=hideCounter;
		// The label shows the maximum first and then the count: with maxVal 10 and 7 hidden words
		// it reads "10 / 7".
		hideCounterText.GetComponent<Text> ().text = maxVal+" / "+ hideCounter.ToString ();

	}

	/// <summary>
	/// Refreshes only the label from the current fields; it neither rereads PlayerPrefs nor moves
	/// the slider.
	/// </summary>
	public void hCTexter(){
		hideCounterText.GetComponent<Text> ().text = maxVal+" / "+ hideCounter.ToString ();
	}
	
	void Update () {




		// The 2x button is greyed on every frame while the book is not full; only RequestVideo's
		// success callback turns it back on.
		if (hideCounter < maxVal) {
			reward2xButton.GetComponent<Button> ().enabled = false;
			reward2xButton.GetComponent<Image> ().color = Color.gray;
		}

			// With maxVal 0 or less, none of the slider, reward text, unlock or effect logic runs,
			// so maxVal has to be above zero.
			if (maxVal > 0) {
				bookSlider.GetComponent<Slider> ().maxValue = maxVal;	

				coinTextRew.GetComponent<Text> ().text = rewardAmount.ToString ();

				// This stays true on every frame until rewardHideWord lowers the counter, so the
				// buttons are re-enabled on each of those frames.
				if (hideCounter >= maxVal) {
					highLight.SetActive (true);
					rewardButton.GetComponent<Button> ().enabled = true;
					rewardButton.GetComponent<Image> ().color = Color.white;
					
					// 0 means no request yet for this fill of the book. RequestVideo sets 1 before
					// calling, so this per-frame check requests only once. An error sets 2, which is
					// not retried until the reward is claimed.
					if (reqVidState == 0) {
						RequestVideo ();
					}

					GetComponent<Image> ().color = Color.white;
					GetComponent<Button> ().enabled = true;

				}

				// Every 0.1 seconds this spawns one star at scoreSourc and one coin at coinSourc,
				// each jittered by up to 0.2 units at z -1. The effect stops once counter exceeds
				// maxVal: starting from 0 with maxVal 5, it makes six bursts.
				if (start == 1) {
					fCount = 0.1f;
					if (timer > fCount) {
						for (int i = 0; i < 1; i++) {
							GameObject starIn = Instantiate (starPref, scoreSourc.position + new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f), -1), Quaternion.identity);
							starIn.transform.parent = this.transform;

							GameObject starIn2 = Instantiate (coinPref, coinSourc.position + new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f), -1), Quaternion.identity);
							starIn2.transform.parent = this.transform;
						}
						timer = 0;
						counter++;
					}
					timer += Time.deltaTime;
					if (counter > maxVal) {
						start = 0;
					}
				}


			}


	}

	/// <summary>
	/// The state is set to 1 before the SDK call so that Update cannot issue a second request while
	/// the first one is pending. A successful response makes the 2x button clickable.
	/// </summary>
	public void RequestVideo(){
		reqVidState = 1;
		TapsellPlus.requestRewardedVideo("YOUR_TAPSELL_ZONE_ID",
			(string zoneId) => {
				Debug.Log("on response "+zoneId);

				reward2xButton.GetComponent<Button> ().enabled = true;
				reward2xButton.GetComponent<Image> ().color = Color.white;
			gADesignEvent("ad:extraWordVideo:succesReq");
			reqVidState = 1;
		},
			(TapsellError error) => {
				Debug.Log("Error "+error.message);
			gADesignEvent("ad:extraWordVideo:errorReq");
			reqVidState = 2;
		}
		);
	}



	/// <summary>
	/// The 2x button is greyed at once so it cannot be pressed again while the ad runs. Only the
	/// reward callback pays out, through rewardHideWord(2); closing the ad or an error gives
	/// nothing.
	/// </summary>
	public void VideoShow(){

		reward2xButton.GetComponent<Button> ().enabled = false;
		reward2xButton.GetComponent<Image> ().color = Color.gray;

		TapsellPlus.showAd("YOUR_TAPSELL_ZONE_ID",
			(string zoneId) => {
				Debug.Log("onOpenAd "+zoneId);
			reward2xButton.GetComponent<Button> ().enabled = false;
			reward2xButton.GetComponent<Image> ().color = Color.gray;
		},
			(string zoneId) => {
				Debug.Log("onCloseAd "+zoneId);
			reward2xButton.GetComponent<Button> ().enabled = false;
			reward2xButton.GetComponent<Image> ().color = Color.gray;
			gADesignEvent("ad:extraWordVideo:close");
		},
			(string zoneId) => {
				Debug.Log("onReward "+zoneId);
			reward2xButton.GetComponent<Button> ().enabled = false;
			reward2xButton.GetComponent<Image> ().color = Color.gray;
			rewardHideWord(2);
			gADesignEvent("ad:extraWordVideo:showFull");
		},
			(TapsellError error) => {
				Debug.Log("onError "+error.message);
			gADesignEvent("ad:extraWordVideo:showError");
		}
		);
	}


	/// <summary>
	/// Wrapper that sends a GameAnalytics design event under the given name.
	/// </summary>
	public void gADesignEvent(string designEvent){
		GameAnalytics.NewDesignEvent (designEvent);
	}

	/// <summary>
	/// Adds one and saves it straight away, then refreshes the label and slider. The counter is not
	/// capped at maxVal, so words found past the limit carry into the next fill.
	/// </summary>
	public void resizeBookIcon()
	{

		hideCounter++;
		PlayerPrefs.SetInt ("pHideCounters", hideCounter);

		hideCounterText.GetComponent<Text> ().text = maxVal+" / "+ hideCounter.ToString ();
		bookSlider.GetComponent<Slider>().value=hideCounter;

	}



	/// <summary>
	/// type multiplies the payout; a finished video passes 2, so rewardAmount 50 adds 100 coins to
	/// the saved balance.
	/// </summary>
	public void rewardHideWord(int type){

		reward2xButton.GetComponent<Button> ().enabled = false;
		reward2xButton.GetComponent<Image> ().color = Color.gray;
		rewardButton.GetComponent<Button> ().enabled = false;
		rewardButton.GetComponent<Image> ().color = Color.gray;

		highLight.SetActive (false);

		// The counting sound plays only when pSoundAffect is 0.
		if (PlayerPrefs.GetInt ("pSoundAffect") == 0) {
			CCMusic.Play ();
		}

		RewardPop ();

		// Resetting these lets the spawn effect count from zero again and lets the next full book
		// request a new ad.
		counter = 0;
		reqVidState = 0;

		currentCoin = PlayerPrefs.GetInt ("pcurrentCoin");
		currentCoin += rewardAmount*type;
		PlayerPrefs.SetInt ("pcurrentCoin", currentCoin);
		GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, "coin", rewardAmount*type, "extraWord", "extraWord");


		coinText.GetComponent<Text> ().text = currentCoin.ToString ();

		// Rereads the saved counter and keeps only the excess over maxVal, clamped at zero: 13
		// with maxVal 10 leaves 3.
		hideCounter = PlayerPrefs.GetInt ("pHideCounters");

		hideCounter -= maxVal;
		if (hideCounter < 0) {
			hideCounter = 0;
		}

		PlayerPrefs.SetInt ("pHideCounters", hideCounter);

		bookSlider.GetComponent<Slider>().value=hideCounter;

		hideCounterText.GetComponent<Text> ().text =maxVal+" / "+ hideCounter.ToString ();

		bookPanel.SetActive (false);

	}

	/// <summary>
	/// Shows a small pop under coinParentPop at z -1 that is destroyed after 2.5 seconds. It then
	/// asks gManager to run enableSwipe through SendMessage, which needs a receiver method of that
	/// name.
	/// </summary>
	public void RewardPop(){
		GameObject winpopIn = Instantiate (winPopPrefab, coinParentPop.transform.position, Quaternion.identity);
		winpopIn.transform.localScale = new Vector3 (0.007f, 0.007f, 0.007f);
		winpopIn.transform.SetParent (coinParentPop.transform);
		winpopIn.transform.localPosition = new Vector3 (0, 0, -1);
		Destroy (winpopIn, 2.5f);

		gManager.SendMessage ("enableSwipe");
	}
}
