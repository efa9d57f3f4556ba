/*
 * Destroys this object once it has no parent, but only after delay has been counted down to zero
 * or below in FixedUpdate.
 */
using UnityEngine;

public class DestroyParentless : MonoBehaviour
{

    public float delay;
    private void Update()
    {
        if (transform.parent == null && delay <= 0)
        {
            Destroy(this.gameObject);
        }
    }
    private void FixedUpdate()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
    }
}
