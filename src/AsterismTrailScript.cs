/*
 * Unparents this object when Character3 reports that no asterism is in progress.
 */
using UnityEngine;

public class AsterismTrailScript : MonoBehaviour
{
    GameObject spellPoint;
    Vector3 spellPointPos;
    Transform spellPointTransform;

    void Update()
    {
        if(Character3.isDoingAsterism == false) {
            transform.parent = null;
        }
    }
}
