/*
 * Spawns key-carrying enemies for the Monoceros puzzle on a seven-second cycle. A spawn needs an
 * empty Character3.EnemiesWithKey, collected keys plus star enemies below four, and the player
 * within 500 units. When keys reach four, or fall to zero after being positive, done is set. Five
 * seconds later the remaining key enemies are destroyed, both shared lists are cleared and the
 * spawner destroys itself.
 */
using UnityEngine;

public class MonocerosPuzzleSpawner : MonoBehaviour
{
    public GameObject EnemyWithKey;

    private float timer = 7f;

    private Vector3 toCenter = new Vector3 (0f, 10f, 0f);
    private Vector3 lastCharacterPosition;
    
    private bool done;
    
    private int lastMonocerosValue;
    private int starsTotal;

    private void Awake()
    {
        // Clearing the shared list at start keeps stale entries from holding the empty-list spawn
        // check false.
        Character3.EnemiesWithKey.Clear();
    }

    private void FixedUpdate ()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        if (done && timer <= 0)
        {
            for (int i = 0; i < Character3.EnemiesWithKey.Count; i++)
            {
                if (Character3.EnemiesWithKey[i] != null)
                {
                    Destroy(Character3.EnemiesWithKey[i]);
                }
            }

            Character3.EnemiesWithKey.Clear();
            RuinSpawner.RespawnKeySpots.Clear ();
            Destroy(this.gameObject);
        }
        
        if (!done)
        {
            if (Character3.EnemiesWithKey.Count <= 0 && !done && timer <= 0 && EnemyWithKey != null && 
                Character3.monocerosKeys + starsTotal < 4 && Vector3.Distance(Character3.playerPosition, transform.position) < 500)
            {
                timer = 7f;
                
                // Star enemies count against the limit: with 2 keys and 2 stars, 2 + 2 is not
                // below 4, so later cycles skip spawning.
                CountTheStarsAround();

                // The timer has already restarted, so a player within 50 units, or one who moved
                // 20 units or less since the last spawn, waits another seven seconds.
                if (Vector3.Distance(Character3.playerPosition, transform.position) > 50 &&
                    Vector3.Distance(Character3.playerPosition, lastCharacterPosition) > 20)
                {
                    lastCharacterPosition = Character3.playerPosition;
                    
                    if (RuinSpawner.RespawnKeySpots.Count > 0)
                    {
                        int random = Random.Range(0, RuinSpawner.RespawnKeySpots.Count);
                        EnemyWithKey.transform.position = RuinSpawner.RespawnKeySpots[random].transform.position;
                    }
                    else
                    {
                        // With no respawn spots, the enemy appears 10 units above the player.
                        EnemyWithKey.transform.position = Character3.playerPosition + toCenter;
                    }
                    
                    Instantiate(EnemyWithKey);
                }
            }

            if (lastMonocerosValue != Character3.monocerosKeys && Character3.monocerosKeys > 0)
            {
                lastMonocerosValue = Character3.monocerosKeys;
            }
            
            // Example: keys go from 3 back to 0, lastMonocerosValue still holds 3, so the puzzle
            // counts as ended.
            if (Character3.monocerosKeys >= 4 || (lastMonocerosValue > 0 && Character3.monocerosKeys <= 0))
            {
                done = true;
                timer = 5;
            }
        }
    }

    private void CountTheStarsAround()
    {
        starsTotal = 0;

        for (int a = 0; a < Character3.enemyList.Count; a++)
        {
            if (Character3.enemyList[a] != null && (Character3.enemyList[a].transform.root).name.Contains("Star"))
            {
                starsTotal++;
            }
        }
    }
}
