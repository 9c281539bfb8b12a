/*
 * Holds a reference to a content parent; its Start and Update do nothing.
 */
using UnityEngine;

public class chapterManager : MonoBehaviour {

	public GameObject contentParent;

	void Start () {
	
	}
	

	void Update () {
	
	}
}
