/*
 * In each frame, logs every collider found by Physics.OverlapSphere within 10 units of this
 * object's current position.
 */
using UnityEngine;

public class SphereOverlapTest1 : MonoBehaviour
{
    float radius = 10.0f;
    private Vector3 center;

    // Update is called once per frame
    void Update()
    {
        center = transform.position;
        ExplosionDamage(center, radius);
    }

    void ExplosionDamage(Vector3 center, float radius)
    {
        Collider[] hitColliders = Physics.OverlapSphere(center, radius);
        foreach (var hitCollider in hitColliders)
        {
            Debug.Log("hitCollider: " + hitCollider + ", total: " + hitColliders);
        }
    }
}
