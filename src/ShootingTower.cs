/*
 * Fires EnemyShardAttack copies from firePoint at a point 5 above the player. A burst tower fires
 * once and is destroyed. A normal tower survives only while Character3.TellingStory is true and
 * the StoryPart preference is 16. It fires every delay seconds while the player is in its trigger,
 * and the first shot comes at once because timer starts at 0.
 */
using UnityEngine;

public class ShootingTower: MonoBehaviour
{
	public float delay = 1f;
	private Vector3 toCenter = new Vector3(0f, 5f, 0f);
	public GameObject EnemyShardAttack;
	public GameObject firePoint;
	public bool burst;
	private bool playerTrigger;
	private float timer;

	private void FixedUpdate()
	{
		if (burst == false)
		{
			if (!Character3.TellingStory || UnityEngine.PlayerPrefs.GetInt("StoryPart") != 16)
			{
				Destroy(gameObject);
			}

			if (timer > 0f)
			{
				timer -= Time.deltaTime;
			}

			if (timer <= 0f && playerTrigger)
			{
				timer = delay;
				Shot();
			}
		}
		else
		{
			Shot();
			Destroy(gameObject);
		}
    }

	private void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
			playerTrigger = true;
		}
    }

	private void OnTriggerExit(Collider col)
    {
		if(col.tag == "Player")
        {
			playerTrigger = false;
		}
    }

	private void Shot()
	{
		EnemyShardAttack.transform.position = firePoint.transform.position;
		EnemyShardAttack.transform.forward = (Character3.playerPosition + toCenter - firePoint.transform.position).normalized;
		Instantiate(EnemyShardAttack);
	}
}
