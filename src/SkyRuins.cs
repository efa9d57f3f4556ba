/*
 * Builds a chain of randomly chosen, slightly tilted ruin blocks ahead of the root object. In each
 * frame where the last anchor lies behind the root in z, one more block is placed beyond it, and
 * the first child of the block before it becomes the next anchor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkyRuins : MonoBehaviour
{
    public List<GameObject> Object = new List<GameObject>();
    int ran1;
    float rot = 10f;
    private Vector3 correction = new Vector3(-90, 0, 0);
    private float Xvalue;
    private float Zvalue;
    private Vector3 blockPosition;
    private Vector3 firstBlockOffset = new Vector3(0, 50, 100);
    private Vector3 blockRot;
    private Quaternion blockRotation;
    private GameObject lastObject;

    void Update()
    {
        if (Time.timeScale > 0)
        {
            if(blockPosition.z < transform.root.transform.position.z)
            {
                GenerateBlock();
            }
        }
    }

    private void GenerateBlock()
    {
        // On the first call, or once the last block is gone, a block is placed near the player and
        // the chain starts again from the root.
        if (blockPosition == Vector3.zero || lastObject == null)
        {
            CreateBlock(Character3.playerPosition + firstBlockOffset);
            blockPosition = transform.root.transform.position;
        }
        else
        {
            blockPosition = lastObject.transform.GetChild(0).transform.position;

        }
        
        CreateBlock(SetPosition(blockPosition));
    }

    private Vector3 SetPosition(Vector3 newPosition)
    {
        // The sideways and forward offsets add up to 300 in size: an x of -120 gives a z of 180,
        // and an x of 0 gives a z of 300.
        Xvalue = UnityEngine.Random.Range(-300, 300);
        if (Xvalue >= 0)
        {
            Zvalue = 300 - Xvalue;
        }
        else
        {
            Zvalue = 300 + Xvalue;
        }
        newPosition.x += this.Xvalue;
        newPosition.z += this.Zvalue;
        newPosition.y = transform.root.transform.position.y;
        // A position more than 800 units from the root is pulled back onto the root.
        if (Vector3.Distance(newPosition, transform.root.transform.position) > 800)
        {
            newPosition = transform.root.transform.position;
        }
        return newPosition;
    }

    private void CreateBlock(Vector3 position)
    {
        ran1 = UnityEngine.Random.Range(0, Object.Count);

        blockRot.x = UnityEngine.Random.Range(-rot, rot);
        blockRot.y = UnityEngine.Random.Range(-rot, rot);
        blockRot.z = UnityEngine.Random.Range(-rot, rot);
        blockRotation = Quaternion.Euler(blockRot);



        Object[ran1].transform.position = position;
        Object[ran1].transform.localRotation = blockRotation * Quaternion.Euler(correction);
        lastObject = Instantiate(Object[ran1]);
    }
}
