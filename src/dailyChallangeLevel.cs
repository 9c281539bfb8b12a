/*
 * Sets up one daily challenge level button. Start splits the dash-separated pLevelNumberChalange
 * string into six level numbers and takes entry levNum-1 as the level to load. The button is
 * enabled for level 1 or for any level up to pLastUnlocChallangeLevel. goToLevel saves the choice
 * to PlayerPrefs and loads the level_01 scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class dailyChallangeLevel : MonoBehaviour {

	public GameObject levelText;

	public int levNum;
	public int arenaType;
	public int gameType;
	public GameObject dailyParent;
	public Animator LevButtunAnim;

	public int currentLevel;
	public int nextLevel;
	public int levelPlayNum;
	public string levelNumStr;

	public string[] levelCount;
	public List<int> levNumChalange;

	public int dailyChalActive;



	void OnEnable(){
		if (LevButtunAnim) {
			// On each re-enable, jumps the default animation state to its end (normalized time 1).
			LevButtunAnim.Play("",0,1f);
		}
	

	}
	void Start () {
		levelNumStr = PlayerPrefs.GetString ("pLevelNumberChalange");
		levelCount=levelNumStr.Split ('-');

		// Needs at least six dash-separated parts and six list slots. A part that fails to parse
		// becomes 0, so "1-5-9-x-2-3" gives 1, 5, 9, 0, 2, 3.
		for (int i = 0; i < 6; i++) {
			int TempNum=0;
			int.TryParse (levelCount [i], out TempNum);
			levNumChalange [i]=TempNum;
		}


		// levNum is 1-based, so level button 1 loads the first number in the list.
		currentLevel = levNumChalange[(levNum - 1)];
		levelText.GetComponent<Text> ().text = levNum.ToString ();

		if (levNum == 1) {
			GetComponent<Button> ().enabled = true;
			GetComponent<Image> ().color = Color.white;
		}

		if (levNum <= PlayerPrefs.GetInt ("pLastUnlocChallangeLevel")) {
			GetComponent<Button> ().enabled = true;
			GetComponent<Image> ().color = Color.white;
		}

		gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);


	}
	

	void Update () {
		
	}
	public void goToLevel(){
		PlayerPrefs.SetInt (" pGameType", 1);
		PlayerPrefs.SetInt ("pCurrentLevel", currentLevel);
		PlayerPrefs.SetInt ("pLevNumChalange",levNum);
		PlayerPrefs.SetInt ("pArenaNum", arenaType);


		SceneManager.LoadScene("level_01");

	}

	/// <summary>
	/// Disabling the button destroys it unless dailyChalActive is nonzero.
	/// </summary>
	void OnDisable(){
		if (dailyChalActive == 0) {
			Destroy (gameObject);
		}
	}
}
