/*
 * Keeps a capped soul count that monster kills raise and a transmitter collision spends, copies
 * the count into the tank animator every frame, and adds each spent count to the displayed score.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoulControl : MonoBehaviour
{

    public int currentSouls;
    public int maxSouls = 10;
    public GameObject beamPrefab;
    public GameObject player;
    public Text scoreText;
    public int score;
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        UpdateScore(0);
        currentSouls = 0;
        anim = GetComponent<Animator>();
        anim.SetInteger("State", 0);
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        anim.SetInteger("State", currentSouls);
    }

    public void gainSoul()
    {
        // Clearing any pending Shoot trigger stops a stale shot from firing; souls gained past
        // maxSouls are dropped.
        GameObject.FindGameObjectWithTag("Transmitter").GetComponent<Animator>().ResetTrigger("Shoot");
        if (currentSouls < maxSouls)
        {
            currentSouls += 1;
        }
    }
    public void dumpSouls()
    {
        Animator transAnim = GameObject.FindGameObjectWithTag("Transmitter").GetComponent<Animator>();
        // With 0 souls nothing fires and the score gains 0.
        if (currentSouls > 0 && currentSouls < maxSouls)
        {
            // A partial tank fires a small shot and spawns a beam; only a full tank fires big and
            // restores one heart instead, with no beam.
            transAnim.SetBool("Big", false);
            transAnim.SetTrigger("Shoot");
            Instantiate(beamPrefab);
        }
        else if (currentSouls == maxSouls)
        {
            transAnim.SetBool("Big", true);
            transAnim.SetTrigger("Shoot");
            player.GetComponent<PlayerController>().GainHealth();
        }
        // Dumping 10 souls adds 10 to the score, then the tank empties.
        UpdateScore(currentSouls);
        currentSouls = 0;
    }

    public void UpdateScore(int add)
    {
        score += add;
        scoreText.text = "Souls:\n" + score;
    }
}
