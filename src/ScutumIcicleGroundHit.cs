/*
 * Once the shared platform position is set (non-zero) and lies above this object, spawns Ice3 at
 * this X and Z at the platform's height, then destroys itself.
 */
using UnityEngine;

public class ScutumIcicleGroundHit : MonoBehaviour
{
	public GameObject Ice3;
	private Vector3 position;

	private void Update()
	{
		if (!(ScutumPlatformMovement.scutumPlatformPosition == Vector3.zero) && ScutumPlatformMovement.scutumPlatformPosition.y > transform.position.y)
		{
			position = transform.position;
			position.y = ScutumPlatformMovement.scutumPlatformPosition.y;
			Ice3.transform.position = position;
			Instantiate(Ice3);
			Destroy(gameObject);
		}
	}
}
