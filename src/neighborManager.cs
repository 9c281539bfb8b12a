using UnityEngine;  

/// <summary>
/// Has no fields or logic; attaching it changes nothing at runtime.
/// </summary>
public class neighborManager : MonoBehaviour      
{  

 

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}  
