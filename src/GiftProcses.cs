/*
 * Animates a reward counter. Unless gameType is 3, a Text on this object counts up one step at a
 * time until it reaches coinPlus, and typer chooses what is counted. Start reads level and
 * gameType from the gameManager object and the pScoreStat and pCoinStat flags from PlayerPrefs.
 * When the mode's flag is 1, Start spawns a reward popup and starts a sound. Update refreshes
 * coinPlus every frame, from gameManager for gameType 0 or as 150 otherwise, then advances the
 * active counter; types 1 and 2 finish by setting start to 0 on instSource's coinStarInst.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftProcses : MonoBehaviour {
	
	/// <summary>
	/// Mode: 0 counts giftScore while scoreStat is 1, 1 counts giftCoin with coinCounterMusic, and
	/// 2 counts giftCoin with no sound. In gameType 0, mode 2 also keeps its Inspector coinPlus
	/// instead of taking gameManager's.
	/// </summary>
	public int typer;
	public GameObject gameManager;
	public int level;
	public int scorePlus;
	public int coinPlus;
	public int giftScore;
	public int scoreStat;
	public int giftCoin;
	public int coinStat;
	public float timer;
	public float timeCounter;
	public int gameType;
	public AudioClip coinCounterMusic;
	AudioSource CCMusic;
	public GameObject instSource;
	public GameObject winPrefab;
	public GameObject parenPop;
	// Use this for initialization
	void Start () {
		
		CCMusic = GetComponent<AudioSource>();
		level = gameManager.GetComponent<gameManager>().level;
		gameType = gameManager.GetComponent<gameManager>().gameType;
		
		// Only the coin mode gets the clip assigned, so that Play here and Stop at the end of
		// counting act on it; mode 0 uses PlayOneShot with the clip instead.
		if(typer == 1){
		CCMusic.clip = coinCounterMusic;
		
		}
		
		scoreStat = PlayerPrefs.GetInt("pScoreStat");
		coinStat = PlayerPrefs.GetInt("pCoinStat");
		




		
		
		if (gameType != 3 ){
		
		if (typer == 1 && coinStat == 1){
			
			RewardPop();
			CCMusic.Play();
			
		}
		
		// Mode 0 starts its popup and sound on coinStat here, while its counting in Update depends
		// on scoreStat.
		if (typer == 0 && coinStat == 1){	
			
			RewardPop();
			CCMusic.PlayOneShot(coinCounterMusic);
			
		}
		}
	
	}
	
	
	

	
	
	// Update is called once per frame
	void Update () {
		
		
		level = gameManager.GetComponent<gameManager>().level;
		gameType = gameManager.GetComponent<gameManager>().gameType;
		
		
		if (gameType == 0){
				
			if(typer != 2){
				
				coinPlus = gameManager.GetComponent<gameManager>().coinPlus;
				
						 }
			
		}
		
		else if (gameType == 1){
			
			coinPlus = 150;
		}
		
		else if (gameType == 2){
			
			// Every range sets 150, and a stored level above 15 leaves coinPlus as it was.
			int ch2level = PlayerPrefs.GetInt("pCh2Level");
			
			Debug.Log("ch2Level =  " + ch2level);
			if ( ch2level <= 6 ){
				
				coinPlus = 150;
				
			}
			if (ch2level > 6 && ch2level <=10 ){
				
				coinPlus = 150;
				
			}
			if (ch2level > 10 && ch2level <=15 ){
				
				coinPlus = 150;
				
			}
			
		}
		
		if (gameType != 3 ){
		
		if(typer == 0 && scoreStat == 1){
			
			timer += Time.deltaTime;
			// The timer goes back to 0 after each step and grows once per frame, so at most one
			// step happens per frame. With coinPlus 150 at 60 fps, the count rises about 60 per
			// second and ends after about 2.5 s. A coinPlus of 0 gives an infinite float interval,
			// so the counter never moves.
			timeCounter = 1.0f / coinPlus;
			
			if(timer > timeCounter){
				
				timer = 0;
				giftScore++;
				GetComponent<Text>().text = giftScore + " + ";
				
				if(giftScore >= coinPlus){
					
					scoreStat = 0;
					
				}
				
			}	
		}
		
		
		if(typer == 1 && coinStat == 1){
			
			timer +=  Time.deltaTime;
			// Dividing by coinPlus + 1 keeps the interval finite when coinPlus is 0; in that case
			// the first step already ends the count.
			timeCounter = 1.0f / ( coinPlus + 1 );
			if(timer > timeCounter){
				
				timer = 0;
				giftCoin++;
				GetComponent<Text>().text = giftCoin + " + ";
				
				if(giftCoin >= coinPlus){
					
					// Clearing the flag stops further steps, and the coinStarInst flag and the
					// music are stopped at the same moment.
					coinStat = 0;
					instSource.GetComponent<coinStarInst>().start = 0 ;
					CCMusic.Stop();
					
					
				}
				
			}
			

		}
		
		if(typer == 2 && coinStat == 1){
			
			timer +=  Time.deltaTime;
			timeCounter = 1.0f / coinPlus;
			if(timer > timeCounter){
				
				timer = 0;
				giftCoin++;
				GetComponent<Text>().text = giftCoin + " + ";
				
				if(giftCoin >= coinPlus){
					
					coinStat = 0;
					instSource.GetComponent<coinStarInst>().start = 0 ;

					
					
				}
				
			}
			

		}
		}
		
	}
	
	
	
	/// <summary>
	/// Advances the shared timer and wraps it against timeCounter without changing any counter or
	/// text.
	/// </summary>
	public void timerCount(){
		
			timer +=  Time.deltaTime;
			if(timer > timeCounter){
				
				timer = 0;
				
				
			}		
		}
	
	
	
	
	
	public void scoreStart(){
		
	
		
	}
	public void coinStart(){
		
		
	}
	
	
		/// <summary>
		/// Spawns winPrefab at parenPop, parents it there at a small scale with a local z of -1,
		/// and destroys it after 2.5 s.
		/// </summary>
		public void RewardPop(){
		
				GameObject parenW = Instantiate(winPrefab , parenPop.transform.position , Quaternion.identity);
				parenW.transform.localScale = new Vector3(0.007f,0.007f,0.007f);
				parenW.transform.SetParent(parenPop.transform);
				parenW.transform.localPosition = new Vector3( 0 , 0 , -1);
				Destroy(parenW , 2.5f);
		
				
		
		
		
		}
	
	

	
	
	
}
