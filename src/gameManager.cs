using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The level scene's "GameManager". Loads the level's letters, answers and hidden words from
/// levelData, checks each released word, and on the last answer pays the reward, saves the
/// progress and loads the next scene.
/// </summary>
public class gameManager : MonoBehaviour {

	public int level;
	public int gameType;	// 0 --> levels   1 --> daily challenge   2 --> record game   3 --> money game
	public int coinPlus;	// reward of a won level in game type 0
	public int particlesCount;
	public int tabSize;
	public int touchState;	// 0 --> ready   1 --> drag   2 --> letter input off
	public string currWordCreate;

	// One level a line: "letters|answer1,answer2|hidden1,hidden2", the letters space separated
	// in javabNum order.
	public TextAsset levelData;
	public List<string> javabha = new List<string>();
	public List<string> hideJavab = new List<string>();
	public List<string> foundJavab = new List<string>();
	public List<string> foundHide = new List<string>();

	public List<GameObject> rahnamaJavab = new List<GameObject>();	// the tiles, index = javabNum
	public GameObject lineDrawer;

	public GameObject book;		// bookResize
	public GameObject trail;	// hideTrailInst
	public GameObject winPanel;	// its GiftProcses count the reward
	public float winWait = 4f;

	public List<AudioClip> gameSounds = new List<AudioClip>();
	AudioSource gAudio;

	public NativeScreenshotShare shareManager;

	public GameObject backGround;	// Image
	public List<Sprite> themeSprit = new List<Sprite>();

	// Use this for initialization
	void Start () {

		level = PlayerPrefs.GetInt("pCurrentLevel");
		gameType = PlayerPrefs.GetInt(" pGameType");
		gAudio = GetComponent<AudioSource>();

		FChangeTheme(PlayerPrefs.GetInt("pThemeNumber"));

		for (int i = 0 ; i < rahnamaJavab.Count ; i ++){
			rahnamaJavab[i].GetComponent<horoof>().neighborListCreat();
		}

		setHoroof();

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Level n reads line (n - 1) modulo the line count, so any level number has a line.
	/// </summary>
	public void setHoroof(){

		List<string> lines = new List<string>();
		foreach (string l in levelData.text.Split('\n')){
			if (l.Trim().Length > 0){
				lines.Add(l.Trim());
			}
		}

		int lineNum = ((level - 1) % lines.Count + lines.Count) % lines.Count;
		string[] parts = lines[lineNum].Split('|');

		string[] letters = parts[0].Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
		javabha = wordSplit(parts.Length > 1 ? parts[1] : "");
		hideJavab = wordSplit(parts.Length > 2 ? parts[2] : "");
		foundJavab.Clear();
		foundHide.Clear();

		for (int i = 0 ; i < rahnamaJavab.Count ; i ++){
			horoof harfi = rahnamaJavab[i].GetComponent<horoof>();
			if (harfi.javabNum < letters.Length){
				harfi.harf = letters[harfi.javabNum];
			}
			rahnamaJavab[i].SendMessage("harfAdad");
		}

	}

	List<string> wordSplit(string words){

		List<string> list = new List<string>();
		foreach (string w in words.Split(',')){
			if (w.Trim().Length > 0){
				list.Add(w.Trim());
			}
		}
		return list;
	}

	/// <summary>
	/// Called by the released tile. Its selectPhase is already 0 then, so the drag's tiles are the
	/// ones whose touchSelect ran (touchSelected 1).
	/// </summary>
	public void WordFind(){

		List<horoof> dragHarf = new List<horoof>();
		for (int i = 0 ; i < rahnamaJavab.Count ; i ++){
			horoof harfi = rahnamaJavab[i].GetComponent<horoof>();
			if (harfi.touchSelected == 1 || harfi.selectPhase != 0){
				dragHarf.Add(harfi);
			}
		}

		if (javabha.Contains(currWordCreate) && !foundJavab.Contains(currWordCreate)){

			foundJavab.Add(currWordCreate);

			foreach (horoof harfi in dragHarf){
				harfi.selectStat = 1;
				harfi.trueSounder();
				harfi.startHarfScale = 1;
			}

			for (int i = 0 ; i < rahnamaJavab.Count ; i ++){
				rahnamaJavab[i].GetComponent<horoof>().neighborChekers();
			}

			if (foundJavab.Count >= javabha.Count){
				levelWin();
			}
		}
		else if (hideJavab.Contains(currWordCreate) && !foundHide.Contains(currWordCreate)){

			foundHide.Add(currWordCreate);
			book.GetComponent<bookResize>().resizeBookIcon();
			trail.GetComponent<hideTrailInst>().trailInst();
		}
		else{

			foreach (horoof harfi in dragHarf){
				harfi.mistSounder();
			}
		}

	}

	/// <summary>
	/// Reward 150 in game types 1 and 2 (what GiftProcses counts to), coinPlus in type 0, nothing in
	/// type 3. The win panel is shown after pCoinStat/pScoreStat are set, since GiftProcses reads
	/// them in Start.
	/// </summary>
	public void levelWin(){

		int reward = 0;
		if (gameType == 0){
			reward = coinPlus;
		}
		if (gameType == 1 || gameType == 2){
			reward = 150;
		}

		PlayerPrefs.SetInt("pcurrentCoin", PlayerPrefs.GetInt("pcurrentCoin") + reward);
		PlayerPrefs.SetInt("pscore", PlayerPrefs.GetInt("pscore") + reward);
		PlayerPrefs.SetInt("pCoinStat", 1);
		PlayerPrefs.SetInt("pScoreStat", 1);

		string nextScene = "LevelManager";

		if (gameType == 0){

			if (PlayerPrefs.GetInt("pgiftLevel") < level + 1){
				PlayerPrefs.SetInt("pgiftLevel", level + 1);
			}
			if (PlayerPrefs.GetInt("plastLevelOnlocked") < level + 1){
				PlayerPrefs.SetInt("plastLevelOnlocked", level + 1);
			}
			// Type-0 levels are arena 1: the account sends and restores plastLevelOnlockedA1.
			if (PlayerPrefs.GetInt("plastLevelOnlockedA1") < level + 1){
				PlayerPrefs.SetInt("plastLevelOnlockedA1", level + 1);
			}
			PlayerPrefs.SetInt("pCurrentLevel", level + 1);
			PlayerPrefs.SetInt("PLevManagerShow", 1);
		}

		if (gameType == 1){

			// The won level's place in the day's list: the next level's index, and the next button.
			int levNum = System.Array.IndexOf(PlayerPrefs.GetString("pLevelNumberChalange").Split('-'), level.ToString());
			PlayerPrefs.SetInt("pLevNumChalange", levNum + 1);
			if (PlayerPrefs.GetInt("pLastUnlocChallangeLevel") < levNum + 2){
				PlayerPrefs.SetInt("pLastUnlocChallangeLevel", levNum + 2);
			}

			if (levNum == 4){
				PlayerPrefs.SetInt("pChallangeEnd", 1);
				PlayerPrefs.SetInt("pChalengEndCount", PlayerPrefs.GetInt("pChalengEndCount") + 1);
			}
		}

		// Record game (2) and money game (3) go on to the next level, keeping the highest reached.
		if (gameType == 2 || gameType == 3){

			string levelKey = gameType == 2 ? "pCh2Level" : "pCh3Level";
			string highKey = gameType == 2 ? "pCh2HighLevel" : "pmGameLargestLevel";
			int chLevel = PlayerPrefs.GetInt(levelKey) + 1;
			PlayerPrefs.SetInt(levelKey, chLevel);
			if (PlayerPrefs.GetInt(highKey) < chLevel){
				PlayerPrefs.SetInt(highKey, chLevel);
			}
			PlayerPrefs.SetInt("pCurrentLevel", level + 1);
			nextScene = "level_01";
		}

		// A league level: the league score (pLeagueLevel) rises, and leagueLevels goes on from here.
		if (gameType == 2 && PlayerPrefs.GetInt("pLeagueState") == 1 && PlayerPrefs.GetInt("pStartLeagu") == 1){
			PlayerPrefs.SetInt("pLeagueLevel", PlayerPrefs.GetInt("pLeagueLevel") + 1);
			PlayerPrefs.SetInt("pLeagueNextLevel", level + 1);
			PlayerPrefs.SetInt("pLeagueArenaNum", PlayerPrefs.GetInt("pArenaNum"));
		}

		winPanel.SetActive(true);

		StartCoroutine(nextLevelLoad(nextScene));

	}

	IEnumerator nextLevelLoad(string sceneName)
	{
		// Long enough for GiftProcses to count 150, one step a frame.
		yield return new WaitForSeconds(winWait);

		SceneManager.LoadScene(sceneName);
	}

	public void ResetLettPhase(){

		for (int i = 0 ; i < rahnamaJavab.Count ; i ++){
			horoof harfi = rahnamaJavab[i].GetComponent<horoof>();
			harfi.selectPhase = 0;
			harfi.touchSelected = 0;
		}

	}

	/// <summary>
	/// neighborStat 1 while a tile has an active neighbour left, else 0.
	/// </summary>
	public void chekOpenList(){

		for (int i = 0 ; i < rahnamaJavab.Count ; i ++){
			horoof harfi = rahnamaJavab[i].GetComponent<horoof>();
			if (harfi.activeNeighbor.Count > 0){
				harfi.neighborStat = 1;
			}
			else{
				harfi.neighborStat = 0;
			}
		}

	}

	public void enableSwipe(){

		touchState = 0;
	}

	public void disableSwipe(){

		// The tiles act only on touchState 0 and 1.
		touchState = 2;
	}

	public void soundManager(int soundNumber){

		int voice = PlayerPrefs.GetInt("pSoundAffect");

		if(voice == 0){

			gAudio.PlayOneShot(gameSounds[soundNumber]);

		}

	}

	public void shareGame(){

		shareManager.OnShareButtonClick();
	}

	/// <summary>
	/// Saves the theme under "pThemeNumber" and shows its sprite on backGround's Image.
	/// </summary>
	public void FChangeTheme(int themeNumber){

		PlayerPrefs.SetInt("pThemeNumber", themeNumber);

		backGround.GetComponent<Image>().sprite = themeSprit[themeNumber];

	}

}
