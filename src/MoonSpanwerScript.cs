/*
 * Spawns MoonToSpawn at SpawnPoint when the player has no moons, the spawn point is above the
 * player, and the seven-second cooldown has run out.
 */
using UnityEngine;

public class MoonSpanwerScript : MonoBehaviour
{
    public GameObject MoonToSpawn;
    public GameObject SpawnPoint;

    private float timer;
    private bool spawned;

    void FixedUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        if (timer <= 0 && Character3.numberOfMoons < 1 && !spawned && SpawnPoint.transform.position.y > Character3.playerPosition.y)
        {
            // spawned stays true until numberOfMoons rises above zero, so only one copy is spawned
            // until the player holds a moon again.
            spawned = true;
            timer = 7;
            MoonToSpawn.transform.position = SpawnPoint.transform.position;
            Instantiate(MoonToSpawn);
        }

        if (Character3.numberOfMoons > 0)
        {
            spawned = false;
        }
    }
}
