/*
 * Drives an object down the screen by running two coroutines in turn with no end: SelectedPath
 * starts ZigZag, which waits 20 seconds and starts MoveDown, which waits 20 seconds and starts
 * ZigZag again.
 */
using UnityEngine;
using System.Collections;

public class Paths : MonoBehaviour {

	float pingPong;
	float currentPos;
	float positivePos;
	float negativePos;

	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void SelectedPath(GameObject gmObj){
		
		StartCoroutine(ZigZag (gmObj));

	}

	IEnumerator MoveDown(GameObject gmObj){
		Debug.Log ("Move Down"+ gmObj);
		LeanTween.moveLocalY (gmObj, -12.7f, 11f);
		yield return new WaitForSeconds (20);
		StartCoroutine (ZigZag (gmObj));
	}

	IEnumerator ZigZag(GameObject gmObj){

		currentPos = gmObj.transform.position.x + 1f;
		positivePos = gmObj.transform.position.x + 0.5f;
		negativePos = gmObj.transform.position.x - 0.5f;
		Debug.Log ("ZigZag" + currentPos);
		if (gmObj.transform.position.x <= positivePos) {
			// Mathf.PingPong swings x between 0 and -currentPos as Time.time grows; it is sampled
			// once per ZigZag run, not every frame.
			pingPong = -Mathf.PingPong (Time.time, currentPos);
			Debug.Log ("ZigZag in first if");
		} else if (gmObj.transform.position.x >= negativePos) {
			Debug.Log ("ZigZag in second if");
			pingPong = -Mathf.PingPong (Time.time, currentPos);
		} 

		gmObj.transform.position = new Vector3 (pingPong, gmObj.transform.position.y-.01f, gmObj.transform.position.z);

		yield return new WaitForSeconds (20);
		StartCoroutine (MoveDown (gmObj));
	}
}
