/*
 * Plays a timed pop-up: once animState is 1 it counts time, plays the fade clip on all three
 * animators after timeCounter seconds, clears jText, then resets the clips, hides itself and sets
 * animState back to 0.
 */
using UnityEngine;

public class popUpManager : MonoBehaviour
{
    public float timer, timeCounter;
    Animator anim;
    public Animator anim2, anim3;

    public GameObject jText;
    public int animState;
    void OnEnable()
    {
        timeCounter =2;
    }
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (animState==1)
        {
            timer += Time.deltaTime;
            // With timeCounter 2 from OnEnable: fade from 2 s, text cleared from 2.8 s, hidden at
            // 5 s.
            if (timer > timeCounter)
            {
            anim.Play("faidPop_01");
            anim2.Play("faidPop_01");
            anim3.Play("faidPop_01");

            }
            if (timer > timeCounter*1.4f)
            {jText.GetComponent<UnityEngine.UI.Text>().text ="";}
            
            if (timer > timeCounter*2.5f)
            {
                anim.Play("startClip");
                anim2.Play("startClip");
                anim3.Play("startClip");
                gameObject.SetActive (false);
                timer =0;
                animState=0;
            }
        }
        else 
        {
            anim.Play("startClip");
            anim2.Play("startClip");
            anim3.Play("startClip");
            timer =0;
        }
    }
    
    public void speedSet(float spee){
    }
}
