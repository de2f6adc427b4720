using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Writes facing directions into the Animator State as 1 down, 2 left, 3 right and 4 up.
/// PlayerAttack reads these values to place its hitbox.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float speed = 0.05f;
    public float invulnTime = 5.0f;
    private float lastInvulnTime;
    private Animator anim;
    private Animator heart;
    public int state;
    public int maxHealth = 3;
    private int currentHealth;
    public bool invulnerable = false;
    public bool render = true;
    public GameObject[] Hearts;
    public GameObject deathEffect;
    public SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        currentHealth = maxHealth;
        anim = GetComponent<Animator>();
        // Exactly three hearts are found by tag, so the health values that index them run from 0
        // to 2.
        Hearts = new GameObject[3] {GameObject.FindGameObjectWithTag("Heart1"), 
				GameObject.FindGameObjectWithTag("Heart2"), 
				GameObject.FindGameObjectWithTag("Heart3")};
    }

    // Update is called once per frame
    void Update()
    {
        // Make sure directional movement vector is normalized in order to keep each
        // direction at a uniform speed.
        Vector2 move = new Vector2(Input.GetAxisRaw("Horizontal"),
                                   Input.GetAxisRaw("Vertical"));
        // After normalizing, a diagonal input of (1,1) becomes about (0.71, 0.71), the same length
        // as a straight move.
        move = move.normalized; // primarily causes diagonal movement to be lower
                                //  in speed than straight up-down or left-right

        if (move.y < 0)
        {
            anim.SetBool("Idle", false);
            anim.SetInteger("State", 1);
            state = 1;
        }
        else if (move.y > 0)
        {
            anim.SetBool("Idle", false);
            anim.SetInteger("State", 4);
            state = 4;
        }
        // The horizontal checks run after the vertical ones, so on a diagonal the facing is left
        // or right.
        if (move.x < 0)
        {
            anim.SetBool("Idle", false);
            anim.SetInteger("State", 2);
            state = 2;
        }
        else if (move.x > 0)
        {
            anim.SetBool("Idle", false);
            anim.SetInteger("State", 3);
            state = 3;
        }
        // State is left unchanged when idle, so the last facing is kept for attacks.
        if (move.x == 0 && move.y == 0)
        {
            anim.SetBool("Idle", true);
        }

        // Actually move the player according to the designated speed and
        //  directional movement vector
        gameObject.transform.position = new Vector2(
                move.x * speed + transform.position.x,
                move.y * speed + transform.position.y);

        // end invulnerability period, stop flickering and make sure cooldown is over
        if (invulnTime < Time.time - lastInvulnTime)
        {
            // The sprite is re-enabled here so that the flicker can't leave it hidden.
            invulnerable = false;
            sprite.enabled = true;
        }

        // flicker during i-frames
        if (invulnerable)
        {
            // Toggles every frame, so the flicker rate follows the frame rate.
            sprite.enabled = !sprite.enabled;
        }
    }
    
    // Used when colliding with monster or when monster "steals" egg
    public void TakeDamage(int dmg = 1)
    {
        // The heart index equals the remaining health: going from 3 to 2 darkens Hearts[2]. The >=
        // 0 guard keeps repeated hits from indexing below zero.
        currentHealth -= dmg;
        
        // Shade Heart sprites black depending on the amount of HP lost
        for (int i = currentHealth + dmg - 1; i >= currentHealth && i >= 0; i--)
			Hearts[i].GetComponent<Animator>().SetBool("Dead", true);
			
        // Take away control
        if (currentHealth <= 0)
        {
            // Disable monster movement so they don't bully the poor dead boy
            GameObject[] allMinions = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject minion in allMinions)
                minion.GetComponent<MonsterController>().enabled = false;
			
            // Create new effect outside of player to persist
            GameObject newEffect = Instantiate(deathEffect);
            newEffect.transform.position = gameObject.transform.position;
            // Destroy takes effect at the end of the frame, so the lines below still run. The
            // death effect is a separate object so that it outlives the player.
            Destroy(gameObject);
        }

        // Make player invulnerable after taking damage
        invulnerable = true;
        lastInvulnTime = Time.time;
    }

    /// <summary>
    /// This mirrors TakeDamage: at health 2 it revives Hearts[2], then raises health to 3.
    /// </summary>
    public void GainHealth()
    {
        if (currentHealth < maxHealth && currentHealth >= 0)
        {
            Hearts[currentHealth].GetComponent<Animator>().SetBool("Dead", false);
            currentHealth++;
        }
    }
}
