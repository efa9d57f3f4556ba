/*
 * Turns the object 5 degrees per frame about Y, so its speed follows the frame rate.
 */
using UnityEngine;

public class MoonRotation : MonoBehaviour
{
    void Update()
    {
        if (Time.timeScale > 0)
        {
            transform.Rotate(0, 5f, 0);
        }
    }
}
