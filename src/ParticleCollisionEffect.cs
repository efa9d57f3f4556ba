/*
 * Drops a single Shards copy at the first point where this particle system hits a Structure-tagged
 * object, using this emitter's rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollisionEffect : MonoBehaviour
{
    private ParticleSystem part;
    public List<ParticleCollisionEvent> collisionEvents;
    bool shard;
    public GameObject Shards;

    void Awake()
    {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);
        int i = 0;
        while (i < numCollisionEvents)
        {
            Vector3 pos = collisionEvents[i].intersection;
            if (i == 0)
            {
                if (!shard && Shards != null)
                {
                    if (other.tag == "Structure")
                    {
                        Instantiate(Shards, pos, this.transform.rotation);
                        // Stays true for the component's life, so later hits spawn nothing; the
                        // emitter itself is not destroyed here.
                        shard = true;
                    }
                }
            }
            i++;
        }
    }

}
