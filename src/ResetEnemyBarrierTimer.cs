/*
 * Clears the shared enemy barrier timer as soon as this object spawns, then destroys the object,
 * acting as a one-shot signal.
 */
using UnityEngine;

public class ResetEnemyBarrierTimer : MonoBehaviour
{
    void Awake()
    {
        Character3.enemyBarrierTimer = 0f;
        Destroy(gameObject);
    }
}
