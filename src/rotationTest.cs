/*
 * Rotates the object by the Euler step (x, y, z) about its local axes. By default this happens
 * once every 2 seconds; with noTimer set, it happens once per unpaused frame with no deltaTime
 * scaling.
 */
using UnityEngine;

public class rotationTest : MonoBehaviour
{
    Vector3 rotation;
    float timer = 2f;
    public float x, y, z;
    public bool noTimer;

    void Update()
    {
        // The step is rebuilt every frame, so edits to x, y or z take effect at once.
        rotation = new Vector3(x, y, z);
        if (timer <= 0f && !noTimer)
        {
            timer = 2f;
            transform.rotation *= Quaternion.Euler(rotation);
        }

        if (noTimer && Time.timeScale > 0f)
        {
            transform.rotation *= Quaternion.Euler(rotation);
        }
    }

    void FixedUpdate()
    {
        timer -= Time.deltaTime;
    }
}
