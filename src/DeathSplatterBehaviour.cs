using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathSplatterBehaviour : MonoBehaviour
{
    public float timeUntilMenuLoad;
    private float spawnTime;
    public string mainMenuSceneName;

    // Start is called before the first frame update
    void Start()
    {
        // This object is spawned on player death, so the timer starts when the player dies.
        spawnTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // load menu scene once enough time has passed since spawning
        if (timeUntilMenuLoad < Time.time - spawnTime)
        {
            // Loads only after strictly more than timeUntilMenuLoad seconds have passed.
            SceneManager.LoadScene(mainMenuSceneName);
        }
    }
}
