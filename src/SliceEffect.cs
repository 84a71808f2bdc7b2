/*
 * Draws a tapering swipe trail under the first touch and lays a small BoxCollider at each point.
 * Both are cleared when the touch ends, and the trail object is removed once the game is over.
 */
using UnityEngine;

public class SliceEffect : MonoBehaviour {

	GameObject lineGO;
	LineRenderer lineRenderer;
	int i;

	public Material lineMaterial;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;

	// Use this for initialization
	void Start () {
		lineGO = new GameObject ("Line");
		lineGO.AddComponent<LineRenderer> ();
		lineRenderer = lineGO.GetComponent<LineRenderer> ();
		lineRenderer.material = lineMaterial;
		lineRenderer.SetColors (c1, c2);
		lineRenderer.SetWidth (0.05f, 0.0f);
		lineRenderer.SetVertexCount (0);
	}

	// Update is called once per frame
	void Update () {
		
		if (Input.touchCount>0 && !GameManager.isGameOver) {

			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved) {
				lineRenderer.SetVertexCount (i + 1);
				// Points are projected 5 units in front of the camera; collider centers are local
				// to lineGO, which stays at the origin, so they match the world points.
				Vector3 tempV = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 5.0f);
				lineRenderer.SetPosition (i, Camera.main.ScreenToWorldPoint (tempV));
				i++;
				BoxCollider bc = lineGO.AddComponent<BoxCollider>();
				bc.center = Camera.main.ScreenToWorldPoint (tempV);
				bc.size = new Vector3(0.1f, 0.1f, 0.1f);
			}
			if (touch.phase == TouchPhase.Ended) {
				lineRenderer.SetVertexCount(0);
					i = 0;
				BoxCollider[] colArr = lineGO.GetComponents<BoxCollider> ();
				foreach (BoxCollider bc in colArr) {
					Destroy (bc);
				}

			}
		
		} 
		// The Unity null check on lineGO makes this run once, after the Destroy.
		if (lineGO && GameManager.isGameOver) {
			lineRenderer.SetVertexCount(0);
			i = 0;
			Destroy (lineGO);
		}




	}
}
