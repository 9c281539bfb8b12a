using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coin or score label. When stat is 1 (coinStarInst sets it while reward stars fly) the Text shows
/// the saved total under prefsKey ("pcurrentCoin" or "pscore") and stat goes back to 0.
/// </summary>
public class textAnimat : MonoBehaviour {

	public int stat;
	public string prefsKey;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		if(stat == 1){

			GetComponent<Text>().text = PlayerPrefs.GetInt(prefsKey).ToString();
			stat = 0;

		}

	}
}
