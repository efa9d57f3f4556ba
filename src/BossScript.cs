/*
 * Runs one boss fight in four variants selected by the vulpecula, scutum, orion and phoenix flags;
 * the phoenix variant also branches on which AshesBossStage name its root object carries. Update
 * moves the boss, sets whether its stars are hidden, and alternates between an attack1 stage and
 * an attack3 stage. FixedUpdate counts down the cooldown, sound and grace timers that Update
 * reads. Health is a set of star objects in the static Star list: each time the static
 * starDestroyed flag is raised, the list is rebuilt, and defeat follows when the list is empty or
 * enough stars have fallen. Seals added to the static SealsAroundBoss list are arranged in a ring;
 * once there are enough of them, the boss freezes, rises and is defeated. Prefabs are repositioned
 * before each Instantiate so the clone inherits that pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossScript : MonoBehaviour
{
    public bool vulpecula = false;

    public bool scutum = false;

    public bool orion = false;

    public bool phoenix = false;

    /// <summary>
    /// Lets the phoenix variant dash during attack1, alongside the vulpecula variant, which always
    /// may.
    /// </summary>
    public bool ashesCanMove = false;

    /// <summary>
    /// RecreatePhoenixStars creates one new BossStar at each of these spots.
    /// </summary>
    public List<GameObject> PhoenixStarsSpots = new List<GameObject>();

    /// <summary>
    /// CountStars rebuilds Star from this list, skipping entries that have been destroyed.
    /// </summary>
    public List<GameObject> InitialBossStars = new List<GameObject>();

    /// <summary>
    /// Makes RecreatePhoenixStars run once while Star is empty; StarCheck clears it again after a
    /// rebuild.
    /// </summary>
    private bool phoenixStarsBeingRecreated = false;

    /// <summary>
    /// Set by BossDefeated to stop new attacks and further calls to the ordinary defeat check.
    /// </summary>
    private bool destroyCalled = false;

    /// <summary>
    /// Enables the attack1 dash; set when attack1 starts, cleared when a projectile attack fires or
    /// a star is hit.
    /// </summary>
    private bool canMove = false;

    private bool scutumPlatformsDone = false;

    private bool allSealsInPlace = false;

    private bool bossInPlaceForSealing = false;

    private bool dissolveBossEffect = false;

    /// <summary>
    /// 1 runs attack1 repeatedly, 2 runs attack3 repeatedly.
    /// </summary>
    private int stage = 1;

    /// <summary>
    /// More than 3, so 4 attack1s, switches to stage 2.
    /// </summary>
    private int attack1Total = 0;

    /// <summary>
    /// More than 29 switches back to stage 1; phoenix adds 6 per attack3, so it switches after 5.
    /// </summary>
    private int attack2Total = 0;

    private int speed = 2;

    /// <summary>
    /// A starsDestroyed count reaching this number defeats the boss; set in Awake from the variant.
    /// </summary>
    private int bossStarCount = 0;

    private int starsDestroyed = 0;

    /// <summary>
    /// Count of seals seen last frame, used to notice when new seals arrive.
    /// </summary>
    private int lastNumberOfSeals = 0;

    private int sealsPositioned = 0;

    private int numberOfSealsToBeDefeated = 8;

    /// <summary>
    /// Cooldown before the next stage change or attack; paused while the eyecatcher runs.
    /// </summary>
    private float stageTimer = 1f;

    /// <summary>
    /// Grace time after an eyecatcher; the attack methods return at once while it is positive.
    /// </summary>
    private float delay = 1f;

    private float soundTimer = 0f;

    private float sealsRadius = 150f;

    private float sealsHeight = 150f;

    private float sealsPatternTimer = 8f;

    /// <summary>
    /// Angular offset of the first seal on the ring, in degrees.
    /// </summary>
    private float allignWithTheSunAngle = 22.5f;

    private Vector3 targetPosition = default(Vector3);

    private Vector3 offset = new Vector3(0f, 50f, 0f);

    private Vector3 offset2 = new Vector3(0f, 5f, 0f);

    private Vector3 randomVector = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// The platform spawns at the boss minus this vector and the boss follows the platform plus it,
    /// so their relative placement stays fixed.
    /// </summary>
    private Vector3 scutumPlatformPositionCorrection = new Vector3(-80f, 80f, 160f);

    private Vector3 ashesForward = new Vector3(0f, 0f, 10f);

    private Quaternion resetedRotation = new Quaternion(0f, 0f, 0f, 0f);

    /// <summary>
    /// Height the boss must rise above, during sealing, before it counts as in place.
    /// </summary>
    private float targetHeight = 0f;

    private GameObject scutumPlatforms;

    private GameObject BossDissolveEffect;

    public GameObject bossAttackPoint = null;

    public GameObject bossAttackPoint2 = null;

    public GameObject phoenixPeak = null;

    public GameObject Shield = null;

    public GameObject ScutumPlatform = null;

    public GameObject NondeflectableAttack = null;

    public GameObject DeflectableAttack = null;

    public GameObject Shards = null;

    public GameObject GroundMark = null;

    public GameObject Fracture = null;

    public GameObject DissolveEffect = null;

    public GameObject WornMegalithFallingSpawn = null;

    public GameObject BossStar = null;

    public GameObject Context2 = null;

    public AudioClip bossTaunt1 = null;

    public AudioClip bossTaunt2 = null;

    public AudioClip bossHit = null;

    public AudioClip bossDefeated = null;

    private Animator anim;

    private AudioSource audioSource;

    /// <summary>
    /// Recomputed by this script every combat frame; several rules overwrite each other, and the
    /// last one to run wins.
    /// </summary>
    public static bool HiddenStar = false;

    /// <summary>
    /// One-shot signal, consumed and cleared in Update.
    /// </summary>
    public static bool starDestroyed = false;

    /// <summary>
    /// True while Star is being rebuilt or after defeat, so an empty Star list does not alone count
    /// as a defeat then.
    /// </summary>
    public static bool countingStars = false;

    /// <summary>
    /// Live boss stars; an empty list while countingStars is false defeats every variant except
    /// Ashes stage 4.
    /// </summary>
    public static List<GameObject> Star = new List<GameObject>();

    /// <summary>
    /// Seals gathered around the boss; their count drives the ring layout and the final rise.
    /// </summary>
    public static List<GameObject> SealsAroundBoss = new List<GameObject>();

    private void Awake()
    {
        // Default sealing height, 100 units above the spawn point.
        targetHeight = transform.position.y + 100f;
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Turns toward the player on the horizontal plane only; skipping it within 4 units avoids
        // normalizing a near-zero vector.
        targetPosition = Character3.playerPosition;
        targetPosition.y = transform.position.y;
        if (Vector3.Distance(transform.position, targetPosition) > 4f)
        {
            transform.forward = (targetPosition - transform.position).normalized;
        }
        HiddenStar = true;
        if (vulpecula || scutum)
        {
            bossStarCount = 5;
        }
        if (orion)
        {
            bossStarCount = 14;
        }
        // Phoenix star counts depend on the stage in the root name; for example AshesBossStage2
        // needs a single destroyed star.
        if (phoenix)
        {
            if (transform.root.name.Contains("AshesBossStage1"))
            {
                bossStarCount = 2;
            }
            if (transform.root.name.Contains("AshesBossStage2"))
            {
                bossStarCount = 1;
            }
            if (transform.root.name.Contains("AshesBossStage3"))
            {
                bossStarCount = 2;
            }
            if (transform.root.name.Contains("AshesBossStage4"))
            {
                bossStarCount = 2;
            }
        }
    }

    private void Update()
    {
        // Set by BossDefeated: the effect is cloned at the boss, and the following check destroys
        // the boss in the same frame once that clone exists.
        if (dissolveBossEffect)
        {
            DissolveEffect.transform.position = transform.position;
            BossDissolveEffect = Instantiate(DissolveEffect);
        }
        if (BossDissolveEffect != null)
        {
            Destroy(gameObject);
        }
        // New seals reset the layout and give the ring 8 more seconds before it may count as
        // settled.
        if (SealsAroundBoss.Count > lastNumberOfSeals)
        {
            lastNumberOfSeals = SealsAroundBoss.Count;
            allSealsInPlace = false;
            sealsPatternTimer = 8f;
        }
        if (!allSealsInPlace && SealsAroundBoss.Count > 0)
        {
            OrganizeSealArtifactsAround();
            // Settled only when every seal is within 1 unit of its slot and the timer has run out;
            // a null entry is never counted, so it keeps this false.
            if (SealsAroundBoss.Count <= sealsPositioned && sealsPatternTimer <= 0f)
            {
                allSealsInPlace = true;
            }
        }
        if (CameraFollow3.EyecatcherTimer > 0f || Character3.TellingStory)
        {
            HiddenStar = true;
        }
        // The platform is spawned once; the prefab is moved first so the clone appears at the boss
        // minus the correction.
        if (scutum && !scutumPlatformsDone)
        {
            ScutumPlatform.transform.position = transform.position - scutumPlatformPositionCorrection;
            scutumPlatforms = Instantiate(ScutumPlatform);
            if (scutumPlatforms != null)
            {
                scutumPlatformsDone = true;
            }
        }
        // Follows the platform at 150 units per second and turns toward the player, yaw only, when
        // more than 50 units away.
        if (scutum && ScutumPlatformMovement.scutumPlatformPosition != Vector3.zero)
        {
            targetPosition = ScutumPlatformMovement.scutumPlatformPosition + scutumPlatformPositionCorrection;
            speed = 150;
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, Character3.playerPosition) > 50f)
            {
                Vector3 toPlayer = Character3.playerPosition - transform.position;
                toPlayer.y = 0f;
                transform.forward = toPlayer;
            }
        }
        if (transform.root.name.Contains("AshesBossStage1") && (delay > 0f || Character3.TellingStory || CameraFollow3.EyecatcherTimer > 0f))
        {
            bossAttackPoint.SetActive(false);
        }
        // The combat block runs only while the animator is not frozen, no eyecatcher or story is
        // active, and the delay has elapsed; the final sealing rise freezes the animator and so
        // ends combat.
        if (anim.speed > 0f && CameraFollow3.EyecatcherTimer <= 0f && delay <= 0f && !Character3.TellingStory)
        {
            if (stageTimer <= 0f && stage == 2 && soundTimer <= 0f && Time.timeScale > 0f)
            {
                audioSource.PlayOneShot(bossTaunt2, 1f);
                soundTimer = 0.2f;
            }
            // Stage 1 hides the star except in Ashes stage 1; the rules below can still overwrite
            // this value in the same frame.
            if (vulpecula || scutum || phoenix)
            {
                if (stage == 1 && !transform.root.name.Contains("AshesBossStage1"))
                {
                    HiddenStar = true;
                }
                else
                {
                    HiddenStar = false;
                }
            }
            // The orion star shows only once the player's hit combo reaches 50.
            if (orion && Character3.hitComboAmount < 50)
            {
                HiddenStar = true;
            }
            else if (orion)
            {
                HiddenStar = false;
            }
            // During a story at normal time scale the stage 1 star is hidden; otherwise Ashes
            // stage 1 always shows it.
            if (Character3.TellingStory && Time.timeScale == 1f && stage == 1 && !orion)
            {
                HiddenStar = true;
            }
            else if (transform.root.name.Contains("AshesBossStage1"))
            {
                HiddenStar = false;
            }
            // In slow motion after dodging this boss, the star shows for vulpecula and Ashes stage
            // 1.
            if (Character3.EnemyDodged != null && (vulpecula || transform.root.name.Contains("AshesBossStage1")) && Character3.EnemyDodged.transform.root == gameObject.transform && Time.timeScale < 1f)
            {
                HiddenStar = false;
            }
            if (!Character3.TellingStory && Time.timeScale > 0f)
            {
                // Keeps only yaw; a rotation built from the current yaw alone is assigned back
                // so tilt from physics does not persist.
                if (transform.localRotation.x != 0f || transform.localRotation.z != 0f)
                {
                    resetedRotation = Quaternion.Euler(0f, transform.localEulerAngles.y, 0f);
                    transform.localRotation = resetedRotation;
                }
                // Ashes stage 2 flies on its own path: it faces world +z, moves along it at 150
                // units per second and climbs in steps of 50 while below a height of 1300.
                if (transform.root.name.Contains("AshesBossStage2"))
                {
                    targetPosition = transform.position;
                    if (transform.position.y < 1300f)
                    {
                        targetPosition.y += 1300f;
                        transform.position = Vector3.MoveTowards(transform.position, transform.position + offset, speed * Time.deltaTime);
                    }
                    transform.forward = Vector3.forward;
                    targetPosition.z -= 10f;
                    speed = 150;
                    transform.position = Vector3.MoveTowards(transform.position, transform.position + ashesForward, speed * Time.deltaTime);
                }
                // Stage switches happen only when the cooldown is over; entering stage 2 also
                // rebuilds the star list through StarCheck.
                if (stageTimer <= 0f && Star.Count > 0 && Time.timeScale > 0f && CameraFollow3.EyecatcherTimer <= 0f)
                {
                    if (attack2Total > 29)
                    {
                        stage = 1;
                        attack2Total = 0;
                        stageTimer = 2f;
                    }
                    if (attack1Total > 3)
                    {
                        stage = 2;
                        attack1Total = 0;
                        StarCheck();
                        stageTimer = 1f;
                        // Ashes stage 4 gets 15 seconds before its first attack3.
                        if (transform.root.name.Contains("AshesBossStage4"))
                        {
                            stageTimer = 15f;
                        }
                    }
                    // Orion runs every step on a 0.5 second cooldown, replacing any value set
                    // above.
                    if (orion)
                    {
                        stageTimer = 0.5f;
                    }
                }
                if (vulpecula || (phoenix && ashesCanMove))
                {
                    // The attack1 dash: the boss moves from its position minus the attack point's
                    // local offset toward the stored target, at 200 units per second for vulpecula
                    // or 150 for phoenix.
                    if (stage == 1 && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|attack1") && !transform.root.name.Contains("AshesBossStage2") && (vulpecula || phoenix) && targetPosition != Vector3.zero && canMove)
                    {
                        if (vulpecula)
                        {
                            speed = 200;
                        }
                        else
                        {
                            speed = 150;
                        }
                        Vector3 movePosition = transform.position - bossAttackPoint.transform.localPosition;
                        movePosition.y = transform.position.y;
                        // Ashes stage 1 keeps the player's start height, re-aims at the player and
                        // drops a ground mark every frame of the dash.
                        if (transform.root.name.Contains("AshesBossStage1"))
                        {
                            movePosition.y = Character3.startPosition.y;
                            bossAttackPoint.SetActive(true);
                            targetPosition = Character3.playerPosition;
                            GroundMark.transform.position = targetPosition + offset2;
                            Instantiate(GroundMark);
                            targetPosition.y = transform.position.y;
                        }
                        transform.position = Vector3.MoveTowards(movePosition, targetPosition, speed * Time.deltaTime);
                    }
                }
                // Orion tracks the player every frame; vulpecula turns only during attack3; both
                // skip turning within 90 units.
                if ((vulpecula && stage == 2 && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|attack3")) || orion)
                {
                    if (orion)
                    {
                        targetPosition = Character3.playerPosition;
                        targetPosition.y = transform.position.y;
                    }
                    if (Vector3.Distance(transform.position, targetPosition) > 90f)
                    {
                        transform.forward = (targetPosition - transform.position).normalized;
                    }
                }
                // Starts the next attack when the cooldown allows; destroyCalled stops all
                // scheduling after defeat.
                if (stageTimer <= 0f && Star.Count > 0 && Time.timeScale > 0f && CameraFollow3.EyecatcherTimer <= 0f && !destroyCalled)
                {
                    // Each attack1 enables the dash, marks the player's spot, plays a taunt at
                    // most once per 0.2 seconds and sets a cooldown of 0.5 seconds for vulpecula
                    // or 2 seconds otherwise.
                    if (stage == 1 && attack1Total < 4 && !anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|attack1"))
                    {
                        canMove = true;
                        anim.Play("Armature|attack1");
                        if (vulpecula || phoenix)
                        {
                            targetPosition = Character3.playerPosition;
                            targetPosition.y = transform.position.y;
                            GroundMark.transform.position = targetPosition + offset2;
                            Instantiate(GroundMark);
                            if (Vector3.Distance(transform.position, targetPosition) > 70f && !transform.root.name.Contains("AshesBossStage2"))
                            {
                                transform.forward = (targetPosition - transform.position).normalized;
                            }
                        }
                        if (soundTimer <= 0f)
                        {
                            audioSource.PlayOneShot(bossTaunt1, 1f);
                            soundTimer = 0.2f;
                        }
                        attack1Total++;
                        if (vulpecula)
                        {
                            stageTimer = 0.5f;
                        }
                        else
                        {
                            stageTimer = 2f;
                        }
                    }
                    // Phoenix counts 6 per attack3: 6, 12, 18, 24, 30, and the fifth gets the 1
                    // second cooldown before stage 1 resumes.
                    if (stage == 2 && attack2Total < 30 && !anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|attack3"))
                    {
                        anim.Play("Armature|attack3");
                        attack2Total++;
                        if (phoenix)
                        {
                            attack2Total += 5;
                        }
                        if (attack2Total > 29)
                        {
                            stageTimer = 1f;
                        }
                        else if (vulpecula)
                        {
                            stageTimer = 0.5f;
                        }
                        else
                        {
                            stageTimer = 0.5f;
                        }
                    }
                }
            }
        }
        // A destroyed star plays the hit reaction, resets to stage 1 with a 2 second cooldown,
        // stops the dash and rebuilds the star list.
        if (starDestroyed)
        {
            starDestroyed = false;
            starsDestroyed++;
            stageTimer = 2f;
            anim.Play("Armature|hit");
            audioSource.PlayOneShot(bossHit, 1f);
            stage = 1;
            canMove = false;
            if (orion)
            {
                Fracture.transform.position = transform.position;
                Instantiate(Fracture);
            }
            StarCheck();
        }
        // By operator precedence, bossInPlaceForSealing alone triggers defeat; the star conditions
        // also require a stage other than Ashes stage 4 and no earlier defeat.
        if (bossInPlaceForSealing || ((Star.Count < 1 && !countingStars) || starsDestroyed >= bossStarCount) && (!transform.root.name.Contains("AshesBossStage4") && !destroyCalled))
        {
            BossDefeated();
        }
        // With 8 or more seals and the boss at or below targetHeight, the animator freezes on the
        // hit pose and the boss rises.
        if (transform.position.y <= targetHeight && SealsAroundBoss.Count >= numberOfSealsToBeDefeated)
        {
            anim.speed = 0f;
            anim.Play("Armature|hit");
            if (targetHeight == 0f)
            {
                targetHeight = transform.position.y + 100f;
            }
            MoveBossUpInTheAir();
        }
    }

    private void FixedUpdate()
    {
        // Runs at the physics rate, so Time.deltaTime here is the fixed step.
        if (sealsPatternTimer > 0f)
        {
            sealsPatternTimer -= Time.deltaTime;
        }
        if (stageTimer > 0f && CameraFollow3.EyecatcherTimer <= 0f)
        {
            stageTimer -= Time.deltaTime;
        }
        if (soundTimer > 0f)
        {
            soundTimer -= Time.deltaTime;
        }
        // While the eyecatcher runs, the delay is held at 3 seconds for Ashes stage 1 or 1.5
        // otherwise, and counts down afterwards.
        if (CameraFollow3.EyecatcherTimer > 0f)
        {
            if (transform.root.name.Contains("AshesBossStage1"))
            {
                delay = 3f;
                return;
            }
            else
            {
                delay = 1.5f;
                return;
            }
        }
        else if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
    }

    public void NonDeflectableAttack1()
    {
        if (delay > 0f)
        {
            return;
        }
        // Firing ends any attack1 dash.
        canMove = false;
        if (vulpecula || phoenix || orion)
        {
            if (orion)
            {
                NondeflectableAttack.transform.position = bossAttackPoint.transform.position;
            }
            else
            {
                NondeflectableAttack.transform.position = bossAttackPoint.transform.position;
            }
            if (orion)
            {
                // Orion aims at the player's predicted next position; the other variants keep the
                // prefab's facing.
                NondeflectableAttack.transform.forward = (StepPrediction.playerNextPosition - bossAttackPoint.transform.position).normalized;
            }
            Instantiate(NondeflectableAttack);
            if (orion)
            {
                Shards.transform.position = bossAttackPoint.transform.position + offset;
            }
            else
            {
                Shards.transform.position = bossAttackPoint.transform.position;
            }
            // This assignment is the one in effect at Instantiate, so the shards spawn at the
            // attack point for each of these variants.
            Shards.transform.position = bossAttackPoint.transform.position;
            Shards.transform.forward = transform.forward;
            Instantiate(Shards);
        }
        else
        {
            NondeflectableAttack.transform.position = ScutumPlatformMovement.scutumPlatformPosition + scutumPlatformPositionCorrection;
            Instantiate(NondeflectableAttack);
            stageTimer = 1f;
        }
        if (scutum)
        {
            Shards.transform.position = bossAttackPoint.transform.position;
            Shards.transform.forward = (targetPosition - bossAttackPoint.transform.position).normalized;
            Instantiate(Shards);
        }
    }

    public void DeflectableAttack1()
    {
        if (delay > 0f)
        {
            return;
        }
        // Phoenix fires this only during attack3; the other variants always mark the predicted
        // spot and fire one volley.
        if ((phoenix && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|attack3")) || !phoenix)
        {
            targetPosition = StepPrediction.playerNextPosition;
            if (!phoenix)
            {
                targetPosition.y = transform.position.y;
            }
            GroundMark.transform.position = targetPosition;
            Instantiate(GroundMark);
            ShardVolley(bossAttackPoint, 20);
        }
        if (vulpecula || phoenix || orion)
        {
            ShardVolley(bossAttackPoint, 20);
            ShardVolley(bossAttackPoint, 20);
            ShardVolley(bossAttackPoint, 20);
            // ShardVolley has already set targetPosition to the predicted spot at boss height, so
            // the shard burst 50 units above the attack point aims there.
            Shards.transform.position = bossAttackPoint.transform.position + offset;
            Shards.transform.forward = (targetPosition - (bossAttackPoint.transform.position + offset)).normalized;
            Instantiate(Shards);
        }
    }

    public void DeflectableAttack2()
    {
        if (delay > 0f)
        {
            return;
        }
        // Phoenix keeps the predicted height; the other variants flatten the target to the boss's
        // height.
        targetPosition = StepPrediction.playerNextPosition;
        if (!phoenix)
        {
            targetPosition.y = transform.position.y;
        }
        GroundMark.transform.position = targetPosition;
        Instantiate(GroundMark);
        ShardVolley(bossAttackPoint2, 20);
        if (vulpecula)
        {
            ShardVolley(bossAttackPoint, 20);
            ShardVolley(bossAttackPoint, 20);
            ShardVolley(bossAttackPoint, 20);
        }
    }

    public void ShieldUp()
    {
        // With a parent given, Instantiate treats this position as local, so the shield spawns at
        // the boss's origin and moves with it.
        Shield.transform.position = Vector3.zero;
        Instantiate(Shield, transform);
    }

    /// <summary>
    /// Fires two deflectable shots: one at the player's predicted position and one at the current
    /// position.
    /// </summary>
    private void ShardVolley(GameObject spawn, int variation = 20)
    {
        targetPosition = StepPrediction.playerNextPosition;
        targetPosition.y = transform.position.y;
        if (vulpecula || phoenix || orion)
        {
            if (phoenix)
            {
                // Integer Range excludes its maximum, so variation 80 gives offsets from -80 to 79
                // on each axis.
                randomVector.x = UnityEngine.Random.Range(-variation, variation);
                randomVector.y = UnityEngine.Random.Range(-variation, variation);
                randomVector.z = UnityEngine.Random.Range(-variation, variation);
            }
            else
            {
                randomVector = Vector3.zero;
            }
            // Non-scutum variants spawn 50 units above the spawn point and aim 5 units above the
            // flattened prediction.
            DeflectableAttack.transform.position = spawn.transform.position + offset + randomVector;
            DeflectableAttack.transform.forward = (targetPosition + offset2 - (spawn.transform.position + offset + randomVector)).normalized;
            Instantiate(DeflectableAttack);
        }
        else
        {
            DeflectableAttack.transform.position = spawn.transform.position;
            DeflectableAttack.transform.forward = (targetPosition - spawn.transform.position).normalized;
            Instantiate(DeflectableAttack);
        }
        if (!scutum)
        {
            DeflectableAttack.transform.position = spawn.transform.position + offset + randomVector;
            DeflectableAttack.transform.forward = (Character3.playerPosition - (spawn.transform.position + offset + randomVector)).normalized;
            Instantiate(DeflectableAttack);
            return;
        }
        DeflectableAttack.transform.position = spawn.transform.position;
        DeflectableAttack.transform.forward = (Character3.playerPosition - spawn.transform.position).normalized;
        Instantiate(DeflectableAttack);
    }

    /// <summary>
    /// Like ShardVolley but always jittered and firing non-deflectable attacks, for every variant.
    /// </summary>
    private void ShardVolley2(GameObject spawn, int variation = 20)
    {
        targetPosition = StepPrediction.playerNextPosition;
        targetPosition.y = transform.position.y;
        randomVector.x = UnityEngine.Random.Range(-variation, variation);
        randomVector.y = UnityEngine.Random.Range(-variation, variation);
        randomVector.z = UnityEngine.Random.Range(-variation, variation);
        NondeflectableAttack.transform.position = spawn.transform.position + offset + randomVector;
        NondeflectableAttack.transform.forward = (targetPosition + offset2 - (spawn.transform.position + offset + randomVector)).normalized;
        Instantiate(NondeflectableAttack);
        NondeflectableAttack.transform.position = spawn.transform.position + offset + randomVector;
        NondeflectableAttack.transform.forward = (Character3.playerPosition - (spawn.transform.position + offset + randomVector)).normalized;
        Instantiate(NondeflectableAttack);
    }

    public void AshesStage2Attack1()
    {
        WingShards();
        UnfortunateRemains();
    }

    public void AshesStage2Attack3()
    {
        UnfortunateRemains();
    }

    public void AshesStage3Attack1()
    {
        WingShards();
    }

    public void AshesStage3Attack3()
    {
        UnfortunateRemains();
    }

    public void AshesStage4Attack1()
    {
        ShardsFury();
    }

    /// <summary>
    /// 20 volleys from the peak, so 40 projectiles.
    /// </summary>
    private void WingShards()
    {
        for (int i = 0; i < 20; i++)
        {
            ShardVolley(phoenixPeak, 80);
        }
    }

    /// <summary>
    /// 4 volleys from the peak, so 8 projectiles.
    /// </summary>
    private void UnfortunateRemains()
    {
        for (int i = 0; i < 4; i++)
        {
            ShardVolley(phoenixPeak, 80);
        }
    }

    private void LastStand()
    {
        targetPosition = StepPrediction.playerNextPosition;
        if (!phoenix)
        {
            targetPosition.y = transform.position.y;
        }
        GroundMark.transform.position = targetPosition;
        Instantiate(GroundMark);
        ShardVolley2(bossAttackPoint2, 20);
    }

    private void CountStars()
    {
        // Checking the star object itself uses Unity's destroyed-object test, so stars that have
        // been destroyed drop out and none are added twice.
        foreach (GameObject star in InitialBossStars)
        {
            if (star && !Star.Contains(star))
            {
                Star.Add(star);
            }
        }
        countingStars = false;
    }

    /// <summary>
    /// A non-empty list is rebuilt from the initial stars; an empty list defeats the boss, except
    /// in Ashes stage 4, which brings its stars back instead.
    /// </summary>
    private void StarCheck()
    {
        if (Star.Count > 0)
        {
            Star.Clear();
            countingStars = true;
            phoenixStarsBeingRecreated = false;
            CountStars();
            return;
        }
        if (!transform.root.name.Contains("AshesBossStage4"))
        {
            BossDefeated();
            return;
        }
        RecreatePhoenixStars();
    }

    private void DestroySeals()
    {
        if (SealsAroundBoss.Count > 0)
        {
            // Each remaining seal is replaced by a falling megalith spawned at its position.
            foreach (GameObject seal in SealsAroundBoss)
            {
                if (seal != null)
                {
                    WornMegalithFallingSpawn.transform.position = seal.transform.position;
                    Instantiate(WornMegalithFallingSpawn);
                    Destroy(seal);
                }
            }
        }
    }

    private void BossDefeated()
    {
        // Stops scheduling and clears the shared star and seal lists; countingStars stays true so
        // the empty list does not satisfy the defeat check again.
        destroyCalled = true;
        starDestroyed = false;
        stageTimer = 0f;
        stage = 1;
        canMove = false;
        audioSource.PlayOneShot(bossDefeated, 1f);
        Star.Clear();
        countingStars = true;
        if (transform.root.name.Contains("AshesBossStage4"))
        {
            DestroySeals();
        }
        SealsAroundBoss.Clear();
        // The next Update spawns the dissolve effect and destroys the boss.
        dissolveBossEffect = true;
    }

    private void GroundMarkSequence()
    {
        Vector3 start = transform.position;
        Vector3 direction = (targetPosition - start).normalized;
        // Nine marks from boss to target: steps 0 to 8 inclusive; for example a distance of 80
        // places marks 10 units apart from 0 to 80.
        float stepLength = Vector3.Distance(targetPosition, start) / 8f;
        Vector3 markPosition = targetPosition;
        for (float step = 0f; step <= 8f; step += 1f)
        {
            markPosition = start + direction * (stepLength * step);
            // Marks sit 5 units above the player's height, not the boss's.
            markPosition.y = Character3.playerPosition.y + offset2.y;
            GroundMark.transform.position = markPosition;
            Instantiate(GroundMark);
        }
    }

    private void ShardsFury()
    {
        // Runs twice, each time a second-point volley and a non-deflectable LastStand pair.
        for (int i = 0; i < 2; i++)
        {
            DeflectableAttack2();
            LastStand();
        }
    }

    private void RecreatePhoenixStars()
    {
        // Runs once per empty list; it also starts story part 30 unless a story is already
        // playing.
        if (Star.Count == 0 && !phoenixStarsBeingRecreated)
        {
            phoenixStarsBeingRecreated = true;
            if (!Character3.TellingStory)
            {
                PlayerPrefs.SetInt("StoryPart", 30);
                Character3.TellingStory = true;
                Instantiate(Context2);
            }
            foreach (GameObject spot in PhoenixStarsSpots)
            {
                BossStar.transform.position = spot.transform.position;
                GameObject newStar = Instantiate(BossStar, spot.transform);
                // The star is placed on its spot after parenting to it.
                newStar.transform.localPosition = Vector3.zero;
                // New stars join both the boss's star list and the player's enemy list.
                Star.Add(newStar);
                Character3.enemyList.Add(newStar);
            }
        }
    }

    private void MoveBossUpInTheAir()
    {
        if (!Character3.TellingStory)
        {
            OrganizeSealArtifactsAround();
            // Lerp clamps t to 1, so for example speed 2 at 60 fps gives t of about 3.3 and the
            // boss rises exactly one unit that frame.
            transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.up, speed * 100f * Time.deltaTime);
            if (transform.position.y > targetHeight)
            {
                bossInPlaceForSealing = true;
            }
        }
    }

    /// <summary>
    /// Eases each seal toward its slot on a ring 150 units out and 150 units up, counting those
    /// within 1 unit of their slot.
    /// </summary>
    private void OrganizeSealArtifactsAround()
    {
        sealsPositioned = 0;
        // Slots are evenly spaced from the 22.5 degree offset; with 8 seals the step is 45, giving
        // 22.5, 67.5, 112.5 degrees and so on, measured from +z toward +x.
        float angleStep = 360f / SealsAroundBoss.Count;
        for (int i = 1; i <= SealsAroundBoss.Count; i++)
        {
            Vector3 sealTarget = transform.position;
            int index = i - 1;
            sealTarget.x += Mathf.Sin((angleStep * index + allignWithTheSunAngle) * Mathf.Deg2Rad) * sealsRadius;
            sealTarget.y += sealsHeight;
            sealTarget.z += Mathf.Cos((angleStep * index + allignWithTheSunAngle) * Mathf.Deg2Rad) * sealsRadius;
            if (SealsAroundBoss[index] != null)
            {
                Vector3 sealPosition = SealsAroundBoss[index].transform.position;
                // Each call closes a fraction speed times deltaTime of the remaining gap, so the
                // approach slows near the slot.
                sealPosition = Vector3.Lerp(sealPosition, sealTarget, speed * Time.deltaTime);
                SealsAroundBoss[index].transform.position = sealPosition;
                if (Vector3.Distance(sealPosition, sealTarget) < 1f)
                {
                    sealsPositioned++;
                }
            }
        }
    }
}
