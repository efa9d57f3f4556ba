/*
 * Spawns ObjectToSpawn once, if a random roll passes spawnProbabilityPercentage and, when
 * waitForPlayerClose is set, the player is within 500 units; then it switches itself off unless
 * keepActive is set.
 */
using UnityEngine;

public class SimpleSpawn : MonoBehaviour
{
    public bool spawned;
    public bool cliff;
    public GameObject ObjectToSpawn;
    public bool parentSpawnToParent;
    public bool waitForPlayerClose;
    public bool keepActive = false;
    public float spawnProbabilityPercentage = 100;
    private float minDistance = 500;
    private float currentProbability;

    void Update()
    {
        // The roll is an integer from 0 to 99 and is kept after that; a roll of 0 counts as not
        // rolled and is drawn again on the next frame.
        if (this.currentProbability == 0)    
        {
            this.currentProbability = UnityEngine.Random.Range(0, 100);
        }

        // Example: a percentage of 30 and a roll of 45 fails, so spawned is set with no copy made,
        // and the object switches off below.
        if (this.spawnProbabilityPercentage > this.currentProbability)
        {
            if (Time.timeScale > 0 && !spawned && (!waitForPlayerClose || (waitForPlayerClose && Vector3.Distance(transform.position, Character3.playerPosition) < minDistance)))
            {
                spawned = true;
                if (cliff)
                {
                    // Cliff mode ignores this object's position: a player at y 300 gives y 100,
                    // which is under 200 and is raised to 500.
                    var spawnPos = Character3.playerPosition + new Vector3(0, -200, 1000);
                    if (spawnPos.y < 200)
                    {
                        spawnPos.y = 500;
                    }
                    ObjectToSpawn.transform.position = spawnPos;
                    Character3.LastCliffPosition = spawnPos;
                }
                else
                {
                    ObjectToSpawn.transform.position = transform.position;
                }
                ObjectToSpawn.transform.rotation = transform.rotation;
                if (parentSpawnToParent && transform.parent != null)
                {
                    // When a parent is passed, Instantiate places the copy in the parent's local
                    // space, so zero puts it at the parent's origin.
                    ObjectToSpawn.transform.position = Vector3.zero;
                    Instantiate(ObjectToSpawn, transform.parent);
                }
                else
                    Instantiate(ObjectToSpawn);
            }
        }
        else
        {
            this.spawned = true;
        }

        if (!keepActive && spawned)
            gameObject.SetActive(false);
    }
}
