/*
 * Spawns numberOfSummons copies of ObjectToSummon at this position, waiting startDelay first and
 * delayBetweenSummons between spawns, and never while time is paused. An enemy attack is aimed at
 * the player. Outwards points away from the player. Otherwise a summon aims at the magic missile
 * target if one is set and enemies exist, or else follows this object's forward.
 */
using UnityEngine;

public class Summon : MonoBehaviour
{
	public bool outwards;
    public bool isEnemyAttack;
    public int numberOfSummons;
    public float delayBetweenSummons;
    public float startDelay;
    public GameObject ObjectToSummon;
    int summonsDone;
    float delay;

    void Update()
    {
        // For example, with startDelay 1, delayBetweenSummons 0.5 and 3 summons, clones appear at
        // about 1, 1.5 and 2 seconds.
        if (Time.timeScale > 0 && numberOfSummons > summonsDone && delay <= 0 && startDelay <= 0)
        {
            summonsDone += 1;
            delay = delayBetweenSummons;
            // The template is moved and turned before Instantiate so that the clone starts with
            // that pose.
            ObjectToSummon.transform.position = transform.position;
            if (isEnemyAttack)
            {
				ObjectToSummon.transform.forward = (Character3.playerPosition - transform.position).normalized;
            }
			else if (outwards)
			{
				ObjectToSummon.transform.forward = (transform.position - Character3.playerPosition).normalized;
			}
            else if (Character3.magicMissileTarget != Vector3.zero && Character3.enemyList.Count > 0)
            {
                ObjectToSummon.transform.forward = (Character3.magicMissileTarget - transform.position).normalized;
            }
            else
            {
                ObjectToSummon.transform.forward = transform.forward;
            }
            Instantiate(ObjectToSummon);
        }
    }

    /// <summary>
    /// The timers count down in physics steps, where Time.deltaTime returns the fixed step length.
    /// </summary>
    private void FixedUpdate()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
        if (startDelay > 0)
        {
            startDelay -= Time.deltaTime;
        }
    }
}
