/*
 * Spawns temple sets, each one a cliff prefab taken in turn together with a checkpoint and its
 * support. The count is kept in PlayerPrefs under Temples. Awake reads the saved start position,
 * and in the Ergosphere scene it resets progress when that start lies below z 1500. It then
 * respawns at the start if temples were already saved. Update serves TempleCaller's static request
 * by spawning at TempleSpot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempleSpawner : MonoBehaviour
{
	public List<GameObject> Cliffs = new List<GameObject>();
	public GameObject Checkpoint;
	public GameObject CheckpointSupport;
	public static bool TempleCalled;
	public static Vector3 TempleSpot;
	bool notify;
	int temples;
	float x;
	float y;
	float z;
	Vector3 spawnPoint;
	Vector3 lastCheckpoint;
	Vector3 newCheckpoint;

    void Awake()
    {
		x = PlayerPrefs.GetFloat("StartPositionX");
		y = PlayerPrefs.GetFloat("StartPositionY");
		z = PlayerPrefs.GetFloat("StartPositionZ");
		spawnPoint = new Vector3(x, y, z);
		lastCheckpoint = spawnPoint;
		if (spawnPoint.z < 1500f)
        {
			if (SceneManager.GetActiveScene().name == "Ergosphere")
			{
				if (SceneManager.GetActiveScene().name != "ErgosphereAfterIntro")
				{
					// The reset writes a fixed start position and clears Temples and RuinTrial;
					// the values just read into spawnPoint are left as they were.
					PlayerPrefs.SetInt("Temples", 0);
					PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
					PlayerPrefs.SetFloat("StartPositionY", 17.7f);
					PlayerPrefs.SetFloat("StartPositionZ", 796);
                    PlayerPrefs.SetInt("RuinTrial", 0);
				}
			}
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
		// Requests are served only while the count is at most 1, so this path adds at most two
		// temples; later requests leave TempleCalled set.
		if (TempleCalled && PlayerPrefs.GetInt("Temples") <= 1)
		{
			TempleCalled = false;
			spawnPoint = TempleSpot;
            PlayerPrefs.SetInt("Temples", PlayerPrefs.GetInt("Temples") + 1);
			SpawnTemple();
		}
        if (PlayerPrefs.GetInt("Temples") > 0 && notify)
        {
			notify = false;
        }
	}

	void SpawnTemple()
	{
        // Cliff cycles from 1 to 8 and wraps. A stored 0 becomes 1 and picks Cliffs[0]; 3 becomes
        // 4 and picks Cliffs[3]; 8 wraps to 1. Cliffs needs eight entries.
        if (PlayerPrefs.GetInt("Cliff") < 8)
        {
            PlayerPrefs.SetInt("Cliff", PlayerPrefs.GetInt("Cliff") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("Cliff", 1);
        }
		GameObject clif = Cliffs[PlayerPrefs.GetInt("Cliff")-1];
		// Each template is moved before its Instantiate, so every clone appears at spawnPoint.
		clif.transform.position = spawnPoint;
		Instantiate(clif);
        Checkpoint.transform.position = spawnPoint;
        Instantiate(Checkpoint);
        CheckpointSupport.transform.position = spawnPoint;
        Instantiate(CheckpointSupport);
    }
}
