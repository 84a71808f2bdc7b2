using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    // Scales every fall time; the spawners lower it each wave, so bugs fall faster.
    public static float bugSpeedMultiplier = 1f;
    static LevelManager instance;

    void Start()
    {
        // The first instance is kept across scenes and later copies destroy their own object.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public static LevelManager GetInstance()
    {
        return instance;
    }

    public void loadLevel(string lvlName)
    {
        SceneManager.LoadScene(lvlName);
    }

    public string getCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
}
