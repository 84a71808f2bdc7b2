using UnityEngine;

public class InsectScript : MonoBehaviour
{
    Collider2D c_collider2d;
    static int pressed;
    bool mouseIsDown;
    bool touching;
    ScoreScript scoreScript;
    SpriteRenderer ren;
    public bool isBigAnt;
    public BeeRotateArround beeScript;
 
    public Sprite[] sliceImg;
    public Sprite tapImg;
    public float minScale = 0.35f;
    public float maxScale = 0.5f;

    private int counter;

    /// <summary>
    /// Public so DotBugScript can call it after enabling this component at runtime.
    /// </summary>
    public void Start()
    {
        ren = GetComponent<SpriteRenderer>();

        scoreScript = FindObjectOfType<ScoreScript>();
       
        Scale();
        c_collider2d = gameObject.GetComponent<Collider2D>();
    }

    /// <summary>
    /// Update forwards held mouse or touch input to Slice; OnMouseDown handles taps, and both pass
    /// through the same hit counter before InsectKill. Every insect removes itself once the game is
    /// over.
    /// </summary>
    void Update()
    {
        if (GameManager.isGameOver) {
            Destroy(gameObject);
        }
            if (Input.GetMouseButton(0) && !touching)
            {
                mouseIsDown = true;

                Slice();
            }

            if (Input.GetMouseButtonUp(0))
            {
                mouseIsDown = false;
            }
        if(Input.touchCount > 0)
        {
            mouseIsDown = true;
            Slice();
        }
   }

    public void Scale()
    {
        float size = Random.Range(minScale, maxScale);
        transform.localScale = new Vector3(size, size, size);
    }

    void OnMouseDown()
    {
        // Tough insects absorb hits first: one with the Bug_2_5 tap sprite dies on the fourth hit,
        // a big ant on the twenty-first; the counter resets after a kill.
        if(tapImg.name.Equals("Bug_2_5") && counter < 3){
           counter++; 
        }else if(isBigAnt && counter < 20){
           counter++; 
        }else{
        ren.sprite = tapImg;
        touching = true;
        SoundManager.GetInstance().PlaySound("antTap", false);
        // With localScale between 0.35 and 0.5 the ceiling is 1, so a normal kill scores 1 point.
        InsectKill(Mathf.Max(1,Mathf.CeilToInt(transform.localScale.x)));
        counter = 0;
        }
    }

    public void Slice()
    {
        // Only the bug under the pointer counts a slice.
        if (c_collider2d != Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))) return;
         // Slice runs every frame while the pointer is held over the insect, so these counters
         // advance per frame, not per swipe.
         if(tapImg.name.Equals("Bug_2_5") && counter < 3){
           counter++; 
        }else if(isBigAnt && counter < 20){
           counter++; 
        }
        else if(mouseIsDown){

        Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 touchPos2D = new Vector2(touchPos.x, touchPos.y);

        if (c_collider2d == Physics2D.OverlapPoint(touchPos2D))
        {

                SoundManager.GetInstance().PlaySound("Slice", false);
                ren.sprite = sliceImg[Random.Range(0, sliceImg.Length)];
                InsectKill(Mathf.Max(1,Mathf.CeilToInt(transform.localScale.x)));
            }
        }
    }

    public void InsectKill(int score)
    {
        LeanTween.pause(this.gameObject);
        // IncsectSpawnScript.removeOldBugs treats a disabled Animator as dead and destroys the
        // insect.
        GetComponent<Animator>().enabled = false;
    // Clearing the orbiting bee's target makes it fall away.
    if(beeScript){
        beeScript.target = null;
    }
        pressed = 0;
        if (isBigAnt)
        {
            score = 20;
        }
        scoreScript.AddScore(score);
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
