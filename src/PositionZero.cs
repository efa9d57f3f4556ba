/*
 * On wake, moves the object onto its parent's origin, or onto the world origin if it has no
 * parent.
 */
using UnityEngine;

public class PositionZero : MonoBehaviour
{
    void Awake()
    {
        transform.localPosition = Vector3.zero;
    }
}
