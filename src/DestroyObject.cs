/*
 * Breakable objects and enemy projectiles count hits from player attacks that arrive as particle
 * collisions, trigger contacts and physics collisions. Once hits reaches lifeTotal, they spawn
 * debris and energy copies, may count as a counter or spawn a deflected shard, and then destroy or
 * deactivate themselves. Update moves the enemy beam variants each frame and switches their
 * indicator children by distance to the player. Every hit path shares the once-only flags below,
 * so repeated contacts in one lifetime do not repeat those spawns or rewards. Player state is read
 * and written through static fields of Character3.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    /// <summary>
    /// Set once an Energy reward has been spawned by a hit path or the Limit path; those paths test
    /// it so the reward is given once per object.
    /// </summary>
    private bool reward;
    /// <summary>
    /// Set when a guarded path spawns Pieces, so later contacts in the same lifetime, including
    /// during a delayed Destroy, do not spawn that debris again.
    /// </summary>
    private bool destroyEffectDone;
    /// <summary>
    /// Set when destruction is requested; the hit and counter sounds check it, since an object
    /// destroyed with a delay keeps receiving events until it is gone.
    /// </summary>
    private bool destroyCalled;

    /// <summary>
    /// Set when a deflected shard is spawned; it blocks both a second deflect and a counter after
    /// the deflect.
    /// </summary>
    private bool deflectShardMade;
    /// <summary>
    /// Set by a successful counter so the counter reward is paid only once.
    /// </summary>
    private bool wasCountered;

    /// <summary>
    /// World-unit ranges to the player: under 21 a beam is deflectable, and under 30 it can be
    /// countered and destroyed. Example: at 25 units a beam is counterable, but it is deflectable
    /// only if the combo or preference rule holds.
    /// </summary>
    private int DeflectCloseDistance = 21;
    private int CounterCloseDistance = 30;

    /// <summary>
    /// Accumulated damage: each counted particle collision adds 1, ascension-type attacks add 1 and
    /// other player attacks add 3 in the trigger and collision paths. The object breaks when this
    /// reaches lifeTotal.
    /// </summary>
    private int hits;

    /// <summary>
    /// Extra Euler rotation (90 degrees about X) applied to broken-piece spawns after they copy
    /// this object's facing.
    /// </summary>
    private Vector3 rotation;
    /// <summary>
    /// Spawn offsets, used only when EffectOffset is on: toCenter is 5 units up, toCenter2 is 10
    /// and toCenter3 is 15.
    /// </summary>
    private Vector3 toCenter;
    private Vector3 toCenter2;
    private Vector3 toCenter3;

    /// <summary>
    /// Hits needed to break; with 0 or less, the break check passes on the first event that tests
    /// it.
    /// </summary>
    public int lifeTotal;

    /// <summary>
    /// Gates the offsets passed to SetObjectOffsetRotationScaleInstantiate; when false, spawns are
    /// placed at this object's position.
    /// </summary>
    public bool EffectOffset;
    public bool WallOrPillar;
    public bool Box;
    public bool Ice;
    public bool EnemyBeam;
    public bool RedShard;
    public bool BlueShard;
    public bool GreenShard;
    public bool bossAttack;
    public bool Sphere;
    /// <summary>
    /// Recomputed each frame in Update, and only for EnemyBeam objects; it decides whether breaking
    /// also spawns a DeflectedShard.
    /// </summary>
    private bool isDeflectable;

    /// <summary>
    /// When true, Update skips movement but still refreshes the deflect state and the indicators.
    /// </summary>
    private bool stopMoving;

    /// <summary>
    /// Counted down in FixedUpdate while positive.
    /// </summary>
    private float damageTimer;

    /// <summary>
    /// Updated only in Update for EnemyBeam objects; on other objects it stays 0, which passes
    /// every distance comparison.
    /// </summary>
    private float distanceToPlayer;

    private Vector3 targetPosition;

    private Vector3 sphereRotation;
    private Vector3 direction;
    /// <summary>
    /// Scratch direction from a homing blue sphere toward the player.
    /// </summary>
    private Vector3 blueShardForward;

    private Vector3 redTarget;
    private Vector3 redTarget1;
    private Vector3 redTarget2;

    /// <summary>
    /// Spawn templates: Shards on a hit that does not break, Pieces and Energy on a break,
    /// CounterEffect when a player attack breaks a beam, and DeflectedShard when the object is
    /// deflected. Their own transforms are overwritten before each Instantiate.
    /// </summary>
    public GameObject Shards;
    public GameObject Pieces;
    public GameObject Energy;
    public GameObject CounterEffect;
    public GameObject DeflectedShard;
    /// <summary>
    /// Indicator objects toggled by Update; both must be assigned for either one to be used.
    /// </summary>
    public GameObject ShardBecameDeflectableColor;
    public GameObject ShardBecameCounterableColor;

    /// <summary>
    /// ShardSound plays on non-breaking hits and CounterSound plays on a counter, both through
    /// audioSource.
    /// </summary>
    public AudioClip ShardSound;
    public AudioClip WallDestroySound1;
    public AudioClip WallDestroySound2;
    public AudioClip BoxDestroySound;
    public AudioClip IceDestroySound;
    public AudioClip CounterSound;
    public AudioClip EnemyBeamDestroySound;

    /// <summary>
    /// Taken from this GameObject in Awake; every sound is played with PlayOneShot on it.
    /// </summary>
    private AudioSource audioSource;

    void Awake()
    {
        // Without an AudioSource on the same object this stays null, so the hit and counter sounds
        // depend on one being present.
        audioSource = GetComponent<AudioSource>();

        rotation = new Vector3(90, 0, 0);

        toCenter = new Vector3(0, 5, 0);
        toCenter2 = toCenter * 2;
        toCenter3 = toCenter * 3;

        // Five degrees of roll about Z, added each frame to moving spheres.
        sphereRotation = new Vector3(0, 00, 5);

        // Non-boss green shards start facing straight up, so a non-Sphere one is carried upward by
        // the forward movement in Update.
        if (GreenShard)
        {
            if (!bossAttack)
            {
                transform.forward = Vector3.up;
            }
        }
    }    

    /// <summary>
    /// Only EnemyBeam objects do work here: distance and deflectability are refreshed first, then
    /// the indicators, then movement.
    /// </summary>
    void Update()
    {
        if (EnemyBeam)
        {
            distanceToPlayer = Vector3.Distance(transform.position, Character3.playerPosition);

            // Deflectable when the counter combo is above 50, when the saved DeflectShard
            // preference is 1, or when the beam is closer than DeflectCloseDistance.
            isDeflectable = (Character3.counterComboAmount > 50) || (PlayerPrefs.GetInt("DeflectShard") == 1) || (distanceToPlayer < DeflectCloseDistance);

            if (ShardBecameDeflectableColor != null && ShardBecameCounterableColor != null)
            {
                // The second check below runs last and can override this one, so the deflect
                // indicator wins. Example: at 25 units with a combo of 60, the counterable
                // indicator is shown here and then replaced by the deflectable one. With a combo
                // of 0 it stays, and at 35 units both are hidden.
                if (distanceToPlayer < CounterCloseDistance)
                {
                    ShardBecameCounterableColor.SetActive(true);
                    ShardBecameDeflectableColor.SetActive(false);
                }
                else
                {
                    ShardBecameCounterableColor.SetActive(false);
                    ShardBecameDeflectableColor.SetActive(false);
                }

                if (distanceToPlayer < DeflectCloseDistance || isDeflectable && distanceToPlayer < CounterCloseDistance)
                {
                    ShardBecameDeflectableColor.SetActive(true);
                    ShardBecameCounterableColor.SetActive(false);
                }
                else
                {
                    ShardBecameDeflectableColor.SetActive(false);
                }
            }

            // Movement is frozen while the game is paused by a zero timeScale.
            if (!stopMoving && Time.timeScale > 0)
            {
                if (!Sphere)
                {
                    if (name != "EnemyREDShard(Clone)")
                    {
                        // The target is 10 units ahead and the step is 5, so the beam moves
                        // exactly 5 units along its forward each frame, independent of frame time.
                        transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 10, 5);
                    }
                }

                if (Sphere && !RedShard && !BlueShard && !GreenShard)
                {
                    if (bossAttack)
                    {
                        if (name != "ScutumIcicle2(Clone)")
                        {
                            // A target 2.5 units ahead with a step of 4 gives 2.5 units per frame;
                            // the else branch (target 5, step 4) moves 4 units per frame.
                            transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 2.5f, 4);
                        }
                        else
                        {
                            transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 5, 4);
                        }
                    }
                    else
                    {
                        // A target 1.5 units ahead with a step of 2 gives 1.5 units per frame for
                        // non-boss spheres.
                        transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 1.5f, 2);
                    }
                    transform.localRotation *= Quaternion.Euler(sphereRotation);
                }

                if (Sphere && RedShard && name != "EnemyREDShard(Clone)")
                {
                    // The step scales with frame time and is capped by the 1.5-unit target. At 60
                    // fps it is about 0.67 units per frame; at 20 fps the 2-unit step is cut to
                    // 1.5.
                    transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward * 1.5f, 40 * Time.deltaTime);

                    transform.localRotation *= Quaternion.Euler(sphereRotation);
                }

                if (Sphere && BlueShard && !bossAttack)
                {
                    // Homing blue spheres close on the player at 1 unit per frame and then turn to
                    // face the player.
                    transform.position = Vector3.MoveTowards(transform.position, Character3.playerPosition, 1);
                    blueShardForward = Character3.playerPosition - transform.position;
                    blueShardForward.Normalize();
                    // Normalizing a zero offset yields zero, which happens once the sphere sits on
                    // the player; this check keeps the previous facing in that case.
                    if (blueShardForward != Vector3.zero)
                    {
                        transform.forward = blueShardForward;
                    }

                    transform.localRotation *= Quaternion.Euler(sphereRotation);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer falls by that
        // amount per physics step and can end slightly below zero.
        if (damageTimer > 0f)
        {
            damageTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Places a template at this object, raised by the offset only when EffectOffset is set and the
    /// offset is nonzero. It copies this object's forward, then instantiates the template so the
    /// clone inherits those values. The extra rotation is applied after the forward copy, so it is
    /// relative to this object's facing.
    /// </summary>
    void SetObjectOffsetRotationScaleInstantiate(GameObject ObjectToSpawn, Vector3 offset = default, Vector3 rotation = default, bool scale = false)
    {
        if (EffectOffset && (offset != Vector3.zero))
        {
            ObjectToSpawn.transform.position = transform.position + offset;
        }
        else
        {
            ObjectToSpawn.transform.position = transform.position;
        }
        ObjectToSpawn.transform.forward = transform.forward;

        if (rotation != Vector3.zero)
        {
            ObjectToSpawn.transform.localRotation *= Quaternion.Euler(rotation);
        }

        if (scale)
        {
            // Swaps X and Z of this object's scale: a scale of (1, 2, 3) gives the spawn (3, 2,
            // 1).
            ObjectToSpawn.transform.localScale = new Vector3(transform.localScale.z, transform.localScale.y, transform.localScale.x);
        }
        Instantiate(ObjectToSpawn);
    }

    /// <summary>
    /// Counts only within CounterCloseDistance: it gives one experience point and one combo step,
    /// shakes the counter panel and restarts the combo timer at 4 seconds plus the extra timer.
    /// </summary>
    void ShardCountered()
    {
        if (distanceToPlayer < CounterCloseDistance)
        {
            wasCountered = true;

            Character3.experiencePoints += 1;
            Character3.counterComboAmount += 1;
            Character3.shakeCounterPainel = true;
            Character3.comboTimer = 4.0f + Character3.extraComboScreenTimer;

            if (!destroyCalled && CounterSound != null && gameObject != null)
            {
                audioSource.PlayOneShot(CounterSound);
            }
        }
    }

    void ShardDeflected()
    {
        // The flag is set first, so no later event in this lifetime can deflect again or count a
        // counter.
        deflectShardMade = true;

        DeflectedShard.transform.position = transform.position;
        // Aims the new shard at the magic missile target; a zero target is treated as none, and
        // the main camera's forward is used instead.
        DeflectedShard.transform.forward = (Character3.magicMissileTarget - transform.position).normalized;
        if (Character3.magicMissileTarget == Vector3.zero)
        {
            DeflectedShard.transform.forward = Camera.main.transform.forward;
        }
        Instantiate(DeflectedShard);
    }

    void DestroyThisObject(float timer)
    {
        // Enemy beams are destroyed only within CounterCloseDistance; farther beams ignore the
        // request and keep flying even with hits at lifeTotal. Other objects always pass this
        // check.
        if ((EnemyBeam && distanceToPlayer < CounterCloseDistance) || (!EnemyBeam))
        {
            destroyCalled = true;

            // Extends a nearly expired combo: a timer of 0.5 becomes 2.0, while timers of 0 or 3
            // are left as they are.
            if (Character3.comboTimer < 2.0f && Character3.comboTimer > 0)
            {
                Character3.comboTimer = 2.0f;
            }

            // Shield objects are only deactivated, ignoring the timer, so they can be enabled
            // again.
            if (name.Contains("shardShield"))
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject, timer);
            }
        }
    }

    /// <summary>
    /// Apart from the two name exceptions below, each particle collision adds a hit whatever its
    /// source's tag. Only a PlayerAttack-tagged source can trigger the break or the hit feedback.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        // Objects with EnemyPlataform in their name ignore particles entirely while parented to a
        // StarBlastRED clone.
        if (name.Contains("EnemyPlataform") && transform.parent.name == "StarBlastRED(Clone)")
        {

        }
        else
        {
            if (name.Contains("shardShield") && other.name.Contains("StarBlast"))
            {

            }
            else
            {
                hits += 1;
            }

            if (other.tag == "PlayerAttack")
            {
                if (hits >= lifeTotal)
                {
                    // counter shard (Perfect Shards/Blocks)
                    if (!Character3.TellingStory)
                    {
                        // No counter is granted while Character3.TellingStory is set, nor once the
                        // shard was deflected or already countered.
                        if (EnemyBeam && !deflectShardMade && !wasCountered)
                        {
                            ShardCountered();
                        }
                    }

                    if (Pieces != null && !destroyEffectDone)
                    {
                        destroyEffectDone = true;

                        // Debris spawns 10 units up when EffectOffset is set, turned 90 degrees
                        // about X, with this object's X and Z scale swapped.
                        SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter2, rotation, true);
                    }

                    if (!reward && Energy != null)
                    {
                        SetObjectOffsetRotationScaleInstantiate(Energy, toCenter);

                        reward = true;
                    }

                    // A DeflectedShard hitting this object cannot cause another deflect, which
                    // stops deflected shards from chaining.
                    if (DeflectedShard != null && !deflectShardMade && !other.name.Contains("DeflectedShard") && isDeflectable)
                    {
                        ShardDeflected();
                    }

                    // An object with EnemyPlataform in its name survives a lethal particle hit
                    // from a StarBlastRED clone, though the break spawns above still happen.
                    if (!name.Contains("EnemyPlataform") || other.name != "StarBlastRED(Clone)")
                    {
                        DestroyThisObject(0);
                    }
                }
                // Runs only when the hits did not reach lifeTotal, giving a sound and a shard
                // spray for a non-breaking hit.
                if (hits < lifeTotal)
                {
                    if (ShardSound != null && !destroyCalled)
                    {
                        audioSource.PlayOneShot(ShardSound);
                    }

                    if (Shards != null)
                    {
                        SetObjectOffsetRotationScaleInstantiate(Shards);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The blocks below are independent, so one contact can pass through several of them in order.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        // Beams hitting ground or structures are removed after 0.1 s directly, without the
        // distance check in DestroyThisObject; only the blue beam clone spawns debris here.
        if (col.gameObject.tag == "UnstableGround" || col.gameObject.tag == "Structure")
        {
            if (EnemyBeam)
            {
                if (Pieces != null && !destroyEffectDone)
                {
                    if (gameObject.name == "EnemyBeamBLUE(Clone)")
                    {
                        destroyEffectDone = true;

                        SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                    }
                }

                destroyCalled = true;
                Destroy(gameObject, 0.1f);
            }
        }

        // Player attacks with Mine or Infusion in their names never damage here, and red enemy
        // beam clones take no damage from player attack triggers.
        if (col.gameObject.tag == "PlayerAttack" && !col.name.Contains("Mine") && !col.name.Contains("Infusion") && name != "EnemyBeamRED(Clone)")
        {
            if (col.gameObject.tag == "PlayerAttack" && col.gameObject.name != "MagicBlast(Clone)")
            {
                // Ascension-type attacks add one hit each. AscensionAttack3 also passes the
                // three-hit block below, so it adds 4 in total.
                if (col.gameObject.name == "AscensionAttack(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" || col.gameObject.name == "AscensionAttack3(Clone)" || col.gameObject.name == "AirAscension(Clone)")
                {
                    // MagicBlast is already excluded above, so this condition holds for any object
                    // named exactly EnemyPlataform, which therefore takes no hits from this block.
                    if (name == "EnemyPlataform" && (col.gameObject.name == "megaHorn" || col.gameObject.name != "MagicBlast(Clone)" || col.gameObject.name == "AirAscension(Clone)" || col.gameObject.name == "AscensionAttack(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" ||
                                                col.gameObject.name == "AccretionDisk(Clone)" || col.gameObject.name == "AccretionDisk2(Clone)" || col.gameObject.name == "AccretionDisk2b(Clone)" || col.gameObject.name == "AccretionDisk2C(Clone)" || col.gameObject.name == "AccretionDiskb(Clone)" || col.gameObject.name == "AccretionDiskC(Clone)"))
                    {

                    }
                    else
                    {
                        // A shield ignores attacks parented to a StarBlast object and parentless
                        // MoonBreakerGreen attacks; every other attack counts.
                        if (col.gameObject.transform.parent != null)
                        {
                            if (name.Contains("shardShield") && col.gameObject.transform.parent.name.Contains("StarBlast"))
                            {

                            }
                            else
                            {
                                hits += 1;
                            }
                        }
                        else
                        {
                            if (name.Contains("shardShield") && col.gameObject.name.Contains("MoonBreakerGreen"))
                            {

                            }
                            else
                            {
                                hits += 1;
                            }
                        }
                    }

                }
            }

            // All remaining player attacks add three hits, under the same EnemyPlataform and
            // shield exceptions.
            if (col.gameObject.tag == "PlayerAttack" && col.gameObject.name != "AirAscension(Clone)" && col.gameObject.name != "AscensionAttack(Clone)" && col.gameObject.name != "AscensionAttack2(Clone)" && col.gameObject.name != "MagicBlast(Clone)")
            {
                if (name == "EnemyPlataform" && (!col.gameObject.name.Contains("Slash2") || col.gameObject.name == "megaHorn" || col.gameObject.name != "MagicBlast(Clone)" || col.gameObject.name == "AscensionAttack(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" ||
                                                col.gameObject.name == "AccretionDisk(Clone)" || col.gameObject.name == "AccretionDisk2(Clone)" || col.gameObject.name == "AccretionDisk2b(Clone)" || col.gameObject.name == "AccretionDisk2C(Clone)" || col.gameObject.name == "AccretionDiskb(Clone)" || col.gameObject.name == "AccretionDiskC(Clone)"))
                {

                }
                else
                {
                    if (col.gameObject.transform.parent != null)
                    {
                        if (name.Contains("shardShield") && col.gameObject.transform.parent.name.Contains("StarBlast"))
                        {

                        }
                        else
                        {
                            hits += 3;
                        }
                    }
                    else
                    {
                        if (name.Contains("shardShield") && col.gameObject.name.Contains("MoonBreakerGreen"))
                        {

                        }
                        else
                        {
                            hits += 3;
                        }
                    }
                }
            }

            // Walls and pillars take three more hits from attacks without Slash2 in their names,
            // or from AirAscension and AscensionAttack2. For example, a parentless non-Slash2
            // attack on a wall adds 3 + 3 = 6.
            if (WallOrPillar)
            {
                if (col.gameObject.name == "AirAscension(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" || !col.gameObject.name.Contains("Slash2"))
                {
                    if (col.gameObject.transform.parent != null)
                    {
                        if (name.Contains("shardShield") && col.gameObject.transform.parent.name.Contains("StarBlast"))
                        {

                        }
                        else
                        {
                            hits += 3;
                        }
                    }
                    else
                    {
                        if (name.Contains("shardShield") && col.gameObject.name.Contains("MoonBreakerGreen"))
                        {

                        }
                        else
                        {
                            hits += 3;
                        }
                    }
                }
            }

            // Break handling mirrors the particle path with two differences: the blue beam clone
            // spawns no debris here, and beams add CounterEffect.
            if (hits >= lifeTotal)
            {
                // counter shard (Perfect Shards/Blocks)
                if (!Character3.TellingStory)
                {
                    if (EnemyBeam && !deflectShardMade && !wasCountered)
                    {
                        ShardCountered();
                    }
                }

                if (Pieces != null && !destroyEffectDone)
                {
                    destroyEffectDone = true;

                    if (gameObject.name != "EnemyBeamBLUE(Clone)")
                    {
                        SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter2, rotation, true);
                    }

                    if (col.gameObject.tag == "PlayerAttack" && EnemyBeam && CounterEffect != null)
                    {
                        SetObjectOffsetRotationScaleInstantiate(CounterEffect, toCenter2);
                    }
                }

                if (!reward && Energy != null)
                {
                    SetObjectOffsetRotationScaleInstantiate(Energy, toCenter);

                    reward = true;
                }

                if (DeflectedShard != null && !deflectShardMade && !col.gameObject.name.Contains("DeflectedShard") && isDeflectable)
                {
                    ShardDeflected();
                }

                // Shields are deactivated directly, bypassing DestroyThisObject and its
                // combo-timer extension.
                if (name.Contains("shardShield"))
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    DestroyThisObject(0);
                }
            }
            if (hits < lifeTotal)
            {
                if (ShardSound != null && !destroyCalled)
                {
                    audioSource.PlayOneShot(ShardSound);
                }

                if (Shards != null)
                {
                    SetObjectOffsetRotationScaleInstantiate(Shards);
                }
            }

        }

        // Because && binds tighter than ||, the final clause lets an object named exactly
        // EnemyBeamBLUE enter on any collider not tagged EnemySpawner. The clone names need
        // EnemyBeam, the Player tag and a non-totem collider. Nothing is destroyed here; only
        // debris is spawned 15 units up.
        if (EnemyBeam && col.tag == "Player" && col.name != "EnemyTotem(Clone)" &&
            (gameObject.name == "EnemyBeamRED(Clone)" || gameObject.name == "EnemyBeamGREEN(Clone)" || gameObject.name == "EnemyBeamBLUE(Clone)" ||
             gameObject.name == "EnemyBeamNoColor" || gameObject.name == "EnemyBeamNoColor(Clone)") || gameObject.name == "EnemyBeamBLUE" && col.tag != "EnemySpawner")
        {
            if (gameObject.name == "EnemyBeamBLUE(Clone)" || gameObject.name == "EnemyBeamBLUE")
            {
                // The blue beam leaves no debris while the player is Frost.
                if (!Character3.Frost && Pieces != null && !destroyEffectDone)
                {
                    destroyEffectDone = true;

                    SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                }
            }

            if (gameObject.name == "EnemyBeamRED(Clone)" || gameObject.name == "EnemyBeamGREEN(Clone)" || gameObject.name == "EnemyBeamNoColor" || gameObject.name == "EnemyBeamNoColor(Clone)")
            {
                if (Pieces != null && !destroyEffectDone)
                {
                    destroyEffectDone = true;

                    SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                }
            }
        }

        if (!col.gameObject.name.Contains("Vulpecula") || col.gameObject.name != "EnemyBeamRED(Clone)" || col.gameObject.name != "EnemyBeamRED" || col.gameObject.name == "EnemyBeamGREEN(Clone)" || col.gameObject.name != "EnemyBeamBLUE(Clone)" ||
            col.gameObject.name != "EnemyBeamNoColor" || col.gameObject.name != "EnemyBeamNoColor(Clone)")
        {
            // A contact outside the listed names and tags re-checks the break, so hits added by
            // earlier events, including OnCollisionEnter, can finish the object here.
            if (!col.gameObject.name.Contains("Mine") && !col.gameObject.name.Contains("Infusion") && col.tag != "EnemySpawner" && col.tag != "Energy" && col.tag != "Ice" && col.tag != "Life" && col.tag != "Moon" && col.tag != "ArmBand" &&
                col.tag != "Player" && col.tag != "Untagged" && col.tag != "Structure" && col.tag != "Instinct" && col.tag != "WinPlace")
            {
                // No debris or energy is spawned when the contact is "Enemy(Clone)", though the
                // object is still destroyed below.
                if (col.gameObject.name != "Enemy(Clone)" && hits >= lifeTotal)
                {
                    if (Pieces != null && !destroyEffectDone)
                    {
                        destroyEffectDone = true;

                        SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                    }

                    if (!reward && Energy != null)
                    {
                        SetObjectOffsetRotationScaleInstantiate(Energy, toCenter);

                        reward = true;
                    }
                }
                if (hits >= lifeTotal)
                {
                    DestroyThisObject(0);
                }
            }

            // Moon clones destroy spheres at once, regardless of hits.
            if (col.name == "moon1(Clone)" || col.name == "moon2(Clone)" || col.name == "moon3(Clone)")
            {
                if (Sphere)
                {
                    if (Pieces != null && !destroyEffectDone)
                    {
                        destroyEffectDone = true;

                        SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                    }

                    DestroyThisObject(0);
                }
            }
        }

        // Structures, "main", breakable cubes and singularities spawn Pieces each time this runs,
        // without the once-only flag, then request destruction. Singularities also spawn Energy
        // without setting reward.
        if (col.tag == "Structure" || col.name == "main" || col.name == "cubeBreakable(Clone)" || col.name == "singularity" || col.name == "singularity2" || col.name == "singularity3")
        {
            if (Energy != null)
            {
                if (col.name == "singularity" || col.name == "singularity2" || col.name == "singularity3")
                {
                    SetObjectOffsetRotationScaleInstantiate(Energy);
                }
            }

            if (Pieces != null)
            {
                SetObjectOffsetRotationScaleInstantiate(Pieces);
            }
            DestroyThisObject(0);
        }

        // Limit-tagged colliders remove the object after 0.1 s regardless of distance, giving the
        // energy reward first if it has not been given yet.
        if (col.tag == "Limit")
        {
            if (!reward && Energy != null)
            {
                SetObjectOffsetRotationScaleInstantiate(Energy);

                reward = true;
            }

            Destroy(gameObject, 0.1f);
        }
    }

    /// <summary>
    /// Physics-collision counterpart of the trigger handler. Player attacks only add hits here, and
    /// the break is checked only when the collider is an enemy beam with one of the listed tags, so
    /// other accumulated hits finish the object on a later event.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "UnstableGround" || col.gameObject.tag == "Structure")
        {
            if (EnemyBeam)
            {
                if (Pieces != null && !destroyEffectDone)
                {
                    destroyEffectDone = true;

                    SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                }
                // Unlike the trigger path, this goes through DestroyThisObject, so a beam farther
                // than 30 units from the player is not removed.
                DestroyThisObject(0.1f);
            }
        }

        if (col.gameObject.tag == "PlayerAttack" && col.gameObject.name != "MagicBlast(Clone)")
        {
            // Same one-hit rule as in OnTriggerEnter; the name check below again makes an object
            // named exactly EnemyPlataform ignore these attacks.
            if (col.gameObject.name == "AscensionAttack(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" || col.gameObject.name == "AirAscension(Clone)")
            {
                if (name == "EnemyPlataform" && (col.gameObject.name == "megaHorn" || col.gameObject.name != "MagicBlast(Clone)" ||
                                                 col.gameObject.name == "AscensionAttack(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" || col.gameObject.name == "AirAscension(Clone)" ||
                                                 col.gameObject.name == "AccretionDisk(Clone)" || col.gameObject.name == "AccretionDisk2(Clone)" || col.gameObject.name == "AccretionDisk2b(Clone)" || col.gameObject.name == "AccretionDisk2C(Clone)" || col.gameObject.name == "AccretionDiskb(Clone)" || col.gameObject.name == "AccretionDiskC(Clone)"))
                {
                }
                else
                {
                    if (col.gameObject.transform.parent != null)
                    {
                        if (name.Contains("shardShield") && col.gameObject.transform.parent.name.Contains("StarBlast"))
                        {

                        }
                        else
                        {
                            hits += 1;
                        }
                    }
                    else
                    {
                        if (name.Contains("shardShield") && col.gameObject.name.Contains("MoonBreakerGreen"))
                        {

                        }
                        else
                        {
                            hits += 1;
                        }
                    }
                }
            }
        }

        // Three hits for the other player attacks, with the same shield exceptions.
        if (col.gameObject.tag == "PlayerAttack" && col.gameObject.name != "AirAscension(Clone)" && col.gameObject.name != "AscensionAttack(Clone)" && col.gameObject.name != "AscensionAttack2(Clone)" && col.gameObject.name != "MagicBlast(Clone)")
        {
            if (name == "EnemyPlataform" && (col.gameObject.name == "megaHorn" || col.gameObject.name != "MagicBlast(Clone)" || col.gameObject.name == "AscensionAttack(Clone)" || col.gameObject.name == "AscensionAttack2(Clone)" ||
                                            col.gameObject.name == "AccretionDisk(Clone)" || col.gameObject.name == "AccretionDisk2(Clone)" || col.gameObject.name == "AccretionDisk2b(Clone)" || col.gameObject.name == "AccretionDisk2C(Clone)" || col.gameObject.name == "AccretionDiskb(Clone)" || col.gameObject.name == "AccretionDiskC(Clone)"))
            {

            }
            else
            {
                if (col.gameObject.transform.parent != null)
                {
                    if (name.Contains("shardShield") && col.gameObject.transform.parent.name.Contains("StarBlast"))
                    {

                    }
                    else
                    {
                        hits += 3;
                    }
                }
                else
                {
                    if (name.Contains("shardShield") && col.gameObject.name.Contains("MoonBreakerGreen"))
                    {

                    }
                    else
                    {
                        hits += 3;
                    }
                }
            }
        }


        // Keyed on the other object's name and tag, not on this object's own flags.
        if (col.gameObject.name == "EnemyBeamGREEN(Clone)" || col.gameObject.name == "EnemyBeamBLUE(Clone)" || col.gameObject.name == "EnemyBeamBLUE" ||
            col.gameObject.name == "EnemyBeamNoColor" || col.gameObject.name == "EnemyBeamNoColor(Clone)")
        {
            if (col.gameObject.tag == "Untagged" || col.gameObject.tag == "Structure" || col.gameObject.tag == "Breakable")
            {
                if (Pieces != null && !destroyEffectDone && hits >= lifeTotal)
                {
                    destroyEffectDone = true;

                    SetObjectOffsetRotationScaleInstantiate(Pieces, toCenter3);
                }

                if (hits >= lifeTotal)
                {
                    DestroyThisObject(0);
                }
            }
        }
    }
}
