using UnityEngine;

/// <summary>
/// Chases the player, flashes after each hit and hands a soul to the tank on death.
/// </summary>
public class MonsterController : MonoBehaviour
{
    public float baseHealth = 2.0f;
    private float currentHealth;
    public float speed = 1f;
    public float knockbackForce = 100.0f;
    public float harmlessSpawnTime = 0.75f;
    private float spawnTime;
    public GameObject splatPrefab;
    private GameObject soulTank;
    public Transform target;
    public bool hit = false;
    public SpriteRenderer sprite;
    public int flashTimes = 16;
    // Start is called before the first frame update
    void Start()
    {
        soulTank = GameObject.FindGameObjectWithTag("SoulTank");
        target = GameObject.FindGameObjectWithTag("Player").transform;
        currentHealth = baseHealth;
        spawnTime = Time.time;
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Get the magnitude of the movement vector; speed * deltaTime is the
        //  distance in units that can be moved in one frame
        float step = speed * Time.deltaTime;

        // move toward player's current position
        transform.position = Vector2.MoveTowards(transform.position
                                                , target.position
                                                , step);

        // The sprite toggles 16 times, an even number, so it ends visible. Another hit during the
        // flash doesn't restart the count.
        if (hit && flashTimes > 0)
        {
            sprite.enabled = !sprite.enabled;
            flashTimes--;
        }
        if (flashTimes == 0)
        {
            flashTimes = 16;
            hit = false;
        }
    }

    // Checks for collisions with the player
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Contact within harmlessSpawnTime (0.75 s) of spawning is ignored.
        if (col.gameObject.CompareTag("Player") &&
            !(Time.time <= spawnTime + harmlessSpawnTime))
        {
            // This fires only on first contact, so a monster still touching after invulnerability
            // ends won't hit again until it separates and touches again.
            PlayerController collidedPlayer = col.gameObject.GetComponent<PlayerController>();

            // If the player is "poof"ed, don't do anything!
            if (collidedPlayer.invulnerable)
            {
                return;
            }

            collidedPlayer.TakeDamage();
        }
    }

    // Takes damage; knockback for better playability
    public void TakeDamage(float dmg = 1.0f)
    {
        currentHealth -= dmg;
        hit = true;

        // Create ~knockback~; find the difference in the player/monster
        //  move back for one pass-through (AddForce function b/c realistic)
        Vector3 change = target.position - transform.position;
        // The vector points from the monster to the player, and it is negated below to push the
        // monster away.
        Vector3 normalizedChange = change / change.magnitude;

        gameObject.GetComponent<Rigidbody2D>()
          .AddForce(new Vector2(normalizedChange.x * -knockbackForce,
                                normalizedChange.y * -knockbackForce));

        // Death animation and effects, etc
        if (currentHealth <= 0)
        {
            // One monster was captured; up the score
            soulTank.GetComponent<SoulControl>().gainSoul();

            // Create new effect outside of monster
            GameObject newEffect = Instantiate(splatPrefab);
            newEffect.transform.position = transform.position;

            // The soul and splat are created before Destroy removes the monster.
            Destroy(gameObject);
        }

    }
}
