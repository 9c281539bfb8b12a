using System.Collections.Generic;
using UnityEngine;

public class backChanger : MonoBehaviour
{

    public List<Sprite> backSprit;
    public GameObject gManager;
    // Use this for initialization
    void Start()
    {
        int arenaNum = PlayerPrefs.GetInt("pArenaNum", 0);
        // pArenaNum is 1-based and must be at least 1, since the default 0 gives index -1.
        gameObject.GetComponent<SpriteRenderer>().sprite = backSprit[arenaNum - 1];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
