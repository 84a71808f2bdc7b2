using UnityEngine;

public class path2 : MonoBehaviour {

	float startX;
	float bottomY;
	int side = 1;

	// Use this for initialization
	void Start () {
		startX = transform.position.x;
		// Local y -12.7, where the other paths end, in world units.
		bottomY = transform.position.y - transform.localPosition.y - 12.7f;
		MoveDownStep();
	}

	/// <summary>
	/// Each leg drops 1.5 to 2.5 units to the other side of the start, until local y -12.7.
	/// </summary>
	void MoveDownStep () {
		if (transform.position.y <= bottomY) {
			return;
		}
		side = -side;
		float yPos = Mathf.Max(bottomY, transform.position.y - Random.Range(1.5f, 2.5f));
		float xPos = startX + side * Random.Range(0.3f, 0.8f);
		LeanTween.move(gameObject, new Vector2(xPos, yPos), Random.Range(1f, 1.5f) * LevelManager.bugSpeedMultiplier).setOnComplete(MoveDownStep);
	}
}
