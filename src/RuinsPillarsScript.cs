/*
 * Spawns one random pillar at this position unless this object's grandparent is named tilesFar1 or
 * tilesFar2. Range(1, 8) gives 1 to 7: 1 to 4 pick pillar1 (4 in 7), 5 picks pillar2, 6 picks
 * pillar3 raised by 5, and 7 picks pillar4. Each is tipped -90 degrees on X.
 */
using UnityEngine;

public class RuinsPillarsScript : MonoBehaviour
{
    public GameObject pillar1;
	public GameObject pillar2;
	public GameObject pillar3;
	public GameObject pillar4;
	private Vector3 rotation;
	private Vector3 offset;
	private int n;
	private float r;
	private bool noSpawn;

	private void Awake()
	{
		if(transform.parent != null)
        {
			//parent of the tile it has spawned on
			if (transform.parent.transform.parent != null)
			{
				if (transform.parent.transform.parent.name == "tilesFar1" || transform.parent.transform.parent.name == "tilesFar2")
				{
					noSpawn = true;
				}
			}
		}

		if (!noSpawn)
		{
			n = Random.Range(1, 8);
			r = Random.Range(0f, 360f);
			// The same random yaw, from 0 to 360, is applied to whichever pillar is chosen.
			rotation = new Vector3(-90f, r, 0f);
			offset = new Vector3(0f, 5f, 0f);

			if (n < 5)
			{
				pillar1.transform.position = transform.position;
				pillar1.transform.localRotation = Quaternion.Euler(rotation);

				Instantiate(pillar1);
			}
			if (n == 5)
			{
				pillar2.transform.position = transform.position;
				pillar2.transform.localRotation = Quaternion.Euler(rotation);

				Instantiate(pillar2);
			}
			if (n == 6)
			{
				pillar3.transform.position = transform.position + offset;
				pillar3.transform.localRotation = Quaternion.Euler(rotation);

				Instantiate(pillar3);
			}
			if (n > 6)
			{
				pillar4.transform.position = transform.position;
				pillar4.transform.localRotation = Quaternion.Euler(rotation);

				Instantiate(pillar4);
			}
		}
	}
}
