/*
 * Runs the player's melee swing: a Jump press turns on the hitbox collider, whose trigger contacts
 * do the damage or harvesting, and moves it beside the player in the facing direction; a short
 * timer then turns it off.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public Collider2D attackHitBox;
    private bool isAttacking = false;
    private float attackTimer = 0;
    private float attackCoolDown = 0.2f;
    public float disjoint = 0.5f;
    public Animator anim;
    void Awake()
    {
        attackHitBox.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Register can't-spam button press
        if (Input.GetButtonDown("Jump") && !isAttacking)
        {
            // While isAttacking is set, further Jump presses are ignored until the cooldown clears
            // it.
            isAttacking = true;
            attackTimer = attackCoolDown;
            anim.SetBool("Attack", true);
            attackHitBox.enabled = true;

            // The animator State values follow PlayerController: 1 down, 4 up, 2 left, 3 right;
            // any other value leaves the hitbox where it was last placed.
            if(anim.GetInteger("State") == 1)
            {
                attackHitBox.transform.position = new Vector2(transform.position.x, transform.position.y - disjoint);
            }
            else if (anim.GetInteger("State") == 4)
            {
                attackHitBox.transform.position = new Vector2(transform.position.x, transform.position.y + disjoint);
            }
            else if (anim.GetInteger("State") == 2)
            {
                attackHitBox.transform.position = new Vector2(transform.position.x - disjoint, transform.position.y);
            }
            else if (anim.GetInteger("State") == 3)
            {
                attackHitBox.transform.position = new Vector2(transform.position.x + disjoint, transform.position.y);
            }
        }

        // Cool down for "attacking state"
        if (isAttacking)
        {
            // Make sure enough time has passed since last hitbox activation
            if (attackTimer > 0)
                attackTimer -= Time.deltaTime;
            else
            {
                // At 60 fps the 0.2 second timer runs out after about 12 frames, and this branch
                // resets the flag, hitbox and animation together.
                isAttacking = false;
                attackHitBox.enabled = false;
                anim.SetBool("Attack", false);
            }
        }
    }
}
