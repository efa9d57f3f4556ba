/*
 * Registers this object in both RuinSpawner key-spot lists on Awake.
 */
using UnityEngine;

public class MonocerosKeyScript : MonoBehaviour
{
    private void Awake()
    {
        RuinSpawner.KeySpots.Add(gameObject);
        RuinSpawner.RespawnKeySpots.Add(gameObject);
    }
}
