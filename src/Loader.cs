/*
 * Drives an animated loading label: Start stores 0 under the pScene preference and zeroes the
 * timer, and each frame Update advances the timer and rewrites the label with its fixed text plus
 * 0 to 7 dots, one more dot for each quarter second elapsed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public GameObject loadText;
    private string doter;
    public int counter;
    public float timer ;
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("pScene", 0);
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer+=Time.deltaTime;
        // The timer wraps only once it is strictly past counter, so counter sets the cycle length;
        // with counter 0 it resets on every frame and the label never gets a dot.
        if (timer>counter)
        {
          timer =0;  
        }    
        // No branch covers anything at or beyond 2 s, so the label keeps its previous text there.
        if (timer<0.25)
        {
          doter = "" ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }    
        else if (timer>=0.25 && timer < 0.5)
        {
          // Example: at timer 0.3 this branch runs and the label shows one dot; at 0.6 the next
          // branch shows two.
          doter = "." ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }   
        else if (timer>=0.5 && timer < 0.75)
        {
          doter = ".." ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }    
        else if (timer>=0.75 && timer < 1)
        {
          doter = "..." ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }    
        else if (timer>=1 && timer < 1.25)
        {
          doter = "...." ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }    
        else if (timer>=1.25 && timer < 1.5)
        {
          doter = "....." ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }     
        else if (timer>=1.5 && timer < 1.75)
        {
          doter = "......" ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }    

        else if (timer>=1.75 && timer < 2)
        {
          doter = "......." ; 
          loadText.GetComponent<Text>().text =  "در حال بار گذاری "+doter;
        }    

    }

    IEnumerator wait() {

      yield return new WaitForSeconds(1);
    }
}
