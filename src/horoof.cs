/*
 * A letter tile on a word board. Start turns harf into the 1-based wordType by its position in
 * horoofAll and shows the matching sprite from the font chosen in PlayerPrefs; clickable tiles
 * also begin moving to firstPos. Update runs two small state machines on one shared timer:
 * startHarfScale for shrink and regrow animations, and startHarfPos for moves. While the player
 * drags across tiles, the touch methods build a word in gManager, draw a line through the tiles
 * and pass the result to gManager.WordFind on release. neighborListCreat computes the board
 * indices of adjacent tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class horoof: MonoBehaviour {
	
	public gameManager gManager;
	
	public int touchState;
public int selectPhase;

/// <summary>
/// Every touch handler acts only when this is 1.
/// </summary>
public int letterType;	//type = 1 for each leter clicable					


	
	public int type;
	public int harfIndex; //index
	public int typeHarf; // 1 --> clicable  0--->not clickable
	public int wordType;
	public int WordState;		// 1 --> true	0---> false   
	/// <summary>
	/// Other tiles read this in neighborChekers; 1 removes the tile from their open neighbors.
	/// </summary>
	public int selectStat;	// 1--> selected    0--->  not select 
	public int neighborStat; //1--> has neighbor   0---> not  neighbor
	public int neighborActive; //  1--> box is active   0----> box is disactive
	public int tabsize;
	public int javabNum;
	public int upState;    //1--> neighbor        0---> not neighbor
	public int downState;    //1--> neighbor        0---> not neighbor
	public int rightState;    //1--> neighbor        0---> not  neighbor
	public int leftState;    //1--> neighbor        0---> not  neighbor
	public int upRight;   
	public int upLeft;   
	public int downRight;   
	public int downLeft;  
	public int neighbor;


 
 /// <summary>
 /// Board indices into gManager.rahnamaJavab, filled by neighborListCreat.
 /// </summary>
 public List<int> neighborList;
 public List<int> activeNeighbor;
 public int acChekTik;
 
 
 
 
 
 	
	public Sprite firstBack;
	public Sprite pressBack;
	public int score;
	public int currentCoin;
	public string harf;
	public int levely;
	int oneTimeLoad;
	public List<Sprite> horoofSprit;
	public List<Sprite> horoofSprit2;
	public List<Sprite> horoofSprit3;
	public List<Sprite> horoofSprit4;
	public List<Sprite> horoofSprit5;
	public List<Sprite> horoofSprit6;
	private Image myRenderer;
	
	public List<string> horoofAll;
	public List<string> javabha;
	public int javabsLength;
	int nextlevel;
	int touchCount;
	public float step;
	
	public AudioClip truSound;
	public AudioClip dropSound;
	AudioSource winAudio;
	public AudioClip mistSound;
	public AudioClip impact;
	public AudioClip winSound;
	
	SpriteRenderer nextButtonRenderer;
	BoxCollider2D nextButtonColider;
int javabCompletCount;
int javabIconPos;


public Text coinText;
public Text levelText;
public Text scoreText;
string coinTextString;
public int giftLevel;
public int lastLevelOnlocked;
public int touchSelected;
/// <summary>
/// Shared by the scale and position animations. Each state change resets it to 0, so a change in
/// one restarts the interpolation of the other.
/// </summary>
public float timer;
public int startGo;
public GameObject jTarget;

public int cellState;
	//1---- > lineTouched
	
public int startHarfScale;
//0--- > defult





//1--- > start downScale 

//2--- > start upScale 

public int startHarfPos;
//0--- > defult


//1--- > start move towards firstPos 
//2--- > start move towards zeroPos
//3 ... > Lock second action

public Vector3 firstPos;
public float firstScale;
public Vector3 zerOPos;
public int harfDorost;


public float distFromFPos;
public GameObject stars;

public int qalatHarf;
public int setHoroofState;
public GameObject javabCell;
public int jCount;
public int iCount;

	// Use this for initialization
	void Start () {

	myRenderer = GetComponent<Image>();
		zerOPos = new Vector3(0,0,-1);
	
harfAdad();

// Only clickable tiles cache winAudio, so the sound methods need typeHarf 1. wordType is set to 1
// before the second harfAdad, which replaces it when harf is found.
if(typeHarf == 1){

	startHarfPos = 1;
	tabsize = gManager.tabSize;
	
	wordType  = 1;	
	step = Time.deltaTime * Random.Range(950, 999);
	winAudio = GetComponent<AudioSource>();
	harfAdad();	
		}
	

	}
	
	

	
	
	// Update is called once per frame
	void Update () {
	
	// Any nonzero selectPhase, whether 1 or 2, tints the tile green.
	if(selectPhase == 0){
		GetComponent<Image>().color = new Color(1,1,1,1);
	}
	else{
		GetComponent<Image>().color = new Color(0,1,0,1);
		}
		

	
		// State 3 keeps shrinking and has no exit in this method.
		if(startHarfScale == 3){ // this case start after word true found
			
				timer +=  Time.deltaTime;
				step = timer/ 4;
				transform.localScale = Vector3.Lerp(transform.localScale , new Vector3(0 , 0 ,0) , step);
				
				playAnimClip("letter_rot_full");
		
		
		}
		if(startHarfScale == 1){ ///start scal down
			
					timer +=  Time.deltaTime;
					step = timer/ 4;
					
					transform.localScale = Vector3.Lerp(transform.localScale , new Vector3(0 , 0 ,0) , step);
				
					playAnimClip("letter_rot_full");
					
				
				// Below 0.01 the tile switches to regrow, and with setHoroofState 1 it asks
				// gManager.setHoroof at that moment.
				if(transform.localScale.x < (0.01) ){
						startHarfScale = 2;
						playAnimClip("letter_rot_full2");
						timer = 0;
						
						if(setHoroofState == 1){
								gManager.setHoroof();
							}
					}

		}

			
		if(startHarfScale == 2){ // start scale Up
			
				timer +=  Time.deltaTime;
				step = timer/ 4;
				transform.localScale = Vector3.Lerp(transform.localScale ,  new Vector3(firstScale , firstScale , firstScale), step);

			// While regrowing, the linked cell's star fade is restarted each frame when its
			// starState is 1.
			if (javabCell && javabCell.GetComponent<JavabCell>().starState == 1 ){
				
			
				javabCell.GetComponent<JavabCell>().starSprite.GetComponent<Animator>().Play("starSprit_Fade");
			
			}
			
				// Lerp clamps t at 1, so after 4 s the scale equals firstScale exactly and this
				// check passes.
				if(transform.localScale.x >= firstScale){
						startHarfScale = 0;
						timer = 0;
						playAnimClip("letter_rot_02");
						



					}

		}

		// Moves in world space with step timer/5 and settles in state 3 within 0.01; state 2 below
		// moves the local position to zerOPos and then hands back to state 1.
		if(startHarfPos == 1 ){ //moce tward firstpos
			
				timer +=  Time.deltaTime;
				step = timer/ 5;
				transform.position = Vector3.Lerp(transform.position , firstPos , step);
				distFromFPos = Vector3.Distance(transform.position , firstPos);
				
			if(distFromFPos < 0.01){
				
				
				startHarfPos = 3 ;
				timer = 0;
				
			}	
		}

		if(startHarfPos == 2 ){// move tward zeroPos
			
				timer +=  Time.deltaTime;
				step = timer/ 5;
				transform.localPosition = Vector3.Lerp(transform.localPosition , zerOPos , step);
				distFromFPos = Vector3.Distance(transform.localPosition , zerOPos);
				
			if(distFromFPos < 0.01){
				
				
				startHarfPos = 1 ;
				timer = 0;
				
			}	
		}

	}
	
	public void neighborChekers(){ //check hamsaye faal
		
	// Clearing first stops repeated calls from adding duplicates; gManager.chekOpenList runs only
	// after the list is rebuilt.
	activeNeighbor.Clear();
		
		for (int i = 0 ; i < neighborList.Count ; i ++){
			int numbi = neighborList[i];
			
			// Each index must exist in gManager.rahnamaJavab; a neighbor counts as open when its
			// selectStat is not 1.
			if (gManager.rahnamaJavab[numbi].GetComponent<horoof>().selectStat != 1 ){
				
				activeNeighbor.Add(numbi);
			}
		}
		
		

		
		
		gManager.chekOpenList();
			
	}
	
	/// <summary>
	/// fontNumber 0 to 5 picks horoofSprit, horoofSprit4, horoofSprit2, horoofSprit3, horoofSprit5
	/// and horoofSprit6 in that order. Any other value leaves the sprite unchanged, and a wordType
	/// of 0 would index -1.
	/// </summary>
	public void fontChangSprit(int fontNumber){
		
		if(fontNumber == 0){
		
			myRenderer.sprite = horoofSprit[wordType -1] ;
			
		}
		if(fontNumber == 1){
		
			myRenderer.sprite = horoofSprit4[wordType -1] ;
			
		}
		if(fontNumber == 2){
		
			myRenderer.sprite = horoofSprit2[wordType -1] ;
			
		}
		if(fontNumber == 3){
		
			myRenderer.sprite = horoofSprit3[wordType -1] ;
			
		}
		if(fontNumber == 4){
		
			myRenderer.sprite = horoofSprit5[wordType -1] ;
			
		}
		if(fontNumber == 5){
		
			myRenderer.sprite = horoofSprit6[wordType -1] ;
			
		}
		
	}
	
	
	
	IEnumerator yieldSecond()
	{
		yield return new WaitForSeconds(2);

		
	}


	
	void harfAdad(){ //horoof be tartib adad dahi mishavad
		
		// Scans the first 34 entries, so horoofAll needs at least 34. With duplicate entries the
		// last match wins, and no match leaves wordType and the sprite unchanged.
		for (int i = 0 ; i < 34 ; i ++){
			if (string.Equals(harf , horoofAll[i])){
			wordType = i + 1;
			myRenderer = GetComponent<Image>();
				fontChangSprit(PlayerPrefs.GetInt("pCurrentFontNumber"));

			}
		
			
	}
	
	}
	
	
	
	
	public void touchSelect(){
		
		touchSelected = 1;
		
		// A pSoundAffect of 0 enables sound in all four sound methods.
		int voice = PlayerPrefs.GetInt("pSoundAffect");
		
		if(voice == 0){
			
			winAudio.PlayOneShot(impact);
						
		}
		
		
		
		
	}
	
	public void mistSounder(){
		
		int voice = PlayerPrefs.GetInt("pSoundAffect");
		
		if(voice == 0){
			
			winAudio.PlayOneShot(mistSound);
						
		}
		
		
	}
	public void trueSounder(){
		
		int voice = PlayerPrefs.GetInt("pSoundAffect");
		
		if(voice == 0){
			
			winAudio.PlayOneShot(truSound);
						
		}
		
		
	}
	public void dropSounder(){
		
		int voice = PlayerPrefs.GetInt("pSoundAffect");
		
		if(voice == 0){
			
			winAudio.PlayOneShot(dropSound);
						
		}
		
		
	}
	
	
	/// <summary>
	/// Indices assume rows jCount wide: up and down are minus and plus jCount, right is -1 and left
	/// is +1. For example, jCount 5 and javabNum 12 give up 7, down 17, right 11, left 13, upRight
	/// 6, upLeft 8, downRight 16 and downLeft 18. Negative results are only logged and are still
	/// added. The list is never cleared here, so a second call adds duplicates.
	/// </summary>
	public void neighborListCreat(){
		
		
		
		if (upState == 1){
			
			int numb = javabNum - jCount;
			
			
			neighborList.Add(numb);
			
			
			
			
			if(numb < 0){
				
				print(" numadd  error upState  " + gameObject.name);
				
				
			}
			
		}
		
		
		
		
		if (rightState == 1){
			
			int	numb = javabNum -1 ; 
			
			
			
			neighborList.Add(numb);
			
			if(numb < 0){
				
				print(" numadd  error rightState  " + gameObject.name);
				
				
			}
			
		}	
		
		
		
		if (leftState == 1){
			
			int numb = javabNum + 1; 
			
			
			
			neighborList.Add(numb);
			if(numb < 0){
				
				print(" numadd  error leftState  ");
				
				
			}
			
		}
		
		if (downState == 1){
			
			int numb = javabNum + jCount; 
			
			neighborList.Add(numb);
			
			
			if(numb < 0){
				
				print(" numadd  error downState  ");
				
				
			}
			
		}
		
		if (upRight == 1){
			
			int numb = javabNum - jCount - 1; 
			
			
			
			neighborList.Add(numb);
			
			if(numb < 0){
				
				print(" numadd  error upRight  " + gameObject.name);
				
				
			}
		}
		
		if (upLeft == 1){
			
			int numb = javabNum - jCount + 1; 
			if(numb < 0){
				
				print(" numadd  error upleft  " + gameObject.name);
				
				
			}
			
			neighborList.Add(numb);
			
		}
		
		if (downRight == 1){
			
			int numb = javabNum + jCount - 1; 
			if(numb < 0){
				
				print(" numadd  error downright  ");
				
				
			}
			
			neighborList.Add(numb);
			
		}
		
		if (downLeft == 1){
			
			int numb = javabNum + jCount + 1; 
			if(numb < 0){
				
				print(" numadd  error downLeft  ");
				
				
			}
			
			neighborList.Add(numb);
			
		}
		

	}
	
	
	

	
	

	

	public void disableHarf(){
		
		touchSelected = 1;
		
		
	}
	
	public void changeSprit(){
		
		
	
		
	}
	
	
	
	public void playAnimClip(string clipName){
		
		// Needs an Animator on this object.
		GetComponent<Animator>().Play(clipName);
		
	}

	
	
	
	
	public void FirstSprit(){
		
			
		
	}
	
	

public int midleChek = 1;




///  touch functions



public void goToJavab(GameObject target){

startGo = 1;
jTarget = target;

}

public void TouchDown()
	{
		

			Debug.Log("touch Down");
			
	
		
		

		
				if (letterType == 1){
					
					// A drag starts only when gManager reports no drag in progress.
					if(gManager.touchState == 0){
						
						
					
						gManager.lineDrawer.GetComponent<drawLine>().linePoints.Clear();
						
						Vector3 lineCode = transform.position;
						
						lineCode.z = -10;
						gManager.lineDrawer.GetComponent<drawLine>().linePoints.Add(lineCode);
						gManager.lineDrawer.SendMessage("UpdateLine");
						
						
						
						
						// touchState 1 marks the drag as active for every tile, and currWordCreate
						// restarts with this tile's letter.
						gManager.touchState = 1;
						gManager.currWordCreate = "";
						gManager.currWordCreate += harf;
						
						
						selectPhase = 1;
						
						
						playAnimClip("letter_rot_01");
						
						
						touchSelect();
						
						
					}
					

				}

				
	}
		
 public void TouchEnter()
	{
		

			Debug.Log("touch Enter");
			
				
		
		
	
			
		
		
		
			if (letterType == 1 && gManager.touchState == 1 ){
			
			// Only tiles with selectPhase 0 are added, so each tile joins the word once per drag.
			// After leaving, TouchExit sets it to 1, so entering again is ignored.
			if (selectPhase == 0){
				selectPhase = 2;
			
				gManager.currWordCreate += harf;
			
				Vector3 lineCode = transform.position;
						
						lineCode.z = -10;
						gManager.lineDrawer.GetComponent<drawLine>().linePoints.Add(lineCode);
						gManager.lineDrawer.SendMessage("UpdateLine");
						
						
						
						
					playAnimClip("letter_rot_01");
				
						touchSelect();
			
			}
			
			

		}
				
		

				
	}
	

 public void TouchUp()
	{
		
			
				Debug.Log("touch Up");
		
				
		


				// Any tile receiving the release ends the drag, not only the one where it began.
				if (letterType == 1  && gManager.touchState == 1){
					
					selectPhase = 0;
					
					gManager.touchState = 0;
					
					// WordFind runs before ResetLettPhase and the line clear, so it sees the
					// finished word and selection.
					gManager.WordFind();
					
					Debug.Log("call word cheker");
					
					
					gManager.ResetLettPhase();
					
					gManager.lineDrawer.GetComponent<drawLine>().linePoints.Clear();
						
						
						gManager.lineDrawer.SendMessage("UpdateLine");
					
					
				}
			
		
		
		
				
	}
 public void TouchExit()
	{
		
		
				Debug.Log("touch Exit");
				

		
		
	// Leaving during a drag keeps the tile marked with a nonzero phase until gManager resets the
	// phases.
	if (letterType == 1 && gManager.touchState == 1){
		
			selectPhase = 1;
			
			}
		
			


	}
	
	
	



}
