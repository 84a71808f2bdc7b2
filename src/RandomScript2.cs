/*
 * Pushes a Rigidbody2D toward a world point chosen at Start from a random screen pixel at half the
 * far clip distance; MoveInDirection applies the push and needs Start to have run.
 */
using UnityEngine;

public class RandomScript2 : MonoBehaviour {

	Vector3 direction;
	Rigidbody2D rig;
	public float moveSpeed;

	// Use this for initialization
	void Start () {
		
		moveSpeed = .010f;

		rig = GetComponent<Rigidbody2D> ();

		direction = Camera.main.ScreenToWorldPoint (new Vector3(Random.Range(0, Camera.main.pixelWidth), Random.Range(0, Camera.main.pixelHeight), Camera.main.farClipPlane / 2));
			
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void MoveInDirection(){

		rig.AddForce (direction.normalized * moveSpeed * Time.deltaTime, ForceMode2D.Force);
	}

}
