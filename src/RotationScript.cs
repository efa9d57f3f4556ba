/*
 * Spins the object at a per-axis speed, in degrees per second, picked at random once on wake.
 * Multiplying by deltaTime keeps that speed independent of frame rate.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour
{

    float x;
    float y;
    float z;
    Vector3 rotation;

    void Awake()
    {
        x = Random.Range(100, -100);
        y = Random.Range(100, -100);
        z = Random.Range(100, -100);

        rotation = new Vector3(x, y, z);
    }

    void Update()
    {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
