/*
 * Respawns one target at this spot while the player is more than 1000 units away.
 */
using UnityEngine;

public class AsterismTargetRespawner : MonoBehaviour
{
    public GameObject AsterismTarget;
    GameObject AsterismTargetObject;

    void Update()
    {
        if(Vector3.Distance(Character3.playerPosition, transform.position) > 1000) {
            // A new copy is made only after the previous one is destroyed; the prefab is moved
            // here first so that the copy spawns at this spot.
            if(AsterismTargetObject == null) {
                AsterismTarget.transform.position = transform.position;
                AsterismTargetObject = Instantiate(AsterismTarget);
            }
        }
    }
}
