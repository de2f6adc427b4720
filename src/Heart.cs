using UnityEngine;

public class Heart : MonoBehaviour
{
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// Only sets the Animator's Dead flag; health is kept in PlayerController.
    /// </summary>
    public void kill()
    {
        anim.SetBool("Dead", true);
    }
	
	public void revive()
	{
        anim.SetBool("Dead", false);
	}
}
