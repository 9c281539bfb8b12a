/*
 * Shows one help page and blocks swiping while this object is active. OnEnable sends disableSwipe
 * to gManager, and sendEnableSwipe sends enableSwipe back. Start picks the page from gameType,
 * arenaNumber and currentLevel, so these must be set before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class helpManage : MonoBehaviour {
	
	public List<GameObject> helpPage;
	public GameObject gManager;
	public int lastLevelA;
	public int currentLevel;
	public int arenaNumber;
	public int gameType;

	// Use this for initialization
	void OnEnable() {
		
		
		
		gManager.SendMessage("disableSwipe");
		
		
	}
	
	
	void Start () {
		
		
		
		
		if(gameType == 0){
		switch(arenaNumber){
			
			// Arena 1 maps levels 1 to 5 to pages 1, 7, 8, 9 and 10. Arenas 2 to 8 use the page
			// equal to their number, so arena 7 shares page 7 with arena 1 level 2. Other values
			// show no page.
			case 1:
				
				if(currentLevel == 1){
				helpPage[0+1].SetActive(true);
				}
				if(currentLevel == 2){
				helpPage[6+1].SetActive(true);
				}
				
				if(currentLevel == 3){
				helpPage[7+1].SetActive(true);
				}
				if(currentLevel == 4){
				helpPage[8+1].SetActive(true);
				}
				if(currentLevel == 5){
				helpPage[9+1].SetActive(true);
				}
			break;
				
			case 2:
			helpPage[1+1].SetActive(true);
			break;
				
			case 3:
			helpPage[2+1].SetActive(true);
			break;
				
			case 4:
			helpPage[3+1].SetActive(true);
			break;
				
			case 5:
			helpPage[4+1].SetActive(true);
			break;
				
			case 6:
			helpPage[5+1].SetActive(true);
			break;
				
			case 7:
			helpPage[6+1].SetActive(true);
			break;
				
			case 8:
			helpPage[7+1].SetActive(true);
			break;
				

		}
		
		}
	///////////////gametype 1
	
		if(gameType == 1 ){
			
			int dayiliHelp = PlayerPrefs.GetInt("pDailyHelpCount");
			
			// In gameType 1, a page shows only on the level one past the stored pDailyHelpCount.
			// For example, a count of 2 shows page 3 on level 3; addDailyCounter advances the
			// count.
			if (currentLevel == dayiliHelp + 1){
				
				helpPage[currentLevel].SetActive(true);
				
				
			}
		
		}
	}
	
	
	public void addDailyCounter(){
		
		int counter = PlayerPrefs.GetInt("pDailyHelpCount");
		
		counter ++;
		PlayerPrefs.SetInt("pDailyHelpCount" , counter );
		
		
	}
	
	// Update is called once per frame
	void Update () {
		

	}
	
	public void sendEnableSwipe(){
		
		gManager.SendMessage("enableSwipe");
	}
	
}
