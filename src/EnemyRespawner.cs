using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the challenge populated with key-carrying enemies until enough keys are collected.
/// </summary>
public class EnemyRespawner : MonoBehaviour
{

    public List<GameObject> RespawnSpots = new List<GameObject>();
    public GameObject EnemyWithKey;
    private int numberOfKeysToCompleteTheChallenge = 50; // how many keys will produce spawn without enemies inside the challenge
    float spawnDelay = 2; // when starts the challenge there is a delay so it has time to register the new earned keys. 2 seconds after the challenge start this script will count how many keys are left to complete the challenge and respawn the exactly number of enemies to match the goal.

    int difference;
    private void FixedUpdate()
    {
        if (spawnDelay > 0)
        {
            spawnDelay -= Time.deltaTime;
        }
        // Respawns only after every challenge enemy is gone, e.g. 30 keys leaves a difference of
        // 20 enemies to spawn.
        if (spawnDelay <= 0 && Character3.ChallengeEnemyList.Count <= 0 && Character3.monocerosKeys < numberOfKeysToCompleteTheChallenge)
        {
            difference = numberOfKeysToCompleteTheChallenge - Character3.monocerosKeys;
            SpawnEnemiesEqualsTo(difference);
        }
    }


    /// <summary>
    /// RespawnSpots needs at least as many entries as enemiesToSpawn, up to 50, or the index goes
    /// out of range.
    /// </summary>
    void SpawnEnemiesEqualsTo(int enemiesToSpawn) // it means how many keys the player must earn to complete the challenge, so if he earns one key, the difference is 49, the game will respawn 49 enemies with keys (i.e., the game respawn how many keys left to complete the challenge) - has to have one spawn caller for each enemy to respawn. it only calls spawn when all enemies are dead/released. must be attached to an empty gameobject and set the gameobject that will respawn have the others scripts (enemy triggers) off in the beginning, then when the barrier is destroyed, wait 2 seconds and count if there are keys. if there is count delete the number of respawners necessary and respawn the enemies on that spot (both kept cristals and new respawned must count as "keys" when calculate the current number of cristals)
    {
        Character3.ChallengeEnemyList.Clear();
        for (int i = 0; i < enemiesToSpawn; i++)
        {
            EnemyWithKey.transform.position = RespawnSpots[i].transform.position;
            Character3.ChallengeEnemyList.Add(Instantiate(EnemyWithKey));
        }
    }
}
