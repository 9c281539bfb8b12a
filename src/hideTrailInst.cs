/*
 * Spawns trailPrefab as a child at this object's position. When the pSoundAffect pref is 0, it
 * plays truSound once through the AudioSource cached in Start, so trailInst must not run before
 * Start.
 */
using UnityEngine;

public class hideTrailInst : MonoBehaviour {
	
	public GameObject trailPrefab;
	public int counter;
	public float fCount;
	public float timer;
	public int start;
	AudioSource winAudio;
	public AudioClip truSound;
	
	// Use this for initialization
	void Start () {
		
		winAudio = GetComponent<AudioSource>();
		
	}
	
	// Update is called once per frame
	void Update () {
		


		
	}
	
	public void trailInst()	{
		
	
		GameObject gTrail = Instantiate(trailPrefab , transform.position , Quaternion.identity);
		gTrail.transform.parent = transform;
		
		
		int voice = PlayerPrefs.GetInt("pSoundAffect");
		
		if(voice == 0){
			
			winAudio.PlayOneShot(truSound);
						
		}
		
		
			
		
	}
}
