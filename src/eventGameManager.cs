/*
 * Level-map manager driven by CheshmakLib remote config. Start runs three coroutines side by side,
 * each reading the config up to 14 times at half-second or one-second spacing. GetEventData fills
 * the event panel texts, GetMessageData shows a message at most once per message number, and
 * GetOfferData fills the offer pack and copies its values into shopManager. MessageButton then
 * acts on the shown message's type: it opens panels or adds messageReward coins to PlayerPrefs.
 * Update shows a countdown to eventEndTime while eventPhase is 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;
using UnityEngine.UI;
using GameAnalyticsSDK;
using CheshmakMe;


public class eventGameManager : MonoBehaviour
{
    [Header("event Data")]
    [Space(5)]
    public int eventNumber;
    public int eventState; // chon event faal nist 1 yani faal
    public int eventEntryType;    // vroodi shorat 0 = coin 1=gem
    public int eventEntryAmount;  // meghdar vorodi
    public int eventRewType;      // type jayeze 0= coin 1= gem
    public int eventMaxLevel;     // mogheiat ejaze
    public int eventRewardAmount; // meghdar jayeze
    public string eventName;      // name event
    public string eventDescript;  // tozihat event
    public DateTime eventStrTime; // zaman shoroe event
    public DateTime eventEndTime; // tabrkhe payan taz event
    /// <summary>
    /// Time left until eventEndTime, recomputed each frame in Update.
    /// </summary>
    public TimeSpan deltaTime;
    public DateTime nowTime;
    /// <summary>
    /// Parsed by Convert.ToDateTime in Start. Text that is not a date throws a FormatException,
    /// which stops Start before any coroutine starts.
    /// </summary>
    public string fDateStr;
    public DateTime fDate;
    /// <summary>
    /// Of these phases, only 1 is set (by GetEventData) and only 5 is read (by Update).
    /// </summary>
    public int eventPhase;
   // 0= unknown don t shhow
   // 1= event button dar shope ba motn achar shod
   // 2= event regester ready achar shode
   // 3= registration
   // 4= update tabel
   // 5= payan event

    [Header("message Data")]
    [Space(5)]
    public int lastMessageNumber;
    /// <summary>
    /// Compared with the saved pLastMessageNumber so that each message number is shown only once.
    /// </summary>
    public int messageNumber;
    /// <summary>
    /// Selects the MessageButton branch; the codes are listed under the offer fields.
    /// </summary>
    public int messageType;
    public int messageReward;
    public string messageHeader;
    public string messageText;
    public string messageEnd;
    public string messageButtonText;
    public string messageLink;
    public GameObject  messagePanel;
    public GameObject messageHeaderObj;
    public GameObject messageTextObj;
    public GameObject messageEndObj;
    public GameObject messageButtonObj;


    [Space(5)]
    [Header("offer Data")]
    [Space(5)]
    public GameObject offerIcon;
    public GameObject offerPack;
    public GameObject offerHeaderObj;
    public GameObject offerCoinText;
    public GameObject offerItemText;
    public GameObject offerGemText;
    public GameObject offerPriceText;
    /// <summary>
    /// A value of 1 from config means the offer is active.
    /// </summary>
    public int offerState;
    public int offerPrice;
    public string offerHeader;
    public int offerCoin;
    public int offerItem;
    public int offerGem;
    // msage type
    // 0= close panel
    // 1 = shop open
    // 2 = event open
    // 3 = offer pooya open
    // 4= share game coin genjine
    // 5= rate barname
    // type 6 = moshahede site
    [Header ("other ")]

    public GameObject eventIcon;
    public GameObject eventTimerText;
    public GameObject eventNameText;
    public GameObject eventLevelCountText;
    public GameObject eventRewardText;
    public GameObject eventEntryText;

    public gameManager gManager;
    public GameObject lineParent;
    public GameObject shopPanel;
    public GameObject eventPanel;
    public GameObject coinText;
    public InAppStore shopManager;
    public int currentCoin;

    // Start is called before the first frame update
    void Start()
    {
        // The three coroutines start in the same frame and run interleaved, each with its own
        // retry count.
        fDate = Convert.ToDateTime(fDateStr);
        StartCoroutine(GetEventData());
        StartCoroutine(GetMessageData());
        StartCoroutine(GetOfferData());
    }

    // Update is called once per frame
    void Update()
    {
        if (eventPhase == 5)
        {
            deltaTime = eventEndTime - DateTime.Now;

            // TotalHours keeps long events readable: 1 day, 2 h, 3 min and 4 s shows as 26:03:04.
            // Once the end time has passed, a fixed label replaces the timer.
            if (deltaTime.TotalSeconds > 0)
            {
                string fTimer = String.Format("{0:D2}:{1:D2}:{2:D2}", (int)deltaTime.TotalHours, deltaTime.Minutes, deltaTime.Seconds);
                eventTimerText.GetComponent<Text>().text = fTimer;
            }
            else
            {
                eventTimerText.GetComponent<Text>().text = " رویداها ";
            }

            
        }
    }


    // get data event

    public IEnumerator GetEventData()
    {
        // Only players with pgiftLevel above 5 poll for events; for everyone else the coroutine
        // ends at once.
        if (PlayerPrefs.GetInt("pgiftLevel") > 5)
        {
            {
                int i = 0;
                // Each pass waits twice for half a second, so up to 14 passes cover about 14 s
                // while the config arrives.
                while (i < 14)
                {
                    yield return new WaitForSecondsRealtime(0.5f);
                    eventNumber = CheshmakLib.ConfigGetInt("eventNumber", 0);
                    eventState = CheshmakLib.ConfigGetInt("eventState", 0);
                    eventEntryType = CheshmakLib.ConfigGetInt("eventEntryType", 0);
                    eventEntryAmount = CheshmakLib.ConfigGetInt("eventEntryAmount", 0);
                    eventRewType = CheshmakLib.ConfigGetInt("eventRewType", 0);
                    eventRewardAmount = CheshmakLib.ConfigGetInt("eventRewardAmount", 0);
                    eventMaxLevel = CheshmakLib.ConfigGetInt("eventMaxLevel", 0);
                    eventName = CheshmakLib.ConfigGetString("eventName", "");
                    eventDescript = CheshmakLib.ConfigGetString("eventDescript", "");
                    // If a date cannot be parsed, TryParse leaves DateTime.MinValue, and the
                    // countdown would show the fixed label.
                    DateTime.TryParse(CheshmakLib.ConfigGetString("eventStrTime", ""), out eventStrTime);
                    DateTime.TryParse(CheshmakLib.ConfigGetString("eventEndTime", ""), out eventEndTime);
                    // The event is shown only when config marks it active and the saved "
                    // pGameType" is 0, which FirstScene sets for new players.
                    if (eventState == 1 && PlayerPrefs.GetInt(" pGameType") == 0)
                    {
                        eventIcon.SetActive(true);
                        eventPhase = 1;
                        eventNameText.GetComponent<Text>().text = eventName;
                        string fLevel = eventMaxLevel.ToString() + " مرحله ";
                        eventLevelCountText.GetComponent<Text>().text = fLevel;
                        string fReward = eventRewardAmount.ToString();
                        // Type 0 appends the coin label and 1 the gem label; any other type leaves
                        // the number bare. The entry text below follows the same rule.
                        if (eventRewType == 0)
                        {
                            fReward = fReward + " سکه ";
                        }

                        if (eventRewType == 1)
                        {
                            fReward = fReward + " الماس ";
                        }

                        eventRewardText.GetComponent<Text>().text = fReward;

                        string fEntry = "ورودی " + eventEntryAmount.ToString();
                        if (eventEntryType == 0)
                        {
                            fEntry = fEntry + " سکه ";
                        }

                        if (eventEntryType == 1)
                        {
                            fEntry = fEntry + " الماس ";
                        }

                        eventEntryText.GetComponent<Text>().text = fEntry;


                        // Setting i to 99 ends the loop after this pass. While eventNumber stays
                        // 0, the loop keeps polling and fills the texts and sends the design event
                        // again on each pass.
                        if (eventNumber > 0)
                        {
                            i = 99;
                        }

                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("reciveEventGameData");
                    }

                    yield return new WaitForSecondsRealtime(0.5f);
                    i++;
                }
            }
        }
    }

    public IEnumerator GetMessageData()
    {
        {
            int i = 0;
            while (i < 14)
            {
                yield return new WaitForSecondsRealtime(0.5f);
                // Re-read every pass so the comparison uses the current saved value.
                lastMessageNumber = PlayerPrefs.GetInt("pLastMessageNumber");
                messageNumber = CheshmakLib.ConfigGetInt("messageNumber", 0);
                // For example, with 3 saved and 4 in config, the message shows and 4 is saved; the
                // next launch with 4 shows nothing. The default 0 never shows.
                if (messageNumber > 0 && messageNumber > lastMessageNumber)
                {
                    messagePanel.SetActive(true);
                    lineParent.SetActive(false);
                    messageType = CheshmakLib.ConfigGetInt("messageType", 0);
                    messageReward = CheshmakLib.ConfigGetInt("messageReward", 0);
                    messageHeader = CheshmakLib.ConfigGetString("messageHeader", "");
                    messageText = CheshmakLib.ConfigGetString("messageText", "");
                    messageEnd = CheshmakLib.ConfigGetString("messageEnd", "");
                    messageButtonText = CheshmakLib.ConfigGetString("messageButtonText", "");
                    messageLink = CheshmakLib.ConfigGetString("messageLink", "");

                    messageHeaderObj.GetComponent<Text>().text = messageHeader;
                    messageTextObj.GetComponent<Text>().text = messageText;
                    messageEndObj.GetComponent<Text>().text = messageEnd;
                    messageButtonObj.GetComponent<Text>().text = messageButtonText;
                    // The number is saved when the message appears, not when its button is
                    // pressed, so closing the app still counts the message as seen.
                    PlayerPrefs.SetInt("pLastMessageNumber", messageNumber);
                    // With i = 14, the i++ below makes it 15 and the loop ends.
                    i = 14;
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("reciveNewMessage");
                }

                i++;
            }
        }
    }

    public IEnumerator GetOfferData()
    {
        // Offers are polled only for pgiftLevel above 10.
        if (PlayerPrefs.GetInt("pgiftLevel") > 10)
        {
            {
                int i = 0;
                while (i < 14)
                {
                    yield return new WaitForSecondsRealtime(0.5f);
                    offerState = CheshmakLib.ConfigGetInt("offerState", 0);
                    if (offerState == 1)
                    {
                        offerIcon.SetActive(true);
                        lineParent.SetActive(false);
                        offerPrice = CheshmakLib.ConfigGetInt("offerPrice", 0);
                        offerHeader = CheshmakLib.ConfigGetString("offerHeader", "");
                        offerCoin = CheshmakLib.ConfigGetInt("offerCoin", 0);
                        offerItem = CheshmakLib.ConfigGetInt("offerItem", 0);
                        offerGem = CheshmakLib.ConfigGetInt("offerGem", 0);
                        // shopManager receives the same numbers the offer texts display.
                        shopManager.offerCoin = offerCoin;
                        shopManager.offerGem = offerGem;
                        shopManager.offerItem = offerItem;
                        shopManager.offerPrice = offerPrice;
                        offerHeaderObj.GetComponent<Text>().text = offerHeader;
                        string fCoin = offerCoin.ToString() + " سکه ";
                        offerCoinText.GetComponent<Text>().text = fCoin;
                        string fItem = offerItem.ToString() + " ورودی رایگان ";
                        offerItemText.GetComponent<Text>().text = fItem;
                        string fGem = offerGem.ToString() + " الماس ";
                        offerGemText.GetComponent<Text>().text = fGem;
                        string fPrice = " فقط " + offerPrice.ToString() + " تومان ";
                        offerPriceText.GetComponent<Text>().text = fPrice;
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("reciveOffer");
                        i = 14;
                    }

                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Acts on messageType; values outside 0–6 do nothing and leave the panel open. Types 4 to 6
    /// add messageReward to the saved coins, refresh coinText and play sound 1 before saving.
    /// </summary>
    public void MessageButton()
    {
        switch (messageType)
        {
            // msage type
            // 0= close panel
            // 1 = shop open
            // 2 = event open
            // 3 = offer pooya open
            // 4= share game coin genjine
            // 5= rate barname
            // type 6 = moshahede site
            case 0:
                messagePanel.SetActive(false);
                // Only type 0 turns lineParent back on after the message hid it.
                lineParent.SetActive(true);
                break;

            case 1:
                messagePanel.SetActive(false);
                shopPanel.SetActive(true);
                break;

            case 2:
                messagePanel.SetActive(false);
                eventPanel.SetActive(true);
                break;

            case 3:
                messagePanel.SetActive(false);
                offerPack.SetActive(true);
                break;

            case 4:
                messagePanel.SetActive(false);
                // The reward is added right after shareGame is called, without waiting for any
                // sharing result.
                gManager.shareGame();
                if (messageReward > 0)
                {
                    currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
                    currentCoin = currentCoin + messageReward;
                    coinText.GetComponent<Text>().text = "   " + currentCoin.ToString();
                    gManager.soundManager(1);
                    PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
                }

                break;

            case 5:
                messagePanel.SetActive(false);
                if (messageReward > 0)
                {
                    currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
                    currentCoin = currentCoin + messageReward;
                    coinText.GetComponent<Text>().text = "   " + currentCoin.ToString();
                    gManager.soundManager(1);
                    PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
                }

                // The rate action runs after any reward has already been saved.
                shopManager.rateKDooz();

                break;

            case 6:
                messagePanel.SetActive(false);
                // An empty link skips opening, but the reward is still granted.
                if (messageLink.Length > 0)
                {
                    Application.OpenURL(messageLink);
                }

                if (messageReward > 0)
                {
                    currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
                    currentCoin = currentCoin + messageReward;
                    coinText.GetComponent<Text>().text = "   " + currentCoin.ToString();
                    gManager.soundManager(1);
                    PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
                }

                break;
        }
    }
}
