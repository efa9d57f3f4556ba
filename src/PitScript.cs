/*
 * Runs a timed encounter around this object using shared state in Character3 and RuinSpawner.
 * While the player holds fewer than four monoceros keys and is within 500 units, it tries every 7
 * seconds to spawn a key-carrying enemy, but only when none is alive. The encounter ends when the
 * key count reaches four, or falls back to zero after having been positive. Five seconds after
 * that, it spawns StarBlast, destroys every tracked key enemy, clears both shared lists and
 * removes itself.
 */
using UnityEngine;

public class PitScript : MonoBehaviour
{
    public GameObject EnemyWithKey;
    public GameObject StarBlast;
    private Vector3 lastCharacterPosition;
    float timer = 7f;
    bool done;
    int lastMonocerosValue;
    Vector3 toCenter = new Vector3(0f, 10f, 0f);

    void Awake()
    {
        // Starting with an empty shared list means entries left over from before don't count as a
        // live key enemy and can't block the first spawn.
        Character3.EnemiesWithKey.Clear();
    }

    void FixedUpdate()
    {
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
        }

        if (done && timer <= 0f)
        {
            if (StarBlast != null)
            {
                StarBlast.transform.position = this.transform.position;
                Instantiate(StarBlast);
            }
            for (int i = 0; i < Character3.EnemiesWithKey.Count; i++)
            {
                if (i <= Character3.EnemiesWithKey.Count)
                {
                    if (Character3.EnemiesWithKey[i] != null)
                    {
                        Destroy(Character3.EnemiesWithKey[i]);
                    }
                }
            }
            Character3.EnemiesWithKey.Clear();
            RuinSpawner.RespawnKeySpots.Clear();
            Destroy(this.gameObject);
        }

        if (!done)
        {
            if (Character3.EnemiesWithKey.Count <= 0 && !done && timer <= 0f && EnemyWithKey != null && Character3.monocerosKeys < 4 &&
            Vector3.Distance(Character3.playerPosition, this.transform.position) < 500f)
            {
                // The 7-second wait restarts even when the distance checks below fail, so the next
                // attempt comes a full 7 seconds later.
                timer = 7f;

                // A spawn happens only if the player is more than 50 units from the pit and has
                // moved more than 20 units since the last spawn.
                if (Vector3.Distance(Character3.playerPosition, this.transform.position) > 50f &&
                    Vector3.Distance(Character3.playerPosition, lastCharacterPosition) > 20f)
                {
                    lastCharacterPosition = Character3.playerPosition;
                    if (RuinSpawner.RespawnKeySpots.Count > 0)
                    {
                        int k = Random.Range(0, RuinSpawner.RespawnKeySpots.Count);
                        EnemyWithKey.transform.position = RuinSpawner.RespawnKeySpots[k].transform.position;
                    }
                    else
                    {
                        // With no respawn spots registered, the enemy appears 10 units above the
                        // player instead.
                        EnemyWithKey.transform.position = Character3.playerPosition + toCenter;
                    }
                    Instantiate(EnemyWithKey);
                }
            }

            if (Character3.monocerosKeys < 4 && !Character3.Pit)
            {
                Character3.Pit = true;
            }

            if (lastMonocerosValue != Character3.monocerosKeys && Character3.monocerosKeys > 0)
            {
                lastMonocerosValue = Character3.monocerosKeys;
            }

            // Example: the key count goes 0, then 2, then 0. lastMonocerosValue still holds 2, so
            // the drop to 0 ends the encounter, just as reaching 4 would.
            if (Character3.monocerosKeys >= 4 || (lastMonocerosValue > 0 && Character3.monocerosKeys <= 0))
            {
                done = true;
                Character3.Pit = false;
                timer = 5f;
            }
        }
    }
}
