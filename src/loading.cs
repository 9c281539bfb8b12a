using UnityEngine;

public class loading : MonoBehaviour
{
    public float speed = 10.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rotates about Vector3.back at speed degrees per second, independent of frame rate.
        transform.Rotate (Vector3.back,speed * Time.deltaTime);
    }
}
