using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Set on game over; the spawners, insects, bees and the slice trail stop on it.
    public static bool isGameOver;
}
