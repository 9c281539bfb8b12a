/*
 * Holds a gift type and amount set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class dailyGiftType : MonoBehaviour {

	public int giftType;
	public int giftAmount;

	void Start () {
	
	}
	

	void Update () {
	
	}
}
