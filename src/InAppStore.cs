/*
 * Connects the game's shop and ad buttons to an in-app billing service, a native and rewarded ad
 * network, GameAnalytics and the player's saved balances. Awake registers this component as the
 * billing listener. When setup finishes, the handler is asked for current purchases. Each reported
 * purchase, whether pending from before or just bought, goes through GiveProductToUser to be
 * consumed, and rewards are added only in OnConsumeFinished, keyed by product id. Coins, gems,
 * entry points and counters live in PlayerPrefs and are re-read before every change, so the public
 * int fields are working copies. The ad methods fill or reveal UI objects when a response arrives
 * and log design events for each request, click and failure.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;
using Cafebazaar.Billing.Examples;
using TapsellPlusSDK;
using ArabicSupport;

/// <summary>
/// The attribute guarantees a StoreHandler on the same object, because the billing methods call
/// GetComponent&lt;StoreHandler&gt;() with no null check.
/// </summary>
[RequireComponent(typeof(StoreHandler))]
public class InAppStore : MonoBehaviour, IBillingListener
{
    /// <summary>
    /// Catalog indexed by purchaseProduct; each entry's productId must match one of the ids handled
    /// in GiveProductToUser and OnConsumeFinished.
    /// </summary>
    public Product[] products;
    /// <summary>
    /// Inspector references; succesEarnText is switched on after every consumed purchase, and the
    /// rest are not used by the code here.
    /// </summary>
    public GameObject shopPanel, topPack1 , topPack2, shakerPanal, extraSpinerPanel, extraSpinerButton1, extraSpinerButton2 ,succesEarnText;
    public GameObject removeAdButton;
    public int freeHelpCount;
    public int hSumLetterCount,hSimilarLetterCount;
    public List < GameObject > dailyPackIcon, dailyPackIcon2;
    /// <summary>
    /// currentDay holds the day of the month (1 to 31) set in Start and picks the visible daily
    /// pack icon; lastDay is not read here.
    /// </summary>
    public int currentDay, lastDay;
    public int coinAdd;
    public int coin;
    public GameObject gManager;
    /// <summary>
    /// coinText, hOneText, hRemoveText and gemText are optional and checked for null before being
    /// refreshed. errorMessagePanel and errorText are used without a check in OnError.
    /// </summary>
    public GameObject coinText, hOneText, hRemoveText, errorMessagePanel, errorText, firstBuyPanel, offerPack;
    /// <summary>
    /// Contents and price of the "topPack_01" offer. Read only when that product is consumed, so
    /// they must be set on the instance that receives the consume callback.
    /// </summary>
    public int offerCoin, offerItem, offerGem, offerPrice;
    public int gemBuyCount;
    /// <summary>
    /// Static, so the last loaded ad of each kind is shared by every InAppStore instance and kept
    /// across scene loads until the next successful request replaces it.
    /// </summary>
    public static TapsellPlusNativeBannerAd nativeAd;
    public static TapsellPlusNativeBannerAd nativeAdWin;
    public static TapsellPlusNativeBannerAd nativeAdIcon;
    public GameObject nativeAdPanel, nativeAdImage, nativeAdButton, nativeAdButtonText, nativeAdDescription,nativeAdIconWin,nativeAdButtonWinn,nativeAdButtonTextWinn;
    /// <summary>
    /// Zone identifiers passed to the three native banner requests: landscape banner, win-screen
    /// icon and menu icon.
    /// </summary>
    private readonly string ZONE_ID = "YOUR_NATIVE_BANNER_ZONE_ID";
    private readonly string ZONE_IDWin = "YOUR_NATIVE_WIN_ZONE_ID";
    private readonly string ZONE_IDIcon = "YOUR_NATIVE_ICON_ZONE_ID";
    
    public GameObject fCoinPanel, fCoinButton;
    /// <summary>
    /// Working copies of the "pcurrentCoin" and "pCurrentGem" PlayerPrefs values; always reloaded
    /// from PlayerPrefs before being incremented.
    /// </summary>
    public int currentCoin, currentGem;
    public GameObject loadingPanel;
    public GameObject gemText ;
    /// <summary>
    /// Working copy of the "pFreeEntryPoint" PlayerPrefs value.
    /// </summary>
    public int freeEntryPoint;

    // Use this for initialization

    void Awake()
    {
        // Registers this object as the IBillingListener before any Start runs. The setup,
        // purchase, consume and error callbacks below all arrive through this registration.
        GetComponent<StoreHandler>().SetUpBillingService(this);
    }
    void Start()
    {
        // Uses the local clock's day of month, so the chosen pack changes at local midnight.
        currentDay = DateTime.Now.Day;
        print(" curDay = " + currentDay);
        // Rotates through five icons by day. For example, day 17 gives 17 % 5 = 2, which is the
        // third icon, and day 30 gives 0. The list needs at least five entries. Icons turned on
        // for earlier days are not turned off here.
        dailyPackIcon[currentDay % 5].SetActive(true);
    }

    /// <summary>
    /// Requests a native banner for ZONE_ID. On success it keeps the ad in the static nativeAd,
    /// shows the panel with the landscape image and logs "reqShow". On failure it only logs.
    /// </summary>
    public void RequestnNative()
    {
        // The callbacks run when the ad network answers, possibly after this object's UI has
        // changed, so the panel references must still be valid then.
        TapsellPlus.requestNativeBanner(this, ZONE_ID, (result) =>
        {
            Debug.Log("on response");
            nativeAd = result;
            nativeAdPanel.SetActive(true);
            nativeAdImage.GetComponent<RawImage>().texture = nativeAd.getLandscapeBannerImage();
            GameAnalytics.NewDesignEvent("ad:NBanner:reqShow");
        }, (error) =>
        {
            Debug.Log("Error " + error.message);
            GameAnalytics.NewDesignEvent("ad:NBanner:reqError");
        });
       
    }
    /// <summary>
    /// Forwards the click to the stored native ad so the network records it and opens its target.
    /// It relies on RequestnNative having stored an ad first.
    /// </summary>
    public void nativeClicked()
    {
        nativeAd.clicked();
        GameAnalytics.NewDesignEvent("ad:NBanner:click");
    }
    /// <summary>
    /// Loads the menu icon ad and restores the button made invisible by clickNAd. It sets alpha
    /// back to 1, re-enables the Button and fills in the icon texture and title.
    /// </summary>
    public void RequestnNativeIcon()
    {
        TapsellPlus.requestNativeBanner(this, ZONE_IDIcon, (result) =>
        {
            // Alpha is set explicitly to undo the zero alpha that clickNAd leaves on the RawImage.
            Color col=Color.white;
            col.a = 1f;
            Debug.Log("on response");
            nativeAdIcon = result;
            nativeAdButton.SetActive(true);
            nativeAdButton.GetComponent<Button>().enabled = true;
            nativeAdButton.GetComponent<RawImage>().color= col;
            nativeAdButton.GetComponent<RawImage>().texture = nativeAdIcon.getIcon();
            nativeAdButtonText.GetComponent<Text>().text =nativeAdIcon.getTitle();
            GameAnalytics.NewDesignEvent("ad:NIcon:reqShow");
        }, (error) =>
        {
            Debug.Log("Error " + error.message);
            GameAnalytics.NewDesignEvent("ad:NIcon:reqError");

        });
    }
    /// <summary>
    /// Hides the icon button after use by setting the RawImage alpha to 0 and disabling the Button,
    /// while the object stays active. A later successful RequestnNativeIcon makes it visible and
    /// clickable again.
    /// </summary>
    public void clickNAd()
    {
        Color col = Color.white;
        col.a = 0f;
        nativeAdButton.GetComponent<Button>().enabled=false;
        nativeAdButton.GetComponent<RawImage>().color= col;
        GameAnalytics.NewDesignEvent("ad:NIcon:click");
    }
    /// <summary>
    /// Reports the click on the stored icon ad. It is kept separate from clickNAd, so the UI must
    /// call both if both effects are wanted.
    /// </summary>
    public void nativeIconClicked()
    {
        nativeAdIcon.clicked();
    }
    /// <summary>
    /// Same flow as RequestnNativeIcon for the win-screen zone. It activates the win button and
    /// fills its icon and title, and does not touch the alpha or Button state.
    /// </summary>
    public void RequestnNativeWinn()
    {
        TapsellPlus.requestNativeBanner(this, ZONE_IDWin, (result) =>
        {
            Debug.Log("on response");
            nativeAdWin = result;
            nativeAdButtonWinn.SetActive(true);
            nativeAdIconWin.GetComponent<RawImage>().texture = nativeAdWin.getIcon();
            nativeAdButtonTextWinn.GetComponent<Text>().text = nativeAdWin.getTitle();
            GameAnalytics.NewDesignEvent("ad:nIconWin:reqShow");
        }, (error) =>
        {
            Debug.Log("Error " + error.message);
            GameAnalytics.NewDesignEvent("ad:nIconWin:reqError");

        });
    }
    public void nativeClickedWinn()
    {
        nativeAdWin.clicked();
        GameAnalytics.NewDesignEvent("ad:nIconWin:click");
    }

    /// <summary>
    /// Pre-loads the rewarded video. Only a successful load enables fCoinButton and colours it
    /// white, so the free-coin button stays unusable until an ad is ready.
    /// </summary>
    public void RequestVideoFCoin()
    {
        TapsellPlus.requestRewardedVideo("YOUR_REWARDED_VIDEO_ZONE_ID", (zoneId) =>
        {
            Debug.Log("on response " + zoneId);
            fCoinButton.GetComponent<Button>().enabled = true;
            fCoinButton.GetComponent<Image>().color = Color.white;
            gADesignEvent("ad:videoCoinMenu:succesReq");
        }, (error) =>
        {
            Debug.Log("Error " + error.message);
            gADesignEvent("ad:videoCoinMenu:errrorReq");
        });
    }

    /// <summary>
    /// Shows the loaded rewarded video. The four callbacks handle open, close, reward and error,
    /// and only the reward callback changes the balance.
    /// </summary>
    public void VideoShowFCoin()
    {
        TapsellPlus.showAd("YOUR_REWARDED_VIDEO_ZONE_ID", (zoneId) =>
        {
            Debug.Log("onOpenAd " + zoneId);
            // The free-coin panel is closed as soon as the ad opens, and closed again on reward in
            // case it was reopened.
            fCoinPanel.SetActive(false);
            gADesignEvent("ad:videoCoinMenu:open");
        }, (zoneId) =>
        {
            Debug.Log("onCloseAd " + zoneId);
            gADesignEvent("ad:videoCoinMenu:close");
        }, (zoneId) =>
        {
            Debug.Log("onReward " + zoneId);
            // Reads the saved balance instead of trusting the field, then adds a fixed 15. For
            // example, a stored 120 becomes 135, which is shown with leading spaces and saved.
            currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
            currentCoin = currentCoin + 15;
            coinText.GetComponent<Text>().text = "   " +currentCoin.ToString( );
            PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
            // Greys out and disables the button after a reward, so each loaded video pays once
            // until RequestVideoFCoin succeeds again.
            fCoinButton.GetComponent<Button>().enabled = false;
            fCoinButton.GetComponent<Image>().color = Color.gray;
            fCoinPanel.SetActive(false);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "coin", 15, "videoCoinMenu", "freeCoinMenu");
            gADesignEvent("ad:videoCoinMenu:showFull");

        }, (error) =>
        {
            Debug.Log("onError " + error.message);
            gADesignEvent("ad:videoCoinMenu:showError");
        });
    }

    /// <summary>
    /// Thin wrapper so ad callbacks and UI events can log a GameAnalytics design event by name.
    /// </summary>
    public void gADesignEvent(string designEvent)
    {
        GameAnalytics.NewDesignEvent(designEvent);
    }

    #region Billing
    //Implementing method from billing service
    public void OnBillingServiceSetupFinished()
    {

        //Update the UI or any other method with purchases and details method
        GetComponent<StoreHandler>().UpdatePurchasesAndDetails(products);
    }

    //You get all active purchases
    public void OnPurchasesUpdated(List<Purchase> purchases)
    {
        // Each active purchase is handed to GiveProductToUser in list order. An unknown product id
        // throws there, so purchases after it in the list are not processed in that call.
        for (int i = 0; i < purchases.Count; i++)
        {

            GiveProductToUser(purchases[i]);
        }
    }

    public void OnPurchasesAndDetailsUpdated(List<Purchase> purchases, List<ProductDetail> productDetails)
    {
        // The product details list is ignored; only the purchases are acted on.
        OnPurchasesUpdated(purchases);
    }

    public void OnUserCancelPurchase(string errorMessage)
    {
    }

    public void OnPurchaseFinished(Purchase purchase)
    {
        // A fresh purchase takes the same consume path as purchases found at setup, so rewards are
        // added in one place.
        GiveProductToUser(purchase);
    }

    //Called after consuming product
    public void OnConsumeFinished(string productId, string purchaseToken)
    {
        // Adds the rewards for a consumed product, keyed by product id. The grant amounts are
        // fixed per case, except topPack_01. Each case reads the saved value, adds to it and
        // writes it back. Business events are logged with the amounts given in each case.
        switch (productId)
        {
            // Coin packs add to "pcurrentCoin" only, and the amount added is set by the case, not
            // taken from the id. "Mcoins_1000" adds 1500, for example.
            case "Mcoins_500":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 500;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD",120000, "coin", productId, "shop");
                break;
            case "Mcoins_1000":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 1500;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD", 700000, "coin", productId, "shop");
                break;
            case "Mcoins_6000":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 3500;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD", 1500000, "coin", productId, "shop");
                break;
            case "Mcoins_15000":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 9000;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD", 3500000, "coin", productId, "shop");
                break;
            // Daily packs add coins, free entry points and gems together. For example,
            // DailyPack_01 turns saved values of 200 coins, 3 entry points and 1 gem into 700, 13
            // and 6.
            case "DailyPack_01":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 500;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 10;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 5;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                GameAnalytics.NewBusinessEvent("USD", 550000, "pack", productId, "shop");
                PlayerPrefs.Save();
                break;
            case "DailyPack_02":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 1500;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 20;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 10;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                GameAnalytics.NewBusinessEvent("USD", 950000, "pack", productId, "shop");
                break;
            case "DailyPack_03":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 3500;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 35;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 20;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD", 1950000, "pack", productId, "shop");
                break;
            case "DailyPack_04":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 9000;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 50;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 45;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD", 4950000, "pack", productId, "shop");
                break;
            case "DailyPack_05":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 10000;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 75;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 70;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                PlayerPrefs.Save();
                GameAnalytics.NewBusinessEvent("USD", 6950000, "pack", productId, "shop");
                break;
            // The offer pack uses the inspector values offerCoin, offerItem and offerGem, then
            // hides offerPack. Its business amount is offerPrice times 100, so an offerPrice of
            // 5000 is logged as 500000.
            case "topPack_01":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + offerCoin;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + offerItem;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + offerGem;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                PlayerPrefs.Save();
                offerPack.SetActive(false);
                GameAnalytics.NewBusinessEvent("USD", offerPrice*100, "topPack", productId, "shop");
                break;
            // The first-purchase pack also hides firstBuyPanel, so that offer disappears once it
            // has been consumed.
            case "firstBuyPack":
                coinAdd = PlayerPrefs.GetInt("pcurrentCoin");
                coinAdd = coinAdd + 1000;
                PlayerPrefs.SetInt("pcurrentCoin", coinAdd);
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 10;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 5;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                firstBuyPanel.SetActive(false);
                GameAnalytics.NewBusinessEvent("USD", 250000, "firstPack", productId, "shop");
                break;
            // Gem packs add gems, refresh gemText when it is assigned and increment the separate
            // "pGemBuyCount" counter.
            case "gemPack_01":
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 10;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                GameAnalytics.NewBusinessEvent("USD", 500000, "GemPack", productId, "shop");
                if (gemText)
                {
                    gemText.GetComponent<Text>().text = currentGem.ToString();
                }
                gemBuyCount = PlayerPrefs.GetInt("pGemBuyCount");
                gemBuyCount++;
                PlayerPrefs.SetInt("pGemBuyCount", gemBuyCount);
                break;
            case "gemPack_02":
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 25;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                GameAnalytics.NewBusinessEvent("USD", 1100000, "GemPack", productId, "shop");
                if (gemText)
                {
                    gemText.GetComponent<Text>().text = currentGem.ToString();
                }
                gemBuyCount = PlayerPrefs.GetInt("pGemBuyCount");
                gemBuyCount++;
                PlayerPrefs.SetInt("pGemBuyCount", gemBuyCount);
                break;
            case "gemPack_03":
                currentGem = PlayerPrefs.GetInt("pCurrentGem");
                currentGem = currentGem + 60;
                PlayerPrefs.SetInt("pCurrentGem", currentGem);
                GameAnalytics.NewBusinessEvent("USD", 2500000, "GemPack", productId, "shop");
                if (gemText)
                {
                    gemText.GetComponent<Text>().text = currentGem.ToString();
                }
                gemBuyCount = PlayerPrefs.GetInt("pGemBuyCount");
                gemBuyCount++;
                PlayerPrefs.SetInt("pGemBuyCount", gemBuyCount);
                break;

            // Entry point packs change only "pFreeEntryPoint"; no text field shows this value
            // here.
            case "entryPoint_01":
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 5;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                GameAnalytics.NewBusinessEvent("USD", 120000, "epPack", productId, "shop");

                break;
            case "entryPoint_02":
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 30;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                GameAnalytics.NewBusinessEvent("USD", 600000, "epPack", productId, "shop");

                break;
            case "entryPoint_03":
                freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
                freeEntryPoint = freeEntryPoint + 75;
                PlayerPrefs.SetInt("pFreeEntryPoint", freeEntryPoint);
                GameAnalytics.NewBusinessEvent("USD", 1300000, "epPack", productId, "shop");

                break;
        }
        // This tail runs for every consumed id, including ids with no case, so the success message
        // and purchase counter always advance.
        succesEarnText.SetActive(true);
        // "pBuyCount" counts all consumed purchases and is appended to the design event. For
        // example, the third purchase of gemPack_01 logs "shop:buySucces:gemPack_01:3".
        var buyCount = PlayerPrefs.GetInt("pBuyCount");
        buyCount++;
        PlayerPrefs.SetInt("pBuyCount", buyCount); 
        GameAnalytics.NewDesignEvent("shop:buySucces:" + productId + ":" + buyCount);
        // One Save here also persists the cases that set values without saving them themselves.
        PlayerPrefs.Save();
        // SendMessage calls "enableSwipe" on any component of the game manager object that defines
        // it; the call is skipped when no manager is assigned.
        if(gManager)
            gManager.SendMessage("enableSwipe");
        // Texts are refreshed straight from PlayerPrefs, so they show the saved totals whichever
        // case ran. hRemoveText shows the "pHOneLetterCount" key.
        if (coinText)
        {
            coinText.GetComponent<Text>().text = PlayerPrefs.GetInt("pcurrentCoin").ToString();
        }
        if (hOneText)
        {
            hOneText.GetComponent<Text>().text = PlayerPrefs.GetInt("phSumLetterCount").ToString();
        }
        if (hRemoveText)
        {
            hRemoveText.GetComponent<Text>().text = PlayerPrefs.GetInt("pHOneLetterCount").ToString();
        }
    }

    public void ShowSkuDetails(List<ProductDetail> pruductDetails)
    {
    }

    /// <summary>
    /// Sends every known product id to ConsumePurchase with its token, so all products are treated
    /// as consumable. The reward itself waits for OnConsumeFinished.
    /// </summary>
    public void GiveProductToUser(Purchase purchase)
    {
        //Give the content to user, you can fill the if else or use switch case.
        switch (purchase.productId)
        {
            case "Mcoins_500":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "Mcoins_1000":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "Mcoins_6000":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "Mcoins_15000":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "entryPoint_01":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "entryPoint_02":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "entryPoint_03":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "firstBuyPack":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "DailyPack_01":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "DailyPack_02":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "DailyPack_03":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "DailyPack_04":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "DailyPack_05":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "gemPack_01":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "gemPack_02":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "gemPack_03":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            case "topPack_01":
                GetComponent<StoreHandler>().ConsumePurchase(purchase.productId,
                    purchase.purchaseToken);
                break;
            // An id outside the list throws UnassignedReferenceException, so any new product must
            // be added here and in OnConsumeFinished.
            default:
                //You can handle not existence situation here
                throw new UnassignedReferenceException("Illegal State for product: " + purchase.productId);
        }
    }

    /// <summary>
    /// Maps billing error codes 1 to 7 to readable names for analytics only. Any other code keeps
    /// the name "empty".
    /// </summary>
    public void OnError(int errorCode, string errorMessage)
    {
        String errorName = "empty";
        switch (errorCode)
        {
            case 1:
                errorName = "error illegal State";
                break;
            case 2:
                errorName = "error billing setup fail";
                break;
            case 3:
                errorName = "error empty public key";
                break;
            case 4:
                errorName = "error update purchases";
                break;
            case 5:
                errorName = "error consume";
                break;
            case 6:
                errorName = "error start activity";
                break;
            case 7:
                errorName = " error purchase";
                break;
        }
        // The player always sees the same fixed localized message, whatever the code. The specific
        // cause goes only to the "shop:buyError:<code>:<name>" event.
        errorMessagePanel.SetActive(true);
        errorText.GetComponent<Text>().text = "مشکلی پیش اومده. لطفا دوباره تلاش کنید";
        GameAnalytics.NewDesignEvent("shop:buyError:" + errorCode + ":" + errorName);
    }
    #endregion

    /// <summary>
    /// Starts a purchase for products[productIndex]. The index comes from the UI and must be within
    /// the array.
    /// </summary>
    public void purchaseProduct(int productIndex)
    {
        //Our target product to purchase
        Product product = products[productIndex];

        //Purchase billing service functions provide constanta values, if you want to buy consumable product you have to pass "inapp" you also can use ProductType.type
        if (product.type == Product.ProductType.Subscription)
        {
            // The billing service takes "subs" for subscriptions and "inapp" for consumables. A
            // product of any other type starts no purchase, but the "buyButton" event below is
            // still logged.
            GetComponent<StoreHandler>().BuyProduct(product.productId, "subs");
        }
        else if (product.type == Product.ProductType.ConsumableProduct)
        {
            GetComponent<StoreHandler>().BuyProduct(product.productId, "inapp");
        }
        GameAnalytics.NewDesignEvent("buyButton");
    }
    /// <summary>
    /// Saves the new total at once, then animates the label from the old value. The stored balance
    /// is correct even if the coroutine is stopped early.
    /// </summary>
    public void AddCoin(int value)
    {
        coin = PlayerPrefs.GetInt("pcurrentCoin");
        PlayerPrefs.SetInt("pcurrentCoin", coin + value);
        StartCoroutine(animateCoinsText(coin, value));
    }

    /// <summary>
    /// Counts the coin label up in 20 steps of 0.03 s each, using unscaled real time, so it takes
    /// about 0.6 s and still runs when timeScale is 0.
    /// </summary>
    private IEnumerator animateCoinsText(int coin, int value)
    {
        // Step size as a float, so small values still spread over the steps. For value 15 the size
        // is 0.75, so step 1 shows +0 and step 2 shows +1 (1.5 truncated). Step 20 shows exactly
        // +15.
        float part = value / 20f;
        for (var i = 0; i < 20; i++)
        {
            var c = (int)((i + 1) * part);
            coinText.GetComponent<Text>().text = "" + (coin + c);
            yield return new WaitForSecondsRealtime(0.03f);
        }
    }
    public void tapsellHideBanner()
    {
        TapsellPlus.hideBanner();
    }
    /// <summary>
    /// Marks that the player opened the rating flow ("pRateCount" = 1), then picks the store from
    /// the "pStore" PlayerPrefs value. Any value other than 1 or 2 opens nothing.
    /// </summary>
    public void rateKDooz()
    {
        var uri = "";
        PlayerPrefs.SetInt("pRateCount", 1);
        // Store 2 opens the app's web page in the browser. The uri assigned in this branch is not
        // used.
        if (PlayerPrefs.GetInt("pStore") == 2)
        {
            uri = "myket://comment?id=[com.Velmetro.kalamedooz]";
            Application.OpenURL("https://myket.ir/app/com.Velmetro.kalamedooz");

        }

        // Store 1 goes through Android Java interop, so this branch works only on an Android
        // device.
        if (PlayerPrefs.GetInt("pStore") == 1)
        {

            uri = "https://cafebazaar.ir/app/com.Velmetro.kalamedooz";
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            // Builds an Intent with ACTION_EDIT and the store's app URI as its data, to open that
            // store app's rating screen for this game.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));

            AndroidJavaObject uriObject = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", uri);
            intentObject.Call<AndroidJavaObject>("setData", uriObject);

            // The intent is started from Unity's current activity, taken from the static
            // UnityPlayer.currentActivity field.
            AndroidJavaObject currentActivity =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }

    public void telegramChannel()
    {
        Application.OpenURL("https://t.me/joinchat/EXAMPLE_CHANNEL");

    }
    public void instaPage()
    {
        Application.OpenURL("https://www.instagram.com/example_studio/");
    }
    public void telegramFennotro4D()
    {
        Application.OpenURL("https://t.me/example_artist");
    }
    /// <summary>
    /// Opens the device mail client with a mailto link whose subject and body are percent-encoded
    /// localized feedback text.
    /// </summary>
    public void sendMailVelmeTro()
    {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("نظر و پیشنهاد");
        string body = MyEscapeURL("نظر و پیشنهاد خودتون رو در مورد بازی کلمه دوز برای ما بیان کنید.\r\nبا تشکر");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

}
