/*
 * Spins the object on Z each frame, ten times slower at exactly 0.1 time scale.
 */
using UnityEngine;

public class ChargingEffectRotation : MonoBehaviour
{
    float speed = 10;

    void Update()
    {
        if(Time.timeScale > 0.9f)
            transform.Rotate(0, 0, speed);
        if(Time.timeScale == 0.1f)
            transform.Rotate(0, 0, speed/10);
    }
}
