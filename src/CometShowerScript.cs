/*
 * Rains shards around this object for three seconds. About every 0.2 s a Shards copy and a
 * MiniBlast copy appear at a fresh random offset, and each physics step sets
 * Character3.ShakeCamera.
 */
using System;
using UnityEngine;

public class CometShowerScript : MonoBehaviour
{
    public float randomLimit = 10f;
    bool shard;
    float time = 0.5f;
    float cometTimer = 3f;
    float impactTimer;
    Vector3 shardsPos;
    public GameObject Shards;
    public GameObject DestroyEffect;
    public GameObject Energy;
    public GameObject MiniBlast;
    public AudioClip impactSound;

    // Update is called once per frame
    void Update()
    {

        if (cometTimer > 0)
        {
            if (gameObject.name != "StarFall")
            {
                // Unless the object is named StarFall, more moons shrink time and so widen the
                // spread: a randomLimit of 10 gives ±20 at 0.5 and about ±67 at 0.15. Exactly one
                // moon keeps the last time.
                if (Character3.numberOfMoons < 1)
                {
                    time = 0.5f;
                }
                if (Character3.numberOfMoons == 2)
                {
                    time = 0.3f;
                }
                if (Character3.numberOfMoons > 2)
                {
                    time = 0.15f;
                }
            }
            if (!shard)
            {
                shardsPos.x = UnityEngine.Random.Range(-randomLimit / time, randomLimit / time);
                shardsPos.y = 0;
                shardsPos.z = UnityEngine.Random.Range(-randomLimit / time, randomLimit / time);
                shard = true;
            }
            if (impactTimer <= 0)
            {
                impactTimer = 0.2f;
                Shards.transform.position = transform.position + shardsPos;
                Instantiate(Shards);
                MiniBlast.transform.position = transform.position + shardsPos;
                Instantiate(MiniBlast);
                // Clearing shard makes the next frame pick a new offset for the following impact.
                shard = false;
            }
        }
    }
    void FixedUpdate()
    {
        // This runs even after cometTimer reaches zero.
        Character3.ShakeCamera = true;
        if (impactTimer > 0)
        {
            impactTimer -= Time.deltaTime;
        }
        if (cometTimer > 0)
        {
            cometTimer -= Time.deltaTime;
        }
    }
}
