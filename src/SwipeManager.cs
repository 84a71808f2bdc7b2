/*
 * Classifies a left-button press and release as one of eight directions and holds the result in a
 * static field, which any script can poll with IsSwipingDownLeft or IsSwipingUpRight. The
 * direction stays set until resetSwipe is called, so a script that does not clear it sees the same
 * swipe again.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    // A slide shorter than this, in pixels, is a tap and not a swipe.
    public float minSwipeLength = 100f;
    static Vector2 swipeDirection;
    Vector2 startPosition;

    static readonly Vector2[] directions = {
        CardinalDirection.Up, CardinalDirection.Down, CardinalDirection.Right, CardinalDirection.Left,
        CardinalDirection.UpRight, CardinalDirection.UpLeft, CardinalDirection.DownRight, CardinalDirection.DownLeft
    };

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 swipe = (Vector2)Input.mousePosition - startPosition;
            if (swipe.magnitude < minSwipeLength)
            {
                // A short slide leaves the previous direction in place.
                return;
            }
            // The nearest of the eight directions; the diagonals are normalized to compare with the axes.
            float best = -2;
            foreach (Vector2 direction in directions)
            {
                float dot = Vector2.Dot(swipe.normalized, direction.normalized);
                // The test is strictly greater, so an exact tie keeps the direction that comes
                // earlier in the array; -2 is below any dot product of unit vectors, so the first
                // direction always sets it.
                if (dot > best)
                {
                    best = dot;
                    swipeDirection = direction;
                }
            }
        }
    }

    public static bool IsSwipingDownLeft()
    {
        return swipeDirection == CardinalDirection.DownLeft;
    }

    public static bool IsSwipingUpRight()
    {
        return swipeDirection == CardinalDirection.UpRight;
    }

    public static void resetSwipe()
    {
        swipeDirection = Vector2.zero;
    }
}
