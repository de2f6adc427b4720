using UnityEngine;

public class DeleteIn3 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The object removes itself three seconds after it starts.
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
