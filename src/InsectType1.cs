/*
 * Sends an insect straight down to local y -12.7 over 7.5 to 9.1 s scaled by the shared speed
 * multiplier.
 */
using UnityEngine;

public class InsectType1 : MonoBehaviour
{
    private float tweenTime;
    
    void Start()
    {
        tweenTime = Random.Range(7.5f, 9.1f) * LevelManager.bugSpeedMultiplier;
        MoveDown();
    }

    public void MoveDown()
    {
        LeanTween.moveLocalY(this.gameObject, -12.7f, tweenTime);
    }
}
