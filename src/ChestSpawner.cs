/*
 * On its first Update, picks one chest prefab at random, instantiates it at this spot and then
 * destroys its own object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ChestSpawner : MonoBehaviour
{
	bool spawned;
	float objectToSpawn;
	public GameObject Chest;
	public GameObject ChestRED;
	public GameObject ChestBLUE;
	public GameObject ChestGREEN;
	GameObject ChestToSpawn;


	void Update ()
	{
		if (!spawned)
		{
			// The int overload excludes the upper bound, so the roll is 1 to 6. It gives red on 1,
			// blue on 2 or 3 once the player has two or more spells (red otherwise), green on 4,
			// and plain on 5 or 6.
			objectToSpawn = UnityEngine.Random.Range(1, 7);

			switch (objectToSpawn)
			{
			case 1:
				ChestToSpawn = ChestRED;
				break;
			case 2:
				if (Character3.numberOfSpells < 2)
				{
					ChestToSpawn = ChestRED;
				}
				else
				{
					ChestToSpawn = ChestBLUE;
				}
				break;
			case 3:
				if (Character3.numberOfSpells < 2)
				{
					ChestToSpawn = ChestRED;
				}
				else
				{
					ChestToSpawn = ChestBLUE;
				}
				break;
			case 4:
				ChestToSpawn = ChestGREEN;
				break;
			case 5:
				ChestToSpawn = Chest;
				break;
			case 6:
				ChestToSpawn = Chest;
				break;
			}

			if (ChestToSpawn != null)
			{
				ChestToSpawn.transform.position = transform.position;
				Instantiate(ChestToSpawn);
			}
			spawned = true;
		}
		if (spawned)
		{
			Destroy(gameObject);
		}
	}
}
