using UnityEngine;

public class Life : MonoBehaviour
{
    private int counter;
    private string appKey;
    private IncsectSpawnScript incsectSpawn;
    public GameObject life1;
    public GameObject life2;
    public GameObject life3;
    public GameObject GameOver;


    void Start () 
    {
       appKey = "YOUR_APPODEAL_APP_KEY";
         AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
         AppodealAds.Unity.Api.Appodeal.setTesting(true);
         // Appodeal is set up here with test mode on, so the interstitial shown on game over comes
         // from this initialization.
         AppodealAds.Unity.Api.Appodeal.initialize(appKey, 133);
        counter = 0;
	}

	void Update () 
     {
     }


    void OnCollisionEnter2D(Collision2D coll)
    {
            counter++;
            Debug.LogError("collisionEnter2D==" + counter);
    }

     /// <summary>
     /// Each trigger entry costs one life. Counts 1 and 2 each hide one icon; the first entry at 3 or
     /// more hides the last one, ends the game and opens the game over panel. Collisions share the
     /// same counter, so they also move it toward game over.
     /// </summary>
     void OnTriggerEnter2D(Collider2D other)
    {
        Debug.LogError("=========Trigger=======");
            counter++;
            if (counter == 1)
            {
                life1.SetActive(false);
                Debug.LogError("==life-1==");
            }

            if (counter == 2)
            {
                life2.SetActive(false);
                Debug.LogError("==life-2==");
            }

            if (counter >= 3 && life3.activeSelf)
            {
                life3.SetActive(false);
                GameManager.isGameOver = true;
                GameOver.SetActive(true);
                 // The ad is only shown if one has finished loading. Otherwise game over goes
                 // ahead without it.
                 if (AppodealAds.Unity.Api.Appodeal.isLoaded(1))
                 {
                     AppodealAds.Unity.Api.Appodeal.show(1);
                      Debug.LogError("===interstitial===");
                 }
                Debug.LogError("==life-3==");
               
            }
    }
}
