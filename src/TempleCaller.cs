/*
 * Sets TempleSpawner's static spot and flag, which TempleSpawner's Update reads to spawn a temple
 * here.
 */
using UnityEngine;

public class TempleCaller : MonoBehaviour
{
	void Awake()
	{
		TempleSpawner.TempleSpot = transform.position;
		TempleSpawner.TempleCalled = true;
	}
}
