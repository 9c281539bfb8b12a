/*
 * Plays background music from backMiscs, picked by the saved index pMusicNum, and is controlled by
 * the sound state stored under pSoundStat. Update polls that state every frame: 1 starts playback
 * and becomes 3, 2 stops it and becomes 4, and 5 reloads the clip through reSetMusic. Volume and
 * clip are also re-read from PlayerPrefs on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackMusic : MonoBehaviour
{

    public List<AudioClip> backMiscs;
    public AudioClip backMusic;
    public int musicNum;
    private AudioSource bMusic;
    public int soundStat;
    public bool soundStater;
	public float soundVolume;

    // Use this for initialization
    void Start()
    {
        // On the first run the flag is still 0, so the state is set to 1 and music starts by
        // default; setting the flag stops this from happening again.
        if (PlayerPrefs.GetInt("pFirstSounf", 0) == 0)
        {
            PlayerPrefs.SetInt("pSoundStat", 1);
            PlayerPrefs.SetInt("pFirstSounf", 1);
        }
        bMusic = GetComponent<AudioSource>();
        musicNum = PlayerPrefs.GetInt("pMusicNum", 0);
        bMusic.clip = backMiscs[musicNum];
        soundStat = PlayerPrefs.GetInt("pSoundStat", 0);

        if (soundStat == 1 || soundStat == 3)
        {
            bMusic.Play();
            bMusic.loop = enabled;
        }
    }

    // Update is called once per frame
    void Update()
    {

        soundVolume = PlayerPrefs.GetFloat("pSoundVolume");
        soundStat = PlayerPrefs.GetInt("pSoundStat", 0);
        if (soundStat == 5)
        {
            reSetMusic();
            print("work soundStat 5");
        }

        if (soundStat == 1 || soundStat == 3)
        {
            soundStater = true;

        }
        if (soundStat == 2 || soundStat == 4)
        {
            soundStater = false;
        }
        DontDestroyOnLoad(this.gameObject);


        // States 1 and 2 are one-time requests: after acting on them the code writes 3 or 4, so
        // Play or Stop does not run again on the next frame.
        if (PlayerPrefs.GetInt("pSoundStat", 0) == 1)
        {
            bMusic.Play();
            PlayerPrefs.SetInt("pSoundStat", 3);
        }
        if (PlayerPrefs.GetInt("pSoundStat", 0) == 2)
        {
            bMusic.Stop();
            PlayerPrefs.SetInt("pSoundStat", 4);
        }


		bMusic.volume = soundVolume;
        musicNum = PlayerPrefs.GetInt("pMusicNum", 0);
        bMusic.clip = backMiscs[musicNum];
    }
    public void reSetMusic()
    {
        musicNum = PlayerPrefs.GetInt("pMusicNum", 0);
        bMusic.clip = backMiscs[musicNum];
        soundStat = PlayerPrefs.GetInt("pSoundStat", 0);
        if (soundStat == 5)
        {
            bMusic.Play();
            bMusic.loop = enabled;
            // Writing 1 makes the next Update call Play once more and then move the state to 3.
            PlayerPrefs.SetInt("pSoundStat", 1);
        }
    }

}
