using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : EngineTest
{
    /// <summary>
    /// Picks the game type and the level through saved values, builds the level scene, and steps
    /// one frame so that its objects have started before the caller uses them.
    /// </summary>
    static Scenes Level(int type = 0, int level = 1)
    {
        PlayerPrefs.SetInt(" pGameType", type);
        PlayerPrefs.SetInt("pCurrentLevel", level);
        Scenes s = null;
        Engine.Build(() => s = Scenes.Level());
        Engine.Step();
        return s;
    }

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>
    /// Steps while the condition holds, capped at 1000 frames so that a condition that never turns
    /// false ends instead of hanging; callers assert the state afterwards.
    /// </summary>
    static void StepWhile(Func<bool> go)
    {
        for (int i = 0; i < 1000 && go(); i++) Engine.Step();
    }

    [Fact]
    public void AnswerMarksTilesWrongWordSoundsMistakeHiddenWordFeedsBookLastAnswerWins()
    {
        PlayerPrefs.SetInt("pcurrentCoin", 100);
        PlayerPrefs.SetInt("plastLevelOnlocked", 9);
        var s = Level();
        var mist = new AudioClip();
        s.tiles.ForEach(t => t.mistSound = mist);
        var line = s.lineDrawer.GetComponent<LineRenderer>();
        // The first four tiles spell the word. Touching down on the first and then leaving each
        // tile and entering the next grows the selection, with one line point per tile.
        var word = s.tiles.GetRange(0, 4);
        word[0].gameObject.SendMessage("TouchDown");
        for (int i = 1; i < 4; i++)
        {
            word[i - 1].gameObject.SendMessage("TouchExit");
            word[i].gameObject.SendMessage("TouchEnter");
        }
        Assert.Equal("کتاب", s.manager.currWordCreate);
        Assert.Equal(4, line.positionCount);
        Assert.Equal(word[3].transform.position.x, line.GetPosition(3).x);
        // Releasing clears the line and leaves the four tiles marked (1, 1, 0), while the fifth
        // tile stays unselected.
        word[0].gameObject.SendMessage("TouchUp");
        Assert.Equal(0, line.positionCount);
        Assert.All(word, t => Assert.Equal((1, 1, 0), (t.selectStat, t.startHarfScale, t.selectPhase)));
        Assert.Equal(0, s.tiles[4].selectStat);

        // A two-letter non-answer must play the mistake clip on exactly its two tiles.
        Assert.Equal("not an answer", s.Play("دز"));
        Assert.Equal(2, s.tiles.Count(t => t.GetComponent<AudioSource>().PlayedOneShots.Contains(mist)));
        // This word raises pHideCounters from 0 to 1 without winning.
        s.Play("سرد");
        Assert.Equal(1, Pref("pHideCounters"));
        Assert.False(s.winPanel.activeSelf);

        // The last answer wins: 100 coins plus 25 gives 125, the score becomes 25, and
        // pCurrentLevel goes from 1 to 2.
        s.Play("درس");
        Assert.True(s.winPanel.activeSelf);
        Assert.Equal((125, 25), (Pref("pcurrentCoin"), Pref("pscore")));
        Assert.Equal((2, 9, 2, 1), (Pref("pgiftLevel"), Pref("plastLevelOnlocked"), Pref("pCurrentLevel"), Pref("PLevManagerShow")));
        // The next scene must not load before about 4 s: at 3.9 s no scene is active, and 0.2 s
        // more brings LevelManager.
        Engine.Run(3.9f);
        Assert.Equal("", Engine.ActiveScene);
        Engine.Run(0.2f);
        Assert.Equal("LevelManager", Engine.ActiveScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GameTypesPayTheirRewardAndSaveTheirProgress()
    {
        var loads = new List<string>();
        // Scene loads are only recorded, so each win leaves behind the name it would have loaded.
        Engine.SceneBuilder = loads.Add;
        // Wins level 7 of the given type and checks the running coin total 4.1 s later, once the
        // reward has been paid.
        void Win(int type, int coins)
        {
            WinAll(Level(type, 7));
            Engine.Run(4.1f);
            Assert.Equal(coins, Pref("pcurrentCoin"));
        }
        // Level 7 is third in the day's list: the next level's index is 3, the next button 4.
        PlayerPrefs.SetString("pLevelNumberChalange", "150-250-7-650-800-");
        Win(1, 150);
        Assert.Equal((3, 4, 0), (Pref("pLevNumChalange"), Pref("pLastUnlocChallangeLevel"), Pref("pChallangeEnd")));
        // Type 2 pays 150 more (150 to 300), moves the level and its high mark from 3 and 2 to 4,
        // and the current level from 7 to 8.
        PlayerPrefs.SetInt("pCh2Level", 3);
        PlayerPrefs.SetInt("pCh2HighLevel", 2);
        Win(2, 300);
        Assert.Equal((4, 4, 8), (Pref("pCh2Level"), Pref("pCh2HighLevel"), Pref("pCurrentLevel")));
        PlayerPrefs.SetInt("pCh3Level", 1);
        PlayerPrefs.SetInt("pmGameLargestLevel", 5);
        // Type 3 leaves the coins at 300, moves pCh3Level from 1 to 2, and keeps the larger stored
        // best of 5.
        Win(3, 300);
        Assert.Equal((2, 5), (Pref("pCh3Level"), Pref("pmGameLargestLevel")));
        // Type 1 returns to LevelManager, while types 2 and 3 reload level_01.
        Assert.Equal(new[] { "LevelManager", "level_01", "level_01" }, loads);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TileShrinksGrowsBackSlidesHomeAndAnswerCellHandsOver()
    {
        var s = Level();
        var t = s.tiles[5];
        // The stray entry must be gone by the time the shrink finishes.
        s.manager.foundJavab.Add("x");
        // Shrink phase 1 lasts several frames until the scale is below 0.02, then reports phase 2;
        // 4.5 s later the tile is back at scale 1 and phase 0.
        t.setHoroofState = 1;
        t.startHarfScale = 1;
        Engine.Step();
        Assert.InRange(t.transform.localScale.x, 0.01f, 0.999f);
        StepWhile(() => t.startHarfScale == 1);
        Assert.Equal(2, t.startHarfScale);
        Assert.True(t.transform.localScale.x < 0.02f);
        Assert.Empty(s.manager.foundJavab);
        Engine.Run(4.5f);
        Assert.Equal((0, 1f), (t.startHarfScale, t.transform.localScale.x));

        // Slide phase 2 brings the tile to zerOPos and then reports 1; within 6 s it is back at
        // firstPos and reports 3.
        t.startHarfPos = 2;
        StepWhile(() => t.startHarfPos == 2);
        Assert.Equal(1, t.startHarfPos);
        Assert.True(Vector3.Distance(t.transform.localPosition, t.zerOPos) < 0.01f);
        Engine.Run(6f);
        Assert.Equal(3, t.startHarfPos);
        Assert.True(Vector3.Distance(t.transform.position, t.firstPos) < 0.01f);

        // An answer cell starting at scale 0.2 grows to 1 within 4.5 s, reaching phase 2;
        // shrinking it then sets its linked tile's startHarfScale to 2.
        JavabCell cell = null;
        Engine.Build(() =>
        {
            cell = Add<JavabCell>();
            cell.firstScale = 1;
            cell.javabRahnama = t.gameObject;
            cell.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        });
        Engine.Run(4.5f);
        Assert.Equal((2, 1f), (cell.startHarfScale, cell.transform.localScale.x));
        cell.startHarfScale = 1;
        StepWhile(() => cell.startHarfScale == 1);
        Assert.True(cell.transform.localScale.x < 0.02f);
        Assert.Equal(2, t.startHarfScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StarBurstSpawnsStarsAndAnswerOffsetsAddUp()
    {
        ParticlesTrueJavab p = null;
        Engine.Build(() =>
        {
            var gm = Add<gameManager>();
            gm.enabled = false;
            gm.particlesCount = 1;
            gm.javabha = new List<string> { "abc", "defg", "hi" };
            p = Add<ParticlesTrueJavab>();
            p.gameManager = gm.gameObject;
            p.stars = Engine.Asset(Obj("star", true, typeof(ConstantForce2D), typeof(Rigidbody2D)));
            p.counter = 1;
        });
        // One second of the first burst makes 21 stars, and asking for one more burst adds another
        // 21.
        Engine.Run(1f);
        Assert.Equal(21, p.transform.childCount);
        p.particlesCountSet(1);
        Engine.Run(1f);
        Assert.Equal(42, p.transform.childCount);
        // The offsets are running sums of the answer lengths: 0, then 0+3=3, then 3+4=7; the last
        // word's length never enters.
        p.getJavabha();
        Assert.Equal(new List<int> { 0, 3, 7 }, p.javabCell);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PopUpFadesClearsAndHidesAndDestoryObjHides()
    {
        popUpManager pop = null;
        GameObject text = null;
        destoryObj d = null;
        Engine.Build(() =>
        {
            text = Label();
            text.GetComponent<Text>().text = "word";
            pop = Obj("pop", true, typeof(Animator)).AddComponent<popUpManager>();
            pop.anim2 = Add<Animator>();
            pop.anim3 = Add<Animator>();
            pop.jText = text;
            pop.animState = 1;
            d = Add<destoryObj>();
        });
        var anim = pop.GetComponent<Animator>();
        // Through 1.9 s after the build, the pop-up's own animator plays nothing and the object is
        // still shown.
        Engine.Run(1.9f);
        Assert.Equal("", anim.CurrentState);
        Assert.True(d.gameObject.activeSelf);
        // With enableState 1, the object hides within 0.2 s.
        d.enableState = 1;
        Engine.Run(0.2f);
        Assert.False(d.gameObject.activeSelf);
        // Counted from the build: at 2.1 s the fade plays with the text still there, by 2.9 s the
        // text is empty, and by 5.1 s the pop-up is hidden, with animState back to 0 and startClip
        // playing.
        Assert.Equal("faidPop_01", pop.anim3.CurrentState);
        Assert.Equal("word", TextOf(text));
        Engine.Run(0.8f);
        Assert.Equal("", TextOf(text));
        Assert.True(pop.gameObject.activeSelf);
        Engine.Run(2.2f);
        Assert.False(pop.gameObject.activeSelf);
        Assert.Equal((0, "startClip"), (pop.animState, anim.CurrentState));
    }

    [Fact]
    public void LightsChaseByIndexAndBackgroundFollowsArena()
    {
        // Arena 2 must select the background sprite at index 1.
        PlayerPrefs.SetInt("pArenaNum", 2);
        var off = new Sprite();
        var on = new Sprite();
        var backs = ListOf(3, i => new Sprite());
        List<lights> ls = null;
        backChanger back = null;
        Engine.Build(() =>
        {
            ls = ListOf(3, i =>
            {
                var l = Obj("light" + i, true, typeof(Image)).AddComponent<lights>();
                l.lightIndex = i;
                l.counter = 0.5f;
                l.lightSprit = new List<Sprite> { off, on };
                return l;
            });
            back = Obj("back", true, typeof(SpriteRenderer)).AddComponent<backChanger>();
            back.backSprit = backs;
        });
        // With counter 0.5, only light 0 is lit on the first frame, and after 0.6 s the lit one
        // has moved to index 1.
        Engine.Step();
        Assert.Equal(new[] { on, off, off }, ls.Select(l => l.GetComponent<Image>().sprite));
        Engine.Run(0.6f);
        Assert.Equal(new[] { off, on, off }, ls.Select(l => l.GetComponent<Image>().sprite));
        Assert.Same(backs[1], back.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void WinCountersReachRewardStarsFlyAndLabelsShowTotals()
    {
        PlayerPrefs.SetInt("pcurrentCoin", 100);
        var s = Level();
        WinAll(s);
        // At 0.3 s after the win, stars fly from starSource above y 0.3, each showing one of its
        // own sprites, and the coin label is still empty.
        Engine.Run(0.3f);
        var source = GameObject.Find("starSource").transform;
        Assert.NotEqual(0, source.childCount);
        var star = source.GetChild(0);
        Assert.Contains(star.GetComponent<SpriteRenderer>().sprite, star.GetComponent<starDestory>().stars);
        Assert.True(star.position.y > 0.3f);
        Assert.Equal("", TextOf(s.coinLabel));
        // By 2.5 s every star is gone, start is back at 0, and the labels show 100+25=125 coins
        // and a score of 25.
        Engine.Run(2.2f);
        Assert.Equal(0, source.childCount);
        Assert.Equal(0, source.GetComponent<coinStarInst>().start);
        Assert.Equal(("125", "25"), (TextOf(s.coinLabel), TextOf(s.scoreLabel)));
        Assert.Equal(("25 + ", "25 + "), (TextOf(GameObject.Find("coinPlus")), TextOf(GameObject.Find("scorePlus"))));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HelpPageForArenaLevelAndTypeWithLetterInputOffThenOn()
    {
        gameManager gm = null;
        List<GameObject> pages = null;
        // Rebuilds a game manager and a help manager with eleven hidden pages and the given type,
        // arena and level, steps one frame, and returns the help manager.
        helpManage Help(int type, int arena, int level)
        {
            helpManage h = null;
            Engine.Build(() =>
            {
                gm = Add<gameManager>();
                gm.enabled = false;
                pages = ListOf(11, i => Obj("page" + i, false));
                h = Add<helpManage>();
                h.gManager = gm.gameObject;
                h.helpPage = pages;
                (h.gameType, h.arenaNumber, h.currentLevel) = (type, arena, level);
            });
            Engine.Step();
            return h;
        }
        int Shown() => pages.FindIndex(p => p.activeSelf);

        // Type 0, arena 1, level 2 shows page 7 and sets touchState to 2; sendEnableSwipe sets it
        // back to 0.
        var help = Help(0, 1, 2);
        Assert.Equal((2, 7), (gm.touchState, Shown()));
        help.sendEnableSwipe();
        Assert.Equal(0, gm.touchState);
        Help(0, 4, 9);
        Assert.Equal(4, Shown());
        // Type 1 shows no page at first; after addDailyCounter sets pDailyHelpCount to 1, the same
        // setup shows page 2.
        Help(1, 0, 2);
        Assert.Equal(-1, Shown());
        help.addDailyCounter();
        Assert.Equal(1, Pref("pDailyHelpCount"));
        Help(1, 0, 2);
        Assert.Equal(2, Shown());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BookCountsHiddenWordsPaysWhenFullDoubleAfterVideoAndCarriesOver()
    {
        PlayerPrefs.SetInt("pcurrentCoin", 100);
        PlayerPrefs.SetInt("pHideCounters", 2);
        var s = Level();
        var book = s.book.GetComponent<bookResize>();
        var video = book.reward2xButton.GetComponent<Button>();
        // The highlight starts hidden and the video button off, before any hidden word has been
        // found.
        book.highLight.SetActive(false);
        Assert.False(video.enabled);
        // A hidden word raises the count from 2 to 3; one frame later the highlight and the video
        // button are on.
        s.Play("تاب");
        Assert.Equal(3, Pref("pHideCounters"));
        Engine.Step();
        Assert.True(book.highLight.activeSelf);
        Assert.True(video.enabled);
        // The same word played twice counts only once, so the count goes from 3 to 4.
        s.Play("سرد");
        s.Play("سرد");
        Assert.Equal(4, Pref("pHideCounters"));

        // The reward pays 25 (100 to 125), drops the count from 4 to 1, and hides the highlight.
        book.rewardHideWord(1);
        Assert.Equal((125, 1), (Pref("pcurrentCoin"), Pref("pHideCounters")));
        Assert.Equal(("125", "3 / 1"), (TextOf(s.coinLabel), TextOf(book.hideCounterText)));
        Assert.False(book.highLight.activeSelf);

        // After two icon resizes, the video pays double, 50 (125 to 175), and clears the count to
        // 0.
        book.resizeBookIcon();
        book.resizeBookIcon();
        book.VideoShow();
        Assert.Equal((175, 0), (Pref("pcurrentCoin"), Pref("pHideCounters")));
        Assert.Empty(Engine.Errors);
    }
}
