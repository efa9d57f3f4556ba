/*
 * When this particle system hits an object tagged Untagged, Breakable, Structure or
 * UnstableGround, spawns one SpawnObject copy at the first collision point. The copy can take a
 * random or upward orientation. An optional HitEffect appears one unit lower, and then the
 * emitter's whole game object is destroyed. Hits on other tags are ignored and leave it alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleColliderSpawn : MonoBehaviour
{
    public ParticleSystem part;
    public List<ParticleCollisionEvent> collisionEvents;
    bool shard;
    public bool randomizeRotationOfSpawn;
    public bool pointUp = false;
    public GameObject HitEffect;
    public GameObject SpawnObject;

    float angleRange = 360;
    Vector3 heightCorrection = new Vector3(0, -1, 0);

    void Awake()
    {
        // Replaces any inspector value with this object's own ParticleSystem.
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnParticleCollision(GameObject other)
    {
        if (SpawnObject != null)
        {
            if (part != null)
            {
                if (other.tag == "Untagged" ||
                        other.tag == "Breakable" ||
                        other.tag == "Structure" ||
                        other.tag == "UnstableGround")
                {
                    // Fills collisionEvents with this step's hits against other; only index 0 is
                    // used below.
                    int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

                    int i = 0;
                    while (i < numCollisionEvents)
                    {
                        Vector3 pos = collisionEvents[i].intersection;
                        if (i == 0)
                        {
                            if (!shard)
                            {
                                // The referenced SpawnObject's transform is posed first, so the
                                // clone copies that pose.
                                SpawnObject.transform.position = pos;
                                if (randomizeRotationOfSpawn == true)
                                {
                                    Vector3 angle = Vector3.zero;
                                    angle.x = Random.Range(-angleRange, angleRange);
                                    angle.y = Random.Range(-angleRange, angleRange);
                                    angle.z = Random.Range(-angleRange, angleRange);
                                    // Each axis gets a random angle between -360 and 360 degrees.
                                    SpawnObject.transform.rotation = Quaternion.Euler(angle);
                                }
                                if (pointUp == true)
                                {
                                    // Applied after the random rotation, so with both flags on,
                                    // forward ends up pointing up.
                                    SpawnObject.transform.forward = Vector3.up;
                                }

                                Instantiate(SpawnObject);
                                if (HitEffect != null)
                                {
                                    HitEffect.transform.position = pos + heightCorrection;
                                    Instantiate(HitEffect);
                                }

                                shard = true;
                            }
                        }
                        i++;
                    }
                    // Runs even when no events came back, in which case nothing was spawned.
                    Destroy(this.gameObject);
                }

            }
        }
    }

}
