/*
 * Shares an exit position through Character3.ExitPosition. A sender writes its own position
 * whenever the two differ. A setter moves to that position once it is more than 1 unit away,
 * optionally facing world forward.
 */
using UnityEngine;

public class FinalAreaPosition : MonoBehaviour {
    public bool sendPosition;
    public bool setPosition;
    public bool worldForward;

    private void Update() {
        if (sendPosition && Character3.ExitPosition != transform.position) {
            Character3.ExitPosition = transform.position;
        }
        if (setPosition && Vector3.Distance(transform.position, Character3.ExitPosition) > 1f) {
            transform.position = Character3.ExitPosition;
            if (worldForward) {
                transform.forward = Vector3.forward;
            }
        }
    }
}
