/*
 * Keeps a single instance alive across scene loads; any later copy destroys its own object.
 */
using UnityEngine;



public class NewIAPScript : MonoBehaviour
{
    // Initialization
    static NewIAPScript instance;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

    }
}
