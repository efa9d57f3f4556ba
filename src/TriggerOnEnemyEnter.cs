/*
 * Runs in one of two modes. Without shadow, an enemy staying in the trigger spawns a single
 * ObjectToSpawn whose rotation follows RotationReference. With shadow, the first impact point,
 * stage 1 Ashes boss part or parented Star it touches is recorded as Character3.EnemyDodged, and
 * this object destroys itself.
 */
using System;
using UnityEngine;

public class TriggerOnEnemyEnter : MonoBehaviour
{
	public GameObject ObjectToSpawn;
	public GameObject RotationReference;
	GameObject Spawn;
	public bool shadow;
	bool done;

	void Update()
	{
		if(RotationReference != null && Spawn != null)
        {
			if (Spawn.transform.localRotation != RotationReference.transform.localRotation)
			{
				Spawn.transform.localRotation = RotationReference.transform.localRotation;
			}
		}
		if (transform.root.name.Contains("Dodge") && shadow)
        {
			Destroy(gameObject);
        }
	}

	void OnTriggerStay(Collider col)
	{
		if(shadow == false)
        {
			if (col.name.Contains("Enemy") && !col.name.Contains("Spawn"))
			{
				// Spawn reads as null again once its object is destroyed, so a new one may then be
				// created.
				if (Spawn == null)
				{
					ObjectToSpawn.transform.position = transform.position;
					Spawn = Instantiate(ObjectToSpawn);
				}
			}
		}
		// The final && binds to the Star name test alone, so only Star objects need a parent. A
		// Star is recorded but stays active.
		if(done == false && shadow && !transform.root.name.Contains("Dodge") && !col.transform.root.name.Contains("Remodel4"))
        {
			if(col.name == "ImpactPointLeft" || col.name == "ImpactPointRight" || col.transform.root.name.Contains("AshesBossStage1") || col.gameObject.name.Contains("Star") && col.gameObject.transform.parent != null)
			{
                if (!col.gameObject.name.Contains("Star"))
                {
					col.gameObject.SetActive(false);
				}
				Character3.EnemyDodged = col.transform.root.gameObject;
				done = true;
				Destroy(gameObject);
			}
		}
	}
}
