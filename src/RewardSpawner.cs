/*
 * Waits 2 seconds, adds 4000 to Character3.experiencePoints only when HorizonLevel is 10 or
 * higher, and then destroys itself either way.
 */
using UnityEngine;

public class RewardSpawner : MonoBehaviour
{
    int XpAmount = 4000;
    float delay = 2f;

    void FixedUpdate()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
        }

        if (delay <= 0f)
        {
            if (Character3.HorizonLevel > 9)
            {
                Character3.experiencePoints += XpAmount;
            }

            Destroy(this.gameObject);
        }
    }
}
