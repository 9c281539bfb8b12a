/*
 * Builds the level selection screen for the chapter holding the player's saved level and handles
 * entering a level. OnEnable reads the saved level and coins, finds the chapter from
 * chapterCountList, adds one item per level of that chapter, and can reopen the entry panel for a
 * stored level. Each item gets this manager; SetPanelData fills the entry panel, and goToLevel
 * spends a free entry or the chapter's coin price, stores the chosen level in the preferences and
 * loads the level_01 scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class levelManager : MonoBehaviour
{
    public int level;
    public int chapterNumber;
    /// <summary>
    /// Cumulative boundaries: chapter n holds the levels above entry n-1 up to entry n;
    /// chapterCoinNedd holds each chapter's entry price, indexed the same way.
    /// </summary>
    public List<int> chapterCountList;
    public List<int> chapterCoinNedd;
    public int chapterNum;
    public int chapterLentgh;
    public GameObject headerText, levItemParent, levItemPrefab, loadingPanel, entryPanel, entryLevelText, entryCoinText, entryFPoint, entryOff, slashText;
    public int levIndex;
    public int currentCoin;
    public GameObject coinText;
    public GameObject shopPanel;
    public int freeEntryPoint;
    void OnEnable()
    {   
        level = PlayerPrefs.GetInt("pgiftLevel");
        currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
        string headerString ;
        //****find chapterNum , chapterLength
        for (int i = 0; i < chapterCountList.Count; i++)
            {
                if (i<chapterCountList.Count-1)
                {
                    // Example with chapterCountList 0, 5, 12 and level 7: index 0 fails, index 1
                    // matches, giving chapter 2 of length 7, and setting i to 999 ends the loop.
                    // When no pair matches, the last index sets chapter 30 of length 150, which is
                    // also what level 0 gets.
                    if (level>chapterCountList[i] && level <= chapterCountList[i+1] )
                    {
                        chapterNum = i+1;
                        chapterLentgh =(chapterCountList[i+1]-chapterCountList[i]);
                        i=999;
                    }
                    else 
                        {
                            chapterNum =1;
                            chapterLentgh =5;
                        }
                        
                }
                else
                    {
                        chapterNum =30;
                        chapterLentgh =150;
                    }
            }

    
//***********************
        Debug.Log(chapterNum);
        Debug.Log(" chapterNum = " +chapterNum +"     chapterLentgh =  "+ chapterLentgh);
        //***********settix text

        headerString = " فصل  : " + chapterNum + " : " ;
        headerText.GetComponent<Text>().text = headerString;
        //***********
        for (int i = 0; i <chapterLentgh ; i++)
        {
            GameObject levItem ;
            levItem =   Instantiate(levItemPrefab, levItemParent.transform);
            levItem.transform.SetParent(levItemParent.transform);
            int levIndex =0;
            // Levels continue from the previous chapter's boundary, so chapter 2 with the list
            // above gives levels 6 to 12. This local hides the levIndex field.
            levIndex = chapterCountList[chapterNum-1]+i+1;
            //********
            levItem.GetComponent<levelItem>().levIndex = levIndex;
            levItem.GetComponent<levelItem>().loadingPanel = loadingPanel;
            levItem.GetComponent<levelItem>().entryPanel = entryPanel;
            levItem.GetComponent<levelItem>().levManager = this;
            //*********
            if (levIndex < PlayerPrefs.GetInt("pgiftLevel"))
               {
                    // A level below the saved one gets sprite 2 and its number, the saved level
                    // sprite 1 and its number, and any later level sprite 0 with the lock shown.
                    levItem.GetComponent<Image>().sprite = levItem.GetComponent<levelItem>().levItemSprite[2];
                    levItem.GetComponent<levelItem>().levTetx.SetActive(true);
                    levItem.GetComponent<levelItem>().levTetx.GetComponent<Text>().text = levIndex.ToString();
               }
            else if (levIndex == PlayerPrefs.GetInt("pgiftLevel"))
               {
                    levItem.GetComponent<Image>().sprite = levItem.GetComponent<levelItem>().levItemSprite[1];
                    levItem.GetComponent<levelItem>().levTetx.SetActive(true);
                    levItem.GetComponent<levelItem>().levTetx.GetComponent<Text>().text = levIndex.ToString();
               }
                else 
               {
                    levItem.GetComponent<Image>().sprite = levItem.GetComponent<levelItem>().levItemSprite[0];
                    levItem.GetComponent<levelItem>().LockItem.SetActive(true);
               }
        }
        //*********
        if (PlayerPrefs.GetInt("PLevManagerShow")==1)
        {   int pc =PlayerPrefs.GetInt("pCurrentLevel");
            // A PLevManagerShow value of 1 reopens the entry panel for the stored pCurrentLevel;
            // setting the levIndex field lets goToLevel enter that level, and clearing the flag
            // stops the panel reopening on the next enable.
            entryPanel.SetActive(true);
            SetPanelData(pc);
            this.levIndex = pc;
            PlayerPrefs.SetInt("PLevManagerShow",0);
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// Free entries are spent before coins: while any remain one is used and no coins are taken.
    /// Either way the level must be at or below the saved level, or nothing happens.
    /// </summary>
    public void goToLevel()
    {
        freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
        //********ورودی رابگان
        
                if (freeEntryPoint>0)
                {
                    if (levIndex <= PlayerPrefs.GetInt("pgiftLevel"))
                        {
                            PlayerPrefs.SetInt(" pGameType", 0);// game type
                            PlayerPrefs.SetInt("pCurrentLevel", levIndex);// level index
                            PlayerPrefs.SetInt("pArenaNum", 1); // 1 :mahroof game 2: kalameDooz
                            loadingPanel.SetActive(true);
                            freeEntryPoint--;
                            PlayerPrefs.SetInt("pFreeEntryPoint",freeEntryPoint);
                            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "freeEntry", 1, "epPack", "entryFree"); 
                            SceneManager.LoadScene("level_01");
                        }
                }
                else
                    {
                        //*********ورودی پولی
                        currentCoin = PlayerPrefs.GetInt("pcurrentCoin");
                            //********خروج ارز 
                                if (currentCoin >= chapterCoinNedd[chapterNum-1])
                                {
                                    if (levIndex <= PlayerPrefs.GetInt("pgiftLevel"))
                                        {
                                            PlayerPrefs.SetInt(" pGameType", 0);// game type
                                            PlayerPrefs.SetInt("pCurrentLevel", levIndex);// level index
                                            PlayerPrefs.SetInt("pArenaNum", 1); // 1 :mahroof game 2: kalameDooz
                                            loadingPanel.SetActive(true);
                                            
                                            // Example: with 100 coins and a price of 30, the check
                                            // passes and 70 is saved and shown.
                                            currentCoin = currentCoin - chapterCoinNedd[chapterNum-1];
                                            PlayerPrefs.SetInt("pcurrentCoin", currentCoin);
                                            coinText.GetComponent<Text>().text = currentCoin.ToString();
                                            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "coin", chapterCoinNedd[chapterNum-1], "entryCoin", "entryCoin"); 
                                            SceneManager.LoadScene("level_01");
                                        }
                                    
                                }
                                else
                                    {
                                        // Too few coins opens the shop and no level is loaded.
                                        shopPanel.SetActive(true);
                                    }
                    }
    }

    /// <summary>
    /// The parameter hides the field, so this only fills the panel texts; the caller sets levIndex.
    /// The free-entry objects are switched on when entries remain and are never switched off here.
    /// </summary>
    public void SetPanelData(int levIndex)
    {   
        freeEntryPoint = PlayerPrefs.GetInt("pFreeEntryPoint");
        if (freeEntryPoint>0)
            {
                entryFPoint.SetActive(true);
                entryOff.SetActive(true);
                string levText = " ورودی رایگان "+freeEntryPoint.ToString();
                entryFPoint.GetComponent<Text>().text = levText;
            }
         
        entryLevelText.GetComponent<Text>().text = levIndex.ToString();
        string f =" ورودی "+ chapterCoinNedd[chapterNum -1].ToString()+" سکه ";
        entryCoinText.GetComponent<Text>().text = f;
    }
}
