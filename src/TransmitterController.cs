using UnityEngine;

public class TransmitterController : MonoBehaviour
{
    private GameObject soulTank;
    public GameObject beamPrefab;

    // Start is called before the first frame update
    void Start()
    {
        soulTank = GameObject.FindGameObjectWithTag("SoulTank");
    }

    // This uses physical collision
    private void OnCollisionEnter2D(Collision2D col)
    {
        // A physical collision is used, so souls are dumped once per contact. Both colliders must
        // be non-trigger.
        if (col.gameObject.CompareTag("Player"))
        {
            // Use the points that have accumulated
            // Should only happen while in action box
            soulTank.GetComponent<SoulControl>().dumpSouls();
        }
    }
} 
