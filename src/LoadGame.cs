using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGame : MonoBehaviour
{
    public GameObject music;
    // Start is called before the first frame update
    void Start()
    {
        // Only one copy is made while an object of this name exists. The name matches what
        // Instantiate gives a copy of an object named Music.
        if (GameObject.Find("Music(Clone)") == null)
            Instantiate(music);
    }

    // Update is called once per frame
    void Update()
    {
        // Any movement input or the Jump button starts the game.
        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0 || Input.GetButtonDown("Jump")) 
        { 
            SceneManager.LoadScene("Main");
        }
    }
}
