/*
 * Places a checkpoint, its support and one cliff prefab at a position, keeping progress in
 * PlayerPrefs. Awake restores or resets the saved start point, and Update answers a request raised
 * through the static TempleCalled and TempleSpot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CliffSpawner : MonoBehaviour
{
    public GameObject Checkpoint;
    public GameObject CheckpointSupport;
    public List<GameObject> cliffs = new List<GameObject>();
    public static bool TempleCalled;
    public static Vector3 TempleSpot;
    int temples;
    int cliffSet;
    float x;
    float y;
    float z;
    Vector3 spawnPoint;
    GameObject newCliff;

    void Awake()
    {
        x = PlayerPrefs.GetFloat("StartPositionX");
        y = PlayerPrefs.GetFloat("StartPositionY");
        z = PlayerPrefs.GetFloat("StartPositionZ");
        spawnPoint = new Vector3(x, y, z);
        // A saved start below z 1500, including none saved (read as 0), resets the run: the temple
        // count, start point and RuinTrial go back to their starting values.
        if (spawnPoint.z < 1500)
        {
            PlayerPrefs.SetInt("Temples", 0);
            PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
            PlayerPrefs.SetFloat("StartPositionY", 17.7f);
            PlayerPrefs.SetFloat("StartPositionZ", 796f);
            PlayerPrefs.SetInt("RuinTrial", 0);
        }
        temples = PlayerPrefs.GetInt("Temples");
        if (temples > 0)
        {
            SpawnTemple();
        }
    }
    void Update()
    {
        temples = PlayerPrefs.GetInt("Temples");
        if (TempleCalled)
        {
            // This runs only while two or fewer temples are counted; otherwise the request stays
            // raised and nothing spawns.
            if (PlayerPrefs.GetInt("Temples") <= 1)
            {
                TempleCalled = false;
                spawnPoint = TempleSpot;
                PlayerPrefs.SetInt("Temples", (PlayerPrefs.GetInt("Temples") + 1));
                SpawnTemple();
            }
        }
    }
    void SpawnTemple()
    {
        // Cliff cycles 1 to 7 then 0, so 6 becomes 7 and 7 becomes 0, and cliffs needs eight
        // entries.
        if (PlayerPrefs.GetInt("Cliff") < 7)
        {
            PlayerPrefs.SetInt("Cliff", (PlayerPrefs.GetInt("Cliff") + 1));
        }
        else
        {
            PlayerPrefs.SetInt("Cliff", 0);
        }
        cliffSet = PlayerPrefs.GetInt("Cliff");

        Checkpoint.transform.position = spawnPoint;
        Instantiate(Checkpoint);
        CheckpointSupport.transform.position = spawnPoint;
        Instantiate(CheckpointSupport);
        cliffs[cliffSet].transform.position = spawnPoint;
        Instantiate(cliffs[cliffSet]);
    }
}
