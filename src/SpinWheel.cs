/*
 * Runs a prize wheel that grants bonus lives. dayCheck allows a spin an hour after the last free
 * one, or at once while bought free spins remain; otherwise it starts a per-second countdown that
 * calls dayCheck again at zero. A diagonal swipe or startSpin picks a prize, and SpinTheWheel
 * animates to it along a random curve. It then adds the prize to RewardLife, shows an ad and
 * rechecks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SpinWheel : MonoBehaviour {

	public List<int> prize;
	public List<AnimationCurve>animationCurves;
	public Text txtReward;
	public GameObject btnPurchase;

	bool spinning;
	float anglePerItem;
	int randomTime;
	int itemNumber;
	bool ableToSpin;
	bool isViaIAP;

	int secRemaining;
	int minRemaining;

	// Use this for initialization
	void Start () {
		dayCheck ();
		// Integer division happens before the float store: 8 prizes give 45 degrees, 7 give 51.
		anglePerItem = 360 / prize.Count;
	}

	public void dayCheck(){
		string oldDate = PlayerPrefs.GetString ("PlayDate");
		// With no stored date the start is DateTime.MinValue, so a first run can always spin.
		System.DateTime oldDate1 = string.IsNullOrEmpty (oldDate) ? System.DateTime.MinValue : System.Convert.ToDateTime (oldDate);

		System.DateTime newDate = System.DateTime.Now;

		System.TimeSpan difference = newDate.Subtract (oldDate1);
		if (difference.TotalSeconds >= 1 * 60 * 60) 
		{
			ableToSpin = true;
		} else {


			if (PlayerPrefs.GetInt ("AvailableFreeSpins") > 0) {
				ableToSpin = true;
				isViaIAP = true;
				return;
			}
			// Splits the rest of the hour; e.g. 1000 seconds elapsed leaves 2600, shown as 43 :
			// 20.
			secRemaining = (1*60 * 60 - (int)difference.TotalSeconds) % 60;
			minRemaining = (1*60 * 60 - (int)difference.TotalSeconds) / 60;

			txtReward.text = string.Empty;
			LeanTween.scale(txtReward.gameObject, Vector3.one, 0.5f).setEaseInOutElastic();
			LeanTween.moveLocalY(btnPurchase, -436, 0.5f).setEaseInOutElastic();
			InvokeRepeating ("startCowndownTimer",1f,1f);
		}
	}

	public void showAd(){
		if (AdManager.instance != null) {
			AdManager.instance.ShowIntertitialsAds ();

		}
	}

	void startCowndownTimer(){
		txtReward.text = "Next Free Spin in\n"+ minRemaining.ToString("D2")+" : "+ secRemaining.ToString("D2");
		secRemaining--;
		if (secRemaining<=0 && minRemaining > 0) {
			secRemaining = 59;
			minRemaining--;
		}
		if (secRemaining==0 && minRemaining == 0) {
			CancelInvoke ("startCowndownTimer");
			LeanTween.scale(txtReward.gameObject, Vector3.zero, 0.5f).setEaseInOutElastic();
			LeanTween.moveLocalY(btnPurchase, -600, 0.5f).setEaseInOutElastic();
			Invoke ("dayCheck",0.5f);
		}

	}

	// Update is called once per frame
	void Update () {

		if (!spinning) {

			if (SwipeManager.IsSwipingDownLeft () || SwipeManager.IsSwipingUpRight ()) {
				startSpin ();
				SwipeManager.resetSwipe ();
			}


		}

	}

	public void goBack(string lvlName){
		LevelManager.GetInstance ().loadLevel (lvlName);
	}

	public void startSpin()
	{

		if (ableToSpin && !spinning) {
			
			txtReward.text = string.Empty;
			LeanTween.scale(txtReward.gameObject, Vector3.zero, 0.01f);

			// Int Random.Range excludes the top, so this gives 10 to 39 full turns, and the spin
			// lasts 0.2 seconds per turn.
			randomTime = Random.Range (10, 40);

			// Up to three draws, stopping at the first prize under 10, so a prize of 10 or more
			// needs three such draws in a row.
			for (int i = 0; i < 3; i++) {
				itemNumber = Random.Range (0, prize.Count);
				Debug.Log (i +" ~ "+prize [itemNumber]);
				if (prize[itemNumber] < 10) {
					break;
				}
			}
		
			Debug.Log ("You Win " + prize [itemNumber] + " Life");

			// E.g. 12 turns, item 3 and 45 degrees per item: 4320 + 135 = 4455.
			float maxAngle = 360 * randomTime + (itemNumber * anglePerItem);

			if (isViaIAP && PlayerPrefs.GetInt ("AvailableFreeSpins") > 0) {
				PlayerPrefs.SetInt ("AvailableFreeSpins", PlayerPrefs.GetInt ("AvailableFreeSpins") - 1);
			}
			StartCoroutine (SpinTheWheel (0.2f*randomTime, maxAngle));

		}
	}

	public void buyFreeSpins(string item){
		PurchaseHandler.instance.Purchase (item);
	}

	IEnumerator SpinTheWheel(float time, float maxAngle)
	{
		spinning = true;
		float timer = 0.0f;
		float startAngle = transform.eulerAngles.z;
		// Subtracting the start angle makes the wheel finish at maxAngle measured from zero,
		// whatever angle it began at.
		maxAngle = maxAngle - startAngle;

		int animationCurveNumber = Random.Range(0, animationCurves.Count);

		while (timer < time) {

			//to calculate rotation
			float angle = maxAngle * animationCurves [animationCurveNumber].Evaluate (timer / time);
			transform.eulerAngles = new Vector3 (0.0f, 0.0f, angle + startAngle);
			timer += Time.deltaTime;
			yield return 0;
		}
			

		// Snaps to the exact end angle, since the loop stops before the curve is evaluated at 1.
		transform.eulerAngles = new Vector3 (0.0f, 0.0f, maxAngle + startAngle);
		spinning = false;

		PlayerPrefs.SetInt ("RewardLife",PlayerPrefs.GetInt("RewardLife")+prize[itemNumber]);
		if (prize [itemNumber] == 1) {
			txtReward.text = "You Win " + prize [itemNumber] + " Life!";
		} else {
			txtReward.text = "You Win " + prize [itemNumber] + " Lives!";
		}
		LeanTween.scale(txtReward.gameObject, Vector3.one, 0.5f).setEaseInOutElastic();

		// Only free spins restart the one-hour wait; bought spins leave PlayDate untouched.
		if (!isViaIAP) {
			PlayerPrefs.SetString ("PlayDate", System.Convert.ToString (System.DateTime.Now));
		} else {
			isViaIAP = false;
		}
		ableToSpin = false;
		Invoke ("showAd",1.5f);
		Invoke ("dayCheck", 2.5f);

	}

}
