/*
 * While the player stays inside this trigger with asterism level above zero, it keeps one target
 * alive at SpawnSpot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsterismTargetTrigger : MonoBehaviour
{
    public GameObject AsterismTargetObject;
    public GameObject SpawnSpot;
    GameObject newTarget;

    void OnTriggerStay(Collider col) {
        if(Character3.asterismLevel > 0) {
            // A replacement spawns only after the previous target has been destroyed.
            if(newTarget == null) {
                if(col.tag == "Player") {
                    AsterismTargetObject.transform.position = SpawnSpot.transform.position;
                    newTarget = Instantiate(AsterismTargetObject);
                }
            }
        }
    }
}
