/*
 * Finds a dash landing spot by casting 25-unit rays from each object in Point toward the next,
 * skipping layer 10 and layer 2 (Ignore Raycast). The last hit in list order on Structure or
 * UnstableGround, not named EnemyPlataform, wins and is also written to Character3.safeDashSpot.
 * Otherwise the player's position is returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class SafeDashCheck : MonoBehaviour
{
	public List<GameObject> Point = new List<GameObject>();

	public Vector3 SafeToDash()
	{
		Vector3 target = Character3.playerPosition;
        int layerMask = 1 << 10 | 1 << 2;
        layerMask = ~layerMask;
        for (int i = 0; i < Point.Count - 1; i++)
		{
			Vector3 origin = Point[i].transform.position;
			float distance = 25f;
			Vector3 direction = (Point[i + 1].transform.position - Point[i].transform.position).normalized;
			if (Physics.Raycast(origin, direction, out RaycastHit hit, distance, layerMask))
			{
				//found something
				if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround")
				{
					if (hit.collider.gameObject.name != "EnemyPlataform")
					{
						Character3.safeDashSpot = hit.point;
						target = hit.point;
					}
				}
			}
		}
        return target;
	}
}
