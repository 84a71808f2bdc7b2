/*
 * Connects the game to Facebook. The first instance initializes the SDK if needed and is kept
 * across scenes. loginToFB asks for publish permission and, on success, fills the leaderboard;
 * reportScore posts a score and then refills it; shareMessage posts the saved screenshot with the
 * current score. loadScores copies the app's score list into scoreEntries, which must be set
 * before any of these run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;

public class fbScript : MonoBehaviour {

	static fbScript instance;
	public List<ScoreEntry> scoreEntries;

	void Start () {
		// The first instance is kept across scenes and later copies destroy their own object.
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);

		if (!FB.IsInitialized) {
			FB.Init ();
		}
	}

	public static fbScript getInstance(){
		return instance;
	}

	public static bool isLoggedIntoFB(){
		return FB.IsLoggedIn;
	}

	public void loginToFB(){
		FB.LogInWithPublishPermissions (new List<string> { "publish_actions" }, result => {
			if (FB.IsLoggedIn) {
				loadScores ();
			} else {
				Debug.Log ("Facebook log-in failed: " + result.Error);
			}
		});
	}

	public void reportScore(int score){
		WWWForm form = new WWWForm ();
		form.AddField ("score", score.ToString ());
		// The post's result is not checked; the rows reload either way.
		FB.API ("/me/scores", HttpMethod.POST, result => loadScores (), form);
	}

	public void shareMessage(){
		// ScoreScript.shareOnFB saves the screen here just before.
		WWWForm form = new WWWForm ();
		form.AddBinaryData ("image", File.ReadAllBytes (Application.persistentDataPath + "/SavedScreen.png"), "SavedScreen.png");
		form.AddField ("message", "My score: " + ScoreScript.getScore ());
		FB.API ("/me/photos", HttpMethod.POST, result => Debug.Log (result.Error ?? "Shared on Facebook"), form);
	}

	void loadScores(){
		FB.API ("/app/scores", HttpMethod.GET, result => {
			if (result.Error != null) {
				Debug.Log ("Facebook scores failed: " + result.Error);
				return;
			}
			// One row a player, highest first, ranked from 1.
			List<object> data = (List<object>)result.ResultDictionary ["data"];
			// Only as many rows as both lists have are filled: five scores fill three rows, and
			// rows past the returned scores are left as they were.
			for (int i = 0; i < data.Count && i < scoreEntries.Count; i++) {
				Dictionary<string, object> entry = (Dictionary<string, object>)data [i];
				Dictionary<string, object> user = (Dictionary<string, object>)entry ["user"];
				scoreEntries [i].initData ((string)user ["id"], (string)user ["name"], entry ["score"].ToString (), i + 1);
			}
		});
	}
}
