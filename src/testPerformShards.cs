/*
 * Places 1000 shard clones in a row at height 500 along x.
 */
using UnityEngine;

public class testPerformShards : MonoBehaviour
{
	public GameObject shard;
	Vector3 shardPosition;
	int x;

	void Start()
	{
		shardPosition = new Vector3(x, 500, 0);
		for (int quantity = 0; quantity < 1000; quantity++)
		{
			// x starts at 0, so the first shard lands at x 0 and then the next ones run from 100
			// up to 1098.
			x = quantity + 100;
			shard.transform.position = shardPosition;
			Instantiate(shard);
			shardPosition = new Vector3(x, 500, 0);
		}
	}
}
