/*
 * Publishes the Pit object's position to Character3.pitPosition while it exists, then clears it
 * and destroys itself once Pit is gone.
 */
using UnityEngine;

public class BroadcastPitPosition : MonoBehaviour
{
    public GameObject Pit;

    private void Update()
    {
        if (Character3.pitPosition == Vector3.zero && Pit != null)
        {
            Character3.pitPosition = Pit.transform.position;
        }
        if (Pit == null)
        {
            Character3.pitPosition = Vector3.zero;
            Destroy(gameObject);
        }
    }
}
