/*
 * Drives a projectile through its life: Awake picks a homing target from Character3's static
 * targeting state, Update moves, spins and steers the object each frame, and OnParticleCollision
 * spawns shard, hit and chain effects and destroys the projectile. Behaviour branches mostly on
 * the GameObject's name, so one component acts differently for each prefab. Awake runs before
 * Start, so the target chosen there is set before Start adjusts speed and marks which projectiles
 * skip the diffusion switch. Update and CheckToStopHoming share distToTarget, lastDist, speed and
 * lerpToTarget, which let a beam speed up while it is not closing in and stop steering near its
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeamCollision : MonoBehaviour
{
    public bool isSeal;
    public bool moveItSelf;
    public bool isChain;
    public bool slower;
    public bool deflectedShard;
    public bool diffusedBeam;
    /// <summary>
    /// Once true, Update no longer switches diffusedBeam from the player's targeting. Start sets it
    /// for diffused, deflected, slash2 and BeamCharged1 projectiles, and Update sets it once the
    /// beam comes within 4 units of magicMissileTarget.
    /// </summary>
    private bool alreadyWasDiffusedBeam;

    /// <summary>
    /// Set once a shard prefab has been spawned, so neither the Spear path in Update nor
    /// OnParticleCollision spawns shards twice.
    /// </summary>
    private bool shard = false;

    /// <summary>
    /// Cleared by CheckToStopHoming near the target, and nothing sets it back, so steering stops
    /// for good.
    /// </summary>
    private bool lerpToTarget = true;

    public float speed = 8;

    /// <summary>
    /// slash3 projectiles stop steering once they are within this distance of their target, instead
    /// of the usual 4 units.
    /// </summary>
    private float slash3CollisionDistance = 20;

    /// <summary>
    /// Aim point above the target's pivot. For targets scaled above 1 it is multiplied by the x
    /// scale, so a scale of 2 gives (0, 10, 0).
    /// </summary>
    private Vector3 offset = new Vector3(0, 5, 0);
    private Vector3 sealRotation = new Vector3(0, 0, 500);

    /// <summary>
    /// Limits the shared hit effect in OnParticleCollision to the first collision event.
    /// </summary>
    private bool effectDone = false;

    private bool isModularEnemy = false;

    private float distToTarget;
    /// <summary>
    /// Distance to forwardTarget on the previous frame of the diffused path, which
    /// CheckToStopHoming compares against.
    /// </summary>
    private float lastDist;

    private Vector3 rotation;

    private Vector3 toCenter;
    private Vector3 rayDirection;
    private Vector3 targetPosition;
    private Vector3 forwardTarget;

    /// <summary>
    /// Point at which a Spear shatters; zero means Awake captured no point.
    /// </summary>
    private Vector3 limitTarget;

    public GameObject HitEffect;
    public ParticleSystem part;
    public List<ParticleCollisionEvent> collisionEvents;
    public GameObject Shards;
    public GameObject EnemyShards;

    public GameObject Beam1Chain;

    private GameObject breakableObject;

    private GameObject lockedTarget;
    private EnemyScript enemy;

    private Rigidbody rigidBody;


    void Start()
    {
        // These names depend on particle collision callbacks, so they need the ParticleSystem and
        // the event buffer that OnParticleCollision reads.
        if (name == "Beam1(Clone)" || name.Contains("Spear") || name.Contains("Slash2") || transform.name == "summonComet(Clone)" || transform.name == "summonCometBLUE(Clone)")
        {
            part = GetComponent<ParticleSystem>();
            collisionEvents = new List<ParticleCollisionEvent>();
        }

        rotation = new Vector3(90, 0, 0);

        toCenter = new Vector3(0, 0, 5);

        if (slower)
        {
            speed = 2;
        }

        // Contains is case-sensitive, so this "slash2" test and the "Slash2" tests elsewhere match
        // different names.
        if (diffusedBeam || deflectedShard || name.Contains("slash2") || name == "BeamCharged1(Clone)")
        {
            alreadyWasDiffusedBeam = true;
        }

        if (deflectedShard)
        {
            // 10 is the most the MoveTowards step in Update can move per frame, so deflected
            // shards travel at the capped rate.
            speed = 10;

            if(transform.name == "summonComet(Clone)" || transform.name == "summonCometBLUE(Clone)")
            {
                speed = 10;
            }
        }
    }

    void Awake()
    {
        rigidBody = gameObject.GetComponent<Rigidbody>();

        if (lockedTarget == null)
        {
            // Targets under an AsterismTarget parent or a Star root are aimed at as a fixed point,
            // magicMissileTarget, rather than tracked as an object. Any other target's parent
            // becomes lockedTarget.
            if (Character3.currentTargetObject != null && Character3.currentTargetObject.transform.parent != null)
            {
                if ((Character3.currentTargetObject.transform.parent.name.Contains("AsterismTarget")) || Character3.currentTargetObject.transform.root.name.Contains("Star"))
                {
                    forwardTarget = Character3.magicMissileTarget;
                }
                else
                {
                    lockedTarget = Character3.currentTargetObject.transform.parent.gameObject;
                }
            }
            // With no usable target, the projectile flies toward the player's current aim point.
            if (lockedTarget == null)
            {
                forwardTarget = Character3.magicMissileTarget;
            }
        }
        else
        {
            if (lockedTarget.transform.localScale.x > 1 && !lockedTarget.transform.root.name.Contains("Star") && !name.Contains("slash"))
            {
                forwardTarget = lockedTarget.transform.position + offset * lockedTarget.transform.localScale.x;
            }
            else
            {
                forwardTarget = lockedTarget.transform.position + offset;
            }

            if (Character3.currentTargetObject != null && Character3.currentTargetObject.transform.parent != null && Character3.currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
            {
                forwardTarget = Character3.magicMissileTarget;
            }
        }

        // A Spear captures the aim point once so that Update can shatter it there. A zero vector
        // means no point was set, and Update then skips the check.
        if (name.Contains("Spear") && Character3.magicMissileTarget != Vector3.zero)
        {
            limitTarget = Character3.magicMissileTarget;
        }
    }

    void Update()
    {
        if(rigidBody != null && rigidBody.IsSleeping())
        {
            rigidBody.WakeUp();
        }

        if (!shard)
        {
            if(name.Contains("Spear") && limitTarget != Vector3.zero)
            {
                // Within 1 unit of the captured point, the Spear spawns its shards facing along
                // its flight and removes itself.
                if(Vector3.Distance(transform.position, limitTarget) < 1)
                {
                    shard = true;
                    // The prefab's own transform is set before Instantiate so the copy takes this
                    // position and facing. Every spawned prefab in this file uses the same
                    // pattern.
                    Shards.transform.position = transform.position;
                    Shards.transform.forward = transform.forward;
                    Instantiate(Shards);
                    Destroy(gameObject);
                }
            }
        }

        //rotate beam
        if (isSeal)
        {
            // deltaTime is zero while time is stopped, so a paused game neither turns nor moves
            // projectiles.
            if (Time.deltaTime > 0)
            {
                transform.Rotate(sealRotation * Time.deltaTime);
            }
        }

        //move forward
        if (moveItSelf && !diffusedBeam)
        {
            if (Time.deltaTime > 0)
            {
                // Non-diffused slashes home straight in. The facing is snapped to point at the
                // target plus offset, with no blending.
                if (lockedTarget != null && name.Contains("slash") && moveItSelf)
                {
                    if (transform.forward != (lockedTarget.transform.position + offset - transform.position).normalized)
                    {
                        CheckToStopHoming();
                        // slash3 re-aims only while still homing and at least 20 units away. Other
                        // slashes re-aim every frame.
                        if (!name.Contains("slash3") || (lerpToTarget && name.Contains("slash3") && distToTarget >= slash3CollisionDistance))
                        {
                            transform.forward = (lockedTarget.transform.position + offset - transform.position).normalized;
                        }
                    }
                }

                // Moving toward a point 10 units ahead covers min(speed, 10) units per frame,
                // regardless of deltaTime. Speed 8 moves 8 units; speed 18, after a
                // CheckToStopHoming boost, is capped at 10.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 10, speed);
            }
        }

        // Deflected shards and slash3 keep whatever diffusedBeam they were given. Other
        // projectiles follow the player's targeting until alreadyWasDiffusedBeam locks it in.
        if (!deflectedShard && name != "slash3(Clone)")
        {
            //change if beam targeting and if the targeted enemy is not an asterism target
            if (!alreadyWasDiffusedBeam && Character3.currentTargetObject != null && Vector3.Distance(transform.position, Character3.magicMissileTarget) < 1000)
            {
               // An AsterismTarget target turns diffusion off. Any other target turns it on while
               // the beam is within 1000 units of the aim point.
               if(!Character3.currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                {
                    diffusedBeam = true;
                }
                else
                {
                    diffusedBeam = false;
                }

            }
            if (!alreadyWasDiffusedBeam && Character3.currentTargetObject == null)
            {
                diffusedBeam = false;
            }
            // Coming within 4 units of the aim point ends diffusion and sets
            // alreadyWasDiffusedBeam, so all three checks are skipped from then on.
            if (!alreadyWasDiffusedBeam && Vector3.Distance(transform.position, Character3.magicMissileTarget) < 4)
            {
                diffusedBeam = false;
                alreadyWasDiffusedBeam = true;
            }
        }
        //make beam diffused
        if (moveItSelf && diffusedBeam)
        {
            // slash2 never moves on this path. Other projectiles recompute forwardTarget every
            // frame so they follow a moving target.
            if (Time.deltaTime > 0 && !name.Contains("slash2"))
            {
                if (lockedTarget != null)
                {
                    if(lockedTarget.transform.parent != null)
                    {
                        // A parent named EnemyBody marks a modular enemy, which is aimed at its
                        // exact position with no offset.
                        isModularEnemy = lockedTarget.transform.parent.name.Contains("EnemyBody");
                    }
                    if (lockedTarget.transform.localScale.x > 1 && !lockedTarget.transform.root.name.Contains("Star") && !name.Contains("slash") && !isModularEnemy)
                    {
                        forwardTarget = lockedTarget.transform.position + offset * lockedTarget.transform.localScale.x;
                    }
                    else if (isModularEnemy)
                    {
                        forwardTarget = lockedTarget.transform.position;
                    }
                    else
                    {
                        forwardTarget = lockedTarget.transform.position + offset;
                    }

                    if (Character3.currentTargetObject != null && Character3.currentTargetObject.transform.parent != null && Character3.currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                    {
                        forwardTarget = Character3.magicMissileTarget;
                    }
                }

                // The object steps forward before it turns, so the turn made below changes only
                // the next frame's step.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 10, speed);


                CheckToStopHoming();
                // && binds tighter than ||, so the comet prefabs steer toward forwardTarget even
                // with no locked target or after homing has stopped.
                if (lockedTarget != null && lerpToTarget || (transform.name == "summonComet(Clone)" || transform.name == "summonCometBLUE(Clone)" || transform.name == "summonCometRED(Clone)"))
                {
                    if(!name.Contains("slash3") || (lerpToTarget && name.Contains("slash3") && distToTarget >= slash3CollisionDistance))
                    {
                        // The blend factor grows with speed. At speed 8 and 60 frames per second
                        // it is 8 * 2 / 60, about 0.27 of the remaining turn per frame. Lerp
                        // clamps the factor, so at 1 or above the turn completes at once.
                        transform.forward = Vector3.Lerp(transform.forward, (forwardTarget - transform.position).normalized, speed * 2 * Time.deltaTime);
                    }
                }
                lastDist = distToTarget;
            }
        }
    }

    /// <summary>
    /// Updates distToTarget from forwardTarget and adjusts speed and lerpToTarget. It reads
    /// lastDist but leaves updating it to the caller.
    /// </summary>
    void CheckToStopHoming()
    {
        distToTarget = Vector3.Distance(forwardTarget, transform.position);
        // lastDist starts at zero, so the first call always adds 10 to speed. A slash2 farther
        // than 4 units also speeds up. A slash2 within 4 units that is closer than last frame
        // stops at speed 0.
        if (distToTarget >= lastDist || (name.Contains("slash2") && distToTarget > 4))
        {
            speed += 10;
        }
        else if (name.Contains("slash2"))
        {
            speed = 0;
        }

        if (distToTarget < 4 || (name.Contains("slash3") && distToTarget < slash3CollisionDistance))
        {
            lerpToTarget = false;
        }
    }

    /// <summary>
    /// Only the listed names read the event buffer. The checks after that block destroy enemy beams
    /// and most other projectiles on any particle hit.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if (name == "Beam1(Clone)" || name.Contains("Spear") || name.Contains("Slash2") || transform.name == "summonComet(Clone)" || transform.name == "summonCometBLUE(Clone)")
        {
            // Fills collisionEvents with this collision's events and returns their count. A count
            // of zero skips the loop and all its effects.
            int i = ParticlePhysicsExtensions.GetCollisionEvents(part, other, collisionEvents);

            for (int pc = 0; pc < i; pc++)
            {
                Vector3 pos = collisionEvents[pc].intersection;
                // Shards are decided from the first contact only.
                if (pc == 0)
                {
                    if (!shard)
                    {
                        // A projectile tagged Breakable never spawns Shards from Breakable,
                        // Structure or UnstableGround hits.
                        if (Shards != null && tag != "Breakable")
                        {
                            if (other.tag == "Breakable" || other.tag == "Structure" || other.tag == "UnstableGround")
                            {
                                Shards.transform.position = pos;

                                if (name.Contains("Spear"))
                                {
                                    Shards.transform.forward = transform.forward;
                                }
                                Instantiate(Shards);
                                shard = true;
                            }
                        }

                        // Enemies and Star objects get EnemyShards, but the guard checks Shards,
                        // so any prefab with Shards set also needs EnemyShards set.
                        if (Shards != null)
                        {
                            if (other.tag == "Enemy" || other.name.Contains("Star"))
                            {
                                EnemyShards.transform.position = pos;

                                // Instantiate with a parent treats the position as local, so zero
                                // puts the Spear's shards at the enemy's origin and they then move
                                // with it.
                                if (name.Contains("Spear"))
                                {
                                    EnemyShards.transform.position = Vector3.zero;
                                    Instantiate(EnemyShards, other.transform);
                                }
                                else
                                {
                                    Instantiate(EnemyShards);
                                }
                                shard = true;
                            }                         
                        }
                    }
                }

                if (other.tag == "Enemy" || other.tag == "Breakable")
                {
                    // Comets hitting an Enemy or Breakable spawn an extra HitEffect alongside the
                    // shared one, so their first contact yields two effects.
                    if (transform.name == "summonComet(Clone)" || transform.name == "summonCometBLUE(Clone)")
                    {
                        if (!effectDone)
                        {
                            Instantiate(HitEffect, pos, HitEffect.transform.rotation * Quaternion.Euler(rotation));
                        }
                    }
                }

                if (!effectDone)
                {
                    effectDone = true;
                    Instantiate(HitEffect, pos, HitEffect.transform.rotation * Quaternion.Euler(rotation));
                }
            }

            if (other.tag == "Enemy")
            {
                // Chain beams have isChain set and never spawn further chains, which limits
                // chaining to one hop.
                if (Character3.chainingLevel > 0 && !isChain)
                {
                    if (Beam1Chain != null)
                    {
                        if (Character3.CloseEnemyList.Count > 0 && Character3.CloseEnemyList[0] != null)
                        {
                            Beam1Chain.transform.position = other.transform.position;
                            // Each chain starts at the hit enemy and faces along the vector from
                            // CloseEnemyList[0] to that enemy.
                            Beam1Chain.transform.forward = other.transform.position - Character3.CloseEnemyList[0].transform.position;
                            Instantiate(Beam1Chain);

                            if (Character3.asterismLevel > 1)
                            {
                                if (Character3.CloseEnemyList.Count > 1 && Character3.CloseEnemyList[1] != null)
                                {
                                    Beam1Chain.transform.position = other.transform.position;
                                    Beam1Chain.transform.forward = other.transform.position - Character3.CloseEnemyList[1].transform.position;
                                    Instantiate(Beam1Chain);
                                }
                            }

                            // When asterismLevel is above 1, a second chain is spawned. It aims at
                            // the second listed enemy if there is one; otherwise it repeats the
                            // first chain.
                            if (Character3.asterismLevel > 1)
                            {
                                if ((Character3.CloseEnemyList.Count < 2 || Character3.CloseEnemyList[1] == null) && Character3.CloseEnemyList[0] != null)
                                {
                                    Beam1Chain.transform.position = other.transform.position;
                                    Beam1Chain.transform.forward = other.transform.position - Character3.CloseEnemyList[0].transform.position;
                                    Instantiate(Beam1Chain);
                                }
                            }
                        }
                    }
                }

                // Slash2 passes through enemies. Other listed projectiles are removed on an enemy
                // hit.
                if(!name.Contains("Slash2"))
                {
                    Destroy(gameObject);
                }                
            }
            if (other.tag == "Structure" && name != "MoonBreakerRed" && name != "MoonBreakerRed(Clone)" && name != "MoonBreakerRedShards(Clone)" && name != "MoonBreakerGreen(Clone)" && !name.Contains("Slash2"))
            {
                Destroy(gameObject);
            }
        }

        if (name == "EnemyBeamRED(Clone)" || name == "EnemyBeamRED" || name == "EnemyBeamBLUE" || name == "EnemyBeamGREEN")
        {
            Destroy(gameObject);
        }

        // Any projectile not named here is destroyed on its first particle collision, whatever it
        // hit.
        if(name != "BeamShift2(Clone)" && name != "BeamShift1(Clone)" && name != "BeamCharged1(Clone)" && name != "BeamCharged2(Clone)" && name != "MoonBreakerRed" && name != "MoonBreakerRed(Clone)" && name != "MoonBreakerRedShards(Clone)" && name != "MoonBreakerGreen(Clone)" && !name.Contains("Slash2"))
        {
            Destroy(gameObject);
        }

    }
}
