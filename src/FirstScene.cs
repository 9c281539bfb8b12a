/*
 * Boot-scene script. It starts the ad and analytics SDKs, then creates or repairs the player's
 * saved values in PlayerPrefs, and after a fixed real-time delay it loads either the first level
 * or the level map. A first launch is detected by pFTimeLoad still reading 0: every pref is wiped
 * and the starting values are written. Separate one-shot flags, fSetEntry and fGemSetter, let
 * later grants reach players who already had saved data. The pgiftLevel check in Start decides
 * which scene ActivePanel loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using TapsellPlusSDK;

public class FirstScene : MonoBehaviour
{
    public int firstTimeLoad;
    public GameObject backPanel;

    /// <summary>
    /// Both SDKs are initialized in Awake, so they are ready before Start sends resource events.
    /// </summary>
    void Awake()
    {
        TapsellPlus.initialize("YOUR_TAPSELL_PLUS_KEY");
        GameAnalytics.Initialize();
    }
    void OnEnable()
    {


    }

    void OnDisable()
    {

    }
  
    void Start()
    {
        
        PlayerPrefs.SetInt("PLevManagerShow", 0);
        PlayerPrefs.SetInt("pSceneFirst", 0); // to level manager map show
        firstTimeLoad = PlayerPrefs.GetInt("pFTimeLoad");
        if (firstTimeLoad == 0)
        {
            // DeleteAll also removes the two keys written just above, so on a first launch they
            // end up absent. GetInt reads an absent key back as 0.
            PlayerPrefs.DeleteAll();
            Debug.Log("oneTimeLoad ");
            PlayerPrefs.SetInt("pFTimeLoad", 1);
            PlayerPrefs.SetInt("pcurrentCoin", 350);
            PlayerPrefs.SetInt("pgiftLevel", 1);
            PlayerPrefs.SetFloat("pSoundVolume", 0.7f);
            PlayerPrefs.SetInt("plastLevelOnlocked", 1);
            PlayerPrefs.SetInt("pCurrentLevel", 1);
            PlayerPrefs.SetInt("pFreeEntryPoint", 15);
            PlayerPrefs.SetInt("fSetEntry", 1);
            // The logged amounts (350 coins, 15 entries) match the values saved just above.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "coin", 350, "firstCoin", "firstCoin");
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "freeEntry", 15, "epPack", "FirstEntryFree");
        }

        // This only runs for saved data that has no fSetEntry flag. On a first launch the block
        // above has already set it to 1, so this is skipped.
        if (PlayerPrefs.GetInt("fSetEntry") == 0)
        {
            PlayerPrefs.SetInt("pFreeEntryPoint", 15);
            PlayerPrefs.SetInt("fSetEntry", 1);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "freeEntry", 15, "epPack", "FirstEntryFree");
        }

        // fGemSetter is never set by the first-launch block, so new players also get their 10 gems
        // here.
        if (PlayerPrefs.GetInt("fGemSetter") == 0)
        {
            PlayerPrefs.SetInt("pCurrentGem", 10);
            PlayerPrefs.SetInt("fGemSetter", 1);
        }

        // A fresh install has pgiftLevel 1, so new players go straight to level_01 (type 0). Every
        // other value goes to LevelManager.
        if (PlayerPrefs.GetInt("pgiftLevel") == 1)
        {
            PlayerPrefs.SetInt(" pGameType", 0);
            PlayerPrefs.SetInt("pArenaNum", 1);
            StartCoroutine(ActivePanel(0));
        }
        else
        {
            StartCoroutine(ActivePanel(1));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both waits use real time, so Time.timeScale does not affect them. backPanel appears 2.9 s
    /// after the call and the scene loads 2.2 s later, about 5.1 s in total.
    /// </summary>
    public IEnumerator ActivePanel(int type)
    {
        yield return new WaitForSecondsRealtime(2.9f);
        backPanel.SetActive(true);
        yield return new WaitForSecondsRealtime(2.2f);
        if (type == 0)
        {
            SceneManager.LoadScene("level_01");
        }
        else
        {
            SceneManager.LoadScene("LevelManager");
        }
    }
}
