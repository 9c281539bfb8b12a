/*
 * Sets up one chapter entry covering maxLev levels that start after levelStart. Lock and
 * completion state come from plastLevelOnlocked in PlayerPrefs: the entry is greyed while locked
 * and marked complete once passed. On request it spawns the chapter's level buttons under
 * parentLevels.
 */
using UnityEngine;
using UnityEngine.UI;

public class chapterPanelManager : MonoBehaviour {

	public int ActiveState;
	public int chapterNumber;
	public int maxLev;
	public int levelComplet;
	public int lastLevelOnlocked;
	public int levelStart;

	public GameObject chapterText,chapterText2;
	public GameObject levCompText;
	public GameObject labelObj;

	public GameObject levelPrefab;
	public GameObject parentLevels;



	void Start () {
		lastLevelOnlocked = PlayerPrefs.GetInt ("plastLevelOnlocked");
		levelComplet = 0;
		chapterText.GetComponent<Text> ().text = "فصل "+ chapterNumber;
		// The range is written last level first: levelStart 20 with maxLev 10 shows "30 - 21".
		levCompText.GetComponent<Text> ().text = (levelStart+maxLev).ToString()+" - "+(levelStart+1).ToString();

		// Locked while levelStart is at or past the last unlocked level; levelStart 20 with
		// plastLevelOnlocked 20 is greyed.
		if (levelStart >= lastLevelOnlocked) {
			GetComponent<Button> ().enabled = false;
			GetComponent<Image> ().color = Color.gray;
			labelObj.GetComponent<Image> ().color = Color.gray;
		}
		// Counts as complete only when the unlocked level is past the chapter's end; for levels 21
		// to 30 that needs 31 or more.
		if (levelStart+maxLev < lastLevelOnlocked) {
			labelObj.GetComponent<Image> ().color = Color.red;
			levCompText.GetComponent<Text> ().text = "*تکمیل*";
			levCompText.GetComponent<Text> ().color = Color.black;
		}

	}


	void Update () {
	
	}
	/// <summary>
	/// Flips obj by this component's ActiveState flag rather than obj's own active state; the first
	/// call shows it.
	/// </summary>
	public void activeytor(GameObject obj){
		if (ActiveState == 0) {
			obj.SetActive (true);
			ActiveState = 1;
		} else {
			obj.SetActive (false);
			ActiveState = 0;
		}
	}
	public void levCompProcces(){


	}

	public void createLevels(){
		chapterText2.GetComponent<Text> ().text = "فصل "+ chapterNumber;
		// Creates buttons numbered levelStart+1 through levelStart+maxLev. Each keeps its world
		// position when reparented and is then set to scale 1 and z -1. Only the last one gets
		// ropeState 1.
		for (int i = levelStart; i < levelStart+maxLev; i++) {
			GameObject lvlButInst = Instantiate(levelPrefab);
			lvlButInst.transform.SetParent (parentLevels.transform, true);
			lvlButInst.name = "level_" + (i+1);
			lvlButInst.GetComponent<levelButton> ().levelNumber = (i + 1);
			lvlButInst.GetComponent<RectTransform> ().localScale = new Vector3(1f,1f,1f);

			Vector3 tempPos = lvlButInst.GetComponent<RectTransform> ().localPosition;
			lvlButInst.GetComponent<RectTransform> ().localPosition = new Vector3(tempPos.x,tempPos.y,-1f);
			if (i == ((levelStart + maxLev)-1)) {
				lvlButInst.GetComponent<levelButton> ().ropeState = 1;
			}
		}
	}
}
