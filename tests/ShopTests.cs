/*
 * Drives the game's menu and shop components inside a simulated Unity engine and checks the saved
 * player prefs, UI text, opened links, started Android intents and loaded scenes that result. The
 * static helpers build components through Engine.Build: Store, FreeCoins and GiftCodes build whole
 * screens, and Pack, Prefab, Set and Child make the smaller parts. Each test then calls the
 * component's public methods in order and advances time with Engine.Step or Engine.Run before
 * asserting. Many asserts sit directly after a Step or Run because those effects appear only once
 * time has moved on. Most tests end by checking that Engine.Errors is empty.
 */
using System;
using System.IO;
using System.Linq;
using Cafebazaar.Billing.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GA = GameAnalyticsSDK.GameAnalytics;

public class ShopTests : EngineTest
{
    /// <summary>
    /// Builds a shop with five inactive daily pack icons and a coin label. The optional callback
    /// runs inside the same Engine.Build pass, so a test can wire extra fields before the build
    /// ends.
    /// </summary>
    static InAppStore Store(Action<InAppStore> set = null)
    {
        InAppStore s = null;
        Engine.Build(() =>
        {
            s = Add<InAppStore>("shop");
            s.dailyPackIcon = ListOf(5, i => Obj("pack" + i, false));
            s.coinText = Label("coinText");
            set?.Invoke(s);
        });
        return s;
    }

    static Product Pack(string id) => new Product { productId = id, type = Product.ProductType.ConsumableProduct };

    static GameObject Prefab(params Type[] components) => Engine.Asset(Obj("prefab", true, components));

    static void Set(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// Parenting with worldPositionStays false keeps the child's local transform as created, so it
    /// sits at the parent's origin.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active, params Type[] components)
    {
        var go = Obj(name, active, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    [Fact]
    public void GridShowsChapterItemsAndEntrySpendsPassThenCoinsThenOpensShop()
    {
        // Gift level 8 falls in the chapter whose start in chapterCountList is 5, so the grid
        // covers levels 6 to 12. One free entry and 25 coins set up the three entry attempts
        // further down.
        Set(("pgiftLevel", 8), ("pFreeEntryPoint", 1), ("pcurrentCoin", 25));
        var sprites = ListOf(3, i => new Sprite());
        levelManager lm = null;
        Engine.Build(() =>
        {
            var item = Prefab(typeof(Image), typeof(levelItem));
            var li = item.GetComponent<levelItem>();
            li.levTetx = Child(item, "text", false, typeof(Text));
            li.LockItem = Child(item, "lock", false);
            li.levItemSprite = sprites;
            lm = Add<levelManager>();
            lm.levItemPrefab = item;
            // Chapter 1 covers levels up to 5 and chapter 2 covers levels up to 12.
            // chapterCoinNedd gives each chapter's entry price in the same order, so chapter 2
            // costs 20.
            lm.chapterCountList = new() { 0, 5, 12 };
            lm.chapterCoinNedd = new() { 10, 20, 30 };
            lm.levItemParent = Obj("grid");
            lm.headerText = Label();
            lm.entryPanel = Obj("entry", false);
            lm.entryLevelText = Label(); lm.entryCoinText = Label(); lm.entryFPoint = Label("fp"); lm.coinText = Label();
            lm.loadingPanel = Obj("loading", false); lm.entryOff = Obj("off", false); lm.shopPanel = Obj("shop", false);
        });
        Assert.Equal(" فصل  : 2 : ", TextOf(lm.headerText));
        var items = lm.levItemParent.transform.Cast<Transform>().Select(t => t.GetComponent<levelItem>()).ToList();
        Assert.Equal(new[] { 6, 7, 8, 9, 10, 11, 12 }, items.Select(i => i.levIndex));
        // Sprite index 2 marks the completed levels 6 and 7, index 1 the current level 8, and
        // index 0 the locked levels after it. Locked items also blank their number and show the
        // lock object.
        Assert.Equal(new[] { 2, 2, 1, 0, 0, 0, 0 }, items.Select(i => sprites.IndexOf(i.GetComponent<Image>().sprite)));
        Assert.Equal(new[] { "6", "7", "8", "", "", "", "" }, items.Select(i => TextOf(i.levTetx)));
        Assert.Equal(new[] { false, false, false, true, true, true, true }, items.Select(i => i.LockItem.activeSelf));
        // The prefab's own label stays blank, so the numbers are written only to the clones placed
        // under the grid.
        Assert.Equal("", TextOf(lm.levItemPrefab.GetComponent<levelItem>().levTetx));

        // Opening level 7 (items[1]) shows the entry panel filled with the level number, the
        // single free entry and chapter 2's price of 20.
        items[1].goToLevel();
        Assert.True(lm.entryPanel.activeSelf);
        Assert.Equal(" ورودی رایگان 1", TextOf(lm.entryFPoint));
        Assert.Equal("7", TextOf(lm.entryLevelText));
        Assert.Equal(" ورودی 20 سکه ", TextOf(lm.entryCoinText));

        // The first entry spends the free point, leaves the coins at 25, records level 7 as
        // current and shows loading. The second, with no points left, charges 20 (25 becomes 5)
        // and updates the coin label. The third, with 5 below 20, opens the shop instead and
        // charges nothing.
        lm.goToLevel();
        Assert.Equal((0, 25, 7), (PlayerPrefs.GetInt("pFreeEntryPoint"), PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pCurrentLevel")));
        Assert.True(lm.loadingPanel.activeSelf);
        lm.goToLevel();
        Assert.Equal(5, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal("5", TextOf(lm.coinText));
        Assert.False(lm.shopPanel.activeSelf);
        lm.goToLevel();
        Assert.True(lm.shopPanel.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("pcurrentCoin"));
        // The level scene shows up as active only after a step.
        Engine.Step();
        Assert.Equal("level_01", Engine.ActiveScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CardsLockOrCompleteAndLevelButtonsAreNumberedAndLoadTheirLevel()
    {
        // With levels unlocked up to 15 and three 10-level cards starting at 0, 10 and 20, the
        // first card is fully done, the second partly open and the third locked.
        PlayerPrefs.SetInt("plastLevelOnlocked", 15);
        var icon = new Sprite();
        chapterPanelManager[] cards = null;
        Engine.Build(() =>
        {
            var button = Prefab(typeof(levelButton), typeof(Image), typeof(Button));
            var lb = button.GetComponent<levelButton>();
            lb.imageButton = Child(button, "image", true, typeof(Image), typeof(Button));
            // Image buttons start disabled, so the enabled flags asserted later show which levels
            // the card turned on.
            lb.imageButton.GetComponent<Button>().enabled = false;
            lb.levelText = Child(button, "text", true, typeof(Text));
            lb.ropeObj = Child(button, "rope", true);
            lb.refreshIcon = icon;
            cards = new[] { 0, 10, 20 }.Select(start =>
            {
                var c = Obj("card" + start, true, typeof(Image), typeof(Button)).AddComponent<chapterPanelManager>();
                c.levelStart = start;
                c.maxLev = 10;
                // start / 10 + 1 numbers the cards 1, 2 and 3.
                c.chapterNumber = start / 10 + 1;
                c.chapterText = c.chapterText2 = Label();
                c.levCompText = c.labelObj = Label();
                c.levelPrefab = button;
                c.parentLevels = Obj("levels");
                return c;
            }).ToArray();
        });
        Engine.Step();
        // Card 0 (levels 1 to 10, all at or below 15) shows the completed text with a red label
        // image. Card 1 shows its range high to low as "20 - 11" and stays clickable. Card 2
        // starts past 15, so it is disabled and grayed.
        Assert.Equal("*تکمیل*", TextOf(cards[0].levCompText));
        Assert.Equal(Color.red, cards[0].labelObj.GetComponent<Image>().color);
        Assert.Equal("20 - 11", TextOf(cards[1].levCompText));
        Assert.True(cards[1].GetComponent<Button>().enabled);
        Assert.Equal("فصل 3", TextOf(cards[2].chapterText));
        Assert.False(cards[2].GetComponent<Button>().enabled);
        Assert.Equal(Color.gray, cards[2].GetComponent<Image>().color);

        // After two steps, createLevels has filled parentLevels with buttons numbered levelStart +
        // 1 through levelStart + maxLev, here 11 to 20.
        cards[1].createLevels();
        Engine.Step(2);
        var buttons = cards[1].parentLevels.transform.Cast<Transform>().Select(t => t.GetComponent<levelButton>()).ToList();
        Assert.Equal(Enumerable.Range(11, 10), buttons.Select(b => b.levelNumber));
        Assert.Equal("مرحله 13", TextOf(buttons[2].levelText));
        // Buttons up to level 15 are enabled and level 16 is not. Level 14 (index 3) gets
        // refreshIcon, while level 15, the unlock limit itself, keeps no sprite.
        Assert.Equal(new[] { true, true, true, true, true, false }, buttons.Take(6).Select(b => b.imageButton.GetComponent<Button>().enabled));
        Assert.Same(icon, buttons[3].imageButton.GetComponent<Image>().sprite);
        Assert.Null(buttons[4].imageButton.GetComponent<Image>().sprite);

        var panel = Obj("levelsPanel", false);
        // activeytor flips the given panel's active state on each call: on the first time, off the
        // second.
        cards[1].activeytor(panel);
        Assert.True(panel.activeSelf);
        cards[1].activeytor(panel);
        Assert.False(panel.activeSelf);

        // The level 13 button saves 13 as the current level with arena 1, and the level scene
        // loads after a step.
        buttons[2].goToLevel();
        Engine.Step();
        Assert.Equal(("level_01", 13, 1), (Engine.ActiveScene, PlayerPrefs.GetInt("pCurrentLevel"), PlayerPrefs.GetInt("pArenaNum")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnlyAPaidPurchaseGrantsItsPackOnce()
    {
        // Index 0 is a known daily pack; index 1 names a product the shop has no pack for.
        var shop = Store(s =>
        {
            s.products = new[] { Pack("DailyPack_03"), Pack("noSuchPack") };
            s.succesEarnText = Obj("earned", false);
            s.errorMessagePanel = Obj("error", false);
            s.errorText = Label();
        });
        // Before any purchase is marked paid, buying grants nothing and the success object stays
        // hidden.
        shop.purchaseProduct(0);
        Assert.Equal(0, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.False(shop.succesEarnText.activeSelf);

        StoreHandler.MarkNextPurchasePaid();
        shop.purchaseProduct(0);
        // A paid buy of pack 03 grants 3500 coins, 35 free entries and 20 gems, counts one
        // purchase, logs a business and a design success event, and refreshes the coin label.
        Assert.Equal((3500, 35, 20, 1), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pFreeEntryPoint"),
            PlayerPrefs.GetInt("pCurrentGem"), PlayerPrefs.GetInt("pBuyCount")));
        Assert.Contains("business:USD:1950000:pack:DailyPack_03:shop", GA.Events);
        Assert.Contains("design:shop:buySucces:DailyPack_03:1", GA.Events);
        Assert.Equal("3500", TextOf(shop.coinText));
        Assert.True(shop.succesEarnText.activeSelf);

        // A purchase whose token came from no paid buy grants nothing: coins stay at 3500, the
        // error panel shows the retry text, and a buyError event is logged.
        shop.GiveProductToUser(new Purchase { productId = "DailyPack_03", purchaseToken = "forged" });
        Assert.Equal(3500, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.True(shop.errorMessagePanel.activeSelf);
        Assert.Equal("مشکلی پیش اومده. لطفا دوباره تلاش کنید", TextOf(shop.errorText));
        Assert.Contains("design:shop:buyError:5:error consume", GA.Events);

        StoreHandler.MarkNextPurchasePaid();
        // With a paid purchase pending, buying index 1 throws UnassignedReferenceException instead
        // of granting anything.
        Assert.Throws<UnassignedReferenceException>(() => shop.purchaseProduct(1));
    }

    [Fact]
    public void AdsShowAndRewardedVideoPaysFifteenCountedUp()
    {
        var shop = Store(s =>
        {
            s.nativeAdPanel = Obj("adPanel", false);
            s.nativeAdImage = Obj("adImage", true, typeof(RawImage));
            s.nativeAdButton = Obj("adButton", false, typeof(RawImage), typeof(Button));
            s.nativeAdButtonText = Label();
            s.fCoinPanel = Obj("fCoin");
            s.fCoinButton = Label("fCoinButton");
            // The free-coin button starts disabled, so enabling it is the video request's doing.
            s.fCoinButton.GetComponent<Button>().enabled = false;
        });
        // A native banner request shows the panel with a texture, and clicking it reports the
        // banner zone to TapsellPlus.
        shop.RequestnNative();
        Assert.True(shop.nativeAdPanel.activeSelf);
        Assert.NotNull(shop.nativeAdImage.GetComponent<RawImage>().texture);
        shop.nativeClicked();
        Assert.Contains("clicked:YOUR_NATIVE_BANNER_ZONE_ID", TapsellPlusSDK.TapsellPlus.Calls);

        // The icon ad fills the button's texture and puts the ad's title into the button text.
        shop.RequestnNativeIcon();
        Assert.True(shop.nativeAdButton.activeSelf);
        Assert.NotNull(shop.nativeAdButton.GetComponent<RawImage>().texture);
        Assert.Equal("Test ad YOUR_NATIVE_ICON_ZONE_ID", TextOf(shop.nativeAdButtonText));

        // Requesting the video enables the button. Watching it pays 15 coins, writes the label
        // with a three-space prefix, disables the button again and hides the free-coin panel.
        shop.RequestVideoFCoin();
        Assert.True(shop.fCoinButton.GetComponent<Button>().enabled);
        shop.VideoShowFCoin();
        Assert.Equal(15, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal("   15", TextOf(shop.coinText));
        Assert.False(shop.fCoinButton.GetComponent<Button>().enabled);
        Assert.False(shop.fCoinPanel.activeSelf);

        // AddCoin saves the full total at once (15 + 100 = 115), but the label animates. It reads
        // 20 right away, shows an intermediate value at 0.4 s, and reaches 115 by 1 s.
        shop.AddCoin(100);
        Assert.Equal(115, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal("20", TextOf(shop.coinText));
        Engine.Run(0.4f);
        Assert.InRange(int.Parse(TextOf(shop.coinText)), 21, 114);
        Engine.Run(0.6f);
        Assert.Equal("115", TextOf(shop.coinText));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RatingByStoreAndLinksAndFeedbackMailOpen()
    {
        var shop = Store();
        // With pStore 1, rating starts an Android edit intent on the app's store page and counts
        // one rating.
        PlayerPrefs.SetInt("pStore", 1);
        shop.rateKDooz();
        var intent = Assert.Single(AndroidJavaObject.StartedActivities);
        Assert.Equal(("android.content.Intent.ACTION_EDIT", "https://cafebazaar.ir/app/com.Velmetro.kalamedooz"), (intent.Action, intent.Data));
        Assert.Equal(1, PlayerPrefs.GetInt("pRateCount"));
        // With pStore 2, rating opens the other store's page through Application.OpenURL. The
        // channel, Instagram and mail actions also open URLs, so only one activity is ever
        // started.
        PlayerPrefs.SetInt("pStore", 2);
        shop.rateKDooz();
        shop.telegramChannel();
        shop.instaPage();
        shop.sendMailVelmeTro();
        Assert.Single(AndroidJavaObject.StartedActivities);
        var urls = Application.OpenedURLs;
        Assert.Equal(new[] { "https://myket.ir/app/com.Velmetro.kalamedooz", "https://t.me/joinchat/EXAMPLE_CHANNEL",
            "https://www.instagram.com/example_studio/" }, urls.Take(3));
        // The mailto link must have no raw spaces. The decoded subject and body read back as the
        // expected text.
        var mail = urls[3];
        Assert.StartsWith("mailto:feedback@studio.example?subject=", mail);
        Assert.DoesNotContain(" ", mail);
        Assert.Contains("%20", mail);
        Assert.Equal("نظر و پیشنهاد", Uri.UnescapeDataString(mail.Split("subject=")[1].Split("&body=")[0]));
        Assert.StartsWith("نظر و پیشنهاد خودتون", Uri.UnescapeDataString(mail.Split("&body=")[1]));
    }

    [Fact]
    public void BuyingUnlocksItemsSwitchesThemeFontAndMusicAndTooFewCoinsOpenShop()
    {
        // 50 coins covers the 40-coin font and the 30-coin music, but not the 100-coin theme.
        PlayerPrefs.SetInt("pcurrentCoin", 50);
        var clips = ListOf(2, i => new AudioClip());
        Scenes level = null;
        GameObject coin = null, shop = null, theme = null;
        // Item builds a customize item from its number, price and pref key. All items share the
        // level's game manager, the coin label, and the shop and theme panels.
        customizeManager Item(int number, int cost, string key)
        {
            var c = Obj("item" + key, true, typeof(AudioSource), typeof(Image)).AddComponent<customizeManager>();
            (c.itemNumber, c.coinReq, c.playerPrefsName) = (number, cost, key);
            (c.gManager, c.lockImage, c.coinText, c.shopPanel, c.themePanel) = (level.manager.gameObject, Obj("lock"), coin, shop, theme);
            (c.coinParentPop, c.winPopPrefab) = (Obj("pop"), Prefab());
            return c;
        }
        customizeManager themeItem = null, fontItem = null, musicItem = null;
        AudioSource music = null;
        Engine.Build(() =>
        {
            level = Scenes.Level();
            (coin, shop, theme) = (Label(), Obj("shop", false), Obj("theme"));
            themeItem = Item(2, 100, "pGardenThemeActive");
            fontItem = Item(3, 40, "pRoyaFontActive");
            musicItem = Item(1, 30, "pTipToeQuestMusicActive");
            music = Obj("music", true, typeof(AudioSource)).GetComponent<AudioSource>();
            music.gameObject.AddComponent<BackMusic>().backMiscs = clips;
        });
        // After one step, start-up has written the default flags. Value 1 marks an item still
        // locked, as the lock image shows and the purchase below confirms by clearing it to 0.
        Engine.Step();
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("pFirstThemeActive"), PlayerPrefs.GetInt("pGardenThemeActive"), PlayerPrefs.GetInt("pKDFontActive")));
        Assert.True(themeItem.lockImage.activeSelf);

        // The theme costs 100 against 50 coins, so the shop opens, the theme panel closes, and
        // neither the coins nor the theme number change.
        themeItem.themeChanger();
        Assert.True(shop.activeSelf);
        Assert.False(theme.activeSelf);
        Assert.Equal((50, 0), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pThemeNumber")));

        // The 40-coin font leaves 10 of the 50 coins, and the font number becomes the item's
        // number, 3.
        fontItem.fontChanger();
        Assert.Equal((10, 3), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pCurrentFontNumber")));

        PlayerPrefs.SetInt("pcurrentCoin", 200);
        // Swipe is disabled before buying; after the theme purchase touchState reads 0 again.
        level.manager.disableSwipe();
        // 200 - 100 leaves 100. The purchase sets theme number 2, clears the lock flag, hides the
        // lock, writes the coin label and sets the background to themeSprit[2].
        themeItem.themeChanger();
        Assert.Equal((100, 2, 0), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pThemeNumber"), PlayerPrefs.GetInt("pGardenThemeActive")));
        Assert.Equal("   100", TextOf(coin));
        Assert.Same(level.manager.themeSprit[2], level.manager.backGround.GetComponent<Image>().sprite);
        Assert.Equal(0, level.manager.touchState);
        Assert.False(themeItem.lockImage.activeSelf);
        // Choosing an already bought item again charges nothing.
        themeItem.themeChanger();
        Assert.Equal(100, PlayerPrefs.GetInt("pcurrentCoin"));

        // The 30-coin music leaves 70 and sets music number 1. After a step, BackMusic's source
        // plays clips[1] and the sound state is 3.
        musicItem.musicChanger();
        Engine.Step();
        Assert.Equal((70, 1), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pMusicNum")));
        Assert.Same(clips[1], music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal(3, PlayerPrefs.GetInt("pSoundStat"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The telegram and Instagram buttons start inactive and the others active, so the manager's
    /// own day check is what turns them on.
    /// </summary>
    static FreeCoinManager FreeCoins()
    {
        FreeCoinManager f = null;
        Engine.Build(() =>
        {
            f = Add<FreeCoinManager>();
            f.telChanelButton = Obj("telegram", false);
            f.instaPageButton = Obj("insta", false);
            (f.telGroupButton, f.pingPongButton, f.mahrokhButton, f.bazaraunButton) = (Obj("group"), Obj("pingPong"), Obj("mahrokh"), Obj("bazarun"));
        });
        return f;
    }

    [Fact]
    public void LinkButtonsComeBackEachDayAndPayOnceThenReturnToLevelManager()
    {
        // Day % 28 + 1 never equals the current day: day 5 gives 6, day 28 gives 1, day 31 gives
        // 4. The saved day therefore always differs, and the build treats it as a new day, saving
        // today.
        PlayerPrefs.SetInt("pLastDayF", DateTime.Now.Day % 28 + 1);
        var f = FreeCoins();
        Assert.True(f.telChanelButton.activeSelf && f.instaPageButton.activeSelf);
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("pLastDayF"));
        // The channel link pays 25 coins, sets its state to 2 and opens its link. After a step,
        // the LevelManager scene loads.
        f.bTelegramChannel();
        Assert.Equal((25, 2), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("pTelChState")));
        Assert.Equal("https://t.me/kalamedooz", Assert.Single(Application.OpenedURLs));
        Engine.Step();
        Assert.Equal("LevelManager", Engine.ActiveScene);

        // Rebuilding on the same day hides the paid telegram button, while the unclaimed Instagram
        // and ping-pong buttons still show.
        f = FreeCoins();
        Assert.False(f.telChanelButton.activeSelf);
        Assert.True(f.instaPageButton.activeSelf);
        Assert.True(f.pingPongButton.activeSelf);
        // Ping-pong pays another 25 (50 in total) and opens its store page as the second URL.
        f.bPingPong();
        Assert.Equal(50, PlayerPrefs.GetInt("pcurrentCoin"));
        Assert.Equal("https://cafebazaar.ir/app/com.demoteam.pingpong", Application.OpenedURLs[1]);
        // Rating the other app goes through an Android edit intent and raises the rate count to 1.
        f.bRateMahrokh();
        var intent = Assert.Single(AndroidJavaObject.StartedActivities);
        Assert.Equal(("android.content.Intent.ACTION_EDIT", "https://cafebazaar.ir/app/com.demolabs.kalamedooz"), (intent.Action, intent.Data));
        Assert.Equal(1, PlayerPrefs.GetInt("pRateCount"));
        Engine.Step();

        // After the next rebuild, the paid ping-pong button is hidden while the rating button
        // remains.
        f = FreeCoins();
        Assert.False(f.pingPongButton.activeSelf);
        Assert.True(f.mahrokhButton.activeSelf);
    }

    static giftCodeManager GiftCodes()
    {
        // The day prefs hold today and the last hour is 16 before the shop and menu are built.
        Set(("pLastDay", DateTime.Now.Day), ("pLastDayCh", DateTime.Now.Day), ("pLastHour", 16));
        var store = Store(s => (s.nativeAdButton, s.nativeAdButtonText) = (Obj("ad", true, typeof(Button), typeof(RawImage)), Label()));
        giftCodeManager g = null;
        Engine.Build(() =>
        {
            var play = Obj("play", true, typeof(AudioSource), typeof(Text), typeof(Image), typeof(Button), typeof(Animator));
            var menu = play.AddComponent<start_script>();
            // Every menu text, image and button field points at the play object, which also
            // carries the AudioSource that gift checks play through.
            menu.moneyAmountText = menu.coinText = menu.gemText = menu.giftMessageText = menu.giftButton = menu.giftButtonImage = play;
            (menu.shopObj, menu.shakeSound, menu.mistakeSound) = (store, new AudioClip(), new AudioClip());
            g = Add<giftCodeManager>();
            g.giftCodes.Add(new giftCodeManager.giftCodeClass("NOROUZ", 0, 100, 3));
            g.inputObject = Add<InputField>();
            (g.getGiftPanel, g.GiftSuccesPanel, g.getGiftMessage, g.playButton) = (Obj("giftPanel", false), Obj("success", false), Label(), play);
            (g.giftCoinText, g.giftItemText1, g.giftItemText2) = (Label(), Label(), Label());
        });
        Engine.Step();
        return g;
    }

    [Fact]
    public void GiftCodePaysOnceEvenAfterRestartAndUnknownIsInvalid()
    {
        var g = GiftCodes();
        var sound = g.playButton.GetComponent<AudioSource>();
        var menu = g.playButton.GetComponent<start_script>();
        g.inputObject.text = "NOROUZ";
        // A valid code pays 100 coins and 3 of each letter item, fills the three success texts,
        // shows the success panel, hides the message and plays the menu's shake clip.
        g.chekGiftCode();
        Assert.Equal((100, 3, 3), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetInt("phSumLetterCount"), PlayerPrefs.GetInt("pHOneLetterCount")));
        Assert.Equal(("100", "3", "3"), (TextOf(g.giftCoinText), TextOf(g.giftItemText1), TextOf(g.giftItemText2)));
        Assert.True(g.GiftSuccesPanel.activeSelf);
        Assert.False(g.getGiftMessage.activeSelf);
        Assert.Same(menu.shakeSound, sound.clip);
        // The same code again shows the already-received text, plays the mistake clip and pays
        // nothing.
        g.chekGiftCode();
        Assert.Equal("اين کد هديه قبلا دريافت شده است!", TextOf(g.getGiftMessage));
        Assert.Same(menu.mistakeSound, sound.clip);
        Assert.Equal(100, PlayerPrefs.GetInt("pcurrentCoin"));

        // After Engine.Reset keeps persistentDataPath and the menu is rebuilt, the code is still
        // refused. The used-code list is the hyphen-terminated string "NOROUZ-".
        Engine.Reset(Application.persistentDataPath);
        g = GiftCodes();
        g.inputObject.text = "NOROUZ";
        g.chekGiftCode();
        Assert.Equal("اين کد هديه قبلا دريافت شده است!", TextOf(g.getGiftMessage));
        // A code not in giftCodes shows the invalid text and leaves the success panel hidden.
        g.inputObject.text = "NOWRUZ";
        g.chekGiftCode();
        Assert.Equal("کد هدیه نامعتبر!", TextOf(g.getGiftMessage));
        Assert.False(g.GiftSuccesPanel.activeSelf);
        Assert.Equal(("NOROUZ-", 100), (PlayerPrefs.GetString("pGiftUsedStr"), PlayerPrefs.GetInt("pcurrentCoin")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RowsShowProgressAndReachedOnesAreClaimedOnce()
    {
        // Each pref feeds one achievement type's progress. pJoinTelegram 1 reaches the telegram
        // row, and the two entries in "90-91-" count as achievement progress 2.
        Set(("pgiftLevel", 11), ("pChalengEndCount", 12), ("pSumeLetterUse", 13), ("pOneLetterUse", 14),
            ("pBuyCount", 16), ("pJoinTelegram", 1), ("pCh2HighLevel", 19), ("pcurrentCoin", 5));
        PlayerPrefs.SetString("pAchiveList", "90-91-");
        var list = Obj("list");
        var typo = Obj("typoParent");
        var pop = Prefab();
        // Row adds an achievement under list with reward 30 and the shared pop prefab. Its button
        // starts disabled, so enabling it is the item's doing.
        achiveItem Row(int type, int index, int amount)
        {
            var r = Add<achiveItem>("row" + index);
            r.transform.SetParent(list.transform);
            (r.achiveType, r.achiveIndex, r.achiveAmount, r.rewardAmount, r.pop) = (type, index, amount, 30, pop);
            r.rewardButton = r.rewardButtonText = Label("button" + index);
            r.rewardButton.GetComponent<Button>().enabled = false;
            r.AchiveDescText = r.AchiveindedText = r.rewardText = Label();
            return r;
        }
        // Far rows need 99 and stay unreached; near rows need only 1, which every type's pref
        // already meets.
        var far = Enumerable.Range(1, 9).Select(t => Row(t, 100 + t, 99)).ToList();
        var near = Enumerable.Range(1, 9).Select(t => Row(t, t, 1)).ToList();
        Engine.Step();
        // Unreached rows show their current progress per type. Types 4 and 5 both read
        // pOneLetterUse (14), and type 7 counts the claimed list (2).
        Assert.Equal(new[] { " مرحله شما 11", " پیروزی شما 12", " استفاده شما 13", " استفاده شما 14", " استفاده شما 14",
            " خرید شما 16", " دستاورد شما 2", " عضو نشده ", "  رکورد شما 19" }, far.Select(r => TextOf(r.rewardButtonText)));
        Assert.All(far, r => Assert.False(r.rewardButton.GetComponent<Button>().enabled));
        Assert.All(near, r => Assert.Equal("دریافت جایزه", TextOf(r.rewardButtonText)));
        Assert.All(near, r => Assert.True(r.rewardButton.GetComponent<Button>().enabled));
        // Reached rows are moved into the top nine sibling slots.
        Assert.All(near, r => Assert.InRange(r.transform.GetSiblingIndex(), 0, 8));

        // Claiming pays 5 + 30 = 35 and appends "1-" to the list. It disables the button with the
        // claimed text, moves the row to the last index (17 of 18), and spawns a pop under
        // typoParent that is gone by 3.1 s.
        near[0].getReward();
        Assert.Equal((35, "90-91-1-"), (PlayerPrefs.GetInt("pcurrentCoin"), PlayerPrefs.GetString("pAchiveList")));
        Assert.False(near[0].rewardButton.GetComponent<Button>().enabled);
        Assert.Equal("دریافت شده", TextOf(near[0].rewardButtonText));
        Assert.Equal(17, near[0].transform.GetSiblingIndex());
        Assert.Equal(1, typo.transform.childCount);
        Engine.Run(3.1f);
        Assert.Equal(0, typo.transform.childCount);

        // A fresh row with the same index reads the claimed list at start and shows as already
        // claimed.
        var again = Row(1, 1, 1);
        Engine.Step();
        Assert.Equal("دریافت شده", TextOf(again.rewardButtonText));
        Assert.False(again.rewardButton.GetComponent<Button>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RemoteEventMessageAndOfferShowAndEachMessageButtonActs()
    {
        // The event ends at midnight three days ahead, so the remaining time is between 48 and 72
        // hours, depending on the current time.
        var end = DateTime.Now.Date.AddDays(3);
        CheshmakMe.CheshmakLib.ConfigPath = Path.Combine(Application.persistentDataPath, "remote.cfg");
        var config = new[] {
            "eventNumber=3", "eventState=1", "eventEntryType=1", "eventEntryAmount=4", "eventRewardAmount=500", "eventMaxLevel=30",
            "eventName=جام", "eventStrTime=2026-01-01 00:00:00", "eventEndTime=" + end.ToString("yyyy-MM-dd HH:mm:ss"),
            "messageNumber=2", "messageReward=10", "messageHeader=سلام", "messageLink=https://example.org/news",
            "offerState=1", "offerPrice=49000", "offerCoin=700", "offerItem=8", "offerGem=6" };
        // The last message seen is 1, below the config's 2, so the message should show. pStore 2
        // picks the store link used by a message button.
        Set(("pgiftLevel", 20), ("pLastMessageNumber", 1), ("pStore", 2));
        var shop = Store();
        Scenes level = null;
        eventGameManager e = null;
        Engine.Build(() =>
        {
            level = Scenes.Level();
            e = Add<eventGameManager>();
            e.fDateStr = "2026-01-01";
            (e.gManager, e.shopManager, e.coinText) = (level.manager, shop, Label());
            (e.eventIcon, e.messagePanel, e.offerIcon) = (Obj("eventIcon", false), Obj("message", false), Obj("offerIcon", false));
            (e.lineParent, e.shopPanel, e.eventPanel, e.offerPack) = (Obj("lines"), Obj("shop", false), Obj("event", false), Obj("offer", false));
            // Every GameObject field still unassigned after the wiring above gets a label named
            // after the field, so each text the manager writes has a target.
            foreach (var f in typeof(eventGameManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(e) == null))
                f.SetValue(e, Label(f.Name));
        });
        Engine.Run(0.6f); // the remote config has not loaded yet: the checks go on
        Assert.False(e.eventIcon.activeSelf);
        // The config appears between checks. Within a second the event, message and offer show,
        // the line parent stays hidden and the event texts are filled.
        File.WriteAllLines(CheshmakMe.CheshmakLib.ConfigPath, config);
        Engine.Run(1f);
        Assert.True(e.eventIcon.activeSelf && e.messagePanel.activeSelf && e.offerIcon.activeSelf);
        Assert.False(e.lineParent.activeSelf);
        Assert.Equal(("جام", "30 مرحله ", "500 سکه ", "ورودی 4 الماس "), (TextOf(e.eventNameText), TextOf(e.eventLevelCountText),
            TextOf(e.eventRewardText), TextOf(e.eventEntryText)));
        // Showing the message stores its number, 2, as the last one seen.
        Assert.Equal(("سلام", 2), (TextOf(e.messageHeaderObj), PlayerPrefs.GetInt("pLastMessageNumber")));
        // The offer values are copied into the shop's fields and formatted into the price and item
        // texts.
        Assert.Equal((700, 8, 6, 49000), (shop.offerCoin, shop.offerItem, shop.offerGem, shop.offerPrice));
        Assert.Equal((" فقط 49000 تومان ", "8 ورودی رایگان "), (TextOf(e.offerPriceText), TextOf(e.offerItemText)));
        e.eventPhase = 5;
        Engine.Step();
        // The pattern accepts hours 48 to 72, with minutes and seconds 00 to 59.
        Assert.Matches(@"^(4[89]|[5-6]\d|7[0-2]):[0-5]\d:[0-5]\d$", TextOf(e.eventTimerText));

        // Every message type 0 to 6 closes the panel. Together they open the line, shop, event and
        // offer panels and bring the coins to 30 with three one-shot sounds. They also open the
        // store page and the message link; one type starts its Android activity only after a
        // delay.
        for (e.messageType = 0; e.messageType <= 6; e.messageType++)
        {
            e.messagePanel.SetActive(true);
            e.MessageButton();
            Assert.False(e.messagePanel.activeSelf);
        }
        Assert.True(e.lineParent.activeSelf && e.shopPanel.activeSelf && e.eventPanel.activeSelf && e.offerPack.activeSelf);
        Assert.Equal((30, "   30"), (PlayerPrefs.GetInt("pcurrentCoin"), TextOf(e.coinText)));
        Assert.Equal(3, level.manager.GetComponent<AudioSource>().PlayedOneShots.Count);
        Assert.Equal(new[] { "https://myket.ir/app/com.Velmetro.kalamedooz", "https://example.org/news" }, Application.OpenedURLs);
        Engine.Run(0.6f);
        Assert.Single(AndroidJavaObject.StartedActivities);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ScreenshotIsSavedAsPngAndSentByIntent()
    {
        Screenshot shot = null;
        Engine.Build(() => shot = Add<Screenshot>());
        // One step after the button, a single PNG exists whose first four bytes are the PNG
        // signature, and a send intent carries it as a file URI.
        shot.OnButton();
        Engine.Step();
        var file = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
        var intent = Assert.Single(AndroidJavaObject.StartedActivities);
        Assert.Equal(("android.content.Intent.ACTION_SEND", "image/png"), (intent.Action, intent.Type));
        Assert.Equal("file://" + file, ((AndroidJavaObject)intent.Extras["android.content.Intent.EXTRA_STREAM"]).Data);
    }

    [Fact]
    public void ShareOpensChooserWithCaptureAndOneShareAtATimeUntilFocusReturns()
    {
        PlayerPrefs.SetInt("pStore", 1);
        Scenes level = null;
        Engine.Build(() => level = Scenes.Level());
        Engine.Step();
        // The share button's capture is written by 0.6 s and sent through a chooser. The chooser
        // wraps a send intent with the image as a file stream and text naming the store site.
        level.share.GetComponent<Button>().onClick.Invoke();
        Engine.Run(0.6f);
        var path = Path.Combine(Application.persistentDataPath, "kalameDooz.png");
        Assert.True(File.Exists(path));
        var chooser = Assert.Single(AndroidJavaObject.StartedActivities);
        Assert.Equal(("android.intent.action.CHOOSER", "help to solve"), (chooser.Action, chooser.Extras["android.intent.extra.TITLE"]));
        var send = (AndroidJavaObject)chooser.Extras["android.intent.extra.INTENT"];
        Assert.Equal(("android.content.Intent.ACTION_SEND", "image/png"), (send.Action, send.Type));
        Assert.Equal("file://" + path, ((AndroidJavaObject)send.Extras["android.content.Intent.EXTRA_STREAM"]).Data);
        Assert.Contains("cafebazaar.ir", (string)send.Extras["android.content.Intent.EXTRA_TEXT"]);

        // A second share before focus returns starts nothing. Once OnApplicationFocus(true)
        // reaches the share object, the next share starts a new activity.
        level.manager.shareGame();
        Engine.Run(1f);
        Assert.Single(AndroidJavaObject.StartedActivities);
        level.share.SendMessage("OnApplicationFocus", true);
        Engine.Step();
        level.manager.shareGame();
        Engine.Run(0.6f);
        Assert.Equal(2, AndroidJavaObject.StartedActivities.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChestShowsParticlesInTurnThenCountsCoinsAndItems()
    {
        chestManage chest = null;
        Engine.Build(() =>
        {
            chest = Add<chestManage>();
            chest.coinParticlesFound = ListOf(3, i => Obj("particles" + i, false));
            (chest.coinText, chest.rewardCoin, chest.rewardItem) = (Label(), 40, 20);
        });
        Engine.Step();
        // ChestPop(1) turns on particle 1 between 0.5 s and 0.7 s and particle 2 between 2.5 s and
        // 2.7 s. The label stays blank until about 4.8 s, counts gems up to 40 by 5.3 s, then
        // shows 20 free entries by 7.3 s.
        chest.ChestPop(1);
        var p = chest.coinParticlesFound;
        Engine.Run(0.5f);
        Assert.False(p[1].activeSelf);
        Engine.Run(0.2f);
        Assert.True(p[1].activeSelf);
        Engine.Run(1.8f);
        Assert.False(p[2].activeSelf);
        Engine.Run(0.2f);
        Assert.True(p[2].activeSelf);
        Assert.Equal("  ", TextOf(chest.coinText));
        Engine.Run(2.1f);
        Assert.Matches(@"^ \+ ([1-9]|[1-3]\d) الماس$", TextOf(chest.coinText));
        Engine.Run(0.5f);
        Assert.Equal(" + 40 الماس", TextOf(chest.coinText));
        Engine.Run(2f);
        Assert.Equal(" + 20 ورودی رایگان", TextOf(chest.coinText));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MouseDragMakesALineThatDrawsItsPoints()
    {
        drawLineTest tool = null;
        Engine.Build(() =>
        {
            var line = Obj("line", true, typeof(LineRenderer));
            // The prefab's component has type 2 and the tool's has type 1. The tool creates a line
            // while the mouse is held and removes it after release.
            line.AddComponent<drawLineTest>().type = 2;
            tool = Add<drawLineTest>();
            (tool.type, tool.linePrefab) = (1, Engine.Asset(line));
        });
        // Drag presses at the first point, steps once per point, steps once more and reads the
        // line's points, then releases. Two steps later the line is destroyed, so the Unity null
        // check reads false.
        Vector3[] Drag(params (float x, float y)[] path)
        {
            Input.mousePosition = new Vector3(path[0].x, path[0].y, 0);
            Input.PressMouse(0);
            foreach (var (x, y) in path)
            {
                Input.mousePosition = new Vector3(x, y, 0);
                Engine.Step();
            }
            Engine.Step();
            var lr = tool.liner.GetComponent<LineRenderer>();
            var points = Enumerable.Range(0, lr.positionCount).Select(lr.GetPosition).ToArray();
            Input.ReleaseMouse(0);
            Engine.Step(2);
            Assert.False(tool.liner);
            return points;
        }
        // Pixel (540, 960) maps to the origin, with 100 pixels per unit and z fixed at 1, so (640,
        // 1060) becomes (1, 1, 1). The second drag builds a new line holding only its own two
        // points.
        Assert.Equal(new[] { new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 1) }, Drag((540, 960), (640, 960), (640, 1060)));
        Assert.Equal(new[] { new Vector3(1, 1, 1), new Vector3(2, 1, 1) }, Drag((640, 1060), (740, 1060)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EncryptThenDecryptGivesTheTextBack()
    {
        // A Latin string and a string mixing digits and Persian both encrypt to something
        // different and decrypt back to the exact input.
        foreach (var text in new[] { "kDooz", "6037991234567890 علی رضایی" })
        {
            var secret = encrypter.Encrypt(text);
            Assert.NotEqual(text, secret);
            Assert.Equal(text, encrypter.decrypt(secret));
        }
    }
}
