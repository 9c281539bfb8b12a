/*
 * Runs the start menu of a Unity word game and keeps its state in PlayerPrefs keys that the level
 * scene also reads. Start loads coins, gems, levels and timestamps, resets the daily gift and the
 * daily challenge when the day of the month changes, and restores the gift button, the challenge
 * level list and any panel requested by a notification. Button handlers check a level gate and a
 * coin or gem price, write the game type and level number to prefs, then load "level_01". Tapsell
 * Plus banner, interstitial and rewarded-video calls report back through callbacks that set
 * fBState and intVideoState. GameAnalytics design events record menu use, and a money-game payout
 * is sent out as a mailto link.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using TapsellPlusSDK;
using GameAnalyticsSDK;





public class start_script : MonoBehaviour {

    /// <summary>
    /// Mirror of the "plastLevelOnlocked" pref, read once in Start.
    /// </summary>
    public int lastLevelOnlocked;
    public int currentLevel;
    public int currentCoin;
    public int currentGem;
    public GameObject gemText;

    /// <summary>
    /// Inspector switch: while true, Update wipes every PlayerPrefs key on every frame.
    /// </summary>
    public bool deletPerefs;

    public int firstTimeLoad;
    public int secondTimeLoad;

    public int score;
    public GameObject Exiter;
    /// <summary>
    /// Counts Escape presses. OnEnable resets it, the first press opens the exit panel and the
    /// second closes it and sets it back to 0.
    /// </summary>
    public int exitCounter;
    public GameObject swipBack;
    public GameObject swipText;
    public GameObject MainCanvas;
    public GameObject startCanvas;
    public GameObject coinText;

    public int currentDay;
    public int currentHour;
    public int currentMin;
    /// <summary>
    /// Time when the daily gift was last taken. Only the day of the month and the hour are
    /// compared, never the month or the year.
    /// </summary>
    public int lastDay;
    public int lastHour;
    public int lastMin;
    public int dailyGiftCount;

    /// <summary>
    /// Day of the month when the challenge level list was last rebuilt. Start compares it with
    /// today to decide whether to rebuild.
    /// </summary>
    public int lastDayCh;
    public int lastHourCh;
    public int lastMinCh;
    public int challangCount;
    /// <summary>
    /// Challenge phase read from "pChallangeState". chekDailyChallang moves values 1 and 2 to 3
    /// from noon on, and values 3, 4 and 5 back to 1 before noon.
    /// </summary>
    public int challangState;

    public GameObject shakerPanel;
    public GameObject shakerButton;
    /// <summary>
    /// Level numbers of the five daily challenge stages. The list must already hold at least five
    /// entries, because Start and creatChallangeJavab write by index and never add.
    /// </summary>
    public List<int> levelNumber;
    /// <summary>
    /// Dash-joined form of levelNumber that creatChallangeJavab builds and saves under
    /// "pLevelNumberChalange".
    /// </summary>
    public string levelNumberString;
    public string levelNumStr;
    public string[] levelCount;

    public GameObject dailyButton;
    public GameObject dailyTimeMessage;
    public GameObject dailyMeesage;
    public GameObject dailyMeesageText;

    public GameObject textMassege;
    public GameObject messagePanel;
    public List<GameObject> messageTex;

    public DateTime startLeagueTime;
    public TimeSpan giftDeltaTime;

    public float gDeltaTimeH;
    public float gDeltaTimeM;

    public GameObject giftMessageText;
    /// <summary>
    /// Hour from which the gift spinner is offered again: 8, 16 or 24, chosen by chekGift from the
    /// hour of the last gift.
    /// </summary>
    public int giftNextTime;

    public GameObject giftButton;
    public GameObject giftButtonImage;


    public GameObject topPackPanel;
    public GameObject topPackPanel2;
    public GameObject newFeaturePanel;
    public GameObject chState4Panel;

    AudioSource shakeAudio;

    public AudioClip shakeSound;
    public AudioClip mistakeSound;

    public GameObject shopPanel;
    public GameObject loadingPanel;
    public GameObject inAppManager;

    /// <summary>
    /// Parsed time of the last money-game win. goToMoneyGame subtracts it from now to enforce the
    /// waiting period.
    /// </summary>
    public DateTime lastTimeMoneyGift;
    public DateTime currTimeMoneyGite;

    public TimeSpan DeltaTimeMoneyGift;

    public GameObject moneyGamePanel;
    public GameObject moneyAmountText;
    public GameObject recordGamePanel;
    public GameObject moneyGameGiftButton;
    public GameObject moneyAmountPanel;
    public GameObject dailyGamePanel;

    private string shareSubject;
    private string shareMessage;
    /// <summary>
    /// Set while ShareScreenshotInAnroid is running and cleared once that coroutine resumes after
    /// isFocus turns true.
    /// </summary>
    private bool isProcessing;
    private string screenshotName;
    private bool isFocus;
    public string cardNumber;
    public string cardName;

    public InputField cardNumberInput;
    public InputField cardNameInput;

    /// <summary>
    /// The money-game fields from here to mGameEndTime are declared and never read or written in
    /// the methods below.
    /// </summary>
    public string mGameData;
    public String[] mGameDataSPlit;
    public int mGameNumber;
    public int mGameState;
    public int mGameLevelValue;
    public int mGameInputType;
    public int mGameInputAmount;
    public int mGameType;
    public int mGameRewardType;
    public int mGameRewardAmount;
    public int mGameHelpState;
    public String mGameName;
    public String mGameDescription;



    public DateTime mGameStartTime;
    public DateTime mGameEndTime;

    public GameObject levManager;
    public GameObject entryPanel;

    /// <summary>
    /// Becomes 1 when the interstitial request succeeds. Update shows the interstitial on the
    /// second Escape press only when this is 1.
    /// </summary>
    public int fBState;
    /// <summary>
    /// 0 while a rewarded video is being requested or has failed, 1 once one is loaded. IntVidShow
    /// checks it before showing.
    /// </summary>
    public int intVideoState;

    public InAppStore shopObj;


    /// <summary>
    /// Each time the menu object is enabled, the Escape sequence starts again from the first press.
    /// </summary>
    void OnEnable()
    {
        exitCounter = 0;
    }

    /// <summary>
    /// Sets up the menu from saved prefs. The day checks here must run before the giftNextTime
    /// comparison further down, because chekGift is what sets giftNextTime on a same-day launch.
    /// </summary>
    void Start()
    {
        // A notification stores "pNotifType". Setting it back to 0 before opening the panel makes
        // the panel open on one launch only: 1 opens the daily game panel, 2 the record game
        // panel.
        if(PlayerPrefs.GetInt("pNotifType") == 1)
        {
            PlayerPrefs.SetInt("pNotifType", 0);
            dailyGamePanel.SetActive(true);
        }

        if(PlayerPrefs.GetInt("pNotifType") == 2)
        {
            PlayerPrefs.SetInt("pNotifType", 0);
            recordGamePanel.SetActive(true);
        }

        Debug.Log(encrypter.Encrypt("kDooz"));

        moneyAmountText.GetComponent<Text>().text = PlayerPrefs.GetInt("yourMoneyAmount") + " تومان ";
        // The card name and number fields are enabled only once the money balance reaches the
        // payout threshold of 50000, the same limit sendDataMoneyWinner checks.
        if( PlayerPrefs.GetInt("yourMoneyAmount") >= 50000)
        {
            cardNameInput.enabled = true;
            cardNumberInput.enabled = true;
        }

        shakeAudio = GetComponent<AudioSource>();
        // Stops the screen from dimming while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayerPrefs.SetInt("pScene", 1);
        levelNumStr = PlayerPrefs.GetString("pLevelNumberChalange");
        // A saved list such as "160-300-500-700-850-" splits into six parts, the last one empty,
        // and the loop reads only the first five. When nothing is saved the split gives a single
        // empty part, so the Length check skips the loop and the inspector values stay in place.
        levelCount = levelNumStr.Split('-');
        if (levelCount.Length > 1)
        {
            for (int i = 0; i < 5; i++)
            {
                // A part that fails to parse leaves l at 0, so that challenge stage becomes level
                // 0.
                int.TryParse(levelCount[i], out int l);
                levelNumber[i] = l;
            }
        }

        currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
        coinText.GetComponent<Text>().text = currentCoin.ToString();
        currentGem = PlayerPrefs.GetInt("pCurrentGem");
        gemText.GetComponent<Text>().text = currentGem.ToString();
        lastLevelOnlocked = PlayerPrefs.GetInt("plastLevelOnlocked");
        currentLevel = PlayerPrefs.GetInt("pCurrentLevel");

        // On the first run only, a random type 0 to 3 is stored in "pTypeJavab" (the upper bound
        // of the integer Random.Range is excluded), and the stat flag stops it from being chosen
        // again.
        if (PlayerPrefs.GetInt("pTypeJavabStat") == 0)
        {
            int a = UnityEngine.Random.Range(0, 4);
            PlayerPrefs.SetInt("pTypeJavab", a);
            PlayerPrefs.SetInt("pTypeJavabStat", 1);
        }

        score = PlayerPrefs.GetInt("pscore");

        lastDay = PlayerPrefs.GetInt("pLastDay");
        lastHour = PlayerPrefs.GetInt("pLastHour");
        lastMin = PlayerPrefs.GetInt("pLastMin");
        dailyGiftCount = PlayerPrefs.GetInt("pDailyGiftCount");

        lastDayCh = PlayerPrefs.GetInt("pLastDayCh");
        lastHourCh = PlayerPrefs.GetInt("pLastHourCh");
        lastMinCh = PlayerPrefs.GetInt("pLastMinCh");

        currentDay = DateTime.Now.Day;
        currentHour = DateTime.Now.Hour;
        currentMin = DateTime.Now.Minute;

        // When the day of the month differs from the last gift day, the count is reset and the
        // shaker is shown. The stamp is also written and the count set to 1, so the next same-day
        // launch goes to chekGift instead.
        if (currentDay != lastDay)
        {
            dailyGiftCount = 0;
            PlayerPrefs.SetInt("pDailyGiftCount", 0);
            shakerPanel.SetActive(true);
            shakerButton.GetComponent<Button>().enabled = true;
            shakerButton.GetComponent<Image>().color = Color.white;
            PlayerPrefs.SetInt("pLastDay", currentDay);
            PlayerPrefs.SetInt("pLastHour", currentHour);
            PlayerPrefs.SetInt("pLastMin", currentMin);
            dailyGiftCount = dailyGiftCount + 1;
            PlayerPrefs.SetInt("pDailyGiftCount", dailyGiftCount);
        }
        else
        {
            chekGift();
        }

        // When the day changes, a new set of five challenge levels is drawn and "pChallangeEnd" is
        // cleared, so goToDailyLevel lets the player enter the challenge once more.
        if (currentDay != lastDayCh)
        {
            Debug.Log("work dayDifrenc");
            PlayerPrefs.SetInt("pChallangeEnd", 0);
            creatChallangeJavab();

            PlayerPrefs.SetInt("pLastDayCh", currentDay);
        }

        // Example: a last gift at 10:00 gives giftNextTime 16, so from 16:00 the spinner and
        // shaker are active again. When the day branch above ran instead, chekGift did not run,
        // and giftNextTime keeps whatever value it already had.
        if (currentHour >= giftNextTime)
        {
            giftButton.GetComponent<Button>().enabled = true;
            giftButtonImage.GetComponent<Image>().color = Color.white;
            giftMessageText.GetComponent<Text>().text = " شانستو امتحان کن! ";
            giftButton.GetComponent<Animator>().SetInteger("spinnerAnimat", 1);

            shakerPanel.SetActive(true);
            shakerButton.GetComponent<Button>().enabled = true;
            shakerButton.GetComponent<Image>().color = Color.white;
        }

        if (PlayerPrefs.GetInt("PLevManagerShow") == 1)
        {
            levManager.SetActive(true);
        }

        // Asks the shop object to load its native ad icon once the menu is ready.
        shopObj.RequestnNativeIcon();
    }

    public void shakerOnColor()
    {
        shakerButton.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Reloads the coin balance that other code changed in prefs, shows it, and plays the shake
    /// sound as feedback.
    /// </summary>
    public void coinTextUpdat()
    {
        currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
        coinText.GetComponent<Text>().text = currentCoin.ToString();
        shakerSoundStart();
    }

    /// <summary>
    /// Plays the shake clip once on the shared AudioSource. Any clip that is still playing is cut
    /// off.
    /// </summary>
    public void shakerSoundStart()
    {
        shakeAudio.clip = shakeSound;
        shakeAudio.Play();
        shakeAudio.loop = false;
    }

    public void mistakeSoundStart()
    {
        shakeAudio.clip = mistakeSound;
        shakeAudio.Play();
        shakeAudio.loop = false;
    }

    /// <summary>
    /// Records a gift taken now: stamps the day, hour and minute, adds one to the daily count, then
    /// calls chekGift so the button locks and shows the next slot.
    /// </summary>
    public void setDatePref()
    {
        dailyGiftCount = PlayerPrefs.GetInt("pDailyGiftCount");

        currentDay = DateTime.Now.Day;
        currentHour = DateTime.Now.Hour;
        currentMin = DateTime.Now.Minute;
        PlayerPrefs.SetInt("pLastDay", currentDay);
        PlayerPrefs.SetInt("pLastHour", currentHour);
        PlayerPrefs.SetInt("pLastMin", currentMin);
        dailyGiftCount = dailyGiftCount + 1;
        PlayerPrefs.SetInt("pDailyGiftCount", dailyGiftCount);
        chekGift();
    }

    /// <summary>
    /// Reloads the last gift stamp and sorts its hour into one of three eight-hour windows.
    /// giftNextTime becomes the hour at which that window ends, and the gift button is always left
    /// disabled, grey and not animating. Start enables it again only when the current hour has
    /// reached giftNextTime.
    /// </summary>
    public void chekGift()
    {
        lastDay = PlayerPrefs.GetInt("pLastDay");
        lastHour = PlayerPrefs.GetInt("pLastHour");
        lastMin = PlayerPrefs.GetInt("pLastMin");
        dailyGiftCount = PlayerPrefs.GetInt("pDailyGiftCount");

        currentDay = DateTime.Now.Day;
        currentHour = DateTime.Now.Hour;
        currentMin = DateTime.Now.Minute;

        if (lastHour >= 0 && lastHour < 8)
        {
            giftMessageText.GetComponent<Text>().text = "نوبت بعد ساعت 8";
            giftNextTime = 8;
        }
        if (lastHour >= 8 && lastHour < 16)
        {
            giftMessageText.GetComponent<Text>().text = "نوبت بعد ساعت 16";
            giftNextTime = 16;
        }
        if (lastHour >= 16)
        {
            giftMessageText.GetComponent<Text>().text = "نوبت بعد ساعت 24";
            giftNextTime = 24;
        }


        giftButton.GetComponent<Button>().enabled = false;
        giftButtonImage.GetComponent<Image>().color = Color.gray;
        giftButton.GetComponent<Animator>().SetInteger("spinnerAnimat", 0);
    }

    /// <summary>
    /// Writes the cached currentDay, currentHour and currentMin as the gift stamp without reading
    /// the clock again, so the values come from the last Start, setDatePref, chekGift or challenge
    /// call.
    /// </summary>
    public void setDateDaily()
    {
        {
            PlayerPrefs.SetInt("pLastDay", currentDay);
            PlayerPrefs.SetInt("pLastHour", currentHour);
            PlayerPrefs.SetInt("pLastMin", currentMin);
            dailyGiftCount = dailyGiftCount + 1;
            PlayerPrefs.SetInt("pDailyGiftCount", dailyGiftCount);
        }
    }

    /// <summary>
    /// Stamps the challenge with the current time, then recalculates its state and message.
    /// </summary>
    public void setDateChallang()
    {

        currentDay = DateTime.Now.Day;
        currentHour = DateTime.Now.Hour;
        currentMin = DateTime.Now.Minute;
        PlayerPrefs.SetInt("pLastDayCh", currentDay);
        PlayerPrefs.SetInt("pLastHourCh", currentHour);
        PlayerPrefs.SetInt("pLastMinCh", currentMin);
        chekDailyChallang();
    }

    /// <summary>
    /// Moves the challenge state across the noon boundary and picks the timer message. Example:
    /// state 2 at 14:00 becomes 3, and state 4 at 09:00 becomes 1. The message depends on the hour
    /// of the last challenge stamp, not on the current hour.
    /// </summary>
    public void chekDailyChallang()
    {

        Debug.Log("work chekDailyChallang");

        lastDayCh = PlayerPrefs.GetInt("pLastDayCh");
        lastHourCh = PlayerPrefs.GetInt("pLastHourCh");
        lastMinCh = PlayerPrefs.GetInt("pLastMinCh");

        currentDay = DateTime.Now.Day;
        currentHour = DateTime.Now.Hour;
        currentMin = DateTime.Now.Minute;

        challangState = PlayerPrefs.GetInt("pChallangeState");


        if (challangState == 1 || challangState == 2)
        {
            if (currentHour >= 12)
            {
                PlayerPrefs.SetInt("pChallangeState", 3);
                challangState = PlayerPrefs.GetInt("pChallangeState");
                Debug.Log("work chekDailyChallang3");
            }

        }

        if (challangState == 3 || challangState == 4 || challangState == 5)
        {
            if (currentHour < 12)
            {
                challangState = 1;
                PlayerPrefs.SetInt("pChallangeState", challangState);
                Debug.Log("work chekDailyChallang1");

            }
        }

        if (lastHourCh < 12)
        {
            dailyTimeMessage.GetComponent<Text>().text = "چالش رکوردی ساعت 12";
            Debug.Log("چالش رکوردی ساعت 12");
        }
        else
        {
            dailyTimeMessage.GetComponent<Text>().text = "چالش عادی ساعت 24";
            Debug.Log("چالش عادی ساعت 24");
        }
    }





    /// <summary>
    /// Handles the debug prefs wipe and the two-press Escape exit flow.
    /// </summary>
    void Update()
    {
        if (deletPerefs == true)
        {
            PlayerPrefs.DeleteAll();
            Debug.Log("AllPrefDelet");
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Debug.Log("key esc");
            // First press: opens the exit panel, shows a banner and requests an interstitial, so
            // the ad has time to load before a second press.
            if (exitCounter == 0)
            {
                Exiter.SetActive(true);
                tapsellReqShowBanner();
                RequestFullBanner();
            }
            exitCounter++;
            // Second press: closes the panel and starts the count over. The interstitial appears
            // only if the request from the first press has already succeeded.
            if (exitCounter == 2)
            {
                Exiter.SetActive(false);
                exitCounter = 0;
                if (fBState == 1)
                {
                    ShowFullBanner();
                }

            }

        }
    }




    /// <summary>
    /// Shows a Tapsell Plus banner with the given position arguments and logs success or an error
    /// to GameAnalytics. No state is changed.
    /// </summary>
    public void tapsellReqShowBanner()
    {
        TapsellPlus.showBannerAd("YOUR_TAPSELL_BANNER_ZONE_ID",
            1, 2, 5,
            zoneId =>
            {
                Debug.Log("on response " + zoneId);
                GameAnalytics.NewDesignEvent("ad:sBanner:succesReqShow");
            },
            error =>
            {
                Debug.Log("Error " + error.message);
                GameAnalytics.NewDesignEvent("ad:sBanner:error");
            }
        );
    }

    public void tapsellHideBanner()
    {
        TapsellPlus.hideBanner();
    }


    /// <summary>
    /// Requests an interstitial. Only the success callback sets fBState, so a failed request leaves
    /// it unchanged.
    /// </summary>
    public void RequestFullBanner()
    {
        string zoneId = "YOUR_TAPSELL_INTERSTITIAL_ZONE_ID";

        TapsellPlus.requestInterstitial(zoneId,
            zoneId_ =>
            {
                Debug.Log("on response" + zoneId_);
                fBState = 1;
                GameAnalytics.NewDesignEvent("ad:fBanner:succesReq");
            },
            error =>
            {
                Debug.Log("Error " + error.message);
                GameAnalytics.NewDesignEvent("ad:fBanner:errorReq");
            }
        );
    }

    /// <summary>
    /// Shows the loaded interstitial and sends one GameAnalytics design event for each callback:
    /// open, close, reward or error.
    /// </summary>
    public void ShowFullBanner()
    {
        string zoneId = "YOUR_TAPSELL_INTERSTITIAL_ZONE_ID";



        TapsellPlus.showAd(zoneId,
            (zoneId_) =>
            {
                Debug.Log("onOpenAd " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:fBanner:showFull");
            },
            (zoneId_) =>
            {
                Debug.Log("onCloseAd " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:fBanner:close");
            },
            (zoneId_) =>

            {
                Debug.Log("onReward " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:fBanner:reward");
            },
            error =>
            {
                Debug.Log("onError " + error.message);
                GameAnalytics.NewDesignEvent("ad:fBanner:showError");
            }
		);
    }

    /// <summary>
    /// Clears intVideoState first, so IntVidShow will not try to show a video until this request's
    /// success callback sets it to 1.
    /// </summary>
    public void RequestIntVideo()
    {
        string zoneId = "YOUR_TAPSELL_REWARDED_ZONE_ID";
        intVideoState = 0;
        TapsellPlus.requestRewardedVideo(zoneId,
            zoneId_ =>
            {
                Debug.Log("on response " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:inVideo:succesReq");
                intVideoState = 1;
            },
            error =>
            {
                Debug.Log("Error " + error.message);
                GameAnalytics.NewDesignEvent("ad:inVideo:errorReq");
            }
        );
    }

    /// <summary>
    /// Shows the rewarded video. The reward callback only logs an analytics event, and no coins or
    /// gems are granted here.
    /// </summary>
    public void intVideoShow()
    {
        string zoneId = "YOUR_TAPSELL_REWARDED_ZONE_ID";
        TapsellPlus.showAd(zoneId,
            (zoneId_) =>
            {
                // Called when Ad is opened.
                Debug.Log("onOpenAd " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:inVideo:open");
            },
            (zoneId_) =>
            {
                // Called when Ad is closed. 
                Debug.Log("onCloseAd " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:inVideo:close");
            },
            (zoneId_) =>
            // Called when user is rewarded according to his/her watch.
            {
                Debug.Log("onReward " + zoneId_);
                GameAnalytics.NewDesignEvent("ad:inVideo:showFull");
            },
            error =>
            {
                // Called when an error happens.
                Debug.Log("onError " + error.message);
                GameAnalytics.NewDesignEvent("ad:inVideo:showError");
            }
        );
    }


    /// <summary>
    /// Shows the rewarded video only after RequestIntVideo has reported a loaded ad.
    /// </summary>
    public void IntVidShow()
    {
        if (intVideoState == 1)
        {
            intVideoShow();
        }

    }



    //open Exiter Panel
    public void FExiter()
    {
        Exiter.SetActive(true);

    }

    /// <summary>
    /// Thin wrapper that the menu handlers below use to send a GameAnalytics design event.
    /// </summary>
    public void gADesignEvent(string designEvent)
    {
        GameAnalytics.NewDesignEvent(designEvent);
    }

    // Exit program.
    public void FQuitApp()
    {
        // application quit.
        Application.Quit();
        // For Test.
        print(" exit game");
        // Application.Quit has no effect inside the editor, so in the editor the print and this
        // analytics event are what run.
        gADesignEvent("dialog:button:exitGame");
    }

    public void shopOpen()
    {
        gADesignEvent("dialog:shop:menu");
    }

    public void freeCoinOpen()
    {
        gADesignEvent("dialog:fCoin:menu");
    }

    public void achiveOpen()
    {
        gADesignEvent("dialog:button:achive");
    }

    public void dailyStart()
    {
        gADesignEvent("dialog:challeng:button");
    }

    public void recordGameStart()
    {
        gADesignEvent("dialog:recordGame:button");
    }




    /// <summary>
    /// Starts normal play at the level stored in "pgiftLevel". The key " pGameType" includes its
    /// leading space, and the level scene must read it with the identical string.
    /// </summary>
    public void goToLevel()
    {
        PlayerPrefs.SetInt(" pGameType", 0);//gametype = 0 mealy
        currentLevel = PlayerPrefs.GetInt("pgiftLevel");
        PlayerPrefs.SetInt("pCurrentLevel", currentLevel);
        PlayerPrefs.SetInt("pArenaNum", 1);
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("level_01");
    }

    /// <summary>
    /// The daily challenge opens from level 20 and can be entered once for each challenge day.
    /// "pLevNumChalange" selects which of the five stages to play, so its value has to stay between
    /// 0 and 4.
    /// </summary>
    public void goToDailyLevel()
    {
        if (PlayerPrefs.GetInt("pgiftLevel") < 20)
        {
            dailyMeesage.SetActive(true);
            dailyMeesageText.GetComponent<Text>().text = "چالش روزانه از مرحله 20 آغاز ميشود.";
        }
        else
        {
            if (PlayerPrefs.GetInt("pChallangeEnd") == 0)
            {
                PlayerPrefs.SetInt(" pGameType", 1);//gametype = 1 challange
                int levelIndex = PlayerPrefs.GetInt("pLevNumChalange");
                currentLevel = levelNumber[levelIndex];
                PlayerPrefs.SetInt("pCurrentLevel", currentLevel);
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("level_01");
                gADesignEvent("dialog:challeng:start");
            }
            else
            {
                dailyMeesage.SetActive(true);
                dailyMeesageText.GetComponent<Text>().text = "روزانه یه بار میتونی تو چالش شرکت کنی";
            }
        }
    }

    /// <summary>
    /// Record game: needs level 40 and 200 coins. The fee is paid and logged as a coin sink, then a
    /// random level from 150 to 249 is loaded. With too few coins the shop opens instead.
    /// </summary>
    public void goToRecordLevel()
    {
        if (PlayerPrefs.GetInt("pgiftLevel") < 40)
        {
            dailyMeesage.SetActive(true);
            dailyMeesageText.GetComponent<Text>().text = "بازی برنده باش از مرحله 40 فعال ميشود.";
        }
        else
        {
            currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
            if (currentCoin >= 200)
            {
                currentCoin = currentCoin - 200;
                PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
                coinText.GetComponent<Text>().text = currentCoin.ToString();
                PlayerPrefs.SetInt(" pGameType", 2);//gametype = 2 record
                int l = UnityEngine.Random.Range(150, 250);
                PlayerPrefs.SetInt("pCurrentLevel", l);
                PlayerPrefs.SetInt("pCh2Level", 1);
                loadingPanel.SetActive(true);
                SceneManager.LoadScene("level_01");
                // LoadScene finishes on a later frame, so these analytics calls still run after
                // the scene change has been started.
                GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "coin", 200, "recordGame", "stratRecGame");
                gADesignEvent("dialog:recordGame:start");
            }
            else
            {
                shopPanel.SetActive(true);
                dailyMeesage.SetActive(true);
                dailyMeesageText.GetComponent<Text>().text = "سکه کافی ندارید!";
                gADesignEvent("dialog:recordGame:notCur");
            }
        }
    }

    /// <summary>
    /// Deducts 100 coins from the saved balance and starts a record game on a random level from 25
    /// to 74. The challenge state is set to 3 after the LoadScene call, which works because the
    /// scene switches on a later frame.
    /// </summary>
    public void chState4()
    {
        currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
        currentCoin = currentCoin - 100;
        PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
        PlayerPrefs.SetInt(" pGameType", 2);//gametype = 2 record
        int l = UnityEngine.Random.Range(25, 75);
        PlayerPrefs.SetInt("pCurrentLevel", l);
        PlayerPrefs.SetInt("pCh2Level", 1);
        loadingPanel.SetActive(true);
        SceneManager.LoadScene("level_01");
        PlayerPrefs.SetInt("pChallangeState", 3);
    }

    /// <summary>
    /// Money game: needs level 50 and 4 gems. The waiting period depends on the most recent saved
    /// win: 5 days after a "lastTimewinMoneyGame3" win, otherwise 3 days after a
    /// "lastTimewinMoneyGame2" win, and no wait when neither is stored. Strings of two characters
    /// or fewer count as absent.
    /// </summary>
    public void goToMoneyGame()
    {
        if (PlayerPrefs.GetInt("pgiftLevel") < 50)
        {
            recordGamePanel.SetActive(false);
            dailyMeesage.SetActive(true);
            dailyMeesageText.GetComponent<Text>().text = "این بازی از مرحله 50 فعال ميشود.";
        }
        else
        {
            currentGem = PlayerPrefs.GetInt("pCurrentGem");
            if (PlayerPrefs.GetString("lastTimewinMoneyGame3").Length > 2)
            {
                lastTimeMoneyGift = Convert.ToDateTime(PlayerPrefs.GetString("lastTimewinMoneyGame3"));
                currTimeMoneyGite = DateTime.Now;
                DeltaTimeMoneyGift = currTimeMoneyGite - lastTimeMoneyGift;
                if (DeltaTimeMoneyGift.TotalDays > 5)
                {
                    if (currentGem >= 4)
                    {
                        currentGem = currentGem - 4;
                        PlayerPrefs.SetInt("pCurrentGem", currentGem);
                        gemText.GetComponent<Text>().text = currentGem.ToString();
                        PlayerPrefs.SetInt(" pGameType", 3);
                        int l = UnityEngine.Random.Range(150, 250);
                        PlayerPrefs.SetInt("pCurrentLevel", l);
                        PlayerPrefs.SetInt("pCh3Level", 1);
                        loadingPanel.SetActive(true);
                        SceneManager.LoadScene("level_01");
                        gADesignEvent("dialog:MoneyGame:SuccesStart");
                        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "gem", 4, "moneyGame", "stratmGame1");
                    }
                    else
                    {
                        recordGamePanel.SetActive(false);
                        shopPanel.SetActive(true);
                    }


                }
                else
                {
                    dailyMeesage.SetActive(true);
                    // Shows the whole days still to wait, rounded up. Example: a win 2.3 days ago
                    // gives Ceiling(5 − 2.3) = 3.
                    dailyMeesageText.GetComponent<Text>().text = "تا مسابقه بعدی " + Math.Ceiling(5 - DeltaTimeMoneyGift.TotalDays) + " روز مانده است. ";
                }
            }
            else if (PlayerPrefs.GetString("lastTimewinMoneyGame2").Length > 2)
            {
                lastTimeMoneyGift = Convert.ToDateTime(PlayerPrefs.GetString("lastTimewinMoneyGame2"));
                currTimeMoneyGite = DateTime.Now;
                DeltaTimeMoneyGift = currTimeMoneyGite - lastTimeMoneyGift;
                if (DeltaTimeMoneyGift.TotalDays > 3)
                {
                    if (currentGem >= 4)
                    {
                        currentGem = currentGem - 4;
                        PlayerPrefs.SetInt("pCurrentGem", currentGem);
                        gemText.GetComponent<Text>().text = currentGem.ToString();
                        PlayerPrefs.SetInt(" pGameType", 3);
                        int l = UnityEngine.Random.Range(150, 250);
                        PlayerPrefs.SetInt("pCurrentLevel", l);
                        PlayerPrefs.SetInt("pCh3Level", 1);
                        loadingPanel.SetActive(true);
                        SceneManager.LoadScene("level_01");
                        gADesignEvent("dialog:MoneyGame:SuccesStart");
                        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "gem", 4, "moneyGame", "stratmGame2");
                    }
                    else
                    {
                        recordGamePanel.SetActive(false);
                        shopPanel.SetActive(true);
                    }


                }
                else
                {
                    dailyMeesage.SetActive(true);
                    dailyMeesageText.GetComponent<Text>().text = "تا مسابقه بعدی " + Math.Ceiling(3 - DeltaTimeMoneyGift.TotalDays) + " روز مانده است. ";
                }
            }
            else
            {
                if (currentGem >= 4)
                {
                    currentGem = currentGem - 4;
                    PlayerPrefs.SetInt("pCurrentGem", currentGem);
                    gemText.GetComponent<Text>().text = currentGem.ToString();
                    PlayerPrefs.SetInt(" pGameType", 3);
                    int l = UnityEngine.Random.Range(150, 250);
                    PlayerPrefs.SetInt("pCurrentLevel", l);
                    PlayerPrefs.SetInt("pCh3Level", 1);
                    loadingPanel.SetActive(true);
                    SceneManager.LoadScene("level_01");
                    gADesignEvent("dialog:MoneyGame:SuccesStart");
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "gem", 4, "moneyGame", "stratmGame2");
                }
                else
                {
                    recordGamePanel.SetActive(false);
                    shopPanel.SetActive(true);
                }
            }

        }



    }

    /// <summary>
    /// Once the money balance reaches 50000, adds one to the send count, builds a line with the
    /// player's stats followed by the card number and name, passes it through encrypter.Encrypt and
    /// hands the result to the mailto sender. That sender then sets the balance to zero.
    /// </summary>
    public void sendDataMoneyWinner()
    {
        int yourMoneyAmount = PlayerPrefs.GetInt("yourMoneyAmount");
        int sCount = PlayerPrefs.GetInt("pSendCount");
        if (yourMoneyAmount >= 50000)
        {
            int gLevel = PlayerPrefs.GetInt("pgiftLevel");
            sCount = sCount + 1;
            PlayerPrefs.SetInt("pSendCount", sCount);
            int mgLevel = PlayerPrefs.GetInt("pmGameLargestLevel");
            int mgCoin = PlayerPrefs.GetInt("pcurrentCoin");
            int mgGem = PlayerPrefs.GetInt("pCurrentGem");
            int mgBuyCount = PlayerPrefs.GetInt("pGemBuyCount");
            string mailBodyData = "money=" + yourMoneyAmount + "-sCount=" + sCount + "-lev= " + gLevel + ":" + mgLevel + "-Coin= " + mgCoin + "-Gem: " + mgGem + "-buy= " + mgBuyCount + "\n" + cardNumber + "\n" + cardName;
            screenshotName = "kalameDooz.png";
            shareMessage = encrypter.Encrypt(mailBodyData);
            sendMailWinnerToGetGift(shareMessage);

        }
        else
        {
            recordGamePanel.SetActive(false);
            dailyMeesage.SetActive(true);
            dailyMeesageText.GetComponent<Text>().text = "موجودی قابل دریافت مبلغ 50 هزار تومان میباشد. ";
        }


    }

    /// <summary>
    /// Sends a status request only if at least one payout mail has gone out. The shorter body
    /// carries only the balance, send count, coins and gems.
    /// </summary>
    public void trackRequest()
    {
        int sCount = PlayerPrefs.GetInt("pSendCount");
        if (sCount > 0)
        {
            int yourMoneyAmount = PlayerPrefs.GetInt("yourMoneyAmount");
            int mgCoin = PlayerPrefs.GetInt("pcurrentCoin");
            int mgGem = PlayerPrefs.GetInt("pCurrentGem");
            string mailBodyData = "money=" + yourMoneyAmount + "-sCount=" + sCount + "-coin=" + mgCoin + "-gem=" + mgGem;
            shareMessage = encrypter.Encrypt(mailBodyData);
            sendMailWinnerToGetGift(shareMessage);
        }
        else
        {
            recordGamePanel.SetActive(false);
            dailyMeesage.SetActive(true);
            dailyMeesageText.GetComponent<Text>().text = " درخواستی برای تسویه حساب وجود ندارد. ";
        }

    }

    /// <summary>
    /// Coroutine that waits for the end of the frame, then on a device opens the Android share
    /// chooser with shareMessage as plain text. It then waits until isFocus is true before clearing
    /// isProcessing. In the editor the intent is skipped, but the coroutine still waits on isFocus.
    /// </summary>
    public IEnumerator ShareScreenshotInAnroid()
    {
        isProcessing = true;
        yield return new WaitForEndOfFrame();
        if (!Application.isEditor)
        {
            //Create intent for action send
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "moneyGameWinner");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

            // Create chooser 
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "moneyGameWinner");
            currentActivity.Call("startActivity", chooser);
        }
        yield return new WaitUntil(() => isFocus);
        isProcessing = false;
    }

    /// <summary>
    /// Input field callback that copies the typed card number into cardNumber, which
    /// sendDataMoneyWinner reads.
    /// </summary>
    public void setCardNumber()
    {
        cardNumber = cardNumberInput.text;
        Debug.Log("card number set");
    }

    public void setCardName()
    {
        cardName = cardNameInput.text;
        Debug.Log("card name = " + cardName);
    }

    public void telegramFennotro4D()
    {
        Application.OpenURL("https://t.me/example_support");
    }

    /// <summary>
    /// Opens a mailto link to the fixed address with the escaped subject and the given body. The
    /// money balance is then set to zero, whether or not a mail is actually sent.
    /// </summary>
    public void sendMailWinnerToGetGift(string mgData)
    {
        string email = "winner@support.example";
        string subject = MyEscapeURL("get gift moneyGame");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + mgData);
        PlayerPrefs.SetInt("yourMoneyAmount", 0);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// Tries to open another installed app by its package name through the Android package manager.
    /// If the lookup throws or returns no launch intent, a web page opens instead. Every Java proxy
    /// object is disposed at the end, and the intent only if one was created.
    /// </summary>
    public void luncheOtherApp()
    {
        bool fail = false;
        string packageName = "com.google.appname";
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
        }
        catch (Exception e)
        {
            fail = true;
        }

        if (fail || launchIntent == null)
        {
            Application.OpenURL("https://google.com");
        }
        else
        {
            ca.Call("startActivity", launchIntent);
        }

        up.Dispose();
        ca.Dispose();
        packageManager.Dispose();
        if (launchIntent != null)
            launchIntent.Dispose();
    }


    /// <summary>
    /// Draws five challenge levels from rising ranges with the upper bounds excluded: 150–249,
    /// 250–449, 450–649, 650–799 and 800–894. It joins them with a dash after each number and saves
    /// the string. It then resets every saved challenge progress key, so the new set starts at
    /// stage 0 with no answers or letters kept.
    /// </summary>
    public void creatChallangeJavab()
    {
        levelNumber[0] = UnityEngine.Random.Range(150, 250);
        levelNumber[1] = UnityEngine.Random.Range(250, 450);
        levelNumber[2] = UnityEngine.Random.Range(450, 650);
        levelNumber[3] = UnityEngine.Random.Range(650, 800);
        levelNumber[4] = UnityEngine.Random.Range(800, 895);
        for (int i = 0; i < 5; i++)
        {

            // The string is appended to and never cleared in this method, so the saved value also
            // contains any text levelNumberString already held.
            levelNumberString = levelNumberString + levelNumber[i].ToString();
            levelNumberString = levelNumberString + "-";



        }
        PlayerPrefs.SetString("pLevelNumberChalange", levelNumberString);

        PlayerPrefs.SetInt("pLevNumChalange", 0);
        PlayerPrefs.SetInt("pLastUnlocChallangeLevel", 0);
        PlayerPrefs.SetString("pJCompletListChalleng", "");
        PlayerPrefs.SetString("pJavabHelpListChal", "");
        PlayerPrefs.SetInt("pSimLetStatChal", 0);
        PlayerPrefs.SetString("pSumLetterSaveChal", "");
    }


}
