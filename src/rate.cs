using UnityEngine;

/// <summary>
/// Shows the rating panel until the player has rated once.
/// </summary>
public class rate : MonoBehaviour
{
    public int RateCount;
    public GameObject ratePanel;

    // Start is called before the first frame update
    void Start()
    {   
        ratePanel.SetActive(true);
        RateCount = PlayerPrefs.GetInt("pRateCount");
       // Any nonzero RateCount hides the panel for good.
       if (RateCount!=0)
       ratePanel.SetActive(false); 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void rateFunc()
    {
        // The store page is opened both through OpenURL and through an ACTION_EDIT intent. The rating
        // is saved first, since a phone with no app for that intent throws from startActivity.
        Application.OpenURL("https://cafebazaar.ir/app/com.daldevex.mahrokh");
        PlayerPrefs.SetInt("pRateCount", 1);
        ratePanel.SetActive(false);
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
      AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
      intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
      AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
      AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "https://cafebazaar.ir/app/com.daldevex.mahrokh");
      intentObject.Call<AndroidJavaObject>("setData", uriObject);
      AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
      currentActivity.Call("startActivity", intentObject);
    }
}
