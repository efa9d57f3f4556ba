/*
 * Keeps one shared ground marker, Character3.IncomingShardWarning, 4.9 units below the player. On
 * a frame with no marker, it creates one as a child of this object; on later frames it moves that
 * marker along with the player.
 */
using UnityEngine;

public class GroundTargetMark : MonoBehaviour
{
    public GameObject GroundTargetObject;
    Vector3 offset = new Vector3(0,-4.9f,0);

    // Update is called once per frame
    void Update()
    {
        if (GroundTargetObject != null) {
            if (Character3.IncomingShardWarning == null) {
                GroundTargetObject.transform.position = Character3.playerPosition + offset;
                Character3.IncomingShardWarning = Instantiate(GroundTargetObject, transform);
            } else {
                if (Character3.IncomingShardWarning.transform.position != Character3.playerPosition + offset) {
                    Character3.IncomingShardWarning.transform.position = Character3.playerPosition + offset;
                }

                // This turns the source GroundTargetObject, not the spawned marker, so it only
                // affects copies made afterwards.
                if (GroundTargetObject.transform.forward != Vector3.up) {
                    GroundTargetObject.transform.forward = Vector3.up;
                }
            }
        }
    }
}
