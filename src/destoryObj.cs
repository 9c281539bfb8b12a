/*
 * Hides its own object on the first frame where enableState is 1.
 */
using UnityEngine;

public class destoryObj : MonoBehaviour {

	public int enableState;

	void Start () {
	
	}
	

	void Update () {
	
		if (enableState == 1) {
			gameObject.SetActive (false);
		}
	}
}
