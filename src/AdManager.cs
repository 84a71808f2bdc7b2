using UnityEngine;
using AppodealAds.Unity.Api;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    void Start()
    {
        // Kept across scenes like the other managers; Appodeal is set up as Life.cs does it.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        Appodeal.disableLocationPermissionCheck();
        Appodeal.setTesting(true);
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", 133);
    }

    public void ShowIntertitialsAds()
    {
        // Game over goes ahead without an ad where none has loaded.
        if (Appodeal.isLoaded(1))
        {
            Appodeal.show(1);
        }
    }
}
