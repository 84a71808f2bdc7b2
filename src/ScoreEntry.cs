/*
 * Fills one leaderboard row with name, score and an optional rank and shows it. It then downloads
 * the user's Graph API profile picture and sets it as the row's sprite.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreEntry : MonoBehaviour {

	public Image DPImage;
	public Text rank;
	public Text userName;
	public Text userScore;
	string userId;
	public GameObject currentObj;
	private float music;

	// Use this for initialization
	public void initData(string Id, string name, string score,int rnk=0)
	{
		// A rank of 0, the default, leaves the rank text unchanged.
		if (rnk != 0) {
			rank.text = rnk+string.Empty;	
		}
		userName.text = name;
		userScore.text = score;
		userId = Id;
		currentObj.SetActive (true);


		StartCoroutine (loadDP ());

	}

	IEnumerator loadDP(){
		string finalurl = "https://graph.facebook.com/"+userId+"/picture?type=large";

		WWW www = new WWW(finalurl);
		yield return www;

		Texture2D texture1 = www.texture;
		Rect rec = new Rect(0, 0, texture1.width, texture1.height);
		DPImage.sprite = Sprite.Create(texture1, rec, new Vector2(100,100));
	}


}
