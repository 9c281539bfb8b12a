/*
 * A level-select button. Start labels it with levelNumber and compares that with the
 * plastLevelOnlocked pref. Lower levels get refreshIcon, a white color and an enabled Button, the
 * unlocked level gets white and enabled, and higher levels keep their Inspector state. levelState
 * becomes 1 only in the first two cases. goToLevel writes the chosen level and arena to
 * PlayerPrefs and loads level_01.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelButton : MonoBehaviour {
	public int lastLevelOnlocked;
	public int levelNumber;
	public Sprite refreshIcon;
	public GameObject imageButton;
	public int currentLevel;
	public GameObject levelText;

	
	
	
	public int levelState;
	//state
	//0---> not active
	//1--> active
	
	public GameObject parentChapter;
	public GameObject ropeObj;
	public int ropeState;
	
	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () {
		
		
		levelText.GetComponent<Text>().text = "مرحله " + levelNumber.ToString() ;
		
		
		lastLevelOnlocked  = PlayerPrefs.GetInt("plastLevelOnlocked");

		
		if(levelNumber < lastLevelOnlocked){
			imageButton.GetComponent<Image>().sprite = refreshIcon;
			imageButton.GetComponent<Image>().color = Color.white;
			imageButton.GetComponent<Button>().enabled = true;
			levelState = 1;
			
			
			}
		
		else if(levelNumber == lastLevelOnlocked){
			imageButton.GetComponent<Button>().enabled = true;
			imageButton.GetComponent<Image>().color = Color.white;
			
			levelState = 1;
			
			
			}
		
		
	}
	
	// Update is called once per frame
	void Update () {
			
		// ropeOff sets ropeState to 2, so a value of 1 hides ropeObj only once.
		if(ropeState == 1){
		
			ropeOff();
		
		}
		
			
		
	}
	
	public void goToLevel(){
		
		PlayerPrefs.SetInt(" pGameType" , 0 );//dar game type 0 hds daryaf mikonim
		currentLevel = levelNumber;
		PlayerPrefs.SetInt("pCurrentLevel" , currentLevel);
		PlayerPrefs.SetInt( "pArenaNum" , 1);
		SceneManager.LoadScene("level_01");
		
	}
	
	
	public void ropeOff(){
		
		ropeObj.SetActive(false);
		ropeState = 2;
		
		
	}
	
	/// <summary>
	/// Disabling destroys the button, so a hidden button is never shown again.
	/// </summary>
	private void OnDisable() {
	Destroy(gameObject);
}
}
