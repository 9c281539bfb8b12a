/*
 * Captures the current screen to a timestamped PNG in persistentDataPath and, outside the editor,
 * hands it to another Android app through an ACTION_SEND intent with a fixed subject and message.
 * OnButton only starts the coroutine that does this.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class Screenshot : MonoBehaviour
{
    public void OnButton()
    {
        StartCoroutine(ShareScreenshot());
    }

    public IEnumerator ShareScreenshot()
{   
    // Waiting for the end of the frame lets ReadPixels read a fully rendered frame.
    yield return new WaitForEndOfFrame();
    
    // create the texture
    Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
    Rect area = new Rect(0f, 0f, Screen.width, Screen.height);
    screenTexture.ReadPixels(area, 0, 0);
    screenTexture.Apply(); 

    // save the screenshot to the persistent data path
    byte[] dataToSave = screenTexture.EncodeToPNG();
    // Only the PNG bytes are needed from here on, so the texture is released right away.
    Destroy(screenTexture);
    // The name has one-second resolution, so two captures in the same second write to the same
    // file.
    string destination =  Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
    File.WriteAllBytes(destination, dataToSave);
    if (!Application.isEditor)
    {   
        var shareMessage = "جواب این مرحله رو میدونی؟! \n بازی ماهرخ را به صورت رایگان از کافه بازار بگیر:\n https://goo.gl/6okmRD";
        var shareSubject="بازی جذاب ماهرخ";
    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
    AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
    AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
    intentObject.Call<AndroidJavaObject>("setType", "image/png");
    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    // The intent is started directly rather than through a chooser, so Android handles how a
    // matching app is picked.
    currentActivity.Call("startActivity", intentObject);
    }
}
}
