/*
 * Takes this object off the enemy list and destroys it after countDown seconds.
 */
using UnityEngine;

public class DestroyCountDown : MonoBehaviour
{
    public float countDown;

    void Update()
    {
        if (Character3.enemyList.Contains(gameObject))
        {
            Character3.enemyList.Remove(gameObject);
        }

        Destroy(gameObject, countDown);
    }
}
