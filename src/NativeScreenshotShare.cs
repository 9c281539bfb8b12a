/*
 * Shares a screenshot through the Android share sheet when the assigned button is clicked. The
 * click handler picks the message from the pStore preference and starts a coroutine unless one is
 * already running. The coroutine captures the screen, waits for the file, sends an ACTION_SEND
 * intent with the image and texts, then stays suspended until the app has focus again.
 * OnApplicationFocus feeds the isFocus flag that ends that wait, and isProcessing blocks
 * overlapping shares meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class NativeScreenshotShare : MonoBehaviour
{
    public Button shareButton;

    private bool isFocus = false;
    private string shareSubject;
    private string shareMessage;
    private bool isProcessing = false;
    private string screenshotName;

    void Start()
    {
        shareButton.onClick.AddListener(OnShareButtonClick);
    }

    private void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    public void OnShareButtonClick()
    {
        screenshotName = "kalameDooz.png";
        shareSubject = "help me to complet";
      // Only pStore values 1 and 2 set a message; any other value leaves shareMessage as it was.
      if(PlayerPrefs.GetInt("pStore")==1)
      {
       shareMessage="یه بازی جذاب به اسم کلمه دوز! \n میتونی کمکم کنی این مرحله رو رد کنم؟ \n #کلمه_دوز \n دانلود   \n\n https://cafebazaar.ir/app/com.Velmetro.kalamedooz";
      }
      if(PlayerPrefs.GetInt("pStore")==2)
      {
       shareMessage="یه بازی جذاب به اسم کلمه دوز! \n میتونی کمکم کنی این مرحله رو رد کنم؟ \n #کلمه_دوز \n دانلود   \n\n https://myket.ir/app/com.Velmetro.kalamedooz";
      }
        ShareScreenshot();
    }

    private void ShareScreenshot()
    {
        if (isProcessing == false)
        {        
        StartCoroutine(ShareScreenshotInAnroid());
         
        }
    }
    public IEnumerator ShareScreenshotInAnroid()
    {
        isProcessing = true;
        yield return new WaitForEndOfFrame();

        // take screenshot
        string screenShotPath = Application.persistentDataPath + "/" + screenshotName;
        // Given only a file name, CaptureScreenshot on Android writes under persistentDataPath,
        // the folder screenShotPath points to; the half-second wait after it gives the write time
        // to finish before that path is shared.
        ScreenCapture.CaptureScreenshot(screenshotName);
        yield return new WaitForSeconds(0.5f);

        if (Application.isEditor == false)
        {
            // setup intent
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            // set image file uri
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + screenShotPath);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            // set text
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
            
            // set chooser title
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "help to solve");

            // show share activity
            currentActivity.Call("startActivity", jChooser);
            // Cleared once the share activity starts, so the wait below lasts until
            // OnApplicationFocus reports the app focused again; in the editor no intent is sent
            // and the wait ends as soon as isFocus is true.
            isFocus = false;

           
        } 

        yield return new WaitUntil(() => isFocus);
        isProcessing = false;  
    }
    
    
}
