/*
 * When created, starts the camera's eyecatcher timer at 3 and points it at this transform.
 */
using UnityEngine;

public class EyeCatcherSpotScript : MonoBehaviour {
    private void Awake() {
        CameraFollow3.EyecatcherTimer = 3f;
        CameraFollow3.EyecatcherTransform = transform;
    }
}
