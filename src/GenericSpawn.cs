/*
 * Pressing L moves ObjectToSpawn 50 units along world +Z from the player, then spawns a copy
 * there.
 */
using UnityEngine;

public class GenericSpawn : MonoBehaviour
{
    public GameObject ObjectToSpawn;
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L)) {
            ObjectToSpawn.transform.position = Character3.playerPosition + (Vector3.forward * 50);
            Instantiate(ObjectToSpawn);
        }
    }
}
