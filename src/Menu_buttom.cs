/*
 * Makes a sprite act as a main menu button: hovering enlarges and tilts it, and releasing the
 * click runs the action picked by buttomType, such as opening a panel, quitting, loading the
 * LevelManager scene, or showing the score canvas or the name input. Start restores the saved
 * player name, hides the panels and gathers every object tagged button. After each click the
 * colliders of those buttons are switched off until onColissionButton turns them back on. Update
 * shows Exiter while Escape is held and saves the name field every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
public class Menu_buttom : MonoBehaviour
{
    public int buttomType;
    public GameObject helpPanel,shopPanel,freeCoinPanel,settingPanel;
    public List<GameObject> allHoroof;
    public GameObject popUp;
    public UnityEngine.UI.Text inputName;
    public GameObject inputField,scoreCanvas;
    public GameObject Exiter;
    // Start is called before the first frame update
    void Start()
    {   
        inputName.text = PlayerPrefs.GetString("pinputName");
        settingPanel.SetActive(false);
        helpPanel.SetActive(false);
        shopPanel.SetActive(false);
        freeCoinPanel.SetActive(false);
        scoreCanvas.SetActive(false);
        inputField.SetActive(false);
        // Appends to whatever the list already holds; the collider loops below index its first 8
        // entries, so the list must hold at least 8 objects that carry a CircleCollider2D.
        allHoroof.AddRange(GameObject.FindGameObjectsWithTag("button"));
    }
 
    void OnMouseOver() {
                 transform.localScale = new Vector3(0.5f, 0.5f,0f);
                  transform.localRotation = Quaternion.Euler (0,0,-25);
    }

    void OnMouseExit() {
         transform.localScale = new Vector3(0.42f, 0.42f,0f);
         transform.localRotation = Quaternion.Euler (0,0,0);
    }
    
    void OnMouseUp() {
        if (buttomType ==5) 
        {       
            print("quit app!");
            Application.Quit();
        }
        if(buttomType ==1)
        {   
            freeCoinPanel.SetActive(true);
            popUp.SetActive(false);
        }
        if (buttomType ==2) 
        {       
                SceneManager.LoadScene("LevelManager");
                print("Go To Level Loader !");
}
        if (buttomType ==3) 
        {
            shopPanel.SetActive(true);
        }       
        if (buttomType ==4) 
        {
            helpPanel.SetActive(true);
        }
        if (buttomType ==6) 
        {
            settingPanel.SetActive(true);
        }
        if (buttomType ==7) 
        {
            // A saved name longer than 3 characters leads straight to the score canvas; otherwise
            // the name input is shown first.
            if (PlayerPrefs.GetString("pinputName").Length > 3)
                        {scoreCanvas.SetActive(true);}
            else {inputField.SetActive(true);}
        }
       
            transform.localScale = new Vector3(0.42f, 0.42f,0f);
            transform.localRotation = Quaternion.Euler (0,0,0);
            offColissionButton();
    }
    void Update() {
        if (Input.GetKey(KeyCode.Escape))
        {
            Exiter.SetActive(true);
        }
        // Written every frame, so the latest typed name is the one Start reads back next time.
        PlayerPrefs.SetString("pinputName", inputName.text);
    }
public void offColissionButton()
    {
        int len =8;
        for (int i = 0; i < len; i++)
                {
                    allHoroof[i].GetComponent<CircleCollider2D>().enabled = false;
                }
    } 
    public void onColissionButton()
    {     
         int len =8;
        for (int i = 0; i < len; i++)
                {
                    allHoroof[i].GetComponent<CircleCollider2D>().enabled = true;
                }
    }
        
        
}
