using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Back button: hovering enlarges and tilts it, and releasing loads the menu_01 scene.
/// </summary>
public class menu_load : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void OnMouseOver() {
                 transform.localScale = new Vector3(0.5f, 0.5f,0f);
                  transform.localRotation = Quaternion.Euler (0,0,25);
    }
    void OnMouseExit() {
         // Rest scale 0.45 differs from the other menu buttons' 0.42.
         transform.localScale = new Vector3(0.45f, 0.45f,0f);
           transform.localRotation = Quaternion.Euler (0,0,0);
    }
    void OnMouseUp() {
        SceneManager.LoadScene("menu_01");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
