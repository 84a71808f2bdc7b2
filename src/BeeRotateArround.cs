/*
 * Circles a bee around a target transform and, once the target is cleared, drops it off screen and
 * destroys it. InsectScript.InsectKill sets target to null when its insect dies, which switches
 * OrbitBee to the falling branch. Tapping the bee itself ends the game.
 */
using UnityEngine;

public class BeeRotateArround : MonoBehaviour
{

    public Transform target;
    public float orbitDegreesPerSec = 180.0f;
    public Vector3 relativeDistance = Vector3.zero;
    public Sprite killSprite;

    void Start()
    {
        if (target != null)
        {
            // Captures the starting offset; with no target at start, the inspector value is kept.
            relativeDistance = transform.position - target.position;
        }
    }

    void Update()
    {
            OrbitBee();
    }

    void OrbitBee()
    {
        if (target != null)
        {
            // Reapplying the stored offset first makes the bee follow a moving target; the offset
            // is re-read after rotating so the angle accumulates. Speed varies each frame between
            // half and 1.5 times orbitDegreesPerSec.
            transform.position = target.position + relativeDistance;
            transform.RotateAround(target.position, Vector3.forward, orbitDegreesPerSec * Time.deltaTime * Random.Range(0.5f, 1.5f));
            relativeDistance = transform.position - target.position;
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            LeanTween.moveLocalY(this.gameObject, -12.7f, 1.5f).setOnComplete(removeThis);
        }
    }

    void removeThis()
    {
        Destroy(this.gameObject);
    }

    void OnMouseDown()
    {
        print("Ouchhh");
        LeanTween.pause(this.gameObject);
        GetComponent<BoxCollider2D>().enabled = false;
        if(GetComponent<Animator>()){
            GetComponent<Animator>().enabled = false;
        }   
        SoundManager.GetInstance().PlaySound("minion", false);
        GetComponent<SpriteRenderer>().sprite = killSprite;
        LeanTween.scale(this.gameObject, this.gameObject.transform.localScale * 1.5f, 1f).setOnComplete(finishAction);
    }

    void finishAction()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GameManager.isGameOver = true;
        FindObjectOfType<ScoreScript>().showGameOverPanel();
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
