/*
 * A level list entry that destroys itself when disabled. goToLevel opens entryPanel, has
 * levManager fill it for levIndex, then stores levIndex on levManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class levelItem : MonoBehaviour {
	public int levIndex;
	public levelManager levManager;
	public GameObject levTetx;
	public GameObject LockItem;
	public List<Sprite> levItemSprite;
	
	public GameObject loadingPanel;
	public GameObject entryPanel;
	
	
	private void OnDisable() {
	Destroy(gameObject);
}

	// Use this for initialization
	

void OnEnable() {
	


}
	// Update is called once per frame
	void Update () {
		
		



		
	}
	
	public void goToLevel(){
		
		entryPanel.SetActive(true);
		// SetPanelData runs before levManager.levIndex is updated, so it must work from its
		// argument.
		levManager.SetPanelData(levIndex);
		levManager.levIndex = levIndex;
	
		
	}
}
