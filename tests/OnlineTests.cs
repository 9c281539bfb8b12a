/*
 * Runs the online player jobs of LorbeTo against a local game server and checks both the server's
 * records and what the client saved. The constructor starts a server and points L.URL at it, and
 * Dispose stops it; xUnit makes one instance per test, so every test gets an empty server. Build
 * wires every panel and input by field name, and callers step the engine to run Start and each
 * request. Engine.Reset acts as a new device or a relaunch, and login state lives in
 * playerInfo.dat beside PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using L = LorbeTo.LorbeTo;

/// <summary>The online jobs against the game server stand-in on loopback. WWW posts at once, so a
/// coroutine that yields it goes on in the next frame.</summary>
public class OnlineTests : EngineTest, IDisposable
{
    readonly GameServer server = new GameServer();

    public OnlineTests()
    {
        server.Start();
        L.URL = server.Url;
    }

    public void Dispose() => server.Dispose();

    static string PlayerFile => Path.Combine(Application.persistentDataPath, "playerInfo.dat");

    /// <summary>
    /// Parses the player file and reads isLogin; reading throws if the file is missing, so tests
    /// that expect no file check File.Exists instead.
    /// </summary>
    static bool FileLoggedIn => JsonUtility.FromJson<L.User>(File.ReadAllText(PlayerFile)).isLogin;

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    // The panels, labels, inputs, rows and lists the online jobs read; all objects start hidden.
    static L Build()
    {
        L l = null;
        Engine.Build(() =>
        {
            l = Add<L>();
            // Each name is looked up as a public field of L by reflection; a name with no matching
            // field gives a null FieldInfo and a NullReferenceException.
            foreach (var f in ("registerPanel leaderBoardPanel profilePanel leaguePanel errorText2 leagueIcon leagueIconTab timerText "
                + "messageBox messageTextObject giftText content contentLeage parenterLeagueReward rewardButton rewardmessagePanel "
                + "rCoinText rScoreText rFHText rRHText userIdText coinText scoreText rHelpText fHelpText seasonOnlock totalLevelText "
                + "userLevelText chalengEnd topLeagueText topLeagueFText topLeagueSText topLeagueTText").Split(' '))
                typeof(L).GetField(f).SetValue(l, Obj(f, false, typeof(Text), typeof(Image), typeof(Button)));
            // The seven input fields are set the same way, each with an InputField component.
            foreach (var f in "usernameInput passwordInput emailInput mobileNumber logeUsernameInput LogePasswordInput giftInput".Split(' '))
                typeof(L).GetField(f).SetValue(l, Add<InputField>(f));
            l.pfRankItem = Row("row");
            l.pfLeagueRankItem = Row("leagueRow");
            l.pop = Engine.Asset(Obj("pop"));
            // Three empty challenge dates and one level count of 40 fill the lists the script
            // reads.
            l.challengDates = new List<string> { "", "", "" };
            l.levelCount = new List<int> { 40 };
        });
        // Build does not step; Start runs on the caller's next step.
        return l;
    }

    // A leaderboard row prefab with its three labels: rank, user name, score.
    static GameObject Row(string name)
    {
        var row = Obj(name);
        for (int i = 0; i < 3; i++) Obj("label" + i, true, typeof(Text)).transform.SetParent(row.transform, false);
        return Engine.Asset(row);
    }

    /// <summary>
    /// Reads the labels of the given child row in child order, which is rank, name, score.
    /// </summary>
    static string[] RowTexts(GameObject content, int row) =>
        Array.ConvertAll(content.transform.GetChild(row).gameObject.GetComponentsInChildren<Text>(), t => t.text);

    // A player "ann" who logged in before, with enough levels passed that Start loads the player file.
    static void LoggedIn(int levels)
    {
        PlayerPrefs.SetInt("plastLevelOnlockedA1", levels);
        File.WriteAllText(PlayerFile, "{\"userName\":\"ann\",\"isLogin\":true}");
    }

    [Fact]
    public void RegisterLogsInSendsProgressAndAnotherDeviceGetsItBackThenLogsOut()
    {
        // Score 95, coins 500 and level 11 in game type 0; winning it brings the score to 120 and
        // unlocks level 12, as the data sent below shows.
        PlayerPrefs.SetInt("pscore", 95);
        PlayerPrefs.SetInt("pcurrentCoin", 500);
        PlayerPrefs.SetInt("plastLevelOnlockedA2", 3);
        PlayerPrefs.SetInt(" pGameType", 0);
        PlayerPrefs.SetInt("pCurrentLevel", 11);
        UnityEngine.SceneManagement.SceneManager.LoadScene("level_01");
        WinNextLevel();
        var l = Build();
        Engine.Step();
        l.usernameInput.text = "ann";
        l.passwordInput.text = "pw";
        l.emailInput.text = "ann@example.org";
        // Three steps carry the register request and those that follow it; the server keeps the
        // email and the player file marks the login.
        l.onRegisterUser();
        Engine.Step(3);
        Assert.Equal("ann@example.org", server.Users["ann"].email);
        Assert.True(FileLoggedIn);
        Assert.True(l.leaderBoardPanel.activeSelf);
        // Coins changed after login are what onSendUserData posts: main data starts with score and
        // coins, level data with the last level 12 and the A2 value 3.
        PlayerPrefs.SetInt("pcurrentCoin", 650);
        l.onSendUserData();
        Engine.Step();
        Assert.Equal("120-650-0-0", server.PlayerData["ann"]["mainData"]);
        Assert.Equal("12-3-0-0-0-0-0", server.PlayerData["ann"]["levelData"]);

        // A full reset acts as another device: logging in with the same name restores the score,
        // coins and unlocked levels and loads LevelManager.
        Engine.Reset();
        l = Build();
        Engine.Step();
        l.logeUsernameInput.text = "ann";
        l.LogePasswordInput.text = "pw";
        l.onLogin2();
        Engine.Step(3);
        Assert.Equal("LevelManager", Engine.ActiveScene);
        Assert.Equal(120, Pref("pscore"));
        Assert.Equal(650, Pref("pcurrentCoin"));
        Assert.Equal((12, 12), (Pref("plastLevelOnlocked"), Pref("pgiftLevel")));
        Assert.Equal(3, Pref("plastLevelOnlockedA2"));
        Assert.True(FileLoggedIn);

        // Logout writes isLogin false and loads the start scene.
        l.onLogOut();
        Engine.Step();
        Assert.False(FileLoggedIn);
        Assert.Equal("start", Engine.ActiveScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TakenNameUnknownUserAndWrongPasswordLeaveThePlayerOut()
    {
        // The name already exists with its own email before registering.
        server.Users["ann"] = new GameServer.UserRecord { userName = "ann", password = "pw", email = "a@x" };
        var l = Build();
        Engine.Step();
        l.usernameInput.text = "ann";
        l.passwordInput.text = "pw";
        l.onRegisterUser();
        Engine.Step(3);
        // An unknown name and a wrong password each get a full login round.
        foreach (var (user, pass) in new[] { ("bob", "pw"), ("ann", "bad") })
        {
            l.logeUsernameInput.text = user;
            l.LogePasswordInput.text = pass;
            l.onLogin2();
            Engine.Step(3);
        }
        // The stored email is unchanged, no player file is written and no scene loads; the
        // leaderboard button then opens registration instead.
        Assert.Equal("a@x", server.Users["ann"].email);
        Assert.False(File.Exists(PlayerFile));
        Assert.False(l.player.isLogin);
        Assert.Equal("", Engine.ActiveScene);
        l.onLBPanelActive();
        Assert.True(l.registerPanel.activeSelf);
        Assert.False(l.leaderBoardPanel.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TopPlayersInOrderLeagueCountdownEntryRankAndRewardPaidOnce()
    {
        LoggedIn(80);
        PlayerPrefs.SetInt("pscore", 300);
        PlayerPrefs.SetInt("pcurrentCoin", 50);
        // Times are UTC shifted by 270 minutes, plus the given days and one hour, in the format
        // the league info uses; the league thus ends five days and an hour ahead and the timer
        // shows 5 days.
        string Date(int days) => DateTime.UtcNow.AddMinutes(270).AddDays(days).AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
        server.LeagueInfo = new GameServer.League
        {
            league_start = Date(-2), league_end = Date(5), nextleague_start = Date(9),
            league_count = 3, league_state = 1, reward_coin = 600, reward_help = 10
        };
        server.Scores["topScore"] = new Dictionary<string, int> { ["bob"] = 500, ["cy"] = 100 };
        server.Scores["topLeague"] = new Dictionary<string, int> { ["bob"] = 5 };
        var l = Build();
        Engine.Step(3); // Start: the player file is loaded, the league info asked
        Assert.Equal("5 روز تا اتمام لیگ", TextOf(l.timerText));
        l.gameObject.SetActive(false); // the menu is shown again: the total is counted anew
        l.gameObject.SetActive(true);
        // Enabling again counts the total anew, here the 80 levels set by LoggedIn.
        Assert.Equal(80, Pref("pTotalLevel"));
        l.onLBPanelActive();
        Assert.True(l.leaderBoardPanel.activeSelf);
        Assert.Equal("ann", TextOf(l.userIdText));

        l.onGetTopPlayers(1);
        Engine.Step(2);
        // The fetched top scores merged with the player's own 300 come out ordered by score: 500,
        // 300, 100.
        Assert.Equal(new[] { "bob", "ann", "cy" }, l.playersList.ConvertAll(p => p.userName));
        Assert.Equal(300, l.playersList[1].score);
        Assert.Equal(3, l.content.transform.childCount);
        Assert.Equal(new[] { "1", "bob", "500" }, RowTexts(l.content, 0));
        Assert.Equal(new[] { "2", "ann", "300" }, RowTexts(l.content, 1));
        l.onGetTopPlayers(1); // the tab opened again shows the rows once
        Engine.Step(2);
        Assert.Equal(3, l.content.transform.childCount);

        // The league check shows the panel, picks a level from 10..39, posts a league score of 1
        // and fills two ranked rows with the player second.
        l.leagueChekerFunc();
        Engine.Step(3);
        Assert.True(l.leaguePanel.activeSelf);
        Assert.InRange(Pref("pCurrentLevel"), 10, 39);
        Assert.Equal(1, server.Scores["topLeague"]["ann"]);
        Assert.Equal(2, l.contentLeage.transform.childCount);
        Assert.Equal(2, l.currentRank);
        Assert.Equal(new[] { "2", "ann", "1" }, RowTexts(l.contentLeage, 1));

        // A won league level raises the league score, and the next league level goes on from it.
        int first = Pref("pCurrentLevel");
        l.leagueLevels();
        Assert.Equal(first, WinNextLevel().level);
        Assert.Equal(2, Pref(" pGameType"));
        l = Build();
        Engine.Step(3);
        // A new build and send raise the league score from 1 to 2.
        l.onSendLeaderboard(4);
        Engine.Step();
        Assert.Equal(2, server.Scores["topLeague"]["ann"]);

        server.LeagueInfo.league_state = 2; // the league is over: the rank's reward is offered
        l.onGetLeagueInfo();
        l.onGetRankPlayer();
        Engine.Step(2);
        Assert.True(l.rewardButton.activeSelf);
        l.rewardGet();
        // Expected 50 + 150 + 200 = 400 coins, the 200 being 600 / 6 * 2 in integer division.
        Assert.Equal(50 + 150 + 600 / 6 * 2, Pref("pcurrentCoin"));
        Assert.Equal(1, Pref("pRewardGet"));
        Assert.Equal(1, Pref("pSecondInLeague"));
        Assert.False(l.rewardButton.activeSelf);
        // Asking again after payment keeps the button hidden, so the reward is paid once.
        l.onGetRankPlayer();
        Engine.Step(2);
        Assert.False(l.rewardButton.activeSelf);

        // The next league level is first + 1, still in game type 2.
        l.leagueLevels();
        Engine.Step();
        Assert.Equal("level_01", Engine.ActiveScene);
        Assert.Equal((2, first + 1), (Pref(" pGameType"), Pref("pCurrentLevel")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewMessageShowsOnceAndOpensItsLinkGiftCodePaysOnce()
    {
        LoggedIn(5);
        PlayerPrefs.SetInt("pcurrentCoin", 50);
        // One message numbered 4 whose link has no scheme, and a gift code worth 100 coins and 2
        // helps.
        server.Messages.Add(new GameServer.Message { message = "نسخه جدید", mLink = "example.org/app", messageNum = 4 });
        server.Gifts["NOWRUZ"] = new GameServer.Gift { coin = 100, fhelp = 2, giftIndex = 7, count = 10 };
        var l = Build();
        Engine.Step();
        l.onGetMessage();
        Engine.Step();
        Assert.True(l.messageBox.activeSelf);
        Assert.Equal("نسخه جدید", TextOf(l.messageTextObject));
        // The message number is saved, which keeps the same message from showing again.
        Assert.Equal(4, Pref("pmessageNumber"));
        l.bUpdate();
        Assert.False(l.messageBox.activeSelf);
        Assert.Equal(new[] { "https://example.org/app" }, Application.OpenedURLs);

        Engine.Step();
        // After a relaunch that keeps saved data, the same message stays hidden.
        Engine.Reset(Application.persistentDataPath); // the game starts again
        l = Build();
        Engine.Step();
        l.onGetMessage();
        Engine.Step();
        Assert.False(l.messageBox.activeSelf);

        l.giftInput.text = "NOWRUZ";
        l.onGetGift();
        Engine.Step();
        // 50 + 100 = 150 coins and 2 in pHSumCount; a second use pays nothing, and an unknown code
        // gets its own message.
        Assert.Equal(150, Pref("pcurrentCoin"));
        Assert.Equal(2, Pref("pHSumCount"));
        Assert.Equal("100 سکه - 2 آیتم رایگان ", TextOf(l.giftText));
        l.onGetGift();
        Engine.Step();
        Assert.Equal(150, Pref("pcurrentCoin"));
        Assert.Equal("این کد هدیه قبلا استفاده شده", TextOf(l.giftText));
        l.giftInput.text = "NONE";
        l.onGetGift();
        Engine.Step();
        Assert.Equal("این کد هدیه وجود ندارد", TextOf(l.giftText));
        Assert.Empty(Engine.Errors);
    }
}
