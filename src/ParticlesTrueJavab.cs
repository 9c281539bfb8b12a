/*
 * Spawns star objects as children of this object in short bursts and computes running start
 * offsets from the lengths of the gameManager javabha entries. Update emits three stars per frame
 * while particlesCount is positive and timer is below twice counter; particlesCountSet restarts a
 * burst.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlesTrueJavab : MonoBehaviour
{
    public GameObject gameManager, stars;
    public int particlesCount ;
    public int counter ;
    public float timer;
    public Vector3 sourcePos;
    public List<int> javabLength; 
    public List<int> javabCell; 
    public int lengthF;
    // Start is called before the first frame update
    void Start()
    {
      particlesCount = gameManager.GetComponent<gameManager>().particlesCount;  
    }

    // Update is called once per frame
    void Update()
    {
        // Each star adds 0.1, so a frame adds 0.3; with counter 3 the limit is 6 and a burst lasts
        // about 20 frames, about 60 stars.
        if (particlesCount>0 && timer<counter*2) 
                   {
                       for (int i = 0; i < 3; i++)
                    {
                        GameObject  z = Instantiate(stars,transform.position +new Vector3(Random.Range(-2.5f,2.5f),Random.Range(0f,1f),0), Quaternion.identity);
                        z.transform.parent = transform;
                        // These settings go to the stars prefab, not to z, so they shape stars
                        // instantiated after this one; integer Random.Range excludes its upper
                        // bound, so force x falls in -2..1 and gravity scale in 2..4.
                        stars.GetComponent<ConstantForce2D>().force = new Vector2(Random.Range(-2,2),Random.Range(0,2));
                        stars.GetComponent<ConstantForce2D>().torque = Random.Range(-185,190);
                        stars.GetComponent<Rigidbody2D>().gravityScale =Random.Range(2,5);
                        
                        timer+=0.1f;
                        }
                   }                     
    }

    public void particlesCountSet(int pCount)
    {
            timer =0;
            particlesCount = pCount ;
    }

    public void getJavabha()
    {   
        
        for (int i = 0; i < gameManager.GetComponent<gameManager>().javabha.Count; i++)
        {
            javabLength.Add(gameManager.GetComponent<gameManager>().javabha[i].Length);
            javabCell.Add(0);
        }
        // javabCell[i] ends as the sum of all earlier lengths: lengths 3, 4, 5 give 0, 3, 7. Both
        // lists are appended to, never cleared.
        for (int i = 0; i < javabLength.Count; i++)
        {
            if(i>0)
            for (int j = 0; j < i; j++)
            {
                javabCell[i] += javabLength[j];
            }
        }
    }
}
