/*
 * Turns a shield when Aim is called. While parented under a root whose name lacks Remodel4, it
 * eases toward the player, tilted slightly up by offset. When the player carries it, or it sits
 * under Remodel4, it eases toward the magic missile target. SelectNumericOption only logs a word
 * for 0 to 2.
 */
using UnityEngine;

internal class Shield : MonoBehaviour
{ 
	private Vector3 targetDirection;
	private Vector3 offset = new Vector3(0f, 0.1f, 0f);

	public void SelectNumericOption(int number)
	{
		switch (number)
		{
			case 0:
				Debug.Log("recoil");
				break;
			case 1:
				Debug.Log("reload");
				break;
			case 2:
				Debug.Log("ready");
				break;
			default:
				break;
		}

	}

	public void Aim()
	{
		if (transform.parent != null)
		{
			if (!transform.root.name.Contains("Remodel4"))
			{
				transform.forward = Vector3.Lerp(transform.forward, (Character3.playerPosition - transform.position).normalized + offset, 2f * Time.unscaledDeltaTime);
			}
		}

		if(Character3.ItemPlayerCarry == gameObject || transform.root.name.Contains("Remodel4"))
        {
			if (Character3.magicMissileTarget != Vector3.zero)
			{
				targetDirection = (Character3.magicMissileTarget - transform.position).normalized;
			}

			// Falls back to the camera's forward when there is no current target object or no
			// usable direction. Unscaled time keeps the turn going even when Time.timeScale is low
			// or zero.
			if (Character3.currentTargetObject == null || targetDirection == Vector3.zero || targetDirection == -(Vector3.zero - transform.position).normalized)
			{
				targetDirection = Camera.main.transform.forward;
			}
			transform.forward = Vector3.Lerp(transform.forward, targetDirection, 5f * Time.unscaledDeltaTime);
		}
	}
}
