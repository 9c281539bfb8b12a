/*
 * Builds the engine objects the host needs for the first scene and the level scene, then plays
 * words on the level by sending pointer messages. FirstScene makes a hidden back panel and hands
 * it to a new FirstScene component. Level creates a GameManager that reads levels.txt, sixteen
 * tiles in a 4×4 grid with neighbour flags, the coin and score labels, the book, trail, share
 * button, star prefab and a hidden win panel, and links each part to the ones it uses. It keeps
 * the tiles in `tiles` for Play. Play needs an instance from Level, and it reports its result by
 * comparing the manager's found lists before and after the messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the start: the objects that the host builds for the first scene and the
/// level scene, with the inspector values their scripts read (art is blank placeholders).
/// </summary>
public class Scenes
{
    /// <summary>
    /// Each entry is one letter. Level gives every tile this list as horoofAll and makes one blank
    /// sprite per entry, so the letter list and the sprite list always have the same length.
    /// </summary>
    public static readonly string[] Alphabet =
        "ا ب پ ت ث ج چ ح خ د ذ ر ز ژ س ش ص ض ط ظ ع غ ف ق ک گ ل م ن و ه ی آ ئ".Split(' ');

    public gameManager manager;
    public List<horoof> tiles = new List<horoof>();
    /// <summary>
    /// These fields are set only by Level; an instance made any other way has them null.
    /// </summary>
    public GameObject winPanel, book, coinLabel, scoreLabel, lineDrawer, share;

    /// <summary>
    /// The panel is deactivated before the FirstScene component receives it. Only the panel is
    /// returned; the FirstScene object is not kept anywhere.
    /// </summary>
    public static GameObject FirstScene()
    {
        var back = new GameObject("backPanel");
        back.SetActive(false);
        new GameObject("FirstScene").AddComponent<FirstScene>().backPanel = back;
        return back;
    }

    /// <summary>
    /// With worldPositionStays false, the new object keeps its default local transform under the
    /// parent. Without a parent it stays a root object.
    /// </summary>
    static T Part<T>(string name, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Makes count distinct blank sprites; for example, Sprites(5) gives blank0 through blank4.
    /// </summary>
    static List<Sprite> Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = "blank" + i }).ToList();

    /// <summary>The level scene: GameManager with the level data, a 4×4 grid of tiles, the line
    /// drawer, the extra-word book and trail, and the win panel with its reward counters.</summary>
    public static Scenes Level()
    {
        var s = new Scenes();
        var gm = new GameObject("GameManager");
        gm.AddComponent<AudioSource>();
        s.manager = gm.AddComponent<gameManager>();
        // The file is read from the running program's folder. If levels.txt is missing,
        // ReadAllText throws and Level stops with only the GameManager built.
        s.manager.levelData = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels.txt")));
        s.manager.coinPlus = 25;
        s.manager.gameSounds = new List<AudioClip> { new AudioClip(), new AudioClip() };
        s.manager.backGround = Part<Image>("background").gameObject;
        s.manager.themeSprit = Sprites(5);

        s.lineDrawer = Part<LineRenderer>("lineDrawer").gameObject;
        s.lineDrawer.AddComponent<drawLine>().gManager = gm;
        s.manager.lineDrawer = s.lineDrawer;

        var letters = Sprites(Alphabet.Length);
        // Tiles are numbered row by row. For example, i = 6 gives row 1, col 2 and position (1.8 -
        // 2.4, 1.8 - 1.2) = (-0.6, 0.6). x falls as col rises, so col 0 sits at x = 1.8, on the
        // right.
        for (int i = 0; i < 16; i++)
        {
            int row = i / 4, col = i % 4;
            var t = Part<horoof>("harf_" + i);
            t.gameObject.AddComponent<Image>();
            t.gameObject.AddComponent<AudioSource>();
            t.gameObject.AddComponent<Animator>();
            t.transform.position = new Vector3(1.8f - col * 1.2f, 1.8f - row * 1.2f, 0);
            t.firstPos = t.transform.position;
            t.firstScale = 1;
            t.gManager = s.manager;
            t.letterType = t.typeHarf = 1;
            t.javabNum = i;
            t.jCount = 4;
            // Each flag is 1 only where a neighbour exists in that direction. Because col 0 is the
            // rightmost column, rightState needs col > 0. A diagonal flag is the product of two
            // sides, so it is 1 only when both are. Corner i = 0 gets only downLeft among the
            // diagonals.
            t.upState = row > 0 ? 1 : 0;
            t.downState = row < 3 ? 1 : 0;
            t.rightState = col > 0 ? 1 : 0;
            t.leftState = col < 3 ? 1 : 0;
            t.upRight = t.upState * t.rightState;
            t.upLeft = t.upState * t.leftState;
            t.downRight = t.downState * t.rightState;
            t.downLeft = t.downState * t.leftState;
            t.horoofAll = Alphabet.ToList();
            // All six sprite slots on every tile hold the same list instance.
            t.horoofSprit = t.horoofSprit2 = t.horoofSprit3 = t.horoofSprit4 = t.horoofSprit5 = t.horoofSprit6 = letters;
            t.truSound = t.mistSound = t.impact = new AudioClip();
            s.tiles.Add(t);
            // rahnamaJavab receives the tiles in the same order as `tiles`, so index i matches
            // harf_i in both lists.
            s.manager.rahnamaJavab.Add(t.gameObject);
        }

        s.coinLabel = Part<Text>("coinText").gameObject;
        s.coinLabel.AddComponent<textAnimat>().prefsKey = "pcurrentCoin";
        s.scoreLabel = Part<Text>("scoreText").gameObject;
        s.scoreLabel.AddComponent<textAnimat>().prefsKey = "pscore";

        s.book = Part<bookResize>("book").gameObject;
        s.book.AddComponent<AudioSource>();
        s.book.AddComponent<Image>();
        s.book.AddComponent<Button>();
        var bk = s.book.GetComponent<bookResize>();
        bk.gManager = gm;
        bk.maxVal = 3;
        bk.rewardAmount = 25;
        bk.bookSlider = Part<Slider>("bookSlider").gameObject;
        bk.hideCounterText = Part<Text>("hideCounterText").gameObject;
        bk.coinTextRew = Part<Text>("coinTextRew").gameObject;
        // The book reuses the coin label, and so does the star source later, so all three refer to
        // one Text object.
        bk.coinText = s.coinLabel;
        bk.rewardButton = Part<Button>("rewardButton").gameObject;
        bk.reward2xButton = Part<Button>("reward2xButton").gameObject;
        bk.rewardButton.AddComponent<Image>();
        bk.reward2xButton.AddComponent<Image>();
        bk.highLight = new GameObject("highLight");
        bk.bookPanel = new GameObject("bookPanel");
        bk.coinParentPop = new GameObject("coinParentPop");
        bk.winPopPrefab = Engine.Asset(new GameObject("winPop"));
        s.manager.book = s.book;

        var trail = Part<hideTrailInst>("trail");
        trail.gameObject.AddComponent<AudioSource>();
        trail.trailPrefab = Engine.Asset(new GameObject("hideTrail"));
        s.manager.trail = trail.gameObject;

        s.share = Part<NativeScreenshotShare>("share").gameObject;
        s.share.AddComponent<Button>();
        s.share.GetComponent<NativeScreenshotShare>().shareButton = s.share.GetComponent<Button>();
        s.manager.shareManager = s.share.GetComponent<NativeScreenshotShare>();

        // sTarget is not stored in any field, so other code can reach it only by its name.
        new GameObject("sTarget").transform.position = new Vector3(0, 4, 0);
        var star = Engine.Asset(new GameObject("star"));
        star.AddComponent<SpriteRenderer>();
        star.AddComponent<starDestory>().stars = Sprites(5);
        star.AddComponent<instMover>().minDist = 0.05f;
        var stars = Part<coinStarInst>("starSource");
        stars.start = 1;
        stars.starPref = star;
        stars.coinText = s.coinLabel;
        stars.scoreText = s.scoreLabel;

        s.winPanel = new GameObject("winPanel");
        // typer 0 makes the "scorePlus" counter and typer 1 makes "coinPlus". Both sit under the
        // win panel and share the star source and the book's win-pop prefab.
        for (int typer = 0; typer < 2; typer++)
        {
            var count = Part<GiftProcses>(typer == 0 ? "scorePlus" : "coinPlus", s.winPanel);
            count.gameObject.AddComponent<Text>();
            count.gameObject.AddComponent<AudioSource>();
            count.typer = typer;
            count.gameManager = gm;
            count.instSource = stars.gameObject;
            count.winPrefab = bk.winPopPrefab;
            count.parenPop = s.winPanel;
        }
        // The star source is moved under the win panel, so deactivating the panel on the next line
        // hides it too.
        stars.transform.SetParent(s.winPanel.transform, false);
        s.winPanel.SetActive(false);
        s.manager.winPanel = s.winPanel;
        return s;
    }

    /// <summary>Plays a word as the host would send the pointer events: down on a tile holding its
    /// first letter, then exit and enter along tiles holding the others, and up on the pressed tile.</summary>
    public string Play(string word)
    {
        // For each character, the chosen tile must hold that letter and must not be in the path
        // yet. A repeated letter therefore needs a second tile. Among matches, the lowest
        // selectStat wins, then the tile nearest the previous one by firstPos. For the first
        // letter the distance is 0 for every tile, so list order breaks ties.
        var path = new List<horoof>();
        foreach (char c in word)
        {
            var pick = tiles.Where(t => t.harf == c.ToString() && !path.Contains(t))
                .OrderBy(t => t.selectStat)
                .ThenBy(t => path.Count == 0 ? 0 : Vector3.Distance(t.firstPos, path[^1].firstPos))
                .FirstOrDefault();
            // Returns before any message is sent, so a word that can't be placed leaves the board
            // untouched.
            if (pick == null) return "the letters of \"" + word + "\" are not on the board";
            path.Add(pick);
        }
        // The counts are taken before the messages so the checks below can detect growth.
        int found = manager.foundJavab.Count, hidden = manager.foundHide.Count;
        // Messages go in this order. For "abc" on tiles A, B and C: TouchDown A, TouchExit A,
        // TouchEnter B, TouchExit B, TouchEnter C, then TouchUp on A, the first tile, not the
        // last.
        path[0].gameObject.SendMessage("TouchDown");
        for (int i = 1; i < path.Count; i++)
        {
            path[i - 1].gameObject.SendMessage("TouchExit");
            path[i].gameObject.SendMessage("TouchEnter");
        }
        path[0].gameObject.SendMessage("TouchUp");
        // The answer check comes first, so if both lists grew, the word is reported as an answer.
        if (manager.foundJavab.Count > found) return $"answer! ({manager.foundJavab.Count} of {manager.javabha.Count})";
        if (manager.foundHide.Count > hidden) return "a hidden word, into the book";
        return "not an answer";
    }
}
