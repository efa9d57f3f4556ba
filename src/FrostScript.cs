/*
 * Handles ice blocks through Character3's shared static frost state. A player touching ice sets
 * Character3.Frost and marks the block. FixedUpdate then shatters marked blocks, and IceObject
 * blocks, whenever Character3.defrostTimer is a multiple of 3, and clears Frost. A player attack
 * reaching the block through a trigger or a particle shatters it at once and spawns Energy at its
 * spot. The collider is switched off while the player is more than 300 units away.
 */
using UnityEngine;

public class FrostScript : MonoBehaviour
{
    public bool isIce = true;
    bool toDefrost;
    public bool IceObject;
    public GameObject IceBreakEffect;
    public GameObject shards;
    public GameObject Energy;
    private Collider thisCollider;

    // Update is called once per frame
    void FixedUpdate()
    {
        // A defrostTimer of 6 or 0 passes this check; 4 does not.
        if (Character3.defrostTimer % 3 == 0) {
            if (toDefrost || IceObject) {
                Instantiate(IceBreakEffect, transform.position, transform.rotation * Quaternion.Euler(90,0,0));
                Character3.Frost = false;
                Destroy(gameObject,0.01f); // Not immediate to greatly increase the chances to find a target
            }
        }

        // An IceObject block is removed once defrostTimer is zero or below. refrostTimer is set to
        // 1, and OnTriggerEnter will not frost again until refrostTimer is back at zero or below.
        if (IceObject && Character3.defrostTimer <= 0) {
            Character3.refrostTimer = 1;
            Destroy(gameObject);
        }
        
        if (thisCollider == null) {
            thisCollider = gameObject.GetComponent<Collider>();
        }

        if (Vector3.Distance(transform.position, Character3.playerPosition) > 300) {
            thisCollider.enabled = false;
        } else {
            thisCollider.enabled = true;
        }

    }
    
    public void OnTriggerEnter(Collider col) {
        if (col.tag == "Player") {
            // && binds tighter than ||, so this reads (name is not "megaHorn" and isIce) or not
            // isIce. Non-ice blocks accept any name, and ice blocks ignore "megaHorn".
            if (col.name != "megaHorn" && isIce || !isIce) {
                if (Character3.refrostTimer <= 0) {
                    if (isIce) {
                        toDefrost = true;
                        Character3.Frost = true;
                    }
                    else
                    {
                        // The referenced IceBreakEffect object is itself moved and rescaled before
                        // a copy is made, so later copies start from this spot too.
                        IceBreakEffect.transform.position = transform.position;
                        IceBreakEffect.transform.localScale = Vector3.one;
                        Instantiate(IceBreakEffect);
                    }
                } // Permits to someone that is moving through a structure to restart the effect at the move
            }
        }

        if (col.tag == "PlayerAttack") {
            if (col.name != "megaHorn" && isIce || !isIce) {
                Instantiate(IceBreakEffect, transform.position, transform.rotation * Quaternion.Euler(90,0,0));
                Character3.Frost = false;
                Energy.transform.position = transform.position;
                Instantiate(Energy);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Repeats the attack handling from OnTriggerEnter for an attack that stays inside the trigger.
    /// </summary>
    void OnTriggerStay(Collider col) {
        if (col.tag == "PlayerAttack") {
            if (col.name != "megaHorn" && isIce || !isIce) {
                Instantiate(IceBreakEffect, transform.position, transform.rotation * Quaternion.Euler(90,0,0));
                Character3.Frost = false;
                Energy.transform.position = transform.position;
                Instantiate(Energy);
                Destroy(gameObject);
            }
        }
    }

    void OnParticleCollision(GameObject other) {
        if (other.tag == "PlayerAttack") {
            if (other.name != "megaHorn" && isIce || !isIce) {
                Instantiate(IceBreakEffect, transform.position, transform.rotation * Quaternion.Euler(90,0,0));
                Character3.Frost = false;
                Energy.transform.position = transform.position;
                Instantiate(Energy);
                Destroy(gameObject);
            }
        }
    }


}
