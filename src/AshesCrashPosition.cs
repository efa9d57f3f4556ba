/*
 * Every frame, copies this object's position into Character3.LastCliffPosition.
 */
using UnityEngine;

public class AshesCrashPosition : MonoBehaviour
{
    void Update()
    {
        Character3.LastCliffPosition = transform.position;
    }
}
