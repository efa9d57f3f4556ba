/*
 * Spawns one copy of the Spawn prefab here the first time any collider whose name contains "Enemy"
 * or "enemy" stays in this trigger; the object itself is never destroyed.
 */
using UnityEngine;

public class DestroyOnEnemyTrigger : MonoBehaviour
{

    bool spawned;
    public GameObject Spawn;
    void OnTriggerStay(Collider col)
    {
        if (col.name.Contains("Enemy") || col.name.Contains("enemy"))
        {
            if (spawned == false)
            {
                spawned = true;
                if (Spawn != null)
                {
                    // Moving the source object first makes the copy appear at this trigger's
                    // position.
                    Spawn.transform.position = this.transform.position;
                    Instantiate(Spawn);
                }
            }
        }
    }
}
