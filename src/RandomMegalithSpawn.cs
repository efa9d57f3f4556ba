/*
 * On wake, spawns one randomly chosen megalith at this position with a random tilt, then scatters
 * eight debris pieces around it. The transforms of the chosen prefab and of MegalithDebris are set
 * before each Instantiate, so every clone copies that pose.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomMegalithSpawn : MonoBehaviour
{
    public List<GameObject> Megaliths = new List<GameObject>();
    public GameObject MegalithDebris;
    private GameObject MegalithToSpawn;
    private Vector3 megalithRotation;
    private float angleRange = 45f;
    private float angleRange2 = 360f;
    private float radius = 40f;
    private int numberOfDebris = 8;

    void Awake()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Count
        // - 1 can be picked.
        MegalithToSpawn = Megaliths[Random.Range(0, Megaliths.Count)];
        // Each axis is tilted by up to 45 degrees either way, while debris below may take any
        // rotation.
        megalithRotation.x = Random.Range(-angleRange, angleRange);
        megalithRotation.y = Random.Range(-angleRange, angleRange);
        megalithRotation.z = Random.Range(-angleRange, angleRange);
        MegalithToSpawn.transform.rotation = Quaternion.Euler(megalithRotation);
        MegalithToSpawn.transform.position = transform.position;
        Instantiate(MegalithToSpawn);

        for (int i = 0; i < numberOfDebris; i++)
        {
            megalithRotation.x = Random.Range(-angleRange2, angleRange2);
            megalithRotation.y = Random.Range(-angleRange2, angleRange2);
            megalithRotation.z = Random.Range(-angleRange2, angleRange2);
            // Starting from Vector3.one lifts each piece 1 unit above this position, while X and Z
            // spread it over an 80 by 80 square.
            Vector3 pos = Vector3.one;
            pos.x = Random.Range(-radius, radius);
            pos.z = Random.Range(-radius, radius);
            MegalithDebris.transform.position = transform.position + pos;
            MegalithDebris.transform.rotation = Quaternion.Euler(megalithRotation);
            Instantiate(MegalithDebris);
        }
    }
}
