/*
 * Spins the object 300 degrees per second about its Y axis while time runs.
 */
using UnityEngine;

public class MoonPattern : MonoBehaviour
{
    void Update()
    {
        if (Time.timeScale > 0)
        {
            transform.Rotate(0, 300 * Time.deltaTime, 0);
        }
    }
}
