/*
 * Sends the player back to Character3.startPosition when they enter this trigger, unless the
 * trigger itself sits exactly at that position.
 */
using UnityEngine;

public class PlayerPositionFix : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && Character3.startPosition != transform.position)
        {
            col.transform.position = Character3.startPosition;
        }
    }
}
