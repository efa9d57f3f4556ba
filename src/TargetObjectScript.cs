/*
 * Keeps a target marker attached to whatever it is parented to, and shows either the red and blue
 * enemy marker or the green asterism marker. The marker destroys itself once it has no parent.
 */
using System;
using UnityEngine;

public class TargetObjectScript : MonoBehaviour
{
	public GameObject enemyTargetredblue;
	public GameObject asterismTargetgreen;
	Vector3 toCenter = new Vector3(0,5,0);

	void Awake()
	{
		enemyTargetredblue.SetActive(false);
		asterismTargetgreen.SetActive(false);
	}

    void Update()
    {
		if (transform.parent != null)
		{
			// The marker sits at the origin of a Star parent and 5 units above any other parent; a
			// root whose name contains Star gets the green marker.
			if (transform.parent.name.Contains("AsterismTarget") == false)
			{
				if (transform.parent.name.Contains("Star") == true)
                {
					transform.localPosition = Vector3.zero;
				}
                else
                {
					transform.localPosition = toCenter;
				}
				if (transform.root.name.Contains("Star") == false)
				{
					enemyTargetredblue.SetActive(true);
					asterismTargetgreen.SetActive(false);
				}
				else
				{
					enemyTargetredblue.SetActive(false);
					asterismTargetgreen.SetActive(true);
				}
			}
			else
			{
				// An AsterismTarget parent always centres the marker and shows the green one.
				transform.localPosition = Vector3.zero;
				enemyTargetredblue.SetActive(false);
				asterismTargetgreen.SetActive(true);
			}
		}
		if (transform.parent == null)
		{
            Destroy(gameObject);
        }
    }
}
