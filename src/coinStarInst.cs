/*
 * While start is 1, spawns one star near this object every 0.1 seconds, jittered by up to 0.2
 * units. From the fifth spawn on it sets stat to 1 on both texts' textAnimat, and it never stops
 * by itself.
 */
using UnityEngine;

public class coinStarInst : MonoBehaviour {

	public GameObject starPref;
	public int counter;
	public float fCount;
	public float timer;
	public int start;

	public GameObject coinText, scoreText;

	void Start () {
	
	}
	

	void Update () {
		if (start == 1) {
			fCount = 0.1f;
			if (timer > fCount) {
				if (counter > 3) {
					coinText.GetComponent<textAnimat>().stat=1;
					scoreText.GetComponent<textAnimat>().stat=1;
				}
				for (int i = 0; i < 1; i++) {
					GameObject starIn = Instantiate (starPref, transform.position + new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f), -1), Quaternion.identity);
					starIn.transform.parent = this.transform;
				}
				timer = 0;
				counter++;
			}
			timer += Time.deltaTime;

		}
	}
}
