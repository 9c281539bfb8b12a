/*
 * Flies this object toward a target with a Lerp whose t is timer/5, and destroys it once it is
 * within minDist. Types 0 and 1 look up sTarget or cTarget by name in Start. Types 2 and 3 use a
 * jTarget set beforehand, and on arrival tint it red or activate it.
 */
using UnityEngine;

public class instMover : MonoBehaviour {
	
	public float timer;
	public GameObject jTarget;
	public int type;
	public GameObject gmanager;
	public float minDist;
	
	// Use this for initialization
	void Start () {
		
		gmanager = GameObject.Find("GameManager");
		
		if(type == 0){
			
		jTarget = GameObject.Find("sTarget");
		}
		if(type == 1){
			
		jTarget = GameObject.Find("cTarget");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		timer += Time.deltaTime;
		float step = timer/5;
		// Without a target the object stays where it is.
		if(jTarget){
		transform.position = Vector3.Lerp(transform.position , jTarget.transform.position  , step);
		
		
		float dist = Vector3.Distance( transform.position , jTarget.transform.position );
		
		if(dist <= minDist ){
			
			// Destroy takes effect at the end of the frame, so the type checks below still run.
			Destroy(gameObject);
			
			if(type == 2){
				jTarget.GetComponent<SpriteRenderer>().color = Color.red;
			}
			if(type == 3){
				jTarget.SetActive(true);
			}
			
		}
		}

		
		

		

	}
}
