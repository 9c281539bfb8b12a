/*
 * Holds an integer fBState set in the Inspector; the class has no behaviour of its own.
 */
using UnityEngine;

public class fullBanner : MonoBehaviour
{
    public int fBState;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
