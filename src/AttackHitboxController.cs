using UnityEngine;

/// <summary>
/// Colliders must carry the tag matching their component, or the GetComponent call returns null.
/// </summary>
public class AttackHitboxController : MonoBehaviour
{
    // Checks for collision with either a monster or an egg
    private void OnTriggerEnter2D(Collider2D col)
    {
        // If colliding with a monster, do damage to the monster
        if (col.CompareTag("Enemy")) 
        {
            col.GetComponent<MonsterController>().TakeDamage();
        }
        // Same for collision with an egg
        // col is the area that collides with the areas denoted
        //  by this object
        else if (col.CompareTag("Egg"))
        {
            // A state 0 egg ignores Harvest, so striking a fresh egg does nothing.
            col.GetComponent<Eggs>().Harvest();
        }
    }
}
