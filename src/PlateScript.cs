/*
 * Moves each plate toward the fixed world point (500, -10, 0) with Slerp, interpolating by 0.1 ×
 * deltaTime per physics step. The plate is destroyed after 50 seconds, or earlier when it enters a
 * trigger tagged Limit.
 */
using UnityEngine;

public class PlateScript : MonoBehaviour
{
    Vector3 direction;
    float smooth = 0.1f;
    float lifeTime = 50f;

    void Start()
    {
        direction = new Vector3(500f, -10f, 0f);
    }

    void FixedUpdate()
    {
        lifeTime -= Time.deltaTime;

        this.transform.position = Vector3.Slerp(this.transform.position, direction, smooth * Time.deltaTime);

        if (lifeTime <= 0f)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Limit")
        {
            Destroy(this.gameObject);
        }
    }
}
