/*
 * Wanders an object inside a local rectangle. Each frame it adds the velocity (x, y) to the local
 * position. Every second it picks a new random velocity. On crossing an edge it redraws that
 * axis's component with the sign pointing back inside. The object is rotated to follow the
 * heading.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour {
	public float velocidadMax;
	public float xMax;
	public float yMax;
	public float xMin;
	public float yMin;

	private float x;
	private float y;
	private float tiempo;

	private float angulo;

	public GameObject gameObject;

	public GameObject Offbtn;
	// Use this for initialization
	void Start () {
		Debug.Log (Screen.width);
		 x = Random.Range (-velocidadMax,velocidadMax);
		 y = Random.Range (-velocidadMax,velocidadMax);

		// Atan2 gives the heading in degrees and 90 is added, e.g. x=1, y=0 gives 0 and a z
		// rotation of 90.
		angulo = Mathf.Atan2(y,x ) * Mathf.Rad2Deg + 90f;
		Debug.LogError ("===angulo-1==="+ angulo);
		transform.localRotation = Quaternion.Euler (0,0,angulo);

	}
	
	// Update is called once per frame
	void Update () {
		// Every edge hit resets this timer, so a full random redraw waits at least one second
		// after a bounce.
		tiempo += Time.deltaTime;

		if(transform.localPosition.x > xMax)
		{
			x = Random.Range (-velocidadMax,0f);
			angulo = Mathf.Atan2(y,x ) * Mathf.Rad2Deg + 90f;
			transform.localRotation = Quaternion.Euler (0,0,angulo);
			tiempo = 0;
			Debug.LogError ("===tiempo==="+ tiempo);
		}
		if(transform.localPosition.x < xMin)
		{
			x = Random.Range (0f,velocidadMax);
			angulo = Mathf.Atan2(y,x ) * Mathf.Rad2Deg + 90f;
			Debug.LogError ("===angulo-2==="+ angulo);
			transform.localRotation = Quaternion.Euler (0,0,angulo);
			tiempo = 0;
		}
		if(transform.localPosition.y > yMax)
		{
			y = Random.Range (-velocidadMax,0f);
			angulo = Mathf.Atan2(y,x ) * Mathf.Rad2Deg + 90f;
			Debug.LogError ("===angulo-3==="+ angulo);
			transform.localRotation = Quaternion.Euler (0,0,angulo);
			tiempo = 0;
		}

		if(transform.localPosition.y < yMin)
		{
			y = Random.Range (0f,velocidadMax);
			angulo = Mathf.Atan2(y,x ) * Mathf.Rad2Deg + 90f;
			Debug.LogError ("===angulo-4==="+ angulo);
			transform.localRotation = Quaternion.Euler (0,0,angulo);
			tiempo = 0;
		}

		if(tiempo > 1)
		{
			 x = Random.Range (-velocidadMax,velocidadMax);
			 y = Random.Range (-velocidadMax,velocidadMax);
			angulo = Mathf.Atan2(y,x ) * Mathf.Rad2Deg + 90f;
			Debug.LogError ("===angulo-5==="+ angulo);
			transform.localRotation = Quaternion.Euler (0,0,angulo);
			tiempo = 0;
		}


		// Velocity is added once per frame and not scaled by deltaTime, so distance per second
		// follows the frame rate.
		transform.localPosition = new Vector3 (transform.localPosition.x+ x,transform.localPosition.y+ y,transform.localPosition.z);
	}



}
