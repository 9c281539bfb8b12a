/*
 * Drives one achievement row: it reads progress counters and the list of claimed achievements from
 * PlayerPrefs, shows the text and reward, and decides whether the reward button can be pressed.
 * Start loads the counters and the dash-separated claimed list, then calls chekItem. chekItem uses
 * achiveType to pick one counter, compares it with achiveAmount, and asks achiveIndexCheker
 * whether achiveIndex is already claimed. getReward appends the index to the stored list, adds
 * rewardAmount to the saved coin total and shows a pop-up. Rows that can be claimed move to the
 * top of their parent, and claimed rows move to the bottom.
 */
using UnityEngine;
using UnityEngine.UI;

public class achiveItem : MonoBehaviour
{
    /// <summary>
    /// achiveIndex identifies this achievement in the claimed list. achiveType chooses which
    /// counter chekItem compares with achiveAmount; values other than 1 to 9 leave the row
    /// unchanged.
    /// </summary>
    public int achiveIndex;
    public string achiveDescription;
    public int achiveType;
    public int achiveAmount;
    public int rewardAmount;
    /// <summary>
    /// Claimed indices, each followed by a dash, for example "3-7-", loaded from pAchiveList.
    /// </summary>
    public string achiveList;
    public GameObject rewardButton, rewardButtonText, AchiveDescText, AchiveindedText, rewardText;
    /// <summary>
    /// Number of pieces the claimed list splits into, set by achiveIndexCheker. For a list built by
    /// getReward this is one more than the number of claimed achievements.
    /// </summary>
    public int achiveComplet;
    public int achiveprepare;
    public int achiveFullCount;
    public GameObject notificAchive;
    public int  currentCoin, currentLevel, freeHelpCount, refreshHelpCount;
    public int lastLevelA1, lastLevelA2, lastLevelA3, lastLevelA4, lastLevelA5, lastLevelA6, totallevel;
    public int InLeague1, InLeague2, InLeague3, InLeague4, InLeague5, ChalengEndCount, topInLeague;
    public int buyCount, inviteCount, seasonOnlock;
    public int joinTelegram;
    public int userLevel;
   

    public GameObject pop;
    public int hSumLetterCount;
    public int hSimilarLetterCount;
    public int oneLetterCount;
    public int ch2HighLevel;
    // Use this for initialization
    void Start()
    {
        // Writing each value straight back stores the default 0 when the key was missing, so the
        // key exists afterwards.
        hSumLetterCount = PlayerPrefs.GetInt("pSumeLetterUse", 0);
        PlayerPrefs.SetInt("pSumeLetterUse", hSumLetterCount);
        hSimilarLetterCount = PlayerPrefs.GetInt("pOneLetterUse", 0);
        PlayerPrefs.SetInt("pOneLetterUse", hSimilarLetterCount);
        oneLetterCount = PlayerPrefs.GetInt("pOneLetterUse", 0);
        // Type 1 compares against the value stored under pgiftLevel.
        currentLevel = PlayerPrefs.GetInt("pgiftLevel", 0);
        joinTelegram= PlayerPrefs.GetInt("pJoinTelegram", 0);
        
        AchiveDescText.GetComponent<Text>().text = achiveDescription;
        AchiveindedText.GetComponent<Text>().text = achiveIndex.ToString();
        rewardText.GetComponent<Text>().text = rewardAmount.ToString() + "+" ;
        achiveList = PlayerPrefs.GetString("pAchiveList");
        // A list built by getReward always ends with a dash, so splitting leaves an empty last
        // piece: "3-7-" gives three pieces and achiveFullCount 2, while an empty list gives one
        // piece and 0.
        string[] node = achiveList.Split('-');
        achiveFullCount = node.Length - 1;
        currentCoin = PlayerPrefs.GetInt("pcurrentCoin", 0);
         freeHelpCount = PlayerPrefs.GetInt("pFreeHelpCount", 0);
        refreshHelpCount = PlayerPrefs.GetInt("pRefreshHelpCount", 0);
        ChalengEndCount = PlayerPrefs.GetInt("pChalengEndCount", 0);
        buyCount = PlayerPrefs.GetInt("pBuyCount", 0);
        // chekItem depends on achiveList and the counters loaded above, so it runs last.
        chekItem();
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    
    /// <summary>
    /// Every case follows the same steps. It first shows the counter on a gray button. If the
    /// counter reaches achiveAmount and the index is not yet claimed, it enables the button, turns
    /// it white, labels it for claiming, moves the row first and adds one to pAchiveprepare. If the
    /// index is already claimed, it labels the button as received and moves the row last. Below the
    /// threshold, the button's enabled state is left as it was.
    /// </summary>
    public void chekItem()
    {
        // Read fresh on every call, so each claimable row adds one to a single stored total shared
        // by all rows; nothing here lowers it.
        achiveprepare = PlayerPrefs.GetInt("pAchiveprepare", 0);
        switch (achiveType)
        {
            case 1:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text =  " مرحله شما " + currentLevel;
                // With achiveAmount 10, a stored level of 9 keeps the gray progress label, while
                // 10 or more goes on to the claimed check.
                if (currentLevel >= achiveAmount)
                {
                    // A result of 1 means achiveIndex is not in the claimed list; any other result
                    // is treated as already claimed.
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        // Moving the row to the first sibling puts claimable achievements at the
                        // top of the parent layout.
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                       
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        // Claimed rows sink to the bottom of the list.
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 2:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " پیروزی شما " + ChalengEndCount;
                // Type 2 uses the pChalengEndCount total loaded in Start.
                if (ChalengEndCount >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled=true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 3:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " استفاده شما " + hSumLetterCount;
                // Type 3 uses the pSumeLetterUse count loaded in Start.
                if (hSumLetterCount >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                         rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 4:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " استفاده شما " + hSimilarLetterCount;
                if (hSimilarLetterCount >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 5:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " استفاده شما " + oneLetterCount;
                if (oneLetterCount >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 6:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " خرید شما " + buyCount;
                // Type 6 uses the purchase count loaded from pBuyCount.
                if (buyCount >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 7:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " دستاورد شما " + achiveFullCount;
                // Type 7 counts claimed achievements, so it unlocks after achiveAmount other
                // rewards have been taken. achiveFullCount is computed only in Start, so claims
                // made later are not counted until Start runs again.
                if (achiveFullCount >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 8:
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = " عضو نشده ";
                // Type 8 compares the stored join value as a number, so achiveAmount 1 unlocks
                // once that value is 1. Below the threshold the label is fixed text rather than a
                // counter.
                if (joinTelegram >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;
            case 9:
                // Type 9 is the only case that reads its counter here, so each chekItem call sees
                // the current pCh2HighLevel value.
                ch2HighLevel= PlayerPrefs.GetInt("pCh2HighLevel", 0);
                rewardButton.GetComponent<Image>().color = Color.gray;
                rewardButtonText.GetComponent<Text>().text = "  رکورد شما " +ch2HighLevel;
                if (ch2HighLevel >= achiveAmount)
                {
                    if (achiveIndexCheker() == 1)
                    {
                        rewardButton.GetComponent<Button>().enabled = true;
                        rewardButton.GetComponent<Image>().color = Color.white;
                        rewardButtonText.GetComponent<Text>().text = "دریافت جایزه";
                        transform.GetComponent<RectTransform>().SetAsFirstSibling();
                        achiveprepare++;
                        PlayerPrefs.SetInt("pAchiveprepare", achiveprepare);
                    }
                    else
                    {
                        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
                        transform.GetComponent<RectTransform>().SetAsLastSibling();
                        rewardButton.GetComponent<Image>().color = Color.gray;

                    }
                }
                break;

        }
    
    }
    /// <summary>
    /// Counts the pieces that differ from achiveIndex: if every piece differs, the index is
    /// unclaimed and the result is 1, otherwise 2. For "3-7-" and index 7, the pieces 3, 7 and
    /// empty give 2 differing out of 3, so the result is 2. Index 5 gives 3 out of 3, so the result
    /// is 1. The piece count is also saved under PachiveComplet.
    /// </summary>
    public int achiveIndexCheker()
    {
        string[] node = achiveList.Split('-');
        achiveComplet = node.Length;
        PlayerPrefs.SetInt("PachiveComplet", achiveComplet);
        int current = 0;
        if (achiveComplet > 0)
        {
            int myNum;
            for (int i = 0; i < achiveComplet; i++)
            {
                 myNum = 0;
                // A piece that does not parse, such as the empty one after the trailing dash, is
                // compared as 0.
                int.TryParse(node[i], out myNum);
                if (myNum !=  achiveIndex)
                {
                    current++ ;
                }
            }
            if (current == achiveComplet)
            {
                return 1;
            }
            else
            {
                return 2;
            }

        }
        else
        {
            return 3;
        }
    }
    /// <summary>
    /// Appends achiveIndex and a dash to the stored list and adds rewardAmount to pcurrentCoin.
    /// Both are re-read from PlayerPrefs first, so changes made by other rows are kept. The button
    /// is then disabled and relabeled so the reward cannot be taken twice.
    /// </summary>
    public void getReward()
    {
        achiveList = PlayerPrefs.GetString("pAchiveList");
        achiveList = achiveList + achiveIndex + "-";
        	Debug.Log(achiveType);
        currentCoin = PlayerPrefs.GetInt("pcurrentCoin", 0);
        currentCoin = currentCoin + rewardAmount;
        PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
        PlayerPrefs.SetString("pAchiveList", achiveList);
        rewardButton.GetComponent<Image>().color = Color.gray;
        rewardButton.GetComponent<Button>().enabled = false;
        rewardButtonText.GetComponent<Text>().text = "دریافت شده";
        // Needs an active scene object named typoParent; Find returns null otherwise, and the next
        // line then throws.
        GameObject typoParent = GameObject.Find("typoParent");
        // The pop-up is created at the parent's position, parented to it, and destroyed after
        // three seconds.
        GameObject popObject = Instantiate(this.pop, typoParent.transform.position, Quaternion.identity);
        popObject.transform.SetParent(typoParent.transform);
        Destroy(popObject, 3f);
        // Moves the row to the bottom, where chekItem also places claimed achievements.
        transform.GetComponent<RectTransform>().SetAsLastSibling();
        switch (achiveType)
        {
            case 9:
                break;
        }
    }
}
