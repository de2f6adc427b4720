using UnityEngine;
using System.Collections.Generic;

public class EggSpawningBehaviour : MonoBehaviour
{
    public GameObject eggPrefab;

    public int maxEggs = 8;
    public int minEggs = 4;
    private int numEggs = 0;

    // Spawn points in the scene in which eggs will spawn
    public Vector2[] spawnLocations = new Vector2[14];
    private List<int> spawnLocationsOpen = new List<int>();

    /// <summary>
    /// Every index of spawnLocations starts as open, and its length is set in the inspector.
    /// </summary>
    void Awake()
    {
        // Populate spawnLocationsOpen with all possible spawn location idx (denoted by position
        //  in spawnLocations)
        for (int i = 0; i < spawnLocations.Length; ++i)
        {
            spawnLocationsOpen.Add(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Below minEggs one egg spawns per frame until the minimum is met.
        if (numEggs < minEggs)
            SpawnEgg();
        else if (numEggs < maxEggs)
        {
            // From testing, this allowed for about 6 eggs to spawn min total
            // max testing went about 9 eggs
            if (Random.Range(1, 81) == 1)
            {
                // Random.Range with ints excludes the maximum, so this is a 1-in-80 chance per
                // frame, or about one egg every 1.3 s at 60 fps.
                SpawnEgg();
            }
        }
    }

    /// <summary>
    /// Needs at least one open slot, so maxEggs must not exceed spawnLocations.Length.
    /// </summary>
    public void SpawnEgg()
    {
        numEggs++;
        
        // Get rand num between 0 and the amount of available spawn locations
        //  (not every location will be available due to being occupied)
        int randNum = Random.Range(0, spawnLocationsOpen.Count);

        // Create the object
        GameObject newEgg = Instantiate(eggPrefab, gameObject.transform);

        // Put it at an empty egg location, the randNum'th one
        // This object (in which this code is placed) has the egg objects as children
        newEgg.transform.position = spawnLocations[spawnLocationsOpen[randNum]];

        // Track which spawn location this egg has; tell egg the same thing so
        // when/if it breaks, we can add the location back to the list
        newEgg.GetComponent<Eggs>().eggLocation = spawnLocationsOpen[randNum];

        // Remove the location from the list since it's no longer empty
        spawnLocationsOpen.Remove(spawnLocationsOpen[randNum]);
    }

    /// <summary>
    /// Order in the list doesn't matter, because slots are picked at random.
    /// </summary>
    public void EggDestroyed(GameObject egg)
    {
        numEggs--;

        // Once the egg is destroyed, put it back in the list of spawn
        // locs that can have eggs spawn in them
        spawnLocationsOpen.Add(egg.GetComponent<Eggs>().eggLocation);
    }
}
