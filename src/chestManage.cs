/*
 * Plays a timed chest-opening sequence. ChestPop starts textStart, which waits set real-time
 * delays and shows the particle object for type, then element 2. It then counts rewardCoin and
 * rewardItem into the same coinText, one after the other. Real-time waits keep the sequence going
 * even when Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class chestManage : MonoBehaviour {

	public float timer, timerMax;
	public int timeState;

	public GameObject door;
	public int rewardCoin, rewardItem;

	public List<GameObject> coinParticlesFound;

	public GameObject coinText;
	public int currentCoin;

	void Start () {
		currentCoin = PlayerPrefs.GetInt ("pcurrentCoin");
		coinText.GetComponent<Text> ().text = "  "; 
	}
	

	void Update () {
	
	}

	public void ChestPop(int type){
		StartCoroutine (textStart(type));
	}

	public void rewardGet(){
		
	}

	IEnumerator textStart(int type){



		yield return new WaitForSecondsRealtime (0.6f);
		// type indexes the list directly, and element 2 is used next, so the list needs at least
		// three entries.
		coinParticlesFound [type].SetActive (true);

		yield return new WaitForSecondsRealtime (1.99f);
		coinParticlesFound [2].SetActive (true);
		yield return new WaitForSecondsRealtime (1.99f);
		coinTextAnimate(rewardCoin,0);
		yield return new WaitForSecondsRealtime (1.75f);
		coinTextAnimate(rewardItem,1);


	}

	public void coinTextAnimate(int value, int type){
		StartCoroutine (animateCoinsText (0, value, type));
		coinText.SetActive (true);
	}

	IEnumerator animateCoinsText(int baseValue, int value, int type){
		// Counts up in ten steps 25 ms apart, truncating each step: value 25 shows 2, 5, 7, 10,
		// 12, 15, 17, 20, 22, 25.
		float part = value / 10f;
		for (int i = 0; i < 10; i++) {
			float animateValue = (int)((i + 1) * part);
			string animateCoins=" + "+(baseValue + animateValue);
			if (type == 0) {
				animateCoins += " الماس";
			}
			if (type == 1) {
				animateCoins += " ورودی رایگان";
			}
			coinText.GetComponent<Text> ().text = animateCoins;
			yield return new WaitForSecondsRealtime (0.025f);
		}
	}
}
