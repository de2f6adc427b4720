using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts its own age from Start and moves through states 0 to 3. Its spawner must be a parent,
/// because Harvest reports back through GetComponentInParent.
/// </summary>
public class Eggs : MonoBehaviour
{
    private Animator anim;
    private float birthTime;
    private float ripeVal;
    public int eggLocation;
    public GameObject ripeMonsterPrefab;
    public GameObject rottenMonsterPrefab;
    public GameObject maxRottenMonsterPrefab;
    public GameObject eggPrefab;
    public float ripeMin = 4.0f;
    public float ripeMax = 6.0f;
    public float rotten = 10.0f;
    // determines the state of the egg
    // can spawn 3 different types of monsters and when hit it'll produce
    //  a different product depending on the state
    private int State;
    // Start is called before the first frame update
    void Start()
    {
        birthTime = Time.time;
        State = 0;
        anim = GetComponent<Animator>();
        anim.SetInteger("State", 0);
        ripeVal = 0;
    }
    
    // Update is called once per frame
    void Update()
    {
        // The checks are nested, so ripeMin <= ripeMax <= rotten must hold. With the defaults the
        // egg is state 0 for 0–4 s, state 1 for 4–6 s, state 2 for 6–10 s, and at 10 s it hatches
        // by itself.
        ripeVal = Time.time - birthTime;

        if (ripeVal >= ripeMin)
        {
            State = 1;
            anim.SetInteger("State", 1);

            if (ripeVal >= ripeMax)
            {
                State = 2;
                anim.SetInteger("State", 2);

                if (ripeVal >= rotten)
                {
                    State = 3;
                    // Harvest destroys this egg, so this branch runs only once.
                    Harvest();
                }
            }
        }
    }

    // Function called by attackHitBox
    public void Harvest()
    {
        // This will only "do stuff" when passed through correctly
        if (State == 0)
        {
        }
        else
        {
            // Break depending upon the State
            if (State == 1)
            {
                // Each monster spawns one unit above the egg.
                GameObject newMonster = Instantiate(ripeMonsterPrefab);
                newMonster.transform.position = new Vector2(
                        transform.position.x,
                        transform.position.y + 1);
            }
            else if (State == 2)
            {
                GameObject newMonster = Instantiate(rottenMonsterPrefab);
                newMonster.transform.position = new Vector2(
                        transform.position.x,
                        transform.position.y + 1);
            }
            else
            {
                GameObject newMonster = Instantiate(maxRottenMonsterPrefab);
                newMonster.transform.position = new Vector2(
                        transform.position.x,
                        transform.position.y + 1);
            }

            // Note that the monster has "stolen" the egg, tell the EggSpawningBehaviour
            gameObject.GetComponentInParent<EggSpawningBehaviour>().EggDestroyed(gameObject);

            // EggDestroyed must run first so that the spawn slot and count are returned.
            Destroy(gameObject);
        }
    }
}
