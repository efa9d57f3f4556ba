/*
 * Removes a beam when a short raycast along its direction meets a wall, a breakable object or a
 * singularity, and spawns effect prefabs as it goes. The component sits on a child of the beam:
 * Update calls CheckCollision each unpaused frame, and a qualifying hit destroys the parent's
 * GameObject, so a parent is required. The hit object's name and tag decide which effects spawn
 * and which hits are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeamWallHit : MonoBehaviour
{
    public bool keepSameRotation;
    public GameObject Ice;
    public GameObject destroyEffect;
    public GameObject Energy;

    private GameObject player;

    private Vector3 toCenter;
    private Vector3 rayDirection;

    private Character3 playerScript;


    void Awake()
    {
        toCenter = new Vector3(0, 0, 5);
    }

    void Update()
    {
        if (Time.deltaTime > 0)
        {
            CheckCollision();
        }
    }

    //checks if the beam is hitting or near a wall to destroy it
    void CheckCollision()
    {
        // Sets bits 0, 4, 9 and 10, so the ray reports only colliders on those four layers.
        int layerMask = 1 << 0 | 1 << 4 | 1 << 9 | 1 << 10;

        RaycastHit hit;

        // The ray starts 5 units back along the beam and reaches 10 units, so a beam already
        // touching a wall is still caught. The offset follows the beam's own
        // direction.
        Vector3 rayPos = transform.position - transform.TransformDirection(toCenter);

        rayDirection = transform.forward;

        // Only the nearest hit within the 10-unit ray is examined each frame.
        if (Physics.Raycast(rayPos, rayDirection, out hit, 10, layerMask))
        {
            // An ScutumIcicle2 beam leaves Ice at its position on any Structure hit, before the
            // obstacle filter below is applied.
            if (transform.parent.name == "ScutumIcicle2(Clone)" && hit.collider.gameObject.tag == "Structure")
            {
                Ice.transform.position = transform.position;
                Instantiate(Ice);
            }

            // Only these names and tags count as obstacles. Anything else the ray meets is
            // ignored, and the beam keeps going.
            if (hit.collider.gameObject.name == "cubeBreakable(Clone)" || hit.collider.gameObject.tag == "Breakable" || hit.collider.gameObject.name == "main" || hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.name == "singularity" || hit.collider.gameObject.name == "singularity2" || hit.collider.gameObject.name == "singularity3" || hit.collider.gameObject.name == "scriptObject")
            {
                // The icicle also leaves Ice on other obstacles, except objects whose names
                // contain the ice, icicle, Scutum or shield fragments listed.
                if (transform.parent.name == "ScutumIcicle2(Clone)" && hit.collider.gameObject.name != "ScutumIcicle2(Clone)" && hit.collider.gameObject.name != "IceSpikes3(Clone)" && !hit.collider.gameObject.name.Contains("Icicle") && !hit.collider.gameObject.name.Contains("Ice") && !hit.collider.gameObject.name.Contains("Scutum") && !hit.collider.gameObject.name.Contains("Shield"))
                {
                    Ice.transform.position = transform.position;
                    Instantiate(Ice);
                }

                // Objects whose names contain these fragments, or match the exact names listed, do
                // not stop the beam.
                if (!hit.collider.gameObject.name.Contains("VulpeculaShardAttack(Clone)") &&
                    !hit.collider.gameObject.name.Contains("Ashe") &&
                    !hit.collider.gameObject.name.Contains("Star") &&
                    !hit.collider.gameObject.name.Contains("Shard") &&
                    !hit.collider.gameObject.name.Contains("PhoenixShard") &&
                    !hit.collider.gameObject.name.Contains("OrionShard") &&
                    !hit.collider.gameObject.name.Contains("ScutumIcicle") &&
                    !hit.collider.gameObject.name.Contains("VulpeculaShard") &&
                    !hit.collider.gameObject.name.Contains("EnemyBeam") &&
                    hit.collider.gameObject.name != "EnemyBeamRED" && hit.collider.gameObject.name != "EnemyBeamRED(Clone)" &&
                    hit.collider.gameObject.name != "EnemyBeamGREEN" && hit.collider.gameObject.name != "EnemyBeamGREEN(Clone)" &&
                    hit.collider.gameObject.name != "EnemyBeamBLUE" && hit.collider.gameObject.name != "EnemyBeamBLUE(Clone)" &&
                    hit.collider.gameObject.name != "EnemyBeamNoColor" && hit.collider.gameObject.name != "EnemyBeamNoColor(Clone)" &&
                    hit.collider.gameObject.name != "backFeet.L_end" &&
                    hit.collider.gameObject.name != "backFeet.R.001_end" &&
                    hit.collider.gameObject.name != "head" &&
                    hit.collider.gameObject.name != "feet.L_end" &&
                    hit.collider.gameObject.name != "feet.R.001_end")
                {
                    if (Energy != null)
                    {
                        // Singularities also release an Energy prefab at the beam's position.
                        if (hit.collider.gameObject.name == "singularity" || hit.collider.gameObject.name == "singularity2" || hit.collider.gameObject.name == "singularity3")
                        {
                            Energy.transform.position = transform.position;
                            Instantiate(Energy);
                        }
                    }

                    if (destroyEffect != null)
                    {
                        destroyEffect.transform.position = transform.position;
                        // With keepSameRotation the effect copies the beam's facing. Otherwise it
                        // keeps whatever rotation the prefab asset holds.
                        if (keepSameRotation)
                        {
                            destroyEffect.transform.rotation = transform.rotation;
                        }
                        Instantiate(destroyEffect);
                    }


                    // Destroys the whole beam, this child included, so CheckCollision stops
                    // running for it after this frame.
                    Destroy(transform.parent.gameObject);

                }
            }
        }

    }
}
