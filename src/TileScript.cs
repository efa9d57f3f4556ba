using System;
using UnityEngine;

public class TileScript : MonoBehaviour
{
	bool done;
	public bool playerCanDestroy;
	public GameObject DestroyEffect;

	void OnTriggerEnter(Collider col)
	{
		// && binds tighter than ||, so any PlayerAttack hit on a destroyable tile passes even
		// after done is set.
		if(done == false && col.name.Contains("Ashes") || col.tag == "PlayerAttack" && playerCanDestroy)
        {
			done = true;
			DestroyEffect.transform.position = transform.position;
			Instantiate(DestroyEffect);
			Destroy(gameObject);
		}
	}
}
