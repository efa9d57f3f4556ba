/*
 * Publishes where the player is heading: this object's position while any movement axis is held,
 * otherwise the player's current position.
 */
using UnityEngine;

public class StepPrediction : MonoBehaviour
{
	public static Vector3 playerNextPosition;

	void Update()
	{
		if(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
			playerNextPosition = transform.position;
        }
		else
        {
			playerNextPosition = Character3.playerPosition;
        }
	}
}
