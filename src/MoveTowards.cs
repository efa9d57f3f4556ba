/*
 * Each frame at time scale exactly 1, moves the object up to speed units, not scaled by frame
 * time. It moves toward the last cliff position when ashes is set, otherwise toward Target if one
 * is assigned.
 */
using UnityEngine;
 
public class MoveTowards: MonoBehaviour
{
    public float speed = 100f;
    public GameObject Target;
    public bool ashes;

    Vector3 AshesTarget;

    void Update() {
        if (Time.timeScale == 1) {
            if (ashes) {
                AshesTarget = Character3.LastCliffPosition;
                transform.position = Vector3.MoveTowards(transform.position, Character3.LastCliffPosition, speed);
            }
            else if (Target != null) {
                transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, speed);
            
            }
        }
    }

}
