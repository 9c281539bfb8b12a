/*
 * Shows shareGiftPanel only once. The first Start finds the PlayerPrefs flag unset, so it reads 0;
 * it then opens the panel and stores 1.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShareGift : MonoBehaviour {

    public GameObject shareGiftPanel;
    private void Start()
    {
        if (PlayerPrefs.GetInt("firstSeenSGP") == 0)
        {
            shareGiftPanel.SetActive(true);

            PlayerPrefs.SetInt("firstSeenSGP", 1);
        }
    }


    // Update is called once per frame
    void Update () {
		
	}
}
