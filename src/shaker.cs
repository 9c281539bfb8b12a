/*
 * Runs a daily-gift spinning wheel. starterFunc locks the spin button and picks a random start
 * speed and slowdown. FixedUpdate turns the wheel's RectTransform by speedValue on each step and
 * lowers the speed until it reaches 1.2, which arms triggerChek. Once the wheel is armed,
 * OnTriggerEnter counts four contacts and then stops the wheel on the touched segment, whose
 * dailyGiftType decides the prize. getDailyReward adds that prize to PlayerPrefs, logs a
 * GameAnalytics event and requests a rewarded video; when the video's reward fires, the wheel
 * spins again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class shaker : MonoBehaviour {
    public int typeGift;
    [SerializeField]
    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    [SerializeField]
    private float lowPassKernelWidthInSeconds = 1.0f;

    [SerializeField]
    private float shakeDetectionThreshold = 1.0f;

    private float lowPassFilterFactor;

    private Vector3 lowPassValue;

    public GameObject texter;
    public int counter;

    //fortuneWheel

    public GameObject slider;

    public float speedValue;
    public float speedReduc;
    public GameObject sliderpanel;
    public GameObject rewardPanel;

    public GameObject coinText;
    public GameObject ScoreText;
    public GameObject RHText;
    public GameObject FHText;
    public int coinValue;
    public int scoreValue;
    public int rHValue;
    public int fHValue;
    public int particlesCount;
    public int PopCounter;
    public float timer;
    public GameObject stars;
    public int currentCoin;
    public int currentScore;
    public int freeHelpCount;
    public int refreshHelpCount;
    public GameObject pop;
    public GameObject spinButton;
    public GameObject playButton;
    public GameObject fortuneWheel;
    public Vector3 deltaAcceleration;
    public Vector3 acceleration;
    public GameObject textDaily;
    public int rewardStat;
    public float rotZ;
    public RectTransform recT;
    public List<GameObject> rewardObj;

    public int triggerChek;

    public int triggerState;

    public int giftType;
    public int stratState;
    public int giftAmount;
    AudioSource shakeAudio;
    public AudioClip shakeSound;
    public AudioClip giftSound;

    public List<Sprite> spinerSprit;
    public GameObject spinerAround;
    public int spritStat;
    public float timerSprit;
    public float timerEnd;



    public GameObject spinerObj;

    public GameObject centerObj;
    void Start () {
        shakeAudio = GetComponent<AudioSource>();
		recT = fortuneWheel.GetComponent<RectTransform>();
		rotZ = recT.rotation.z;

    }

    public void sendStratData()
    {
        
    }

    public void sendReStratData()
    {
        

    }
    /// <summary>
    /// Begins a spin and clears the trigger and reward state from any earlier spin, so FixedUpdate
    /// and OnTriggerEnter start counting from zero again.
    /// </summary>
    public void starterFunc()
    {
        spinButton.GetComponent<Button>().enabled = false;
        spinButton.GetComponent<Image>().color = Color.gray;

        stratState = 1;
        speedValue = Random.Range(14.0f, 36.0f);
        // Example: speed 20 and slowdown 0.13 need ceil(18.8 / 0.13) = 145 fixed steps to reach
        // 1.2. spinerCounter collisions can replace speedReduc partway through a spin with 0.07 or
        // 0.015.
        speedReduc = Random.Range(0.115f, 0.145f);
        triggerChek = 0;
        triggerState =0;
        rewardStat = 0;

    }

    public void shakerSoundStart()
    {
        // Sound plays only when this setting is 0. A key that was never set also reads as 0.
        if (PlayerPrefs.GetInt("pSoundAffect") == 0)
        {
            shakeAudio.clip = shakeSound;
            shakeAudio.Play();
            shakeAudio.loop = false;
        }

    }



    void FixedUpdate () {

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the sprite swaps every
        // timerEnd seconds of fixed time.
        timerSprit += Time.deltaTime;

        if (timerSprit >= timerEnd)
        {
            spritStat += 1;
             timerSprit = 0.0f;

        }
        
        
            // The parity of spritStat alternates the ring between its first two sprites.
            if (spritStat % 2 == 0)
            {
                spinerAround.GetComponent<Image>().sprite = spinerSprit[0];
            }
            else if (spritStat % 2 == 1)
            {
                spinerAround.GetComponent<Image>().sprite = spinerSprit[1];

            }

        

        if (stratState == 1)
        {
            if (speedValue > 0.0f)
                recT.Rotate(new Vector3(0, 0, -speedValue));

            // After a real prize, rewardStat is 1, which stops any further slowdown. A blank
            // segment (type 4) leaves it at 0.
            if (rewardStat == 0)
            {
                if (speedValue > 1.2f)
                {
                    speedValue -= speedReduc;
                }

                    // Below 1.2 the slowdown stops, so the wheel keeps turning slowly until the
                    // trigger contacts bring it to a halt.
                    if (speedValue <= 1.2f )
                    {
                        triggerChek = 1;

                }
                }

            
        }


        
    }



    void OnTriggerEnter( Collider other)
    {

        if (PlayerPrefs.GetInt("pSoundAffect") == 0)
        {
            shakeAudio.clip = shakeSound;
            shakeAudio.Play();
            shakeAudio.loop = false;
        }


        // Contacts count only after arming. Each one takes 0.04 off the speed, clamped at 0.
        // Example: 1.15 becomes 1.03 after three contacts.
        if (triggerChek > 0) {

            if (triggerState < 4)
            {

                triggerState += 1;

                speedValue -= 0.04f;

                if (speedValue <= 0)
                {
                    speedValue = 0.0f;
                }
            }

        }


            // This check runs in the same call as the increment, so the fourth counted contact
            // stops the wheel and pays out the collider it just entered. Resetting triggerState
            // stops a fifth contact from paying out again.
            if (triggerState == 4)
            {
                speedValue = 0.0f;

                giftType = other.GetComponent<dailyGiftType>().giftType;
                giftAmount = other.GetComponent<dailyGiftType>().giftAmount;
                triggerState = 0;
                getDailyReward();

                if (PlayerPrefs.GetInt("pSoundAffect") == 0)
                {
                    shakeAudio.Stop();
                    shakeAudio.clip = giftSound;
                    shakeAudio.Play();
                    shakeAudio.loop = false;
                }
            }

        }


    public void getDailyReward()

    {

       // Type 4 only updates the label. It gives nothing and requests no video, so the spin button
       // stays gray.
       if (giftType == 4)
        {
            textDaily.GetComponent<Text>().text = "  متاسفانه پوچ! ";


        }
    
       else
        {
            rewardStat = 1;

            if (giftType == 1)
            {
                textDaily.GetComponent<Text>().text = giftAmount.ToString() + " سکه" ;
                // Reads the stored total, adds the prize, writes it back and refreshes the coin
                // label so the display matches the saved value.
                currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
                currentCoin += giftAmount;
                PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
                coinText.GetComponent<Text>().text = currentCoin.ToString();
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "coin", giftAmount, "dailyGift", "spinner");

            }

            

            if (giftType == 2)
            {
                int tempFreeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                tempFreeEntryPoint += giftAmount;
                PlayerPrefs.SetInt("pFreeEntryPoint", tempFreeEntryPoint);
                textDaily.GetComponent<Text>().text = giftAmount.ToString() +  " ورودی رایگان ";
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "freeEntry", giftAmount, "epPack", "entryDailyGift");

            }

            if ( giftType == 3)
            {
                int tempGem = PlayerPrefs.GetInt("pCurrentGem");
                tempGem += giftAmount;
                PlayerPrefs.SetInt("pCurrentGem", tempGem);
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "gem", giftAmount, "dailyGift", "gemGift");
                textDaily.GetComponent<Text>().text = giftAmount.ToString() + " الماس " ;

            }
			// The pop effect is spawned at the wheel centre and destroyed after 2.5 seconds.
			GameObject pops = Instantiate(pop, centerObj.transform.position, Quaternion.identity);
			Destroy(pops, 2.5f);
            RequestVideo();

        }

    }



    public void grayObj(GameObject obj)
    {
        obj.GetComponent<Image>().color = Color.gray;
    }

    public void RequestVideo()
    {

        TapsellPlusSDK.TapsellPlus.requestRewardedVideo("YOUR_TAPSELL_ZONE_ID", zoneId =>
        {
            Debug.Log("on response " + zoneId);
            // The play button is enabled only once an ad is available, so videoPlay is reached
            // only after a successful request.
            playButton.GetComponent<Button>().enabled = true;
            playButton.GetComponent<Image>().color = Color.white;
            gADesignEvent("ad:reSpin:succesReq");
            // callback when ad is available for the zone id
            // you can show the ad now!   
        }, error =>
        {
            Debug.Log("Error " + error.message);
            gADesignEvent("ad:reSpin:errorReq");

            // callback when there is no ad available for the zone id or error occurred
            // you can load the ad again
        });
    }
    // show ad

    public void videoPlay()
    {
        TapsellPlusSDK.TapsellPlus.showAd("YOUR_TAPSELL_ZONE_ID", zoneId =>
        {
            Debug.Log("onOpenAd " + zoneId);
            playButton.SetActive(false);
            // callback when ad is opened
        }, zoneId =>
        {
            Debug.Log("onCloseAd " + zoneId);
            playButton.SetActive(false);
            gADesignEvent("ad:reSpin:close");
            // callback when ad is closed

        }, zoneId =>
        {

            Debug.Log("onReward " + zoneId);
            // The reward callback calls starterFunc, which starts a new spin with fresh random
            // values.
            starterFunc();
            playButton.SetActive(false);

            shakerSoundStart();
            gADesignEvent("ad:reSpin:showFull");

            // callback when reward fired
            // if this is reward zone get your reward now!
        }, error =>
        {
            Debug.Log("onError " + error.message);
            // After a display error, a new ad is requested so the play button can become usable
            // again.
            RequestVideo();
            gADesignEvent("ad:reSpin:showError");

            // the ad is skipped or have an error
        });

    }


    public void gADesignEvent(string designEvent)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(designEvent);

    }

}
