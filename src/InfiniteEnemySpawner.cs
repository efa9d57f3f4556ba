/*
 * Spawns Enemy once at this spot, on the first unpaused frame after a story sequence has run and
 * ended; spawned stops any repeat.
 */
using UnityEngine;

public class InfiniteEnemySpawner : MonoBehaviour
{
    bool spawned;
    bool canSpawn;
    public GameObject Enemy;

    void Update()
    {
        if (Character3.TellingStory && Time.timeScale > 0) {
            canSpawn = true;
        }

        if (canSpawn && !Character3.TellingStory && Time.timeScale > 0 && !spawned) {
            spawned = true;
            Enemy.transform.position = transform.position;
            Instantiate(Enemy);
        }
    }
}
