/*
 * Attaches a spawned effect to the object tagged "SpellPoint": as its direct child, or as a child
 * of that object's root when keepRotation is set. Awake and Update run the same attach steps
 * whenever spellPoint is unset, and spellPoint is only assigned by these steps.
 */
using UnityEngine;

public class FollowSpellPoint : MonoBehaviour
{
    GameObject spellPoint;
    Vector3 spellPointPos;
    Vector3 originalPosition;
    Transform spellPointTransform;
    public bool keepRotation;
    public bool keepOffset;

    void Awake()
    {
        if (spellPoint == null) {
            spellPoint = GameObject.FindGameObjectWithTag("SpellPoint");

            // With keepOffset, the world position from before the reparent is written back after
            // it.
            if (keepOffset) {
                originalPosition = transform.position;
            }

            if (keepRotation == false) {
                transform.SetParent(spellPoint.transform);
                spellPointTransform = spellPoint.transform;
            } else {
                transform.SetParent(spellPoint.transform.root);
            }

            if (keepOffset) {
                transform.position = originalPosition;
            }

            // Objects named "Accretion1(Clone)" keep their own rotation. Others take the spell
            // point's rotation turned -75 degrees about its local X axis, since multiplying on the
            // right applies the turn in local space.
            if (transform.name != "Accretion1(Clone)" && keepRotation == false) {
                spellPointPos = spellPointTransform.position;

                transform.rotation = spellPointTransform.rotation * Quaternion.Euler(-75,0,0);
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Repeats the attach from Awake, but without keepOffset restoring the position.
        if (spellPoint == null) {
            spellPoint = GameObject.FindGameObjectWithTag("SpellPoint");

            if (keepRotation == false) {
                transform.SetParent(spellPoint.transform);
                spellPointTransform = spellPoint.transform;
            } else {
                transform.SetParent(spellPoint.transform.root);
            }

            if (transform.name != "Accretion1(Clone)" && keepRotation == false) {
                spellPointPos = spellPointTransform.position;

                transform.rotation = spellPointTransform.rotation * Quaternion.Euler(-75,0,0);
            }
        }
    }
}
