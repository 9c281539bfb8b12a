/*
 * Free-coin screen. Each reward button adds 25 coins through addcoin, stores a flag, opens an
 * external page and reloads the LevelManager scene. OnEnable decides which buttons are visible.
 * The channel and page buttons come back once per day; this is tracked by comparing today's day of
 * the month with the saved pLastDayF. The group and app buttons disappear for good once their flag
 * is 1. For the daily buttons, state 1 means available and 2 means claimed today. Coins go
 * straight to PlayerPrefs, so other scenes read the new total on their next read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FreeCoinManager : MonoBehaviour
{
    public int lastDay;
    public int currentDay;
    public int lastMonth;
    public int currentMount;
    public GameObject instaPageButton;
    public GameObject telChanelButton;
    public GameObject telGroupButton;
    public GameObject rateButton;
    public GameObject instagramButton;
    public GameObject adTextButton;
    public GameObject pingPongButton;
    public GameObject mahrokhButton;
    public GameObject bazaraunButton;
    public GameObject adTextMessage;
    public string linkAd;
    public int telChState;
    public int instaPState;
    public int curIndex;
    public int currentCoin;
    public GameObject startManager;

    void OnEnable()
    {
        curIndex = PlayerPrefs.GetInt("pCurIndex");
        lastDay = PlayerPrefs.GetInt("pLastDayF");
        currentDay = System.DateTime.Now.Day;
        telChState = PlayerPrefs.GetInt("pTelChState");
        instaPState = PlayerPrefs.GetInt("pInstaPageState");
        // Only the day of the month is compared. The 5th of one month and the 5th of the next
        // count as the same day, while any change of day, forward or back, resets both daily
        // buttons to state 1.
        if (currentDay != lastDay)
        {
            // Only the channel state is mirrored in the field; instaPState keeps the value read
            // above.
            telChState = 1;
            PlayerPrefs.SetInt("pTelChState", 1);
            PlayerPrefs.SetInt("pInstaPageState", 1);
            PlayerPrefs.SetInt("pLastDayF", currentDay);
            telChanelButton.SetActive(true);
            instaPageButton.SetActive(true);
        }
        else
        {
            // On the same day a button is hidden only if it was claimed (state 2). States 0 and 1
            // both leave it shown.
            if (telChState != 2)
            {
                telChanelButton.SetActive(true);
            }

            if (instaPState != 2)
            {
                instaPageButton.SetActive(true);
            }
        }

        // One-time rewards: the flag stored by the matching button keeps it hidden on every later
        // visit.
        telGroupButton.SetActive(PlayerPrefs.GetInt("pJoinTelegramGroup") == 0);
        pingPongButton.SetActive(PlayerPrefs.GetInt("pClickPingPong") == 0);
        mahrokhButton.SetActive(PlayerPrefs.GetInt("pClickMahrokh") == 0);
        bazaraunButton.SetActive(PlayerPrefs.GetInt("pClickBazarun") == 0);
    }

    /// <summary>
    /// Plain data holder carrying an ad index, set through the constructor.
    /// </summary>
    public class AdTextRequest
    {
        public int Index { get; set; }

        public AdTextRequest(int index)
        {
            Index = index;
        }
    }

    /// <summary>
    /// Plain data holder for an ad message, its link, index and status.
    /// </summary>
    public class AdTextResponse
    {
        public string message { get; set; }
        public string adLink { get; set; }
        public int adIndex { get; set; }
        public int adStatus { get; set; }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// No flag is stored here, so OnEnable never changes this button's visibility and each tap adds
    /// 25 coins.
    /// </summary>
    public void bOtherGames()
    {
        addcoin(25);
        Application.OpenURL("https://cafebazaar.ir/developer/demodev"); 
        SceneManager.LoadScene("LevelManager");
    }

    /// <summary>
    /// State 2 hides this button until the day of the month changes. The coins are saved before the
    /// page opens and the scene reloads.
    /// </summary>
    public void bTelegramChannel()
    {
        PlayerPrefs.SetInt("pTelChState", 2);
        addcoin(25);
        PlayerPrefs.SetInt("pJoinTelegram", 1);
        Application.OpenURL("https://t.me/kalamedooz"); 
        SceneManager.LoadScene("LevelManager");
    }

    /// <summary>
    /// Same daily pattern as the channel button, using pInstaPageState.
    /// </summary>
    public void bIntaPage()
    {
        PlayerPrefs.SetInt("pInstaPageState", 2);
        addcoin(25);
        PlayerPrefs.SetInt("pJoinInsta", 1);
        Application.OpenURL("https://www.instagram.com/demolabs_official/"); 
        SceneManager.LoadScene("LevelManager");
    }

    public void bTelegramGroup()
    {
        addcoin(25);
        PlayerPrefs.SetInt("pJoinTelegramGroup", 1);
        Application.OpenURL("https://t.me/joinchat/EXAMPLE_INVITE_CODE");  //telegram Group
        SceneManager.LoadScene("LevelManager");
    }

    public void bPingPong()
    {
        addcoin(25);
        PlayerPrefs.SetInt("pClickPingPong", 1);
        Application.OpenURL("https://cafebazaar.ir/app/com.demoteam.pingpong");
        SceneManager.LoadScene("LevelManager");
    }

    public void bmahrokh()
    {
        addcoin(25);
        PlayerPrefs.SetInt("pClickMahrokh", 1);
        Application.OpenURL("https://cafebazaar.ir/app/com.demodev.mahrokh/");
        SceneManager.LoadScene("LevelManager");
    }

    public void bBazarun()
    {
        addcoin(25);
        PlayerPrefs.SetInt("pClickBazarun", 1);
        Application.OpenURL("https://cafebazaar.ir/app/com.demoteam.bazarun/");
        SceneManager.LoadScene("LevelManager");
    }

    /// <summary>
    /// Opens the store page without any reward.
    /// </summary>
    public void bUpdate()
    {

        Application.OpenURL("https://cafebazaar.ir/app/com.demolabs.kalamedooz/?l=fa"); //  update
        SceneManager.LoadScene("LevelManager");
    }

    /// <summary>
    /// Builds an Android intent with ACTION_EDIT and the store page URI, and starts it from Unity's
    /// current activity through JNI. AndroidJavaClass needs the Java runtime, so this works only in
    /// an Android player. pRateCount is saved before the intent starts, and no scene is reloaded.
    /// </summary>
    public void bRateMahrokh()
    {
        PlayerPrefs.SetInt("pRateCount", 1);
        AndroidJavaClass intentClass =
            new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject =
            new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction",
            intentClass.GetStatic<string>("ACTION_EDIT"));
        AndroidJavaClass uriClass =
            new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject =
            uriClass.CallStatic<AndroidJavaObject>("parse",
                "https://cafebazaar.ir/app/com.demolabs.kalamedooz");
        intentObject.Call<AndroidJavaObject>("setData", uriObject);
        //Now we can use intent to internally start something. This would take the user to market's application's page.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Adds coinPlus to the saved total; for example, 350 stored plus 25 saves 375. A missing key
    /// reads as 0.
    /// </summary>
    public void addcoin(int coinPlus)
    {
        int fcoin = PlayerPrefs.GetInt("pcurrentCoin");
        fcoin += coinPlus;
        PlayerPrefs.SetInt("pcurrentCoin", fcoin);
    }
}
