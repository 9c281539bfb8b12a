/*
 * Holds inspector-set references and lists for a daily challenge panel; at Start it only loads the
 * saved score and coin totals from PlayerPrefs into its fields and changes no UI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ArabicSupport;
using UnityEngine.SceneManagement;

public class DailyChalange : MonoBehaviour {

	public int PanelType;
	public GameObject levPref;
	public RectTransform parentPanel;
	public int score,coin;
	public Text scoreText,coinText;

	public List<TextAsset> allWordsText;
	public string[] curWordText;

	public List<int> levelCount;
	public List<int> levelNumber;
	public string levelNumberString;

	public int currentDay,lastDay;

	void Start () {
		score = PlayerPrefs.GetInt ("pscore");
		coin = PlayerPrefs.GetInt ("pcurrentCoin");


	}
	void OnEnable(){
	   

	}
	void Update () {
	
	}
}
