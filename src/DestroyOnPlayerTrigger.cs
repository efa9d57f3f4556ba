/*
 * Destroys this object when a collider tagged "Player" stays in its trigger, removing it from
 * Character3.enemyList first. With destroyAfterExit set, each stay frame instead restarts a
 * two-second timer, so the countdown in FixedUpdate only runs out after the player has left.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyOnPlayerTrigger : MonoBehaviour
{

    float timer = 2; // time to wait before destroying after the player triggered it
    public bool destroyAfterExit;
    bool playerTriggered;
    void FixedUpdate()
    {
        if (destroyAfterExit && playerTriggered && timer > 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so at 0.02 s the two
            // seconds take 100 steps.
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                if (Character3.enemyList.Contains(this.gameObject))
                {
                    Character3.enemyList.Remove(this.gameObject);
                }
                Destroy(this.gameObject);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            if (destroyAfterExit == false)
            {
                if (Character3.enemyList.Contains(this.gameObject))
                {
                    Character3.enemyList.Remove(this.gameObject);
                }
                Destroy(this.gameObject);
            }
            else
            {
                playerTriggered = true;
                // Restarting the timer on every stay frame holds it at 2 for as long as the player
                // is inside.
                timer = 2;
            }
            
        }
    }
}
