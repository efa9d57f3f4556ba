/*
 * Gives a slash a random roll about z between -60 and 59, then offsets it sideways by 16 times the
 * sine of the rotation's z component.
 */
using System;
using UnityEngine;

public class TiltSlash : MonoBehaviour
{
	void Awake()
	{
		Quaternion rot1 = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-60, 60)));
		transform.localRotation = rot1;
		if(rot1.z >= 0)
        {
			transform.localPosition = new Vector3(2 * (Mathf.Sin(rot1.z) * 8f), 0, 0);
		}
		else
        {
			transform.localPosition = new Vector3(2 * (Mathf.Sin(rot1.z) * 8f), 0, 0);
		}
	}
}
