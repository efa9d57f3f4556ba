/*
 * Destroys the tile once, spawning DestroyEffect, when it is touched by anything named Ashes or by
 * a PlayerAttack while playerCanDestroy is set.
 */
using System;
using UnityEngine;

public class TileScript : MonoBehaviour
{
	bool done;
	public bool playerCanDestroy;
	public GameObject DestroyEffect;

	void OnTriggerEnter(Collider col)
	{
		// && binds tighter than ||, so Ashes breaks the tile regardless of playerCanDestroy.
		if(done == false && (col.name.Contains("Ashes") || col.tag == "PlayerAttack" && playerCanDestroy))
        {
			done = true;
			DestroyEffect.transform.position = transform.position;
			Instantiate(DestroyEffect);
			Destroy(gameObject);
		}
	}
}
