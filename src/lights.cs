/*
 * Runs a chase effect across a row of lights: every counter seconds lightState steps on, and each
 * light shows sprite 1 when its lightIndex matches lightState modulo 3, sprite 0 otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class lights : MonoBehaviour
{
    public List<Sprite> lightSprit;
    public int lightIndex, lightState ;
    public float timer,counter;
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
      timer+=Time.deltaTime;
      if (timer>=counter)
      {
          timer = 0 ;
          lightState++;
      }  
      // Example: lightIndex 4 is lit while lightState is 1, 4, 7 and so on, and dark for the two
      // steps between.
      if (lightState%3==0)
      {
          if (lightIndex%3==0)
          GetComponent<UnityEngine.UI.Image>().sprite = lightSprit[1];
          else GetComponent<UnityEngine.UI.Image>().sprite = lightSprit[0];
      }
      if (lightState%3==1)
      {
          if (lightIndex%3==1)
          GetComponent<UnityEngine.UI.Image>().sprite = lightSprit[1];
          else GetComponent<UnityEngine.UI.Image>().sprite = lightSprit[0];
      }
      if (lightState%3==2)
      {
          if (lightIndex%3==2)
          GetComponent<UnityEngine.UI.Image>().sprite = lightSprit[1];
          else GetComponent<UnityEngine.UI.Image>().sprite = lightSprit[0];
      }

    }
}
