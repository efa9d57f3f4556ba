/*
 * Spawns TrailOfShards copies under a moving object while the game is not paused. In barrel-spin
 * mode it drops one at its own position every 0.1 s while Character3.notGrounded is false.
 * Otherwise it casts a ray downward and places one where the ray meets Structure or
 * UnstableGround. Only the barrel-spin branch sets timer, so the ground branch, dark spikes
 * included, can spawn every frame the ray hits.
 */
using UnityEngine;

public class ShardsTrail : MonoBehaviour
{
	private Vector3 toCenter = new Vector3(0f, 0f, 8f);
	public bool darkSpike;
	public bool barrelSpin;
	public GameObject TrailOfShards;
	private float timer;
	private float distanceToCheckGround;

	private void Update()
	{
		if (Time.timeScale > 0f)
		{
			if (!barrelSpin)
			{
				if (!darkSpike || (darkSpike && timer <= 0f))
				{
					CheckGround();
				}
			}
            if (barrelSpin)
            {
                if (!Character3.notGrounded && timer <= 0f)
                {
                    MakeShards(transform.position);
                    timer = .1f;
                }
            }
        }
	}

	private void FixedUpdate()
	{
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
		}
	}

	private void CheckGround()
	{
		//check if its ok to settle down the particle on the ground
		int layerMask = 1 << 10;
		// The inverted mask lets the ray hit every layer except 10; dark spikes reach 20 units
		// down, the others 8.
		layerMask = ~layerMask;
		Vector3 origin = transform.position;
		if (darkSpike)
		{
			distanceToCheckGround = 20f;
		}
		else
		{
			distanceToCheckGround = 8f;
		}
		if (Physics.Raycast(origin, -transform.up,out RaycastHit hit, distanceToCheckGround, layerMask))
		{
            if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround")
            {
				MakeShards(hit.point);
			}
		}
	}

	private void MakeShards(Vector3 spot)
    {
		if (timer <= 0f)
		{
			Vector3 pos = spot;
			TrailOfShards.transform.position = pos;
			if (darkSpike)
			{
				// Dark spikes take the root object's facing. Other shards face opposite the right
				// side of the grandparent, or of the parent when there is no grandparent. With no
				// parent they keep the prefab's facing.
				TrailOfShards.transform.forward = transform.root.transform.forward;
			}
			else
			{
				if (transform.parent != null && transform.parent.transform.parent != null)
				{
					TrailOfShards.transform.forward = -transform.parent.transform.parent.transform.right;
				}
				else
				{
					if (transform.parent != null)
					{
						TrailOfShards.transform.forward = -transform.parent.transform.right;
					}
				}
			}
			Instantiate(TrailOfShards);
		}
	}
}
