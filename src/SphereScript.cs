/*
 * Spins this object and keeps Moon next to it; pressing Fire2 fires a copy of Beam from Moon
 * toward Character3.targetPosition.
 */
using UnityEngine;

public class SphereScript : MonoBehaviour
{
    public GameObject target;
    private Vector3 offset;
    private Vector3 aimDir;
    public GameObject Beam;
    public GameObject Aim;
    public GameObject Moon;

    void Awake()
    {
        offset = new Vector3(5, 0, 0);
    }

    void Update()
    {
        transform.Rotate(0, 10, 0);
        // The offset is added in world space, so the spin does not carry Moon around.
        Moon.transform.position = transform.position + offset;
        if (Input.GetButtonDown("Fire2"))
        {
            aimDir = (Character3.targetPosition - Moon.transform.position).normalized;
            Beam.transform.position = this.Moon.transform.position;
            Beam.transform.forward = aimDir;
            Instantiate(Beam);
        }
    }
}
