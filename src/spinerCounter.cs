using UnityEngine;

public class spinerCounter : MonoBehaviour {

    public GameObject spinerManager;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each tag sets its own slowdown amount, 0.07 or 0.015, on the manager's shaker.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "speedReduc")
        {
            spinerManager.GetComponent<shaker>().speedReduc = 0.07f;
        }

        if (other.gameObject.tag == "spinerSound")
        {
            spinerManager.GetComponent<shaker>().speedReduc = 0.015f;
        }
    }
}
