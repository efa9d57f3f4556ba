/*
 * Counts separate player-attack hits on the mine, spawning Shards at each hit point, and on every
 * tenth hit spawns a Mineral at mineralSpawnPoint facing the player.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public GameObject Shards;
    public GameObject mineralSpawnPoint;
    public GameObject Mineral;
    private GameObject SpawnedMineral;
    private int damageTaken;
    private int damageLimit = 10;
    private GameObject lastAttack;

    void OnTriggerEnter(Collider col)
    {
        // Remembering the last attack object stops the same attack from counting twice through
        // repeated trigger entries.
        if (col.tag == "PlayerAttack" && col.gameObject != lastAttack)
        {
            lastAttack = col.gameObject;
            // Hits do not count while the spawned mineral still exists.
            if (SpawnedMineral == null)
            {
                damageTaken++;
                Shards.transform.position = col.transform.position;
                Instantiate(Shards);
                // Example: the tenth hit resets the count to 0 and spawns a mineral.
                if (damageTaken >= damageLimit)
                {
                    damageTaken = 0;
                    SpawnMineral();
                }
            }
        }
    }

    void SpawnMineral()
    {
        Mineral.transform.position = mineralSpawnPoint.transform.position;
        Mineral.transform.forward = (Character3.playerPosition - this.transform.position).normalized;
        SpawnedMineral = Instantiate(Mineral);
    }
}
