/*
 * Drops a spinning bee to local y -12.7 and ends the game if the player taps it; finishAction also
 * stops the spin.
 */
using UnityEngine;

public class BeeMovement : MonoBehaviour
{
    public Sprite killSprite;
    private bool isrotating = true;

    void Start()
    {
        MoveDown();
    }

   

    void OnMouseDown()
    {
        print("Ouchhh");
        LeanTween.pause(this.gameObject);
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Animator>().enabled = false;
        SoundManager.GetInstance().PlaySound("minion", false);
        GetComponent<SpriteRenderer>().sprite = killSprite;
        LeanTween.scale(this.gameObject, this.gameObject.transform.localScale * 1.5f, 1f).setOnComplete(finishAction);
    }

    public void MoveDown()
    {
        // Fall time is 11 to 14 s scaled by the shared multiplier, so a lower multiplier means a
        // faster bee.
        LeanTween.moveLocalY(this.gameObject, -12.7f, Random.Range(11f, 14f) * LevelManager.bugSpeedMultiplier);
    }

    void FixedUpdate()
    {
        if (isrotating)
        {
            // Spins clockwise at 180 degrees per second until finishAction clears isrotating.
            transform.Rotate(Vector3.forward, Time.deltaTime * -180);
        }
    }


    void finishAction()
    {
        isrotating = false; 
        GetComponent<BoxCollider2D>().enabled = false;
        GameManager.isGameOver = true;
        FindObjectOfType<ScoreScript>().showGameOverPanel();
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
