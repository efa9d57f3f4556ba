/*
 * Spins the object every frame in local space. Scutum pieces turn 100 degrees per second about Z,
 * or about Y when invertZandYAxis is set; others turn 400 about Y. All rates are multiplied by
 * speed and negated by reverseRotation.
 */
using UnityEngine;

public class ShieldRotation : MonoBehaviour
{
	private Vector3 rotation;
	public float speed = 1f;
	public bool scutum;
	public bool invertZandYAxis;
	public bool reverseRotation;

	private void Awake()
	{
		if (scutum)
		{
			if(invertZandYAxis)
            {
				rotation = new Vector3(0f, 100f, 0f);
			}
            else
            {
				rotation = new Vector3(0f, 0f, 100f); 
			}
		}
		else
		{
			rotation = new Vector3(0f, 400f, 0f);
		}

		if (reverseRotation)
        {
			rotation = -rotation;
		}
	}

	private void Update()
	{
		transform.Rotate(rotation * speed * Time.deltaTime);
	}
}
