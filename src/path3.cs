/*
 * Moves the object in three chained LeanTween steps: to a random height, then a quick hop of 0.45
 * to 0.85 units up, then a slow fall to -12.7.
 */
using UnityEngine;

public class path3 : MonoBehaviour {

	// Use this for initialization
	void Start () {

		MoveDownStep1();

	}

    private void MoveDownStep1()
    {
		// Each duration is multiplied by bugSpeedMultiplier, so a larger value slows the motion.
		LeanTween.moveY(gameObject, Random.Range(-1f, 3.5f), Random.Range(1.5f, 2.99f)*LevelManager.bugSpeedMultiplier).setOnComplete(MoveDownStep2);
    }




	private void MoveDownStep2() 
	{
		LeanTween.pause(gameObject);

		LeanTween.moveY(gameObject, transform.position.y+Random.Range(0.45f, 0.85f), Random.Range(0.15f, 0.25f)*LevelManager.bugSpeedMultiplier).setOnComplete(MoveDownStep3);

		LeanTween.resume(gameObject);
	}

    private void MoveDownStep3()
    {
		LeanTween.moveY(gameObject, -12.7f, Random.Range(8f, 10f) * LevelManager.bugSpeedMultiplier);
	}
}
