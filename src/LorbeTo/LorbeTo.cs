/*
 * Connects the game's menus to a PHP web backend through form POSTs. It handles registration and
 * login, cloud save and restore of progress kept in PlayerPrefs, gift codes, leaderboards, a
 * league with countdowns and rank rewards, and server messages. Every network call is a coroutine
 * that builds a WWWForm, yields on a WWW request and parses the JSON reply, either with
 * JsonUtility into small response classes or with SimpleJSON for arrays. PlayerPrefs keys are the
 * state shared with the rest of the game: coins, help counts, unlocked levels per arena, league
 * counters and dash-separated lists. The logged-in User lives in a file under persistentDataPath,
 * and its isLogin flag gates most requests. League data flows from getLeagueInfo into fields and
 * PlayerPrefs, then into timeManag, the leaderboard fetches and the rank lookup that decides
 * whether a reward can be claimed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using System.Text;
using SimpleJSON;

namespace LorbeTo
{
    /// <summary>
    /// Holds the UI references wired in the Inspector and drives every server request; OnEnable
    /// sums the level counters before Start decides whether to load the saved user and sync with
    /// the server.
    /// </summary>
    public class LorbeTo : MonoBehaviour
    {

        /// <summary>
        /// Every request appends a script name such as getGift.php to this base, so it must end
        /// with a slash for the joined path to be valid.
        /// </summary>
        public static string URL = "https://game-server.example/mahrokh/";

        /// <summary>
        /// Reply of getMessage.php; messageNum is compared with the locally stored number so each
        /// message is shown only once, and mLink is what bUpdate opens.
        /// </summary>
        [System.Serializable]
        public class MessageResponse
        {
            public string message;
            public string mLink;
            public int messageNum;
            public int messageType;
            public bool success;
            public string error;
        }

        /// <summary>
        /// Reply of loadPlayerData.php; each data field is a dash-separated string in the layout
        /// onSendUserData builds, and startGetData splits them back into PlayerPrefs.
        /// </summary>
        [System.Serializable]
        public class UserSaveDataReq
        {
            public string mainData;
            public string levelData;
            public string coinData;
            public string giftIndexList;
            public string otherData;
            public string achivFullList;

            public string message;
            public bool success;

            public UserSaveDataReq(string mainData1, string levelData1, string coinData1, string otherData1, string giftIndexList1, string achivFullList1, string message1, bool success1)
            {
                this.mainData = mainData1;
                this.levelData = levelData1;
                this.coinData = coinData1;
                this.otherData = otherData1;
                this.giftIndexList = giftIndexList1;
                this.achivFullList = achivFullList1;
                this.message = message1;
                this.success = success1;
            }
        }


        /// <summary>
        /// Account record that is parsed from the login reply and also written to and read from
        /// playerInfo.dat; isLogin is set locally after a successful login, cleared on logout, and
        /// checked first by most requests.
        /// </summary>
        [System.Serializable]
        public class User
        {
            public string name;
            public string userName;
            public string email;
            public string phoneNumber;
            public bool isGuest;
            public string message;
            public bool success;
            public bool isLogin;


            public User(string name1, string userName1, string email1, string phoneNumber1, bool isGuest1, bool success1, string message1, bool isLogin1)
            {
                this.name = name1;
                this.userName = userName1;
                this.email = email1;
                this.phoneNumber = phoneNumber1;
                this.isGuest = isGuest1;
                this.message = message1;
                this.success = success1;
                this.isLogin = isLogin1;

            }
        }

        /// <summary>
        /// Sum of the seven plastLevelOnlocked arena counters, filled by proccesUserLevel; Start
        /// loads the user when it is above 1 and fetches league info when it is above 74.
        /// </summary>
        public int totalLevelOnlocked;

        public GameObject profilePanel;
        public GameObject leaguePanel;
        public GameObject leaderBoardPanel;

        public GameObject registerPanel;
        public GameObject loginPanel;

        public GameObject registerErrorPanel;
        public Text registerErrorText;
        public GameObject loginErrorPanel;
        public Text loginErrorText;

        public InputField mobileNumber;
        public InputField emailInput;
        public InputField usernameInput;
        public InputField passwordInput;
        public InputField confirmPasswordInput;

        public InputField logeUsernameInput;
        public InputField LogePasswordInput;

        public InputField oldPassInput;
        public InputField newPassInput;
        public InputField confirmNewPassInput;
        public InputField forgetUsernameInput;

        public GameObject pfRankItem;
        public GameObject prefabRank;
        public GameObject pfLeagueRankItem;

        public GameObject content;
        public GameObject content2;
        public GameObject content3;
        public GameObject contentLeage;
        public GameObject contentParent;


        /// <summary>
        /// Date and time parts of the shifted UTC clock in timeManag; they are refreshed only when
        /// timeManag recomputes the countdowns.
        /// </summary>
        [Header("TimeManagerParametrs")]
        public int seconds;
        public int minutes;
        public int hours;
        public int day;
        public int month;
        public int year;
        public DateTime iranTime;
        public GameObject timerText;

        /// <summary>
        /// strTime is the countdown label timeManag writes to timerText; toStrTime and toEndTime
        /// render the start and end deltas as days, hours, minutes and seconds.
        /// </summary>
        public string strTime;
        public string strDate;
        public string toStrTime;
        public string toEndTime;

        /// <summary>
        /// League values copied from getLeagueInfo. leagueState selects the countdown: 0 counts to
        /// challengDates[0], 1 to challengDates[1] with play enabled, 2 to challengDates[2] and
        /// allows rewards, and 3 marks the league inactive.
        /// </summary>
        public int currentLeague;
        public int lastLeague;
        public int leagueType;
        public int leagueState;
        public int rewardCoin;
        public int rewardHelp;
        public int leagueTime;

        /// <summary>
        /// Deltas from the shifted current time to the league start and end. timeManag recomputes
        /// them only when the watched one is at most one hour, and they start at zero, so the first
        /// call always recomputes.
        /// </summary>
        public DateTime startLeagueTime;
        public DateTime endLeagueTime;
        public TimeSpan startDeltaTime;
        public TimeSpan endDeltaTime;
        /// <summary>
        /// Total hours left on whichever delta the current leagueState watches.
        /// </summary>
        public double timeCheker;

        public GameObject playLeagueButton;
        public GameObject rewardButton;

        /// <summary>
        /// Must already hold at least three entries before getLeagueInfo runs, because it assigns
        /// indexes 0 to 2 instead of adding; timeManag parses the strings with Convert.ToDateTime
        /// using the current culture.
        /// </summary>
        public List<string> challengDates;
        public GameObject leagueIcon;
        public GameObject leagueIconTab;


        public GameObject messageBox;
        public GameObject messageTextObject;
        public string messageLink;

        /// <summary>
        /// messageNumber is the latest number from the server, and lastMessageNumber is the highest
        /// one already shown, also persisted as pmessageNumber.
        /// </summary>
        public int messageNumber;
        public int lastMessageNumber;
        public int messageType;

        public GameObject startCanvas;
        public GameObject errorText2;

        public GameObject messagePanel;
        public GameObject rewardmessagePanel;
        public GameObject messageText;


        /// <summary>
        /// startLeague mirrors pStartLeagu, which stays 0 until a first league level has been
        /// picked; levelCount[0] is the exclusive upper bound for that random level.
        /// </summary>
        public int startLeague;
        public List<int> levelCount;
        public GameObject escObj;
        /// <summary>
        /// This user's rank and score in the league table, set by getRankPlayer and read by
        /// chekReward and rewardGet.
        /// </summary>
        public int currentRank;
        public int currentScore;

        public GameObject pop;
        public GameObject parenterLeagueReward;

        public int currentCoin;
        public int freeHelpCount;
        public int refreshHelpCount;
        public int leagueLevel;

        public GameObject rCoinText;
        public GameObject rScoreText;
        public GameObject rRHText;
        public GameObject rFHText;

        public InputField giftInput;
        public GameObject giftText;
        /// <summary>
        /// Dash-terminated list of gift indexes already redeemed on this device, for example
        /// "3-7-"; mirrors pGiftIndexList.
        /// </summary>
        public string giftIndexList;

        /// <summary>
        /// Set by onLogin to 1 and by onLogin2 to 2, or to 3 when a stored flag is set. loginUser
        /// reads it only after its request returns: 2 downloads save data, while 1 and 3 upload
        /// local progress.
        /// </summary>
        public int loginType;

        [Header("profile Parametrs")]
        public GameObject coinText;
        public GameObject scoreText;
        public GameObject rHelpText;
        public GameObject fHelpText;

        public GameObject seasonOnlock;
        public GameObject chalengEnd;

        public GameObject totalLevelText;

        public GameObject topLeagueText;

        public GameObject topLeagueFText;
        public GameObject topLeagueSText;
        public GameObject topLeagueTText;





        public GameObject userIdText;
        public GameObject userLevelText;

        /// <summary>
        /// Current account; loadPlayer replaces it when the save file parses, and onLogOut clears
        /// its fields.
        /// </summary>
        public User player;
        /// <summary>
        /// Rows of the last leaderboard or rank reply; getTopPlayers and getRankPlayer each replace
        /// it with a new list.
        /// </summary>
        public List<TopPlayers> playersList;

        /// <summary>
        /// Shared by every request coroutine. Each one assigns a fresh form and hands it to WWW
        /// before its first yield, so coroutines running side by side never post each other's
        /// fields.
        /// </summary>
        WWWForm form;
        /// <summary>
        /// One leaderboard row; rank is the 1-based list position in getTopPlayers and the rank
        /// sent by the server in getRankPlayer.
        /// </summary>
        [System.Serializable]
        public class TopPlayers
        {
            public string userName;
            public int score;
            public int rank;

            public TopPlayers(string newUserName, int newRank, int newScore)
            {
                this.userName = newUserName;
                this.score = newScore;
                this.rank = newRank;
            }
        }
        /// <summary>
        /// Reply of getGift.php: giftIndex 0 means the code is unknown, giftCount 0 means it has no
        /// uses left, and coin, rhelp and fhelp are the amounts granted.
        /// </summary>
        [System.Serializable]
        public class GiftResponse
        {
            public string message;
            public int coin;
            public int rhelp;
            public int fhelp;
            public int giftIndex;
            public int giftCount;

            public bool success;
            public string error;
        }
        /// <summary>
        /// Redeems a gift code for a logged-in user. The server resolves the code, and the client
        /// grants the reward only if the code's index is not yet in the local dash-separated list;
        /// it then appends the index so the same code is refused next time. Nothing is shown when
        /// the request fails or the user is logged out.
        /// </summary>
        IEnumerator getGift(string giftCode)
        {
            if (player.isLogin)
            {
                form = new WWWForm();
                form.AddField("giftCode", giftCode);

                // The coroutine pauses at the yield until the request finishes; a non-empty
                // w.error skips all handling.
                WWW w = new WWW(URL + "getGift.php", form);
                yield return w;
                if (string.IsNullOrEmpty(w.error))
                {
                    GiftResponse c = JsonUtility.FromJson<GiftResponse>(w.text);
                    // The reward path needs success true and an empty error string; any error text
                    // is only printed and the code is not applied.
                    if (c.success != false)
                    {
                        if (c.error != "")
                        {
                            print(c.error);
                        }
                        else
                        {


                            int giftCodeIndex = c.giftIndex;
                            int giftCountIndex = c.giftCount;

                            // The checks run in order: unknown code (index 0), then exhausted code
                            // (count 0), then the local list of redeemed codes.
                            if (giftCodeIndex != 0)
                            {
                                if (giftCountIndex != 0)
                                {
                                    //====Get local GiftPlayerPrefed
                                    giftIndexList = PlayerPrefs.GetString("pGiftIndexList");


                                    // An empty list means nothing has been redeemed on this
                                    // device, because PlayerPrefs returns an empty string for a
                                    // missing key; the else branch then grants the gift without a
                                    // duplicate check.
                                    if (giftIndexList.Length != 0)
                                    {
                                        //Split String to char ===============
                                        string[] chars = giftIndexList.Split('-');


                                        //====== count stored indexes that differ from this gift=====
                                        int giftsCount = 0;
                                        // The list always ends with a dash, so Split leaves an
                                        // empty last piece that this loop skips. Example: "3-7-"
                                        // gives ["3","7",""]. For gift 5 both entries differ,
                                        // giftsCount reaches 2 and the gift is granted; for gift 7
                                        // giftsCount stays 1 and the gift is refused.
                                        for (int i = 0; i < (chars.Length - 1); i++)
                                        {
                                            int currentNum = 0;
                                            // TryParse yields 0 for a piece that is not a number;
                                            // giftIndex 0 was already rejected above, so such a
                                            // piece always counts as different.
                                            int.TryParse(chars[i], out currentNum);

                                            if (currentNum != giftCodeIndex)
                                            {
                                                giftsCount++;
                                            }

                                            print("i = " + i + "   gCount = " + giftsCount + "   curNum = " + currentNum
                                                + "   giftIndex =" + giftCodeIndex);
                                        }

                                        // The gift is granted only when every stored index
                                        // differed from this gift's index.
                                        if (giftsCount == (chars.Length - 1))
                                        {

                                            string giftMessage = c.message;
                                            // Appends the index with a trailing dash, keeping the
                                            // format that the loop above and onSendUserData
                                            // expect.
                                            giftIndexList = giftIndexList + giftCodeIndex + "-";
                                            PlayerPrefs.SetString("pGiftIndexList", giftIndexList);
                                            print(giftIndexList);

                                            /////======== Get Coin=======
                                            int tokenCoin = c.coin;
                                            int tokenHelpType1 = c.rhelp;
                                            int tokenHelpType2 = c.fhelp;

                                            int curCoin = PlayerPrefs.GetInt("pcurrentCoin");
                                            int curHelp1 = PlayerPrefs.GetInt("pHSumCount");
                                            int curHelp2 = PlayerPrefs.GetInt("pHMistakCount");
                                            curCoin = curCoin + tokenCoin;
                                            // fhelp is added to pHSumCount and rhelp to
                                            // pHMistakCount, the counters profileTexter shows as
                                            // free and refresh helps.
                                            curHelp1 = curHelp1 + tokenHelpType2;
                                            curHelp2 = curHelp2 + tokenHelpType1;
                                            PlayerPrefs.SetInt("pcurrentCoin", curCoin);
                                            PlayerPrefs.SetInt("pHSumCount", curHelp1);
                                            PlayerPrefs.SetInt("pHMistakCount", curHelp2);
                                            giftText.SetActive(true);
                                            // When coins were granted, the label lists the coins
                                            // and free items; otherwise it shows the server's
                                            // message text.
                                            if (tokenCoin > 0)
                                            {
                                                giftText.GetComponent<Text>().text = tokenCoin + " سکه - "
                                                    + tokenHelpType2 + " آیتم رایگان ";
                                            }
                                            else
                                            {
                                                giftText.GetComponent<Text>().text = giftMessage;
                                            }

                                            print("OK" + giftMessage + "  Code: " + tokenCoin + "  rhelp: " + tokenHelpType1 + "  fhelp: " + tokenHelpType2);


                                        }
                                        else
                                        {
                                            // Shown when this code's index is already in the local
                                            // list.
                                            giftText.SetActive(true);
                                            giftText.GetComponent<Text>().text = "این کد هدیه قبلا استفاده شده";
                                            print(giftIndexList + " and " + chars.Length);
                                        }
                                    }
                                    else
                                    {
                                        // Same grant as above, for the first gift on this device;
                                        // giftIndexList is empty here, so the saved list becomes
                                        // just this index and a dash, for example "4-".
                                        string giftMessage = c.message;
                                        giftIndexList = giftIndexList + giftCodeIndex + "-";
                                        PlayerPrefs.SetString("pGiftIndexList", giftIndexList);
                                        print(giftIndexList);

                                        /////======== Get Coin=======
                                        int tokenCoin = c.coin;
                                        int tokenHelpType1 = c.rhelp;
                                        int tokenHelpType2 = c.fhelp;

                                        int curCoin = PlayerPrefs.GetInt("pcurrentCoin");
                                        int curHelp1 = PlayerPrefs.GetInt("pHSumCount");
                                        int curHelp2 = PlayerPrefs.GetInt("pHMistakCount");
                                        curCoin = curCoin + tokenCoin;
                                        curHelp1 = curHelp1 + tokenHelpType2;
                                        curHelp2 = curHelp2 + tokenHelpType1;
                                        PlayerPrefs.SetInt("pcurrentCoin", curCoin);
                                        PlayerPrefs.SetInt("pHSumCount", curHelp1);
                                        PlayerPrefs.SetInt("pHMistakCount", curHelp2);
                                        giftText.SetActive(true);
                                        if (tokenCoin > 0)
                                        {
                                            giftText.GetComponent<Text>().text = tokenCoin + " سکه - "
                                                + tokenHelpType2 + " آیتم رایگان ";
                                        }
                                        else
                                        {
                                            giftText.GetComponent<Text>().text = giftMessage;
                                        }

                                        print("OK" + giftMessage + "  Code: " + tokenCoin + "  rhelp: " + tokenHelpType1 + "  fhelp: " + tokenHelpType2);
                                    }
                                }
                                else
                                {
                                    // Shown when the server reports that the code has no uses
                                    // left.
                                    giftText.SetActive(true);
                                    giftText.GetComponent<Text>().text = "این کد هدیه تمام شده";
                                    print(giftIndexList);
                                }
                            }
                            else
                            {

                                // Shown when the server reports that the code does not exist.
                                giftText.SetActive(true);
                                giftText.GetComponent<Text>().text = "این کد هدیه وجود ندارد";
                                print(giftIndexList);
                            }




                            print("successful.");
                            print(w.text);

                        }
                    }
                    else
                    {
                        print("An error occured");
                    }

                }
            }
        }

        /// <summary>
        /// Button handler that redeems the code typed into giftInput.
        /// </summary>
        public void onGetGift()
        {
            StartCoroutine(getGift(giftInput.text));

        }
        /// <summary>
        /// Unity calls OnEnable before Start, so totalLevelOnlocked is already summed when Start
        /// checks it.
        /// </summary>
        private void OnEnable()
        {

            proccesUserLevel();
        }
        /// <summary>
        /// Restores the saved account when more than one level is unlocked. For a logged-in user it
        /// uploads local progress, enables the league icon and, with more than 74 levels, fetches
        /// league info; otherwise it shows the error text.
        /// </summary>
        void Start()
        {

            // Loads the number of the last message shown, so getMessage only displays newer ones.
            lastMessageNumber = PlayerPrefs.GetInt("pmessageNumber");
            if (totalLevelOnlocked > 1)
            {
                loadPlayer();

            }
            if (player.isLogin)
            {
                Debug.Log(player.userName);
                // Uploads local PlayerPrefs progress to the server on every start while logged in.
                onSendUserData();
                leagueIcon.GetComponent<Button>().enabled = true;
                leagueIcon.GetComponent<Image>().color = Color.white;
                leagueIconTab.GetComponent<Image>().color = Color.white;
                if (totalLevelOnlocked > 74)
                {
                    onGetLeagueInfo();
                }
            }
            else
            {
                Debug.Log(player.isLogin + "Login");
                errorText2.SetActive(true);
            }

        }

        /// <summary>
        /// Derives two totals from PlayerPrefs: pUserLevel is league placements plus finished
        /// challenges plus achievements, and pTotalLevel is the sum of unlocked levels across the
        /// seven arenas.
        /// </summary>
        public void proccesUserLevel()
        {

            int a = PlayerPrefs.GetInt("pFirstInLeague");
            int b = PlayerPrefs.GetInt("pSecondInLeague");
            int c = PlayerPrefs.GetInt("pThirdInLeague");
            int d = PlayerPrefs.GetInt("pFourInLeague");
            int e = PlayerPrefs.GetInt("pFiveInLeague");
            int f = PlayerPrefs.GetInt("pChalengEndCount");

            // pAchiveList is dash-terminated, so the count is the number of pieces minus one:
            // "2-5-9-" splits into four pieces and gives 3, while an empty list gives one piece
            // and 0.
            string[] chars = PlayerPrefs.GetString("pAchiveList").Split('-');
            int g = chars.Length - 1;

            int totalLevel = a + b + c + d + e + f + g;
            PlayerPrefs.SetInt("pUserLevel", totalLevel);

            //###  totalLevelOnlocked
            totalLevelOnlocked = PlayerPrefs.GetInt("plastLevelOnlockedA1");
            totalLevelOnlocked = totalLevelOnlocked + PlayerPrefs.GetInt("plastLevelOnlockedA2");
            totalLevelOnlocked = totalLevelOnlocked + PlayerPrefs.GetInt("plastLevelOnlockedA3");
            totalLevelOnlocked = totalLevelOnlocked + PlayerPrefs.GetInt("plastLevelOnlockedA4");
            totalLevelOnlocked = totalLevelOnlocked + PlayerPrefs.GetInt("plastLevelOnlockedA5");
            totalLevelOnlocked = totalLevelOnlocked + PlayerPrefs.GetInt("plastLevelOnlockedA6");
            totalLevelOnlocked = totalLevelOnlocked + PlayerPrefs.GetInt("plastLevelOnlockedA7");
            PlayerPrefs.SetInt("pTotalLevel", totalLevelOnlocked);
        }


        /// <summary>
        /// Fills the profile panel from PlayerPrefs for a logged-in user and leaves it untouched
        /// otherwise.
        /// </summary>
        public void profileTexter()
        {
            if (player.isLogin)
            {
                userIdText.GetComponent<Text>().text = player.userName;

                int scoreH = PlayerPrefs.GetInt("pscore");
                int coinH = PlayerPrefs.GetInt("pcurrentCoin");
                int hsumCount = PlayerPrefs.GetInt("pHSumCount");
                int hmisCount = PlayerPrefs.GetInt("pHMistakCount");

                coinText.GetComponent<Text>().text = coinH.ToString();
                scoreText.GetComponent<Text>().text = scoreH.ToString();
                rHelpText.GetComponent<Text>().text = hmisCount.ToString();
                fHelpText.GetComponent<Text>().text = hsumCount.ToString();

                int levelUnlockedA1 = PlayerPrefs.GetInt("plastLevelOnlockedA1");
                int levelUnlockedA2 = PlayerPrefs.GetInt("plastLevelOnlockedA2");
                int levelUnlockedA3 = PlayerPrefs.GetInt("plastLevelOnlockedA3");
                int levelUnlockedA4 = PlayerPrefs.GetInt("plastLevelOnlockedA4");
                int levelUnlockedA5 = PlayerPrefs.GetInt("plastLevelOnlockedA5");
                int levelUnlockedA6 = PlayerPrefs.GetInt("plastLevelOnlockedA6");
                int levelUnlockedA7 = PlayerPrefs.GetInt("plastLevelOnlockedA7");
                int totalLevels = levelUnlockedA1 + levelUnlockedA2 + levelUnlockedA3 + levelUnlockedA4 + levelUnlockedA5 + levelUnlockedA6 + levelUnlockedA7;

                // Shows the highest arena from 6 down to 2 that has an unlocked level, else 1;
                // arena 7 counts toward the total but is not checked here.
                if (levelUnlockedA6 >= 1)
                {
                    seasonOnlock.GetComponent<Text>().text = "6";
                }
                else if (levelUnlockedA5 >= 1)
                {
                    seasonOnlock.GetComponent<Text>().text = "5";
                }
                else if (levelUnlockedA4 >= 1)
                {
                    seasonOnlock.GetComponent<Text>().text = "4";

                }
                else if (levelUnlockedA3 >= 1)
                {
                    seasonOnlock.GetComponent<Text>().text = "3";

                }
                else if (levelUnlockedA2 >= 1)
                {
                    seasonOnlock.GetComponent<Text>().text = "2";

                }
                else
                {
                    seasonOnlock.GetComponent<Text>().text = "1";
                }

                totalLevelText.GetComponent<Text>().text = totalLevels.ToString();





                int a = PlayerPrefs.GetInt("pFirstInLeague");
                int b = PlayerPrefs.GetInt("pSecondInLeague");
                int c = PlayerPrefs.GetInt("pThirdInLeague");
                int d = PlayerPrefs.GetInt("pFourInLeague");
                int e = PlayerPrefs.GetInt("pFiveInLeague");
                int f = PlayerPrefs.GetInt("pChalengEndCount");

                string[] chars = PlayerPrefs.GetString("pAchiveList").Split('-');
                int g = chars.Length - 1;

                // Same user-level formula as proccesUserLevel, recomputed here instead of being
                // read from pUserLevel.
                int totalLevel = a + b + c + d + e + f + g;


                userLevelText.GetComponent<Text>().text = "سطح هوش : " + totalLevel.ToString();

                // The top-league count adds the five placement counters; rewardGet puts ranks 5 to
                // 7 into the fifth one.
                int topLeagueCount = a + b + c + d + e;
                chalengEnd.GetComponent<Text>().text = f.ToString();
                topLeagueText.GetComponent<Text>().text = topLeagueCount.ToString();
                topLeagueFText.GetComponent<Text>().text = a.ToString();
                topLeagueSText.GetComponent<Text>().text = b.ToString();
                topLeagueTText.GetComponent<Text>().text = c.ToString();
            }

        }

        /// <summary>
        /// Updates the league countdown label and the play button from leagueState and
        /// challengDates. It recomputes only when the watched delta is one hour or less, including
        /// zero or negative values, which always holds on the first call because the deltas start
        /// at zero. Otherwise only the league icon is refreshed.
        /// </summary>
        public void timeManag()
        {
            if (leagueState == 1)
            {
                timeCheker = endDeltaTime.TotalHours;
            }
            else
            {
                timeCheker = startDeltaTime.TotalHours;

            }
            if (timeCheker <= 1)
            {

                if (leagueState != 3)
                {
                    // Current time is UTC plus 270 minutes (4.5 hours); every league date is
                    // compared against this shifted clock.
                    iranTime = DateTime.UtcNow.AddMinutes(270);


                    seconds = iranTime.Second;
                    minutes = iranTime.Minute;
                    hours = iranTime.Hour;
                    day = iranTime.Day;
                    month = iranTime.Month;
                    year = iranTime.Year;

                }
                // Each state measures to a different date: state 0 to challengDates[0], state 1 to
                // challengDates[1] and state 2 to challengDates[2]; state 3 keeps the old deltas.
                if (leagueState == 0)
                {
                    startLeagueTime = Convert.ToDateTime(challengDates[0]);
                    startDeltaTime = startLeagueTime - iranTime;

                }
                else if (leagueState == 1)
                {
                    endLeagueTime = Convert.ToDateTime(challengDates[1]);
                    endDeltaTime = endLeagueTime - iranTime;
                }
                else if (leagueState == 2)
                {

                    startLeagueTime = Convert.ToDateTime(challengDates[2]);
                    startDeltaTime = startLeagueTime - iranTime;

                }
                if (leagueState == 0)
                {
                    if (playLeagueButton)
                    {
                        playLeagueButton.GetComponent<Button>().enabled = false;
                        playLeagueButton.GetComponent<Image>().color = Color.gray;
                    }
                    // The unit depends on size. Above 48 hours it shows whole days (50 hours gives
                    // 2); above 1 hour, whole hours; when the minutes component exceeds 1, whole
                    // total minutes; else seconds. A seconds component of zero or less shows an
                    // error label instead.
                    if (startDeltaTime.TotalHours > 48)
                    {
                        strTime = ((int)startDeltaTime.TotalDays) + "روز تا لیگ بعدی";
                    }
                    else if (startDeltaTime.TotalHours > 1)
                    {
                        strTime = ((int)startDeltaTime.TotalHours) + "ساعت تا لیگ بعدی";
                    }
                    else if (startDeltaTime.Minutes > 1)
                    {
                        int a = ((int)startDeltaTime.TotalMinutes);
                        strTime = a + " دقیقه تا لیگ بعدی";
                    }
                    else
                    {
                        int a = ((int)startDeltaTime.TotalSeconds);

                        strTime = a + " ثانیه تا لیگ بعدی";
                        if (startDeltaTime.Seconds <= 0)
                        {
                            strTime = " اختلال در دریافت اطلاعات لیگ";
                        }
                    }
                }
                if (leagueState == 1)
                {

                    if (playLeagueButton)
                    {
                        playLeagueButton.GetComponent<Button>().enabled = true;
                        playLeagueButton.GetComponent<Image>().color = Color.white;
                        // Entering a running league clears pRewardGet, but only when a play button
                        // exists, so the next ended league can grant a reward again.
                        PlayerPrefs.SetInt("pRewardGet", 0);
                    }
                    if (endDeltaTime.TotalHours > 48)
                    {
                        strTime = ((int)endDeltaTime.TotalDays) + " روز تا اتمام لیگ";
                    }
                    else if (endDeltaTime.TotalHours > 1)
                    {
                        strTime = ((int)endDeltaTime.TotalHours) + " ساعت تا اتمام لیگ";
                    }
                    else if (endDeltaTime.Minutes > 1)
                    {
                        int a = ((int)endDeltaTime.TotalMinutes);
                        strTime = a + " دقیقه تا اتمام لیگ";
                    }
                    else
                    {
                        int a = ((int)endDeltaTime.TotalSeconds);

                        strTime = a + " ثانیه تا اتمام لیگ";
                        if (endDeltaTime.Seconds <= 0)
                        {
                            strTime = " اختلال در دریافت اطلاعات لیگ";
                        }
                    }
                }
                if (leagueState == 2)
                {
                    if (playLeagueButton)
                    {
                        playLeagueButton.GetComponent<Button>().enabled = false;
                        playLeagueButton.GetComponent<Image>().color = Color.gray;
                    }

                    if (startDeltaTime.TotalHours > 48)
                    {
                        strTime = ((int)startDeltaTime.TotalDays) + " روز تا لیگ بعدی";
                    }
                    else if (startDeltaTime.TotalHours > 1)
                    {
                        strTime = ((int)startDeltaTime.TotalHours) + " ساعت تا لیگ بعدی";
                    }
                    else if (startDeltaTime.Minutes > 1)
                    {
                        int a = ((int)startDeltaTime.TotalMinutes);
                        strTime = a + " دقیقه تا لیگ بعدی";
                    }
                    else
                    {
                        int a = ((int)startDeltaTime.TotalSeconds);

                        strTime = a + " ثانیه تا لیگ بعدی";
                        if (startDeltaTime.Seconds <= 0)
                        {
                            strTime = " اختلال در دریافت اطلاعات لیگ";
                        }
                    }

                }
                // The inactive label replaces whatever the branches above wrote.
                if (leagueState == 3)
                {
                    strTime = "لیگ غیر فعال است.";
                }
                if (timerText)
                {
                    timerText.GetComponent<Text>().enabled = true;
                    timerText.GetComponent<Text>().text = strTime;
                }

                // Example: a start delta of 1 day, 5 hours, 3 minutes and 9 seconds formats as " 1
                // : 05 : 03 : 09 ".
                toStrTime = string.Format(" {0:D1} : {1:D2} : {2:D2} : {3:D2} "
                          , startDeltaTime.Days
                          , startDeltaTime.Hours
                          , startDeltaTime.Minutes
                          , startDeltaTime.Seconds
                      );
                toEndTime = string.Format(" {0:D1} : {1:D2} : {2:D2} : {3:D2} "
                            , endDeltaTime.Days
                            , endDeltaTime.Hours
                            , endDeltaTime.Minutes
                            , endDeltaTime.Seconds
                        );

            }

            // Runs even when the countdown block above was skipped.
            if (leagueState != 3)
            {

                leagueIcon.GetComponent<Button>().enabled = true;
                leagueIcon.GetComponent<Image>().color = Color.white;
                leagueIconTab.GetComponent<Image>().color = Color.white;
            }

        }
        /// <summary>
        /// Grants the league reward from currentRank and currentScore using pRewardCoin and
        /// pRewardHelp, then shows it. It sets pRewardGet so chekReward keeps the button hidden,
        /// and bumps the placement counter for the rank.
        /// </summary>
        public void rewardGet()
        {

            // Spawns a pop effect under the reward parent and destroys it after three seconds.
            GameObject popObj = Instantiate(pop, parenterLeagueReward.transform.position, Quaternion.identity);
            popObj.transform.SetParent(parenterLeagueReward.transform);
            Destroy(popObj, 3f);


            currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
            int currentScoreH = PlayerPrefs.GetInt("pscore");
            freeHelpCount = PlayerPrefs.GetInt("pHSumCount");
            refreshHelpCount = PlayerPrefs.GetInt("pHMistakCount");

            rewardCoin = PlayerPrefs.GetInt("pRewardCoin");
            rewardHelp = PlayerPrefs.GetInt("pRewardHelp");


            // Integer arithmetic. Example: rewardCoin 100, rank 1 and score 3 give 100/5 = 20,
            // times 3 = 60 coins. rewardHelp 10, rank 1 and score 100 give (8*100)/400 = 2 free
            // and 800/250 = 3 refresh helps. A pRewardHelp of 0 makes both help divisions throw.
            int coinCount = ((rewardCoin / (currentRank + 4)) * currentScore);
            int hFreeCount = (((rewardHelp - (currentRank + 1)) * currentScore) / (rewardHelp * 40));
            int hRefreshCount = (((rewardHelp - (currentRank + 1)) * currentScore) / (rewardHelp * 25));


            currentCoin = currentCoin + coinCount;
            // The score gain equals the coin gain, and the score label shows the same number.
            currentScoreH = currentScoreH + coinCount;
            freeHelpCount = freeHelpCount + hFreeCount;
            refreshHelpCount = refreshHelpCount + hRefreshCount;

            rCoinText.GetComponent<Text>().text = coinCount.ToString();
            rScoreText.GetComponent<Text>().text = coinCount.ToString();
            rFHText.GetComponent<Text>().text = hFreeCount.ToString();
            rRHText.GetComponent<Text>().text = hRefreshCount.ToString();


            PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
            PlayerPrefs.SetInt("pscore", currentScoreH);
            PlayerPrefs.SetInt("pHSumCount", freeHelpCount);
            PlayerPrefs.SetInt("pHMistakCount", refreshHelpCount);
            PlayerPrefs.SetInt("pRewardGet", 1);
            rewardmessagePanel.SetActive(true);
            rewardButton.SetActive(false);




            if (currentRank == 1)
            {
                int pFirstInLeague = PlayerPrefs.GetInt("pFirstInLeague");
                pFirstInLeague = pFirstInLeague + 1;
                PlayerPrefs.SetInt("pFirstInLeague", pFirstInLeague);

            }
            if (currentRank == 2)
            {
                int pSecondInLeague = PlayerPrefs.GetInt("pSecondInLeague");
                pSecondInLeague = pSecondInLeague + 1;
                PlayerPrefs.SetInt("pSecondInLeague", pSecondInLeague);

            }
            if (currentRank == 3)
            {
                int pThirdInLeague = PlayerPrefs.GetInt("pThirdInLeague");
                pThirdInLeague = pThirdInLeague + 1;
                PlayerPrefs.SetInt("pThirdInLeague", pThirdInLeague);

            }
            if (currentRank == 4)
            {
                int pFourInLeague = PlayerPrefs.GetInt("pFourInLeague");
                pFourInLeague = pFourInLeague + 1;
                PlayerPrefs.SetInt("pFourInLeague", pFourInLeague);

            }
            // Ranks 5, 6 and 7 all count toward the fifth placement counter.
            if (currentRank >= 5 && currentRank <= 7)
            {
                int pFiveInLeague = PlayerPrefs.GetInt("pFiveInLeague");
                pFiveInLeague = pFiveInLeague + 1;
                PlayerPrefs.SetInt("pFiveInLeague", pFiveInLeague);

            }


        }

        /// <summary>
        /// Starts a league game. After the first league level (pLeagueLevel above 1) it copies the
        /// saved next arena and level into the current ones; otherwise it keeps the random level
        /// startLeagueFunc chose. It then loads the level scene.
        /// </summary>
        public void leagueLevels()
        {
            if (PlayerPrefs.GetInt("pLeagueLevel") > 1)
            {
                int arenM = PlayerPrefs.GetInt("pLeagueArenaNum");
                int levelM = PlayerPrefs.GetInt("pLeagueNextLevel");
                PlayerPrefs.SetInt("pCurrentLevel", levelM);

                PlayerPrefs.SetInt("pArenaNum", arenM);
            }

            PlayerPrefs.SetInt(" pGameType", 2);
            SceneManager.LoadScene("level_01");

        }

        /// <summary>
        /// Opens the league once pTotalLevel exceeds 74, that is at 75 or more levels. A league
        /// count higher than the last one seen resets pStartLeagu, so startLeagueFunc picks a fresh
        /// first level. The user's league value is uploaded only while the league runs, and the
        /// league table is always fetched, which then looks up the user's rank.
        /// </summary>
        public void leagueChekerFunc()
        {
            if (PlayerPrefs.GetInt("pTotalLevel") > 74)
            {
                leaguePanel.SetActive(true);
                currentLeague = PlayerPrefs.GetInt("pCurrentLeague");
                lastLeague = PlayerPrefs.GetInt("pLastLeague");
                if (currentLeague > lastLeague)
                {
                    PlayerPrefs.SetInt("pLastLeague", currentLeague);
                    PlayerPrefs.SetInt("pStartLeagu", 0);
                }



                leaguePanel.SetActive(true);
                startLeagueFunc();
                if (PlayerPrefs.GetInt("pLeagueState") == 1)
                {
                    // The upload and the table fetch are separate coroutines that are not awaited,
                    // so they run side by side.
                    onSendLeaderboard(4);

                }
                onGetTopPlayers(4);

            }
            else
            {
                messagePanel.SetActive(true);
                messageText.GetComponent<Text>().text = "لیگ آنلاین پس از رد کردن 75 مرحله از بازی، برای شما فعال خواهد شد!";
            }
        }
        /// <summary>
        /// Opens the login and register panels for a guest. For a logged-in user in a running
        /// league with no level chosen yet, it picks a random level in arena 1 and marks the league
        /// as started.
        /// </summary>
        public void startLeagueFunc()
        {
            if (!player.isLogin)
            {
                loginPanel.SetActive(true);
                registerPanel.SetActive(true);
            }
            else
            {
                leaguePanel.SetActive(true);

                startLeague = PlayerPrefs.GetInt("pStartLeagu");

                if (startLeague == 0 && PlayerPrefs.GetInt("pLeagueState") == 1)
                {
                    // Random.Range with int arguments excludes the upper bound, so the level falls
                    // between 10 and levelCount[0] minus 1.
                    int level = UnityEngine.Random.Range(10, levelCount[0]);
                    PlayerPrefs.SetInt("pCurrentLevel", level);
                    PlayerPrefs.SetInt("pArenaNum", 1);
                    PlayerPrefs.SetInt("pLeagueLevel", 1);
                    PlayerPrefs.SetInt("pStartLeagu", 1);
                    print("arenaNum = " + PlayerPrefs.GetInt("pArenaNum"));
                }
            }
        }

        /// <summary>
        /// For a logged-in user, opens the leaderboard with the profile panel drawn on top and
        /// refreshed; otherwise opens the register panel.
        /// </summary>
        public void onLBPanelActive()
        {
            if (player.isLogin)
            {
                leaderBoardPanel.SetActive(true);
                profilePanel.GetComponent<RectTransform>().SetAsLastSibling();
                profileTexter();
            }
            else
            {
                registerPanel.SetActive(true);
            }
        }
        /// <summary>
        /// Hides the message box and opens the link from the last message, with the https scheme
        /// put in front.
        /// </summary>
        public void bUpdate()
        {
            Debug.Log(messageLink);
            messageBox.SetActive(false);
            Application.OpenURL("https://" + messageLink);
        }
        void Update()
        {

        }

        /// <summary>
        /// Shows the reward button only when the user ranks 7th or better, the league state is 2,
        /// and no reward has been taken since the last running league.
        /// </summary>
        public void chekReward()
        {
            if (currentRank <= 7 && leagueState == 2 && PlayerPrefs.GetInt("pRewardGet") == 0)
            {
                rewardButton.SetActive(true);
                Debug.Log(currentRank);
                rewardButton.GetComponent<Button>().enabled = true;
                rewardButton.GetComponent<Image>().color = Color.green;
            }

        }
        /// <summary>
        /// Registers with the fixed name "noName" and the email, user name, password and phone
        /// typed into the register panel.
        /// </summary>
        public void onRegisterUser()
        {
            Debug.Log(emailInput.text + "   " + usernameInput.text + "   " + mobileNumber.text);


            StartCoroutine(registerUser("noName", emailInput.text, usernameInput.text, passwordInput.text, mobileNumber.text));
        }
        /// <summary>
        /// Posts the new account; on a clean reply it calls onLogin, which logs in with the same
        /// register fields and, through loginType 1, uploads local progress.
        /// </summary>
        public IEnumerator registerUser(string name, string email, string userName, string password, string phoneNumber)
        {

            form = new WWWForm();
            form.AddField("userName", userName);
            form.AddField("password", password);
            form.AddField("name", name);
            form.AddField("email", email);
            form.AddField("phoneNumber", phoneNumber);

            WWW w = new WWW(URL + "userRegister.php", form);
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.text);
                UserReport c = JsonUtility.FromJson<UserReport>(w.text);
                if (c.success != false)
                {
                    if (c.error != "")
                    {
                        print(c.error);
                    }
                    else
                    {
                        print("registration successful.");
                        onLogin();
                    }
                }
                else
                {
                    print("An error occured");
                }
            }
        }
        //=================================================

        [System.Serializable]
        public class UserReport
        {
            /// <summary>
            /// Generic reply with success and error, used by registration, leaderboard upload, save
            /// upload and updateUser.
            /// </summary>
            public bool success;
            public string error;
        }

        /// <summary>
        /// Posts the credentials, with the user name sent in the email field. A reply with success
        /// true and an empty message counts as a login; the record is marked logged in, saved and
        /// reloaded, the panels are swapped, and the sync chosen by loginType runs.
        /// </summary>
        public IEnumerator loginUser(string userName, string password)
        {

            form = new WWWForm();
            form.AddField("email", userName);
            form.AddField("password", password);

            WWW w = new WWW(URL + "userLogin.php", form);
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.text);
                User c = JsonUtility.FromJson<User>(w.text);
                if (c.success != false)
                {
                    if (c.message != "")
                    {
                        Debug.Log(c.message);
                    }
                    else
                    {
                        c.isLogin = true;
                        // Saving and then loading sends the reply through the file, so player ends
                        // up holding exactly what was written.
                        savePlayer(c);
                        loadPlayer();
                        print("login successful.");
                        registerPanel.SetActive(false);
                        leaderBoardPanel.SetActive(true);
                        profilePanel.GetComponent<RectTransform>().SetAsLastSibling();

                        if (loginType == 2)
                        {
                            onGetUserData();
                        }
                        if (loginType == 1)
                        {
                            onSendUserData();
                        }
                        if (loginType == 3)
                        {
                            onSendUserData();
                        }
                    }
                }
                else
                {
                    print("An error occured");
                }

            }
            else
            {
                print("An error occured.");
            }
        }

        /// <summary>
        /// loginType is assigned after the coroutine starts, but loginUser reads it only after its
        /// request yields, so the new value is already in place.
        /// </summary>
        public void onLogin()
        {

            StartCoroutine(loginUser(usernameInput.text, passwordInput.text));
            loginType = 1;


        }

        /// <summary>
        /// Login from the login panel's own fields; it downloads the server save unless the stored
        /// flag asks for an upload instead, and that flag is reset once used.
        /// </summary>
        public void onLogin2()
        {

            StartCoroutine(loginUser(logeUsernameInput.text, LogePasswordInput.text));
            Debug.Log(logeUsernameInput.text);
            loginType = 2;
            if (PlayerPrefs.GetInt("isBacktoryLogin") == 1)
            {
                loginType = 3;
                PlayerPrefs.SetInt("isBacktoryLogin", 0);
            }

        }


        //============ Get TopPlayers=======
        IEnumerator getTopPlayers(string table, string leadScoreName, int limitPlayer, int tableType)
        {
            // Chooses the row prefab and the container by tableType: 1 score, 2 level, 3
            // achievements, 4 league with its own prefab; any other value keeps the previous
            // contentParent.
            prefabRank = pfRankItem;
            if (tableType == 1)
            {
                contentParent = content;
            }
            else if (tableType == 2)
            {
                contentParent = content2;
            }
            else if (tableType == 3)
            {
                contentParent = content3;
            }
            else if (tableType == 4)
            {
                contentParent = contentLeage;
                prefabRank = pfLeagueRankItem;
            }
            playersList = new List<TopPlayers>();
            form = new WWWForm();
            form.AddField("leaderTable", table);
            form.AddField("leaderLimit", limitPlayer);
            form.AddField("leadScoreName", leadScoreName);
            WWW w = new WWW(URL + "getTopPlayers.php", form);
            yield return w;

            if (string.IsNullOrEmpty(w.error))
            {

                // The reply is a JSON array of objects with userId and leaderValue; SimpleJSON
                // reads it because JsonUtility cannot parse a top-level array.
                var parsed = JSON.Parse(w.text);

                // Removes old rows before adding new ones; Destroy takes effect at the end of the
                // frame.
                foreach (Transform oldRow in contentParent.transform)
                {
                    Destroy(oldRow.gameObject);
                }
                for (int i = 0; i < parsed.Count; i++)
                {
                    // Rank is the 1-based position in the reply, so the server's order decides the
                    // ranks; leaderValue arrives as a string, and Convert.ToInt32 throws on text
                    // that is not a number.
                    playersList.Add(new TopPlayers(parsed[i]["userId"], (i + 1), Convert.ToInt32((string)parsed[i]["leaderValue"])));
                    GameObject x = Instantiate(prefabRank);
                    x.transform.SetParent(contentParent.transform, true);
                    // The prefab needs at least three Text children, ordered rank, name, score.
                    Text[] rowTexts = x.GetComponentsInChildren<Text>();
                    rowTexts[0].text = playersList[i].rank.ToString();
                    rowTexts[1].text = playersList[i].userName;
                    rowTexts[2].text = playersList[i].score.ToString();


                }
                // After the league table, fetches this user's own league rank, which drives
                // chekReward.
                if (tableType == 4)
                {
                    onGetRankPlayer();
                }


            }
            else
            {
                print("An error occured.");
            }
        }
        /// <summary>
        /// Maps tableType to a server table: topScore for 1 or any unknown value, topLevel for 2,
        /// topAchive for 3, topLeague for 4. It uploads the user's own value first, except for the
        /// league, then fetches the top 100.
        /// </summary>
        public void onGetTopPlayers(int tableType)
        {
            string mTable = "topScore";
            string mLeadScoreName = "leaderValue";
            int mLimit = 100;

            if (tableType == 2)
            {
                mTable = "topLevel";
            }
            else if (tableType == 3)
            {
                mTable = "topAchive";
            }
            else if (tableType == 4)
            {
                mTable = "topLeague";
            }

            if (tableType != 4)
            {
                onSendLeaderboard(tableType);
            }


            StartCoroutine(getTopPlayers(mTable, mLeadScoreName, mLimit, tableType));




        }
        //=========Send players for Leaderboard
        IEnumerator sendLeaderboard(string leadTable, string leadScoreName, string user, int score)
        {
            // Only logged-in users upload; the user name is sent in the userId field.
            if (player.isLogin)
            {
                form = new WWWForm();
                form.AddField("leadTable", leadTable);
                form.AddField("leadScoreID", leadScoreName);
                form.AddField("userId", user);
                form.AddField("score", score);
                WWW w = new WWW(URL + "sendLeaderboard.php", form);
                yield return w;
                if (string.IsNullOrEmpty(w.error))
                {

                    UserReport c = JsonUtility.FromJson<UserReport>(w.text);
                    if (c.success != false)
                    {
                        if (c.error != "")
                        {
                            print(c.error);
                        }
                        else
                        {
                            print("send successful.");
                            print("user => " + user);
                        }
                    }
                    else
                    {
                        print("An error occured to send LeaderBoard       leadt = " + leadTable + "  pUser =" + user);
                    }

                }


            }
        }
        /// <summary>
        /// Picks the local value for each table: pscore, pTotalLevel, pUserLevel or pLeagueLevel
        /// for tableType 1 to 4.
        /// </summary>
        public void onSendLeaderboard(int tableType)
        {
            string mTable = "topScore";
            string mLeadScoreName = "leaderValue";
            string mUserName = player.userName;
            int mScore = PlayerPrefs.GetInt("pscore");

            if (tableType == 2)
            {
                mTable = "topLevel";
                mLeadScoreName = "leaderValue";
                mScore = PlayerPrefs.GetInt("pTotalLevel");
            }
            else if (tableType == 3)
            {
                mTable = "topAchive";
                mLeadScoreName = "leaderValue";
                mScore = PlayerPrefs.GetInt("pUserLevel");
            }
            else if (tableType == 4)
            {
                mTable = "topLeague";
                mLeadScoreName = "leaderValue";
                mScore = PlayerPrefs.GetInt("pLeagueLevel");
            }
            StartCoroutine(sendLeaderboard(mTable, mLeadScoreName, mUserName, mScore));
        }

        //============ Get RankPlayerTopPlayers=======
        IEnumerator getRankPlayer(string table, string leadScoreName, string userId)
        {
            // Asks the server for this user's row in a table. Each returned row overwrites
            // currentRank and currentScore and runs chekReward, so with several rows the last one
            // wins; an empty reply leaves both unchanged.
            playersList = new List<TopPlayers>();
            form = new WWWForm();
            form.AddField("leaderTable", table);
            form.AddField("userId", userId);
            form.AddField("leadScoreName", leadScoreName);
            WWW w = new WWW(URL + "getRankPlayer.php", form);
            yield return w;

            if (string.IsNullOrEmpty(w.error))
            {



                var parsed = JSON.Parse(w.text);


                for (int i = 0; i < parsed.Count; i++)
                {
                    playersList.Add(new TopPlayers(parsed[i]["userId"], Convert.ToInt32((string)parsed[i]["rank"]), Convert.ToInt32((string)parsed[i]["leaderValue"])));
                    currentRank = playersList[i].rank;
                    currentScore = playersList[i].score;
                    print("Rank: " + playersList[i].rank + " player:  " + playersList[i].userName + "  score: " + playersList[i].score);
                    chekReward();
                }



            }
            else
            {
                print("An error occured.");
            }
        }
        /// <summary>
        /// Looks up the current user's rank in the league table.
        /// </summary>
        public void onGetRankPlayer()
        {
            string mTable = "topLeague";
            string mLeadScoreName = "leaderValue";
            string mUserName = player.userName;

            Debug.Log(mUserName);
            StartCoroutine(getRankPlayer(mTable, mLeadScoreName, mUserName));

        }

        //============================ player data handeling===========
        public void savePlayer(User players)
        {
            // Stores the whole User as JSON text at the path loadPlayer and onLogOut also use.
            File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(players));
        }
        /// <summary>
        /// Keeps the current player when the file is missing, cannot be parsed as JSON, or parses
        /// to null.
        /// </summary>
        public void loadPlayer()
        {
            if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
            {
                User loaded = null;
                try
                {
                    loaded = JsonUtility.FromJson<User>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
                }
                catch (ArgumentException)
                {
                }
                if (loaded != null)
                {
                    player = loaded;
                }
            }
        }


        /// <summary>
        /// Acts only when a save file exists: blanks the account fields, writes them back, clears
        /// pFTimeLoad and messageLink, and returns to the start scene.
        /// </summary>
        public void onLogOut()
        {
            if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
            {
                player.name = "";
                player.userName = "";
                player.email = "";
                player.isGuest = true;
                player.message = "";
                player.success = false;
                player.isLogin = false;
                player.phoneNumber = "";


                File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(player));
                PlayerPrefs.SetInt("pFTimeLoad", 0);
                messageLink = "0";
                SceneManager.LoadScene("start");
            }

        }

        IEnumerator sendUserData(string dataTable, string mainData, string levelData
        , string coinData, string otherData, string giftIndexList, string achivFullList)
        {

            // Logged-in users only; posts the dash-joined strings under the user name to the table
            // named by dataTable.
            if (player.isLogin)
            {
                form = new WWWForm();
                form.AddField("dataTable", dataTable);
                form.AddField("userId", player.userName);
                form.AddField("mainData", mainData);
                form.AddField("levelData", levelData);
                form.AddField("coinData", coinData);
                form.AddField("otherData", otherData);
                form.AddField("giftIndexList", giftIndexList);
                form.AddField("achivFullList", achivFullList);

                WWW w = new WWW(URL + "savePlayerData.php", form);
                yield return w;
                if (string.IsNullOrEmpty(w.error))
                {

                    UserReport c = JsonUtility.FromJson<UserReport>(w.text);
                    if (c.success != false)
                    {
                        if (c.error != "")
                        {
                            print(c.error);
                        }
                        else
                        {
                            print("send successful.");
                        }
                    }
                    else
                    {
                        print("An error occured sendUserData");
                        print(c.error + " username => " + player.userName);
                    }

                }

            }
            else
            {
                Debug.Log("please login");
            }

        }

        /// <summary>
        /// Packs PlayerPrefs into dash-joined strings whose field order startGetData relies on:
        /// main has 4 values, level 7, coin 5 and other 14, followed by the raw gift and
        /// achievement lists.
        /// </summary>
        public void onSendUserData()
        {

            string mainData = "";

            int scoreH = PlayerPrefs.GetInt("pscore");
            int coinH = PlayerPrefs.GetInt("pcurrentCoin");
            int hsumCount = PlayerPrefs.GetInt("pHSumCount");
            int hmisCount = PlayerPrefs.GetInt("pHMistakCount");

            // Example: score 120, 35 coins and helps 2 and 1 give "120-35-2-1".
            mainData = scoreH.ToString() + "-" + coinH.ToString() + "-" + hsumCount.ToString() + "-" + hmisCount.ToString();
            // main,score-cCoin-hSumCount-hMistakCount

            string levelData = "";

            int levelUnlockedA1 = PlayerPrefs.GetInt("plastLevelOnlockedA1");
            int levelUnlockedA2 = PlayerPrefs.GetInt("plastLevelOnlockedA2");
            int levelUnlockedA3 = PlayerPrefs.GetInt("plastLevelOnlockedA3");
            int levelUnlockedA4 = PlayerPrefs.GetInt("plastLevelOnlockedA4");
            int levelUnlockedA5 = PlayerPrefs.GetInt("plastLevelOnlockedA5");
            int levelUnlockedA6 = PlayerPrefs.GetInt("plastLevelOnlockedA6");
            int levelUnlockedA7 = PlayerPrefs.GetInt("plastLevelOnlockedA7");

            levelData = levelUnlockedA1.ToString() + "-" + levelUnlockedA2.ToString() + "-" + levelUnlockedA3.ToString()
                    + "-" + levelUnlockedA4.ToString() + "-" + levelUnlockedA5.ToString() + "-" + levelUnlockedA6.ToString()
                    + "-" + levelUnlockedA7.ToString();


            //coinData

            string coinData = "";

            int sumHelpCount = PlayerPrefs.GetInt("pSumDorostCount");
            int oneHelpCount = PlayerPrefs.GetInt("pOneDorostCount");
            int freeHelpCount = PlayerPrefs.GetInt("pFreeDorostCount");
            int videoHelpCount = PlayerPrefs.GetInt("pVideoDorostCount");
            int helpMistakeCount = PlayerPrefs.GetInt("pQalatCount");
            coinData = sumHelpCount.ToString() + "-" + oneHelpCount.ToString() + "-" + freeHelpCount.ToString()
                        + "-" + videoHelpCount.ToString() + "-" + helpMistakeCount.ToString();

            //otherData

            string otherData = "";

            int topLeagueF = PlayerPrefs.GetInt("pFirstInLeague");
            int topLeagueS = PlayerPrefs.GetInt("pSecondInLeague");
            int topLeagueT = PlayerPrefs.GetInt("pThirdInLeague");
            int topLeagueFour = PlayerPrefs.GetInt("pFourInLeague");
            int topLeagueFive = PlayerPrefs.GetInt("pFiveInLeague");
            int sumChalengEnd = PlayerPrefs.GetInt("pChalengEndCount");

            int buyCountNum = PlayerPrefs.GetInt("pBuyCount", 0);
            int inviteCountNum = PlayerPrefs.GetInt("pInviteCount");
            int shopOpenCountNum = PlayerPrefs.GetInt("pShopOpenCount");
            int aboutOpenCountNum = PlayerPrefs.GetInt("pAboutOpenCount");
            int achiveOpenCountNum = PlayerPrefs.GetInt("pAchiveOpenCount");
            int leaderOpenCountNum = PlayerPrefs.GetInt("pLeaderOpenCount");
            int challengOpenCountNum = PlayerPrefs.GetInt("pChalengOpenCount");
            int leagueOpenCountNum = PlayerPrefs.GetInt("pLeagueOpenCount");

            otherData = topLeagueF.ToString() + "-" + topLeagueS.ToString() + "-" + topLeagueT.ToString()
                        + "-" + topLeagueFour.ToString() + "-" + topLeagueFive.ToString() + "-" + sumChalengEnd.ToString()
                        + "-" + buyCountNum.ToString() + "-" + inviteCountNum.ToString() + "-" + shopOpenCountNum.ToString()
                        + "-" + aboutOpenCountNum.ToString() + "-" + achiveOpenCountNum.ToString() + "-" + leaderOpenCountNum.ToString()
                        + "-" + challengOpenCountNum.ToString() + "-" + leagueOpenCountNum.ToString();

            // Defaults to a lone dash when no gift has ever been redeemed on this device.
            string gIt = PlayerPrefs.GetString("pGiftIndexList", "-");
            string aFL = PlayerPrefs.GetString("pAchiveList");
            StartCoroutine(sendUserData("playerdata", mainData, levelData, coinData, otherData, gIt, aFL));


        }
        //==========get UserData
        IEnumerator getUserData()
        {
            // Downloads the save for the logged-in user, writes it into PlayerPrefs through
            // startGetData, then loads the LevelManager scene.
            if (player.isLogin)
            {
                form = new WWWForm();
                form.AddField("userId", player.userName);


                WWW w = new WWW(URL + "loadPlayerData.php", form);
                yield return w;
                if (string.IsNullOrEmpty(w.error))
                {
                    UserSaveDataReq c = JsonUtility.FromJson<UserSaveDataReq>(w.text);
                    if (c.success != false)
                    {
                        if (c.message != "")
                        {
                            print(c.message);
                        }
                        else
                        {



                            string mainData = c.mainData;
                            string levelData = c.levelData;
                            string coinData = c.coinData;
                            string otherData = c.otherData;

                            string giftIndexList = c.giftIndexList;
                            string achivFullList = c.achivFullList;

                            print("" + mainData + "  and  " + levelData + "  and  " + coinData + "  and  " + otherData + "  and  " + giftIndexList + "  and  " + achivFullList);
                            startGetData(mainData, levelData, coinData, otherData, giftIndexList, achivFullList);
                            print("successful.");
                            print(w.text);
                            SceneManager.LoadScene("LevelManager");

                        }
                    }
                    else
                    {
                        print("An error occured");
                    }

                }

            }

        }
        public void onGetUserData()
        {
            StartCoroutine(getUserData());
        }

        /// <summary>
        /// Reverses onSendUserData: splits each string on dashes and writes each piece to its
        /// PlayerPrefs key in the same order. The strings must split into at least 7 level, 4 main,
        /// 5 coin and 14 other pieces, or indexing throws.
        /// </summary>
        public void startGetData(string mainData, string levelData, string reqCoinData, string otherData
            , string giftIndexList, string achivFullList)
        {

            string[] mainT = mainData.Split('-');
            string[] lLevelData = levelData.Split('-');
            string[] rCoinData = reqCoinData.Split('-');
            string[] oData = otherData.Split('-');

            int value = 0;
            // The first arena's count also seeds pCurrentLevel, plastLevelOnlocked and pgiftLevel.
            int.TryParse(lLevelData[0], out value);



            //################################################
            //=======================================
            PlayerPrefs.SetInt("plastLevelOnlockedA1", value);
            PlayerPrefs.SetInt("pCurrentLevel", value);
            PlayerPrefs.SetInt("plastLevelOnlocked", value);
            PlayerPrefs.SetInt("pgiftLevel", value);
            // A first-arena value of 0, which a piece that is not a number also produces, counts
            // as invalid data: all PlayerPrefs are erased, a notice is shown and the user is
            // logged out.
            if (value == 0)
            {
                messageBox.SetActive(true);
                messageTextObject.GetComponent<Text>().text = "به علت تغییر غیر مجاز در دیتای بازی ماهرخ، بازی شما به تنظیمات اولیه برمیگردد. از شما خواهشمندیم زین پس سعی در هک کردن بازی ماهرخ نداشته باشید. ";
                PlayerPrefs.DeleteAll();
                messageLink = "0";
                onLogOut();

            }
            else
            {

                //===============
                int.TryParse(lLevelData[1], out value);
                PlayerPrefs.SetInt("plastLevelOnlockedA2", value);
                PlayerPrefs.SetInt("pgiftLevelA2", value);
                // Each later arena with a value above 0 is also marked active; an arena at 0 keeps
                // whatever active flag it already had.
                if (value > 0)
                {
                    PlayerPrefs.SetInt("pArenaTwoActiv", 1);
                }
                //===============
                int.TryParse(lLevelData[2], out value);
                PlayerPrefs.SetInt("plastLevelOnlockedA3", value);
                PlayerPrefs.SetInt("pgiftLevelA3", value);
                if (value > 0)
                {
                    PlayerPrefs.SetInt("pArenaThreeActiv", 1);
                }
                //===============
                int.TryParse(lLevelData[3], out value);
                PlayerPrefs.SetInt("plastLevelOnlockedA4", value);
                PlayerPrefs.SetInt("pgiftLevelA4", value);
                if (value > 0)
                {
                    PlayerPrefs.SetInt("pArenaFourActiv", 1);
                }
                //===============
                int.TryParse(lLevelData[4], out value);
                PlayerPrefs.SetInt("plastLevelOnlockedA5", value);
                PlayerPrefs.SetInt("pgiftLevelA5", value);
                if (value > 0)
                {
                    PlayerPrefs.SetInt("pArenaFiveActiv", 1);
                }
                //===============
                int.TryParse(lLevelData[5], out value);
                PlayerPrefs.SetInt("plastLevelOnlockedA6", value);
                PlayerPrefs.SetInt("pgiftLevelA6", value);
                if (value > 0)
                {
                    PlayerPrefs.SetInt("pArenaSixActiv", 1);
                }
                //===============
                int.TryParse(lLevelData[6], out value);
                PlayerPrefs.SetInt("plastLevelOnlockedA7", value);
                PlayerPrefs.SetInt("pgiftLevelA7", value);
                if (value > 0)
                {
                    PlayerPrefs.SetInt("pArenaSevenActiv", 1);
                }

                //==========main
                //===============
                int.TryParse(mainT[0], out value);
                PlayerPrefs.SetInt("pscore", value);
                //===============
                int.TryParse(mainT[1], out value);
                PlayerPrefs.SetInt("pcurrentCoin", value);

                //===============
                int.TryParse(mainT[2], out value);
                PlayerPrefs.SetInt("pHSumCount", value);

                //===============
                int.TryParse(mainT[3], out value);
                PlayerPrefs.SetInt("pHMistakCount", value);


                //coin
                //===============
                int.TryParse(rCoinData[0], out value);
                PlayerPrefs.SetInt("pSumDorostCount", value);

                //===============
                int.TryParse(rCoinData[1], out value);
                PlayerPrefs.SetInt("pOneDorostCount", value);

                //===============
                int.TryParse(rCoinData[2], out value);
                PlayerPrefs.SetInt("pFreeDorostCount", value);

                //===============
                int.TryParse(rCoinData[3], out value);
                PlayerPrefs.SetInt("pVideoDorostCount", value);

                //===============
                int.TryParse(rCoinData[4], out value);
                PlayerPrefs.SetInt("pQalatCount", value);


                //=============================
                //other
                //league
                //===============
                int.TryParse(oData[0], out value);
                PlayerPrefs.SetInt("pFirstInLeague", value);

                //==============
                int.TryParse(oData[1], out value);
                PlayerPrefs.SetInt("pSecondInLeague", value);

                //===============
                int.TryParse(oData[2], out value);
                PlayerPrefs.SetInt("pThirdInLeague", value);

                //===============
                int.TryParse(oData[3], out value);
                PlayerPrefs.SetInt("pFourInLeague", value);

                //===============
                int.TryParse(oData[4], out value);
                PlayerPrefs.SetInt("pFiveInLeague", value);

                //===============
                int.TryParse(oData[5], out value);
                PlayerPrefs.SetInt("pChalengEndCount", value);

                //===============
                int.TryParse(oData[6], out value);
                PlayerPrefs.SetInt("pBuyCount", value);

                //===============
                int.TryParse(oData[7], out value);
                PlayerPrefs.SetInt("pInviteCount", value);

                //===============
                int.TryParse(oData[8], out value);
                PlayerPrefs.SetInt("pShopOpenCount", value);

                //===============
                int.TryParse(oData[9], out value);
                PlayerPrefs.SetInt("pAboutOpenCount", value);

                //===============
                int.TryParse(oData[10], out value);
                PlayerPrefs.SetInt("pAchiveOpenCount", value);

                //===============
                int.TryParse(oData[11], out value);
                PlayerPrefs.SetInt("pLeaderOpenCount", value);

                //===============
                int.TryParse(oData[12], out value);
                PlayerPrefs.SetInt("pChalengOpenCount", value);

                //===============
                int.TryParse(oData[13], out value);
                PlayerPrefs.SetInt("pLeagueOpenCount", value);



                // The gift and achievement lists are stored as received, keeping their
                // dash-terminated format.
                PlayerPrefs.SetString("pGiftIndexList", giftIndexList);
                PlayerPrefs.SetString("pAchiveList", achivFullList);

            }

            // Flushes to disk in both branches before the profile labels are refreshed.
            PlayerPrefs.Save();






            profileTexter();
        }
        //==============ge messages from server======
        IEnumerator getMessage()
        {

            // Fetches the current message. It is shown, and its link stored, only when its number
            // is higher than the last one shown; that number is then saved so the message appears
            // only once.
            form = new WWWForm();
            form.AddField("messageTable", "tb_message");
            form.AddField("messageId", "5afa82e79d1bbb000133b24c");


            WWW w = new WWW(URL + "getMessage.php", form);
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {

                MessageResponse c = JsonUtility.FromJson<MessageResponse>(w.text);
                if (c.success != false)
                {
                    // On a non-empty error this branch prints the message field, not the error.
                    if (c.error != "")
                    {
                        print(c.message);
                    }
                    else
                    {
                        messageNumber = c.messageNum;
                        messageType = c.messageType;
                        if (messageNumber > lastMessageNumber)
                        {
                            messageBox.SetActive(true);
                            messageTextObject.GetComponent<Text>().text = c.message;
                            messageLink = c.mLink;
                            lastMessageNumber = messageNumber;
                            PlayerPrefs.SetInt("pmessageNumber", lastMessageNumber);
                            Debug.Log("messageLink = " + messageLink);
                        }
                        print("successful get massege");
                        print(w.text + c.messageNum);
                        Debug.Log(messageLink);

                    }
                }
                else
                {
                    print("An error occured getMessage");

                }

            }

        }
        public void onGetMessage()
        {
            StartCoroutine(getMessage());
        }
        //=============== UpdateUser
        public IEnumerator updateUser(string name, string email, string userName, string password, string phoneNumber)
        {

            // Posts the same fields to the same endpoint as registerUser but does not log in
            // afterwards.
            form = new WWWForm();
            form.AddField("userName", userName);
            form.AddField("password", password);
            form.AddField("name", name);
            form.AddField("email", email);
            form.AddField("phoneNumber", phoneNumber);

            WWW w = new WWW(URL + "userRegister.php", form);
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.text);
                UserReport c = JsonUtility.FromJson<UserReport>(w.text);
                if (c.success != false)
                {
                    if (c.error != "")
                    {
                        print(c.error);
                    }
                    else
                    {
                        print("registration successful.");

                    }
                }
                else
                {
                    print("An error occured");
                }
            }
        }

        //============League info
        public class leagueInfoRes
        {
            /// <summary>
            /// Reply of getLeagueInfo.php: three date strings for challengDates, then the league
            /// count, state, type, reward bases and time.
            /// </summary>
            public string league_start;
            public string league_end;
            public string nextleague_start;
            public int league_count;
            public int league_state;
            public int league_type;
            public int reward_coin;
            public int reward_help;
            public int league_time;

            public bool success;
            public string error;

        }
        IEnumerator getLeagueInfo(string LeagueId)
        {

            // Stores the league values in fields and PlayerPrefs, which leagueChekerFunc,
            // startLeagueFunc and rewardGet read later, then runs timeManag to refresh the
            // countdown.
            form = new WWWForm();

            form.AddField("leagueId", LeagueId);



            WWW w = new WWW(URL + "getLeagueInfo.php", form);
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.text);
                leagueInfoRes c = JsonUtility.FromJson<leagueInfoRes>(w.text);
                if (c.success != false)
                {
                    if (c.error != "")
                    {
                        print(c.error);
                    }
                    else
                    {

                        // Assigns by index, which needs challengDates to already hold three
                        // entries.
                        challengDates[0] = c.league_start;
                        challengDates[1] = c.league_end;
                        challengDates[2] = c.nextleague_start;
                        currentLeague = c.league_count;
                        leagueState = c.league_state;
                        leagueType = c.league_type;
                        rewardCoin = c.reward_coin;
                        rewardHelp = c.reward_help;
                        leagueTime = c.league_time;

                        PlayerPrefs.SetInt("pCurrentLeague", currentLeague);
                        PlayerPrefs.SetInt("pLeagueState", leagueState);
                        PlayerPrefs.SetInt("pLeagueType", leagueType);
                        PlayerPrefs.SetInt("pRewardCoin", rewardCoin);
                        PlayerPrefs.SetInt("pRewardHelp", rewardHelp);
                        PlayerPrefs.SetInt("pLeagueTime", leagueTime);
                        PlayerPrefs.Save();
                        timeManag();
                        print(" successful get league Info");

                    }
                }
                else
                {
                    print("An error occured to get league Info");
                }
            }
        }
        /// <summary>
        /// Requests league info for a fixed league id.
        /// </summary>
        public void onGetLeagueInfo()
        {
            StartCoroutine(getLeagueInfo("5b18e04f62ebdb0001f13ac9"));
        }
    }
}
