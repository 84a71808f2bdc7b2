/*
 * Moves a bee down the screen in a zig-zag between the left and right edges, and ends the game
 * when the player taps it. Start picks the first leg at random, then MoveOne and MoveTwo hand
 * control to each other through tween completion callbacks. A tap freezes the bee, swaps its
 * sprite and grows it, then finishAction sets the game over state.
 */
using UnityEngine;

public class BeeCrossMovement : MonoBehaviour
{
    private float tweenTime;
    private float randomGap;

    private Vector3 screenSize;
    public Sprite killSprite;


    void Start()
    {
        screenSize = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // randomGap is both the drop per leg and the leg's duration in seconds; for example 2 ×
        // multiplier 0.8 gives a 1.6 unit drop over 1.6 s.
        randomGap = Random.Range(1.5f, 2.5f) * LevelManager.bugSpeedMultiplier;

        // The integer range is 0 to 9, so values 5 to 9 start toward the right edge.
        if (Random.Range(0, 10) > 4)
        {
            MoveOne();
        }
        else
        {
            MoveTwo();
        }
  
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

    void MoveOne()
    {
        // Once the bee is below y -12, no further leg or callback is scheduled and the zig-zag
        // ends.
        if (transform.position.y >= -12)
        {
            
            float yPos = transform.position.y - randomGap;
            float xPos = screenSize.x - 0.4f;
            transform.rotation = Quaternion.Euler(0, 0, 45);
            LeanTween.move(this.gameObject, new Vector2(xPos, yPos), randomGap).setOnComplete(MoveTwo);
        }
      
    }

    void MoveTwo()
    {
        if (transform.position.y >= -12)
        {
            
            float yPos = transform.position.y - randomGap;
            float xPos = -1 * (screenSize.x - 0.4f);
            transform.rotation = Quaternion.Euler(0, 0, -45);
            LeanTween.move(this.gameObject, new Vector2(xPos, yPos), randomGap).setOnComplete(MoveOne);
        }

    }

    void finishAction()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GameManager.isGameOver = true;
        FindObjectOfType<ScoreScript>().showGameOverPanel();
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
