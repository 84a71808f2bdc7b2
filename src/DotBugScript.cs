/*
 * Drops a bug down the screen; a tap swaps in a new animator controller and enables InsectScript,
 * calling its Start so the bug becomes killable.
 */
using UnityEngine;

public class DotBugScript : MonoBehaviour
{
    public InsectScript _insScript;
    public RuntimeAnimatorController _controller;
    private bool isrotating = true;

    void Start()
    {
        MoveDown();
    }

    void OnMouseDown()
    {
      GetComponent<Animator>().runtimeAnimatorController = _controller;
      _insScript.enabled = true; 
        SoundManager.GetInstance().PlaySound("Squirt", false);
        _insScript.Start();
    }

    public void MoveDown()
    {
        LeanTween.moveLocalY(this.gameObject, -12.7f, Random.Range(8f, 10f) * LevelManager.bugSpeedMultiplier);
    }
}
