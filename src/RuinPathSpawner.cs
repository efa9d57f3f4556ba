/*
 * Faces world -Z, places a copy of the RuinPath prefab at its own position, then removes its own
 * GameObject.
 */
using UnityEngine;

public class RuinPathSpawner : MonoBehaviour
{
	public GameObject RuinPath;

	private void Awake()
	{
		transform.forward = -Vector3.forward;
		RuinPath.transform.position = transform.position;
		Instantiate(RuinPath);
		Destroy(gameObject);
	}
}
