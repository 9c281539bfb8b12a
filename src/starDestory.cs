/*
 * Gives each spawned star a random size, sprite and tint in Start, then destroys it once it falls
 * below y = -5.
 */
using System.Collections.Generic;
using UnityEngine;

public class starDestory : MonoBehaviour {

    public List<Sprite> stars;
    public int randStar;
    public float scalStart;

    public int typer;
	// Use this for initialization
	void Start () {

        if (typer == 0)
        {
            // Only typer 0 picks a random base scale. Other values keep the scalStart set in the
            // Inspector.
            scalStart = Random.Range(0.05f, 0.2f);
        }

        transform.localScale = new Vector3(scalStart, scalStart, scalStart);
       // Adds up to 0.04 on x and on y separately, so a star can be slightly stretched, while z
       // keeps the base scale.
       transform.localScale += new Vector3(Random.Range(0.0f, 0.04f), Random.Range(0.0f, 0.04f), 0.0f);

        // Integer Random.Range excludes its maximum, so this yields 1 to 5 and uses stars[0]
        // through stars[4]. The list needs at least five sprites.
        randStar = Random.Range(1,6);

        switch (randStar)
        {
            case 1:
                GetComponent<SpriteRenderer>().sprite = stars[0];
                break;

            case 2:
                GetComponent<SpriteRenderer>().sprite = stars[1];
                break;

            case 3:
                GetComponent<SpriteRenderer>().sprite = stars[2];

                break;


            case 4:
                GetComponent<SpriteRenderer>().sprite = stars[3];
                break;

            case 5:
                GetComponent<SpriteRenderer>().sprite = stars[4];

                break;
            case 6:
                GetComponent<SpriteRenderer>().sprite = stars[5];
                break;


        }



        // This yields 1 to 4, so the tint is white, green, red or blue.
        randStar = Random.Range(1, 5);

        switch (randStar)
        {
            case 1:
                GetComponent<SpriteRenderer>().color = Color.white;

                break;

            case 2:
                GetComponent<SpriteRenderer>().color = Color.green;

                break;

            case 3:
                GetComponent<SpriteRenderer>().color = Color.red;

                break;

            case 4:
                GetComponent<SpriteRenderer>().color = Color.blue;

                break;

            case 5:
                GetComponent<SpriteRenderer>().color = Color.yellow;

                break;

            case 6:
                GetComponent<SpriteRenderer>().color = Color.cyan;

                break;


        }




    }
	
	// Update is called once per frame
	void Update () {
        // The y test uses world position, so the star's parent does not affect where it is
        // removed.
        if (transform.position.y < -5.0f)
        {
            Destroy(this.gameObject);

        }
	}
}
