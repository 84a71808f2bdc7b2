/*
 * Keeps score and lives for a round. AddScore updates a static total and saves it. Each trigger
 * hit hides the entering object and costs a life. Losing the last life icon opens the game-over
 * panel, which stores spare lives and the high score, shows an ad and reports the score through
 * fbScript when logged in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;


public class ScoreScript : MonoBehaviour {

	public Text scoreText;
	public Text txtGameOverDisplayScore;
	public Text txtLifeCounter;
	public GameObject gameOverPanel;
	public GameObject spinBtn;
	public static int newScore;
	public List<GameObject> lifeObj;
	int totalLifeCounter;
	bool isFBStatusChecking;

	// Use this for initialization
	void Start () {

		newScore = 0;
		// Bonus lives from RewardLife sit on a base of 4, and reduceLife takes one at once; e.g.
		// RewardLife 2 gives 6, then 5 shown as "x 5".
		totalLifeCounter = 4 + PlayerPrefs.GetInt ("RewardLife");
		reduceLife ();
	}

	public void AddScore(int score){
		newScore += score;
		scoreText.text = newScore.ToString();

		//save score
		PlayerPrefs.SetInt("Score",newScore);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		other.gameObject.GetComponent<Animator>().enabled = false;
		other.gameObject.SetActive (false);
		reduceLife ();

	}

	void reduceLife()
	{
		// At 3 or fewer, lives are icons: each loss destroys the last one, and game over comes
		// once the list is empty.
		if(totalLifeCounter<=3)
		{
			Destroy(lifeObj[lifeObj.Count-1]);
			lifeObj.RemoveAt (lifeObj.Count - 1);


			totalLifeCounter--;
			if (lifeObj.Count <= 0) {
				showGameOverPanel ();
			}
		}
		else
		{

			totalLifeCounter--;
			txtLifeCounter.text = "x "+totalLifeCounter;

			// Reaching 3 spends the bonus: RewardLife is cleared, the counter text hidden and
			// icons 0 and 2 shown.
			if (totalLifeCounter == 3) {
				PlayerPrefs.SetInt ("RewardLife", 0);
				txtLifeCounter.text = string.Empty;
				lifeObj[0].SetActive (true);
				lifeObj[2].SetActive (true);
			}

		
		}
		

	}



	public void showGameOverPanel()
	{
		GameManager.isGameOver = true;

		// Only lives above 3 carry over, e.g. 5 left stores 2.
		PlayerPrefs.SetInt ("RewardLife", Mathf.Max(0, totalLifeCounter - 3));

		LeanTween.rotateZ(spinBtn, 270, 1).setLoopPingPong().setEaseInOutBounce();

		txtGameOverDisplayScore.text = newScore.ToString();
		gameOverPanel.SetActive (true);



		//save score
		if (PlayerPrefs.GetInt ("HighScore") < newScore) {
			PlayerPrefs.SetInt ("HighScore",newScore);
		}

		//show ad
		FindObjectOfType<AdManager>().ShowIntertitialsAds ();

		if (fbScript.getInstance() != null && fbScript.isLoggedIntoFB()) {

			fbScript.getInstance ().reportScore (newScore);
		} 
	}

	public void shareOnFB(){

		Texture2D mTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		mTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		mTexture.Apply();

		byte[] bytes = mTexture.EncodeToPNG();
		Destroy(mTexture);


		File.WriteAllBytes(Application.persistentDataPath + "/SavedScreen.png", bytes);
		fbScript.getInstance().shareMessage();


	}

	public void loginToFB(){
		fbScript.getInstance().loginToFB();
		isFBStatusChecking = true;

	}

	public static int getScore(){
		return newScore;
	}

	public void ResetScore(){
		newScore = 0;
		scoreText.text = "0";
		GameManager.isGameOver = false;
		LevelManager.GetInstance ().loadLevel (LevelManager.GetInstance ().getCurrentSceneName());
	}
}
