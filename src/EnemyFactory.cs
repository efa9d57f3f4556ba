/*
 * Keeps one generated enemy alive at this position. When the tracked enemy is gone, or a trap
 * calls TrapActivated, it builds an EnemyBody from its prefab and parents a Star core, a random
 * vehicle, a random equipment and a controller to it; EnemyBody then moves those parts onto their
 * slots.
 */
using System.Collections.Generic;
using UnityEngine;

internal class EnemyFactory : MonoBehaviour
{
    public List<GameObject> Vehicles = new List<GameObject>();
    public List<GameObject> Equips = new List<GameObject>();
    int ran;
    public GameObject EnemyBodyObject;
    public GameObject Star;
    public GameObject Controller;
    GameObject Enemy;
    EnemyBody enemyBodyScript;

    void Update()
    {
        if (Enemy == null)
        {
            CreateEnemy();
        }
    }

    void CreateEnemy()
    {
        // Setting the source's position before Instantiate makes the clone appear at the factory.
        EnemyBodyObject.transform.position = transform.position;
        Enemy = Instantiate(EnemyBodyObject);
        enemyBodyScript = Enemy.GetComponent<EnemyBody>();
        enemyBodyScript.Core = Instantiate(Star, Enemy.transform);
        // Random.Range with integers excludes the maximum, so any index of the list can be chosen;
        // an empty list has no valid index.
        ran = Random.Range(0, Vehicles.Count);
        enemyBodyScript.Legs = Instantiate(Vehicles[ran], Enemy.transform);
        ran = Random.Range(0, Equips.Count);
        enemyBodyScript.Arms = Instantiate(Equips[ran], Enemy.transform);
        enemyBodyScript.Controller = Instantiate(Controller, Enemy.transform);
    }

    /// <summary>
    /// Replaces the tracked Enemy with a new one even if the old one is still alive, so only the
    /// newest is watched by Update.
    /// </summary>
    public void TrapActivated() // used by the Trap script
    {
        CreateEnemy();
    }
}
