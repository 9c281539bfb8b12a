/*
 * Redeems typed gift codes against a serialized list. Used codes are kept in the pGiftUsedStr pref
 * as one string. giftStateCheker splits that string and marks matching list entries as used (state
 * 1). chekGiftCode refreshes those states first, then compares the input with every entry. A new
 * code is appended to the string and its amounts are granted by getGift. A used code shows the
 * already-received message, and input matching no entry shows the invalid-code message; both also
 * send mistakeSoundStart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class giftCodeManager : MonoBehaviour {
	
	/// <summary>
	/// Filled in the Inspector through the Serializable nested class; giftCodeStr must equal the
	/// typed text exactly.
	/// </summary>
	public List<giftCodeClass> giftCodes; 
	
	[Serializable]
	public class giftCodeClass{
		
		public string giftCodeStr;	
		//state 
		//0 new
		//1 used
		public int giftCodeState;
		public int giftCodeAmount1;
		public int giftCodeAmount2;
		
		public giftCodeClass(string gCStr, int GCState, int gAmount1 , int gAmount2){
			
			giftCodeStr = gCStr;
			giftCodeState = GCState;
			giftCodeAmount1 = gAmount1;
			giftCodeAmount2 = gAmount2;
		}
	}
	public InputField inputObject;
	public string inputGiftCode;

	public string giftUsedStr;
	public string[] giftIndexList;
	public int currentCoin;
	public int hSumLetterCount;
	public int hSimilarLetterCount;
	public GameObject getGiftPanel;
	public GameObject GiftSuccesPanel;
	public GameObject getGiftMessage;
	public GameObject giftCoinText;
	public GameObject giftItemText1;
	public GameObject giftItemText2;
	public GameObject playButton;
	// Use this for initialization
	void Start () {
		
		giftStateCheker();

	}
	
	// Update is called once per frame
	void Update () {
		
			
			
		
	}
	
	
	
	
	public void chekGiftCode(){
		
				// Refreshing first means a code redeemed earlier, even in this session, is seen as
				// used.
				giftStateCheker();
		
		inputGiftCode = inputObject.text;
		int falseGiftIndex = 0;
		
		// Each non-matching entry adds one to falseGiftIndex. When no entry matches, including
		// when the list is empty, the count equals Count and the invalid-code message is shown.
		for (int i=0 ; i < giftCodes.Count ; i++){
			
			if(giftCodes[i].giftCodeStr == inputGiftCode){
				if(giftCodes[i].giftCodeState == 0){
					
					Debug.Log("find true gift code");
					
					giftUsedStr = PlayerPrefs.GetString("pGiftUsedStr");
					// Each used code is stored followed by a dash, e.g. A-B- after two
					// redemptions.
					giftUsedStr = giftUsedStr + inputGiftCode + "-" ;
					PlayerPrefs.SetString("pGiftUsedStr", giftUsedStr );
					
					
					Debug.Log(giftUsedStr);
		
		
					
					
					// The entry's state is not changed here; the next giftStateCheker call marks
					// it from the stored string.
					getGift(giftCodes[i].giftCodeAmount1, giftCodes[i].giftCodeAmount2  );
					
					
					
				}
				
				
				else	{
					// Reached when the input matches an entry already marked as used.
					Debug.Log("reType gift code");	
					getGiftPanel.SetActive(true);
					GiftSuccesPanel.SetActive(false);
					getGiftMessage.SetActive(true);
					getGiftMessage.GetComponent<Text>().text = "اين کد هديه قبلا دريافت شده است!";
					playButton.SendMessage("mistakeSoundStart");
					
				}
				
				
				
			}
			
			else{
				
				falseGiftIndex = falseGiftIndex +1;
			}
		}
		
		if (falseGiftIndex == giftCodes.Count){
			Debug.Log("mistake gift code");	
			getGiftPanel.SetActive(true);
			GiftSuccesPanel.SetActive(false);
			getGiftMessage.SetActive(true);
			getGiftMessage.GetComponent<Text>().text = "کد هدیه نامعتبر!";
			playButton.SendMessage("mistakeSoundStart");
			
		}
		
		
	}
	
	public void giftStateCheker(){
	
	giftUsedStr = PlayerPrefs.GetString("pGiftUsedStr");
	// A-B- splits into A, B and an empty last item, which the inner loop skips by stopping at
	// Length - 1.
	giftIndexList = giftUsedStr.Split('-');
					
	for (int i=0 ; i < giftCodes.Count ; i++){
		
		for (int j=0 ; j < giftIndexList.Length -1 ; j++){
			
			if(giftCodes[i].giftCodeStr == giftIndexList[j]){
				giftCodes[i].giftCodeState = 1;
				// Setting j past the end leaves the inner loop after the first match.
				j = giftIndexList.Length;
			
				}
			
			}
	
	}
	
}
	
	/// <summary>
	/// Adds ItemAdd to both letter-count prefs and coinAdd to pcurrentCoin, saves them with
	/// PlayerPrefs.Save, fills the success panel texts and sends shakerSoundStart to playButton.
	/// </summary>
	public void getGift(int coinAdd , int ItemAdd){
		
		hSumLetterCount = PlayerPrefs.GetInt("phSumLetterCount");
		hSumLetterCount = hSumLetterCount + ItemAdd;
		PlayerPrefs.SetInt("phSumLetterCount" , hSumLetterCount);
		
		hSimilarLetterCount= PlayerPrefs.GetInt("pHOneLetterCount");
		hSimilarLetterCount = hSimilarLetterCount + ItemAdd;
		PlayerPrefs.SetInt("pHOneLetterCount" , hSimilarLetterCount);
		
		
		
		currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
		currentCoin = currentCoin + coinAdd;
		PlayerPrefs.SetInt("pcurrentCoin" , currentCoin);

		getGiftPanel.SetActive(true);
		getGiftMessage.SetActive(false);
		GiftSuccesPanel.SetActive(true);
		giftCoinText.GetComponent<Text>().text = coinAdd.ToString();
		giftItemText1.GetComponent<Text>().text = ItemAdd.ToString();
		giftItemText2.GetComponent<Text>().text = ItemAdd.ToString();
		
		PlayerPrefs.Save();
		playButton.SendMessage("shakerSoundStart");
		
		
	}
	
	
	
	
	
	
	
	
	
}
