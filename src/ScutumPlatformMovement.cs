/*
 * While BossScript.Star has entries, shows Effects, hides LowerParts and moves along world +Z at
 * 100 units per second, publishing its position in the static scutumPlatformPosition. Otherwise it
 * swaps the two objects back and leaves that position unchanged.
 */
using UnityEngine;

public class ScutumPlatformMovement : MonoBehaviour
{
	private int speed;
	private Vector3 targetPosition;
	public GameObject Effects;
	public GameObject LowerParts;
	public static Vector3 scutumPlatformPosition;

	private void Update()
	{
		if(BossScript.Star.Count > 0)
        {
			Effects.SetActive(true);
			LowerParts.SetActive(false);

			speed = 100;
			targetPosition = transform.position + (Vector3.forward * (float)speed);
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, (float)speed * Time.deltaTime);

			scutumPlatformPosition = transform.position;
		}
        else
        {
			Effects.SetActive(false);
			LowerParts.SetActive(true);

		}

	}
}
