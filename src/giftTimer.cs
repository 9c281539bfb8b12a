using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds timer fields only; Start and Update do nothing.
/// </summary>
public class giftTimer : MonoBehaviour {
	
	public float timer;
	public float timeCounter;
	
	
	// Use this for initialization
	void Start () {
		

		
	}
	
	// Update is called once per frame
	void Update () {
		
	
		
	}
	
	

	
	
	
}
