using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSceneScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(changeScene());
    }

    IEnumerator changeScene()
    {
        // Scaled time: a zero Time.timeScale stalls this forever.
        yield return new WaitForSeconds(1.5f);
        // Scene must be listed in Build Settings.
        SceneManager.LoadScene("StartScene");
    }
}
