/*
 * Grows this object toward firstScale when it starts, and on request shrinks it away and hands
 * control to a horoof object. startHarfScale drives it: 0 grows until the x scale reaches
 * firstScale and then idles at 2. A value of 1 shrinks until the scale drops below 0.01, then sets
 * startHarfScale 2 on javabRahnama's horoof and returns to 0, so this cell grows again. The two
 * public methods spawn short-lived particle prefabs as children.
 */
using UnityEngine;

public class JavabCell : MonoBehaviour {
	
		//target vars
	public Vector3 firstPos;
public float firstScale;
public Vector3 zerOPos;
public float timer;
public float step;

	public int startHarfScale;
	public int startHarfPos;





public GameObject javabRahnama;
public GameObject truePop;
public GameObject coinPop;
	//star active gameobject
	public GameObject starSprite;
	/// <summary>
	/// Read by horoof, which plays starSprite's fade animation while it regrows if this is 1.
	/// </summary>
	public int starState;
	
	// Use this for initialization
	void Start () {
		
		startHarfScale = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	if(startHarfScale == 1){ ///start scal down
			
					timer +=  Time.deltaTime;
					// Lerp clamps t to 1, so step reaches 1 at 4 s and the target is hit exactly.
					// For example, at 1 s each frame covers a quarter of the remaining gap.
					step = timer/ 4;
					transform.localScale = Vector3.Lerp(transform.localScale , new Vector3(0 , 0 ,0) , step);
					
				
				if(transform.localScale.x < (0.01) ){
						startHarfScale = 0;
						javabRahnama.GetComponent<horoof>().startHarfScale = 2;
						timer = 0;
						
						
					}

		}

			
		if(startHarfScale == 0){ // start scale Up
			
				timer +=  Time.deltaTime;
				step = timer/ 4;
				transform.localScale = Vector3.Lerp(transform.localScale ,  new Vector3(firstScale , firstScale , firstScale), step);

				
			
				// The scale-up branch needs this exact reach of firstScale to move to state 2 and
				// stop growing.
				if(transform.localScale.x >= firstScale){
						startHarfScale = 2;
						timer = 0;
						
					}

		}
		
	}
	
	/// <summary>
	/// Spawns truePop as a child with local z -1 and removes it after 3 s.
	/// </summary>
	public void trueParticles(){
		
		
	
		GameObject parenW = Instantiate(truePop , transform.position , Quaternion.identity);
							
									parenW.transform.SetParent(transform);
									
									parenW.transform.localScale = new Vector3(0.99f,0.99f , 0.99f);
									
									parenW.transform.localPosition = new Vector3( 0 , 0 , -1);
			
			
			Destroy(parenW , 3.0f);


		
		
	}

	
	/// <summary>
	/// Like trueParticles but with coinPop, kept for 1 s, and with no local position set.
	/// </summary>
	public void popActive(){
		
				GameObject parenW = Instantiate(coinPop , transform.position , Quaternion.identity);
							
									parenW.transform.SetParent(transform);
									
									parenW.transform.localScale = new Vector3(0.99f,0.99f , 0.99f);
									
									
			Destroy(parenW , 1.0f);
		
	}
	
	
}
