using UnityEngine;

/// <summary>
/// Moves forward by speed every rendered frame, so travel speed depends on frame rate; it stops
/// while time is paused.
/// </summary>
public class EnemyBeam : MonoBehaviour
{

    float speed = 5;
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0)
        {
            transform.position += transform.forward * speed;
        }
    }
}
