/*
 * Drives the main menu scripts through the test engine and checks what they leave in PlayerPrefs,
 * on screen and in the ad SDK's call log. Menu builds a start_script with its shop and steps once
 * so Start runs. Most tests then set saved keys and call one menu action, and a further step is
 * needed before a scene switch shows in Engine.ActiveScene. Saved keys carry over between Menu
 * calls within a test unless Engine.Reset clears them. Other tests cover the fortune wheel with
 * its peg counter, the rate and share-gift panels, the bottom menu buttons and the back button.
 */
using System;
using System.Linq;
using TapsellPlusSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// An inactive object carrying every UI component the menu scripts might fetch, so one helper
    /// can fill any of their fields; tests read activeSelf to see what a script showed.
    /// </summary>
    static GameObject Ui() => Obj("ui", false, typeof(Text), typeof(Image), typeof(RawImage), typeof(Button), typeof(Animator));

    // The main menu's start_script with the fields Start and the tested buttons read, and its shop.
    static start_script Menu()
    {
        start_script s = null;
        Engine.Build(() =>
        {
            s = Add<start_script>("menu");
            s.levelNumber = ListOf(5, i => 0);
            s.moneyAmountText = Ui(); s.coinText = Ui(); s.gemText = Ui();
            s.cardNumberInput = Add<InputField>(); s.cardNameInput = Add<InputField>();
            s.shakerPanel = Ui(); s.shakerButton = Ui(); s.giftButton = Ui(); s.giftButtonImage = Ui(); s.giftMessageText = Ui();
            s.levManager = Ui(); s.Exiter = Ui(); s.loadingPanel = Ui(); s.shopPanel = Ui(); s.recordGamePanel = Ui();
            s.dailyMeesage = Ui(); s.dailyMeesageText = Ui();
            // The shop is assigned to shopObj and configured in the same build, so all its fields
            // are set before the shared Start frame.
            var shop = s.shopObj = Add<InAppStore>("shop");
            shop.dailyPackIcon = ListOf(5, i => Ui());
            shop.nativeAdButton = Ui(); shop.nativeAdButtonText = Ui();
        });
        // One step runs Start for everything built above; text assertions made before it would see
        // unset labels.
        Engine.Step();
        return s;
    }

    /// <summary>
    /// Press and release each get their own frame, so every call counts as a new press and a second
    /// call is seen as a second escape.
    /// </summary>
    static void Escape()
    {
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Input.Release(KeyCode.Escape);
        Engine.Step();
    }

    [Fact]
    public void MenuStartShowsCountsNewChallengeWheelGridAndIconAd_GoToLevelPlaysGiftLevel()
    {
        // Saved coins, gems, the level-manager flag, the gift level and a nonzero game type are
        // set before Start so its readings can be checked.
        PlayerPrefs.SetInt("pcurrentCoin", 120);
        PlayerPrefs.SetInt("pCurrentGem", 7);
        PlayerPrefs.SetInt("PLevManagerShow", 1);
        PlayerPrefs.SetInt("pgiftLevel", 9);
        PlayerPrefs.SetInt(" pGameType", 2);
        var s = Menu();
        Assert.Empty(Engine.Errors);
        Assert.Equal("120", TextOf(s.coinText));
        Assert.Equal("7", TextOf(s.gemText));
        // Start writes five challenge levels joined by '-' with a trailing '-', so Split yields
        // six parts, the last one empty.
        var ch = PlayerPrefs.GetString("pLevelNumberChalange").Split('-');
        Assert.Equal(6, ch.Length);
        // Level i must fall in lo[i]..lo[i+1]-1; for example the first in 150..249 and the fifth
        // in 800..894.
        int[] lo = { 150, 250, 450, 650, 800, 895 };
        for (int i = 0; i < 5; i++) Assert.InRange(int.Parse(ch[i]), lo[i], lo[i + 1] - 1);
        Assert.True(s.shakerPanel.activeSelf);
        Assert.True(s.giftButton.GetComponent<Button>().enabled);
        Assert.True(s.levManager.activeSelf);
        // The native icon ad was requested from the ad SDK, and its texture ended up on the shop's
        // native ad button.
        Assert.Contains("requestNativeBanner:YOUR_NATIVE_ICON_ZONE_ID", TapsellPlus.Calls);
        Assert.NotNull(s.shopObj.nativeAdButton.GetComponent<RawImage>().texture);

        // goToLevel plays the saved gift level 9 in game type 0; the switch to level_01 shows only
        // after the next step.
        s.goToLevel();
        Engine.Step();
        Assert.Equal(9, PlayerPrefs.GetInt("pCurrentLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt(" pGameType"));
        Assert.Equal("level_01", Engine.ActiveScene);
    }

    [Fact]
    public void SameDayGiftOpensAtTheHourAfterTheSavedOneAndTheCheckKeepsTheSavedTime()
    {
        // Each saved hour gets a fresh engine with today's day, that hour and one gift already
        // taken.
        foreach (int h in new[] { 3, 12, 20 })
        {
            Engine.Reset();
            PlayerPrefs.SetInt("pLastDay", DateTime.Now.Day);
            PlayerPrefs.SetInt("pLastHour", h);
            PlayerPrefs.SetInt("pDailyGiftCount", 1);
            var s = Menu();
            // The opening hour is the first of 8, 16 or 24 above the saved hour: 3 gives 8, 12
            // gives 16, 20 gives 24, and since the clock hour never reaches 24 the gift stays
            // closed for 20.
            int next = h < 8 ? 8 : h < 16 ? 16 : 24;
            bool open = DateTime.Now.Hour >= next;
            Assert.Equal(open ? " شانستو امتحان کن! " : "نوبت بعد ساعت " + next, TextOf(s.giftMessageText));
            Assert.Equal(open, s.giftButton.GetComponent<Button>().enabled);
            Assert.Equal(open, s.shakerPanel.activeSelf);
            // Checking must not overwrite the saved hour or gift count.
            Assert.Equal((h, 1), (PlayerPrefs.GetInt("pLastHour"), PlayerPrefs.GetInt("pDailyGiftCount")));
        }
    }

    [Fact]
    public void EscapeShowsExiterWithAdsSecondEscapeShowsInterstitialAndQuit()
    {
        // Cleared first so the assertion below proves that the escape showed the banner.
        TapsellPlus.BannerShown = false;
        var s = Menu();
        // The first escape opens the exit panel, shows the banner and only requests the
        // interstitial.
        Escape();
        Assert.True(s.Exiter.activeSelf);
        Assert.True(TapsellPlus.BannerShown);
        Assert.Contains("requestInterstitial:YOUR_TAPSELL_INTERSTITIAL_ZONE_ID", TapsellPlus.Calls);
        Assert.DoesNotContain("showAd:YOUR_TAPSELL_INTERSTITIAL_ZONE_ID", TapsellPlus.Calls);
        // The second escape closes the panel and shows the interstitial requested before.
        Escape();
        Assert.False(s.Exiter.activeSelf);
        Assert.Contains("showAd:YOUR_TAPSELL_INTERSTITIAL_ZONE_ID", TapsellPlus.Calls);
        s.FQuitApp();
        Assert.Equal(1, Application.QuitCount);

        // This Buttons is the static Menu_buttom builder below; the key is held without release,
        // and one step is enough for its exit panel to appear.
        var b = Buttons();
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.True(b.Exiter.activeSelf);
    }

    /// <summary>
    /// Wins the level the challenge opened, checks it is the expected one and that game type 1 is
    /// still set afterwards.
    /// </summary>
    static void WinChallengeLevel(int expectedLevel)
    {
        Assert.Equal(expectedLevel, WinNextLevel().level);
        Assert.Equal(1, PlayerPrefs.GetInt(" pGameType"));
    }

    [Fact]
    public void DailyChallengeFromLevel20PlaysTheDaysFiveLevelsFromTheMenuThenEnds()
    {
        // Gift level 19 is one short, so only the message naming level 20 appears.
        PlayerPrefs.SetInt("pgiftLevel", 19);
        var s = Menu();
        s.goToDailyLevel();
        Assert.True(s.dailyMeesage.activeSelf);
        Assert.Equal("چالش روزانه از مرحله 20 آغاز ميشود.", TextOf(s.dailyMeesageText));

        // Raised to 27 so the challenge may start; day holds the five levels Menu stored.
        PlayerPrefs.SetInt("pgiftLevel", 27);
        var day = PlayerPrefs.GetString("pLevelNumberChalange").Split('-');
        for (int i = 0; i < 5; i++)
        {
            // Every later level is entered from a freshly built menu, as after returning from a
            // won level.
            if (i > 0) s = Menu();
            s.goToDailyLevel();
            WinChallengeLevel(int.Parse(day[i]));
        }
        // After five wins: 750 coins, five challenge levels counted and the challenge marked ended
        // once.
        Assert.Equal((750, 5, 1, 1), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pLevNumChalange"),
            PlayerPrefs.GetInt("pChallangeEnd"), PlayerPrefs.GetInt("pChalengEndCount")));
        s = Menu();
        // Entering again on the same day gives the once-a-day message instead of a level.
        s.goToDailyLevel();
        Assert.Equal("روزانه یه بار میتونی تو چالش شرکت کنی", TextOf(s.dailyMeesageText));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChallengeButtonsOpenOneByOneAsTheirLevelsAreWonAndFromTheFirstOnANewDay()
    {
        int[] day = { 150, 250, 450, 650, 800 };
        // A fixed day plan in the same dash-joined format, trailing dash included, that Start
        // writes.
        PlayerPrefs.SetString("pLevelNumberChalange", string.Join("-", day) + "-");
        // Builds five disabled challenge buttons numbered 1..5, each with a six-entry
        // levNumChalange list, and steps so their Start decides which to enable.
        dailyChallangeLevel[] Buttons()
        {
            var b = new dailyChallangeLevel[5];
            Engine.Build(() =>
            {
                for (int i = 0; i < 5; i++)
                {
                    var go = Label();
                    go.GetComponent<Button>().enabled = false;
                    b[i] = go.AddComponent<dailyChallangeLevel>();
                    b[i].levNum = i + 1;
                    b[i].levelText = go;
                    b[i].levNumChalange = ListOf(6, k => 0);
                }
            });
            Engine.Step();
            return b;
        }
        for (int k = 0; k < 5; k++)
        {
            var b = Buttons();
            // After k wins buttons 0..k are enabled: for k = 2 the pattern is true, true, true,
            // false, false.
            Assert.Equal(Enumerable.Range(0, 5).Select(i => i <= k), b.Select(x => x.GetComponent<Button>().enabled));
            Assert.Equal((k + 1).ToString(), TextOf(b[k].gameObject));
            b[k].goToLevel();
            WinChallengeLevel(day[k]);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("pChallangeEnd"));

        // The menu's Start runs again here, after which only the first button is expected open.
        Menu();
        Assert.Equal(new[] { true, false, false, false, false }, Buttons().Select(x => x.GetComponent<Button>().enabled));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RecordGameFromLevel40For200CoinsElseShop_ChState4AlsoRecord()
    {
        // Gift level 39 and 199 coins: one level and one coin short.
        PlayerPrefs.SetInt("pgiftLevel", 39);
        PlayerPrefs.SetInt("pcurrentCoin", 199);
        var s = Menu();
        s.goToRecordLevel();
        Assert.Equal("بازی برنده باش از مرحله 40 فعال ميشود.", TextOf(s.dailyMeesageText));
        PlayerPrefs.SetInt("pgiftLevel", 40);
        // At level 40 with 199 coins the shop opens, no coins are taken and no scene loads.
        s.goToRecordLevel();
        Assert.True(s.shopPanel.activeSelf);
        Assert.Equal(199, PlayerPrefs.GetInt("pcurrentCoin"));
        Engine.Step();
        Assert.Equal("", Engine.ActiveScene);

        PlayerPrefs.SetInt("pcurrentCoin", 250);
        // With 250 coins 200 are taken, leaving 50; game type 2 and a level from 150..249 are set
        // and level_01 loads on the next step.
        s.goToRecordLevel();
        Engine.Step();
        Assert.Equal(50, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal(2, PlayerPrefs.GetInt(" pGameType"));
        Assert.InRange(PlayerPrefs.GetInt("pCurrentLevel"), 150, 249);
        Assert.Equal("level_01", Engine.ActiveScene);

        // chState4 on a fresh engine also starts the record game with game type 2.
        Engine.Reset();
        Menu().chState4();
        Engine.Step();
        Assert.Equal(2, PlayerPrefs.GetInt(" pGameType"));
        Assert.Equal("level_01", Engine.ActiveScene);
    }

    [Fact]
    public void MoneyGameFromLevel50For4GemsAfterWaitingDays()
    {
        // 3 gems and gift level 49, short of both limits.
        PlayerPrefs.SetInt("pCurrentGem", 3);
        PlayerPrefs.SetInt("pgiftLevel", 49);
        var s = Menu();
        s.goToMoneyGame();
        Assert.Equal("این بازی از مرحله 50 فعال ميشود.", TextOf(s.dailyMeesageText));
        PlayerPrefs.SetInt("pgiftLevel", 50);
        // A win stored one day back under the ...2 key gives the two-days-left message and starts
        // nothing.
        PlayerPrefs.SetString("lastTimewinMoneyGame2", DateTime.Now.AddDays(-1).ToString());
        s.goToMoneyGame();
        Assert.Equal("تا مسابقه بعدی 2 روز مانده است. ", TextOf(s.dailyMeesageText));
        Engine.Step();
        Assert.Equal("", Engine.ActiveScene);

        // A win six days back under the ...3 key passes the wait, but 3 gems are under the 4
        // needed, so the shop opens.
        PlayerPrefs.SetString("lastTimewinMoneyGame3", DateTime.Now.AddDays(-6).ToString());
        s.goToMoneyGame();
        Assert.True(s.shopPanel.activeSelf);
        // A gem pack bought in the shop during this menu visit.
        PlayerPrefs.SetInt("pCurrentGem", 13);
        // 13 gems less 4 leaves 9, shown on the gem label, with game type 3 set and level_01
        // loading on the next step.
        s.goToMoneyGame();
        Assert.Equal(9, PlayerPrefs.GetInt("pCurrentGem"));
        Assert.Equal("9", TextOf(s.gemText));
        Assert.Equal(3, PlayerPrefs.GetInt(" pGameType"));
        Engine.Step();
        Assert.Equal("level_01", Engine.ActiveScene);
    }

    [Fact]
    public void WinnerClaimMailsEncryptedCardFrom50000_TrackAndOtherApp()
    {
        // 49999 is one under the claim limit, and no request has been sent yet.
        PlayerPrefs.SetInt("yourMoneyAmount", 49999);
        var s = Menu();
        s.trackRequest();
        Assert.Equal(" درخواستی برای تسویه حساب وجود ندارد. ", TextOf(s.dailyMeesageText));
        s.sendDataMoneyWinner();
        Assert.Equal("موجودی قابل دریافت مبلغ 50 هزار تومان میباشد. ", TextOf(s.dailyMeesageText));
        Assert.Empty(Application.OpenedURLs);

        // At exactly 50000, with a card number stored by setCardNumber, one mail link is opened.
        PlayerPrefs.SetInt("yourMoneyAmount", 50000);
        s.cardNumberInput.text = "6037991234";
        s.setCardNumber();
        s.sendDataMoneyWinner();
        var url = Assert.Single(Application.OpenedURLs);
        Assert.StartsWith("mailto:winner@support.example?subject=", url);
        // The part after &body= decrypts to the amount and send count first and the card number on
        // its own line; the stored amount is zeroed afterwards.
        var body = url.Substring(url.IndexOf("&body=") + 6);
        Assert.StartsWith("money=50000-sCount=1", encrypter.decrypt(body));
        Assert.Contains("\n6037991234\n", encrypter.decrypt(body));
        Assert.Equal(0, PlayerPrefs.GetInt("yourMoneyAmount"));

        s.luncheOtherApp(); // the other app is not installed: its page opens instead
        Assert.Empty(AndroidJavaObject.StartedActivities);
        Assert.Equal("https://google.com", Application.OpenedURLs[1]);
    }

    [Fact]
    public void WheelSpinsSlowsByPegsStopsOnFourthContactPaysGiftAndVideoRespins()
    {
        PlayerPrefs.SetInt("pcurrentCoin", 10);
        shaker w = null;
        GameObject peg = null;
        Engine.Build(() =>
        {
            // The wheel gets an AudioSource and its UI; a spinerCounter on a separate peg object
            // reports to the wheel through spinerManager.
            w = Obj("wheel", true, typeof(AudioSource)).AddComponent<shaker>();
            w.spinButton = Ui(); w.playButton = Ui(); w.spinerAround = Ui(); w.textDaily = Ui(); w.coinText = Ui();
            w.fortuneWheel = Obj("fw"); w.centerObj = Obj("center"); w.pop = Engine.Asset(Obj("pop"));
            w.spinerSprit = ListOf(2, i => new Sprite());
            var c = Add<spinerCounter>();
            c.spinerManager = w.gameObject;
            peg = c.gameObject;
        });
        Engine.Step();
        // starterFunc disables the spin button and sets a start speed in 14..36.
        w.starterFunc();
        Assert.False(w.spinButton.GetComponent<Button>().enabled);
        Assert.InRange(w.speedValue, 14f, 36f);
        Collider Gift(int type)
        {
            var c = Obj("gift").AddComponent<Collider>();
            var g = c.gameObject.AddComponent<dailyGiftType>();
            g.giftType = type;
            g.giftAmount = 5;
            return c;
        }
        // Each contact sends a new gift collider of the given type, worth 5, to the wheel's
        // OnTriggerEnter.
        void Contacts(int n, int type) { for (int i = 0; i < n; i++) w.gameObject.SendMessage("OnTriggerEnter", Gift(type)); }
        // Four contacts while the wheel is still fast leave triggerState at 0.
        Contacts(4, 1);
        Assert.Equal(0, w.triggerState);
        // A pin tagged spinerSound sets speedReduc to 0.015 and one tagged speedReduc sets 0.07;
        // the last value stays in force.
        foreach (var (tag, reduc) in new[] { ("spinerSound", 0.015f), ("speedReduc", 0.07f) })
        {
            var pin = Obj("pin");
            pin.tag = tag;
            peg.SendMessage("OnCollisionEnter2D", new Collision2D(pin));
            Assert.Equal(reduc, w.speedReduc);
        }
        // Eleven seconds of slowing bring the speed to about 1.1..1.2, with triggerChek 1 and the
        // wheel turned.
        Engine.Run(11f);
        Assert.Equal(1, w.triggerChek);
        Assert.InRange(w.speedValue, 1.1f, 1.2f);
        Assert.NotEqual(0f, w.fortuneWheel.transform.rotation.eulerAngles.z);
        // Three slow contacts leave it turning; the fourth stops it and pays 5 coins, 10 + 5 = 15.
        Contacts(3, 1);
        Assert.NotEqual(0f, w.speedValue);
        Contacts(1, 1);
        Assert.Equal(0f, w.speedValue);
        Assert.Equal(15, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal("15", TextOf(w.coinText));
        // Further four-contact rounds pay type 2 into free entry points and type 3 into gems; type
        // 4 pays nothing, shows the empty message and enables the play button.
        Contacts(4, 2);
        Assert.Equal(5, PlayerPrefs.GetInt("pFreeEntryPoint"));
        Contacts(4, 3);
        Assert.Equal(5, PlayerPrefs.GetInt("pCurrentGem"));
        Contacts(4, 4);
        Assert.Equal("  متاسفانه پوچ! ", TextOf(w.textDaily));
        Assert.Equal(15, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.True(w.playButton.GetComponent<Button>().enabled);

        // videoPlay respins from a new start speed with triggerChek and rewardStat cleared.
        w.videoPlay();
        Assert.InRange(w.speedValue, 14f, 36f);
        Assert.Equal(0, w.triggerChek);
        Assert.Equal(0, w.rewardStat);
    }

    [Fact]
    public void RatePanelUntilRatedByPanelOrShop_ShareGiftOnFirstLaunchOnly()
    {
        rate r = null;
        GameObject share = null;
        // Builds a rate script and a ShareGift, each with a hidden panel, then steps so both Start
        // methods decide what to show.
        void Build()
        {
            Engine.Build(() =>
            {
                r = Add<rate>();
                r.ratePanel = Obj("rate", false);
                share = Obj("share", false);
                Add<ShareGift>().shareGiftPanel = share;
            });
            Engine.Step();
        }
        Build();
        Assert.True(r.ratePanel.activeSelf);
        Assert.True(share.activeSelf);
        // rateFunc hides the panel, opens the store page and starts exactly one ACTION_EDIT
        // activity.
        r.rateFunc();
        Assert.False(r.ratePanel.activeSelf);
        Assert.Contains("https://cafebazaar.ir/app/com.daldevex.mahrokh", Application.OpenedURLs);
        Assert.Equal("android.content.Intent.ACTION_EDIT", Assert.Single(AndroidJavaObject.StartedActivities).Action);
        Engine.Step();
        // After this reset the rebuilt scripts keep both panels hidden, so the rating and the
        // first share offer are remembered across it.
        Engine.Reset(Application.persistentDataPath);
        Build();
        Assert.False(r.ratePanel.activeSelf);
        Assert.False(share.activeSelf);

        Engine.Reset();
        // After a full reset, rating through the shop's rateKDooz with pStore 1 also keeps the
        // rate panel closed, while the share gift shows as on a first launch.
        PlayerPrefs.SetInt("pStore", 1);
        Obj("shop", false).AddComponent<InAppStore>().rateKDooz();
        Build();
        Assert.False(r.ratePanel.activeSelf);
        Assert.True(share.activeSelf);
    }

    /// <summary>
    /// Eight button-tagged objects with circle colliders let tests see which colliders get
    /// disabled; the Menu_buttom gets its name text and hidden panels.
    /// </summary>
    static Menu_buttom Buttons()
    {
        Menu_buttom b = null;
        Engine.Build(() =>
        {
            for (int i = 0; i < 8; i++) Obj("b", true, typeof(CircleCollider2D)).tag = "button";
            b = Add<Menu_buttom>();
            b.inputName = Add<Text>();
            b.helpPanel = Ui(); b.shopPanel = Ui(); b.freeCoinPanel = Ui(); b.settingPanel = Ui();
            b.inputField = Ui(); b.scoreCanvas = Ui(); b.Exiter = Ui(); b.popUp = Obj("popUp");
        });
        Engine.Step();
        return b;
    }

    [Fact]
    public void MenuButtonsPoseActPerTypeKeepNameAndBackLoadsMenu()
    {
        var b = Buttons();
        var go = b.gameObject;
        // Hover scales to 0.5 and tilts to 335 degrees; leaving restores 0.42 and 0.
        go.SendMessage("OnMouseOver");
        Assert.Equal(0.5f, go.transform.localScale.x);
        Assert.Equal(335f, go.transform.localRotation.eulerAngles.z, 1);
        go.SendMessage("OnMouseExit");
        Assert.Equal(0.42f, go.transform.localScale.x);
        Assert.Equal(0f, go.transform.localRotation.eulerAngles.z, 1);

        b.inputName.text = "Ali";
        // The typed name is saved to pinputName after one frame.
        Engine.Step();
        Assert.Equal("Ali", PlayerPrefs.GetString("pinputName"));
        // Type 7 opens the name input, hides the score canvas and disables every button-tagged
        // collider.
        b.buttomType = 7;
        go.SendMessage("OnMouseUp");
        Assert.True(b.inputField.activeSelf);
        Assert.False(b.scoreCanvas.activeSelf);
        Assert.All(GameObject.FindGameObjectsWithTag("button"), x => Assert.False(x.GetComponent<CircleCollider2D>().enabled));

        b.inputName.text = "Sara";
        Engine.Step();
        go.SendMessage("OnMouseOver");
        // Clicking types 1..7 in turn opens the four panels, hides popUp, shows the score canvas
        // again, quits once and loads LevelManager on the next step; the clicks also reset the
        // scale to 0.42.
        for (b.buttomType = 1; b.buttomType <= 7; b.buttomType++) go.SendMessage("OnMouseUp");
        Assert.Equal(0.42f, go.transform.localScale.x);
        Assert.True(b.freeCoinPanel.activeSelf && b.shopPanel.activeSelf && b.helpPanel.activeSelf && b.settingPanel.activeSelf);
        Assert.False(b.popUp.activeSelf);
        Assert.True(b.scoreCanvas.activeSelf);
        Assert.Equal(1, Application.QuitCount);
        Engine.Step();
        Assert.Equal("LevelManager", Engine.ActiveScene);

        // The back button tilts the other way, to 25 degrees, rests at 0.45 and loads menu_01.
        var back = Add<menu_load>().gameObject;
        back.SendMessage("OnMouseOver");
        Assert.Equal(0.5f, back.transform.localScale.x);
        Assert.Equal(25f, back.transform.localRotation.eulerAngles.z, 1);
        back.SendMessage("OnMouseExit");
        Assert.Equal(0.45f, back.transform.localScale.x);
        back.SendMessage("OnMouseUp");
        Engine.Step();
        Assert.Equal("menu_01", Engine.ActiveScene);
    }
}
