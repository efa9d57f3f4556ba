/*
 * Each frame, checks whether this object lies inside the main camera's view.
 */
using UnityEngine;

public class AsterismDotProductTest : MonoBehaviour
{
    Vector3 screenPoint;

    void Update()
    {
        OnScreenChecker(transform.position);
    }

    bool OnScreenChecker(Vector3 position)
    {
        Vector3 onScreen = Camera.main.WorldToViewportPoint(position);

        // True only strictly inside the 0 to 1 viewport range on x and y; the centre (0.5, 0.5)
        // passes and an edge value of exactly 0 or 1 fails.
        return onScreen.x > 0 && onScreen.x < 1 && onScreen.y > 0 && onScreen.y < 1;
    }
}
