/*
 * Runs one enemy in a Unity scene. It picks the enemy's colour and display name, walks it toward
 * the player and applies its own gravity through a CharacterController. It also starts attacks,
 * takes damage from player attacks recognised by collider or object name, and spawns rewards when
 * it dies. Awake sets type-specific ranges, shield and colour, Start sets life and the first
 * ability delay, Update runs per-frame movement and behaviour, and FixedUpdate counts down the
 * timers and copies the action flags into Animator parameters. AttackBehaviour only raises attack1
 * or attack2, while the public EnemyAttack, Ability, AbilityStart and Dash methods do the spawning
 * and clear those flags. Much state is shared through static members of Character3 (enemyList,
 * EnemiesWithKey, enemyCount, enemyOnAirTimer), so each instance registers itself there and
 * DestroyThisEnemy removes those entries exactly once.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public static bool playerFound;
    /// <summary>
    /// Static, so it holds the hit flag of whichever enemy last ran its main Update block;
    /// DefaultBehaviour reads it to stop walking while any enemy is in that hit state.
    /// </summary>
    public static bool enemyHit;

    /// <summary>
    /// Composite enemies are skipped by DefineColor's random pick and by the fixed-colour SetColor
    /// call in Awake.
    /// </summary>
    public bool isComposite;
    public bool noColor;
    public bool red;
    public bool blue;
    public bool green;
    /// <summary>
    /// A request for DefineColor to pick a new colour on its next call; DefineColor clears it as
    /// soon as it acts on it.
    /// </summary>
    public bool changeColor;
    /// <summary>
    /// A totem has 1 life, never shows its shield, uses TotemBehaviour instead of walking, and
    /// becomes a normal coloured enemy when it stays inside an "EnemyBarrier" trigger.
    /// </summary>
    public bool totem;
    public bool redOnly;
    public bool isHydraHead;
    public bool isHydraBody;
    public bool isCentaur;
    public bool isBigWasp;
    public bool isWasp;
    public bool isGolem;
    public bool isBiped;
    /// <summary>
    /// Set the first time DestroyThisEnemy runs the reward block, so shards and pickups spawn at
    /// most once per enemy.
    /// </summary>
    private bool reward;
    public bool grounded;
    private bool moving;
    private bool attack1;
    private bool attack2;
    private bool hit;
    private bool hit1;
    private bool hit2;
    private bool launched;
    private bool run;
    /// <summary>
    /// Set by the green Ability; a giant is not flung by gravity checks, uses a longer ground ray,
    /// grows over time and counts toward Character3.totalOfGiants until it dies.
    /// </summary>
    private bool giant;
    private bool smallReward;
    /// <summary>
    /// Tracks the white flash started by FlashColor; FixedUpdate sets and clears it in the same
    /// step once flashTime reaches flashTimeBase, then restores the colours.
    /// </summary>
    private bool Flash;
    private bool shield1Set;
    private bool shield2Set;
    private bool beenHit;
    /// <summary>
    /// Guard for DestroyThisEnemy so list removal, rewards and counters run once even if several
    /// death paths fire in one frame; it also mutes later sounds.
    /// </summary>
    private bool destroyCalled;
    /// <summary>
    /// Marks that this key-carrying enemy has already added to Character3.monocerosKeys, so a fall,
    /// a pit and a death in the same frame add only one key.
    /// </summary>
    private bool countedOnPit;
    /// <summary>
    /// Set whenever this enemy adds itself to Character3.enemyList; EnemyAttack allows the dash
    /// charge only when it is set.
    /// </summary>
    private bool isInEnemyList;
    /// <summary>
    /// While true the normal behaviour block in Update is skipped and the enemy drifts along
    /// offDirection under gravity until it lands or flingTimer runs out.
    /// </summary>
    public bool fling;
    private bool floatingRocksMade;
    private bool enemyWithKeyFoundPlayer;
    private bool noRaycasting;
    private bool frozen;
    private bool burned;    
    private bool poisoned;
    /// <summary>
    /// Set by DodgePlayerAttack so the rest of the same OnTriggerEnter call ignores the attack; it
    /// is cleared again at the end of that call.
    /// </summary>
    private bool attackDodged;

    /// <summary>
    /// A roll from 1 to 20 mapped to a colour in DefineColor: 1-7 blue, 8-13 red, 14-20 green.
    /// </summary>
    private int colorPic;
    private int ShardCount;
    private int ranAttack;
    private int experienceAmount;
    private int numberOfColorsPicked;

    /// <summary>
    /// Distance to the player, refreshed only by DefaultBehaviour and TotemBehaviour; FixedUpdate
    /// and AttackBehaviour use the last stored value to gate attack timers.
    /// </summary>
    private float enemyDistance;
    private float abilityEffectTimer;
    /// <summary>
    /// Cool-down for repeated damage from overlapping triggers in OnTriggerStay; each attack type
    /// sets its own interval.
    /// </summary>
    private float damageTimer;
    private float offDirectionTimer;
    /// <summary>
    /// While positive the enemy is held up at the player's height instead of falling; TakeDamage
    /// sets it to 0.8 s when the player is airborne.
    /// </summary>
    private float KeepOnAirTimer;
    /// <summary>
    /// World Y at the end of Awake; DestroyCheck removes the enemy once it has fallen
    /// lowerLimitValue below this.
    /// </summary>
    private float spawnHeight;
    private float distanceFraction;
    private float hitSoundTimer;
    private float enemyCounterTimer;
    /// <summary>
    /// Throttle for CheckGround raycasts, reset to 0.5 s after each ray.
    /// </summary>
    private float timeToCheckGround;
    private float flingTimer;
    private float frozenTimer;
    private float burnTimer;
    /// <summary>
    /// Throttle for the enemy-list registration block in Update, which runs at most every 0.2 s.
    /// </summary>
    private float addToListTimer;

    private Vector3 offsetDir;
    private Vector3 goVector;
    private Vector3 spawnOffset;
    private Vector3 toCenter;
    private Vector3 toCenter2;
    private Vector3 verticalVector;
    private Vector3 offDirection;
    private Vector3 pushDirection;
    /// <summary>
    /// Only its y is meaningful: 15 above the last grounded position, used as the top of a launch.
    /// </summary>
    private Vector3 targetHeight;
    Vector3 randomVector;
    Vector3 pointAroundPlayer;
    /// <summary>
    /// Red shards are spawned 40 units above their target point and aimed straight down.
    /// </summary>
    Vector3 redShardOffset;
    Vector3 redShardHeightSpot;
    /// <summary>
    /// Dash destination captured in DashGroundMark; a zero value means no target was captured and
    /// the dash falls back to a shard.
    /// </summary>
    Vector3 chargeTargetPoint;
    Vector3 forwardToDash;
    Vector3 dragObjectForward;

    Quaternion resetedRotation;

    /// <summary>
    /// Prefab used for shard attacks, chosen by colour in SetColor or SetFragment. Its transform is
    /// moved before each Instantiate, because Instantiate copies the source transform into the new
    /// object.
    /// </summary>
    GameObject FragmentAttack;

    public GameObject spellAttackPoint;
    public GameObject EnemyShards;
    public GameObject EnemyPieces;
    public GameObject Energy;
    public GameObject EnergyBig;
    public GameObject Life;
    public GameObject Magic;
    public GameObject ExtraReward;
    public GameObject EnemyBeam;
    public GameObject EnemyBeam2;
    public GameObject EnemyBeam3;
    public GameObject EnemyFragmentAttackRED;
    public GameObject EnemyFragmentAttackBLUE;
    public GameObject EnemyFragmentAttackGREEN;
    public GameObject EnemyFragmentAttackNoColor;
    public GameObject EnemyChargingEffect;
    public GameObject abilityEffectRED;
    public GameObject abilityEffectBLUE;
    public GameObject abilityEffectGREEN;
    public GameObject abilityEffectRED2;
    public GameObject abilityEffectBLUE2;
    public GameObject abilityEffectGREEN2;
    public GameObject redPaticle;
    public GameObject blueParticle;
    public GameObject greenParticle;
    public GameObject whiteParticle;
    public GameObject Spawn;
    public GameObject Frost;
    public GameObject FrostCircle;
    public GameObject EnemyAimRed;
    public GameObject EnemyAimBlue;
    public GameObject EnemyAimGreen;
    public GameObject centerPoint;
    public GameObject ImpactPointLeft;
    public GameObject ImpactPointRight;
    public GameObject Shield;
    public GameObject EnemyFloatingRocks;
    public GameObject EnemyFloatingRocksTotem;
    public GameObject EnemyFloatingRocksRed;
    public GameObject EnemyFloatingRocksBlue;
    public GameObject EnemyFloatingRocksGreen;
    public GameObject YellowGroundMark;
    public GameObject MiniBlast;
    public GameObject Ice;
    public GameObject IceBreak;
    public GameObject Flames;
    public GameObject BurnEffect;
    public GameObject HydraHead;
    public GameObject SpearInstance;
    public GameObject SealArtifact;

    GameObject FlamesObject;
    GameObject IceObject;
    GameObject Shield1;
    GameObject Shield2;
    GameObject extraArtifact;
    GameObject DraggingObject;
    GameObject lastAttack;

    /// <summary>
    /// Glowing core objects recoloured by SetStarsColor; the first entry also gives the spawn point
    /// for the biped blast and the seal artifact.
    /// </summary>
    public List<GameObject> VitalCores = new List<GameObject>();
    /// <summary>
    /// Heads spawned by a hydra body; the index of a head in this list selects its slot in
    /// HeadPositions.
    /// </summary>
    public List<GameObject> HydraHeads = new List<GameObject>();
    public List<GameObject> HeadPositions = new List<GameObject>();

    /// <summary>
    /// The 50 is overwritten in Start by enemyBaseLife times Character3.enemyLevel.
    /// </summary>
    public int enemyLifeTotal = 50;
    private int enemyBaseLife = 10;

    float size = 1f;
    float lastSize = 1f;
    float speed = 1f;
    /// <summary>
    /// Negative values move the enemy down. ApplyGravity lowers it by 0.12 per call until it
    /// reaches -gravity, so the default gravity of 5 gives a floor of -5.
    /// </summary>
    float verticalVelocity = -5f;
    float gravity = 5f;
    float timeToAttack = 1f;
    /// <summary>
    /// Inside minDistance the enemy stops walking; beyond maxDistance attack timers stop counting
    /// down. Wasps and giants widen these to 100 and 800.
    /// </summary>
    float minDistance = 30f;
    float maxDistance = 200f;
    /// <summary>
    /// Seconds until the next ability; while positive, AttackBehaviour picks a normal attack, and
    /// at zero or below it picks the ability.
    /// </summary>
    float abilityTime = 3f;
    /// <summary>
    /// Amount added to Character3.enemyOnAirTimer each time a hit keeps an airborne enemy up.
    /// </summary>
    float onAirDelay = 1f;
    /// <summary>
    /// Starts at the full flashTimeBase so no flash is running at spawn.
    /// </summary>
    float flashTime = 0.1f;
    float flashTimeBase = 0.1f;
    /// <summary>
    /// The first CheckForPlayer ray for a key enemy waits 10 s; later rays come every 0.2 s.
    /// </summary>
    float raycastTimer = 10f;

    /// <summary>
    /// DodgePlayerAttack flips the sign before each step, so dodges alternate 10 units along world
    /// +x and -x.
    /// </summary>
    Vector3 dodgeSide = new Vector3(10, 0, 0);

    private float defaultAnimationSpeed = 1f;

    private float hydraHeadsSpawnDelay = 1f;

    /// <summary>
    /// Growth added by Grow so far; growth stops at maxCurrentScale, which FixedUpdate raises in
    /// steps of 5 every 10 s.
    /// </summary>
    private float giantScale = 1f;
    private float maxCurrentScale = 5f;
    private float regrowTimer = 10f;

    Collider ImpactPointLeftCollider;
    Collider ImpactPointRightCollider;

    public AudioClip BeamSound;
    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;
    public AudioClip hitSound4;
    public AudioClip EnemyHitSound;
    public AudioClip DashAttackSound;
    public AudioClip DashAttackSound2;

    public CharacterController controller;
    private Animator anim;
    private AudioSource audioSource;

    public Renderer renderer1;

    private EnemyShieldScript ShieldScript1;
    private EnemyShieldScript ShieldScript2;

    public Material outlinerRED;
    public Material outlinerBLUE;
    public Material outlinerGREEN;
    public Material outlinerWHITE;
    public Material outlinerGREY;
    public Material redMaterial;
    public Material blueMaterial;
    public Material greenMaterial;
    public Material whiteMaterial;    
    private Material thisEnemyColor;

    /// <summary>
    /// Display name shown through Character3.enemyName; RewriteEnemyName rebuilds it every frame
    /// from originalName plus the condition, colour, prefix and suffix parts.
    /// </summary>
    public string thisName = "";
    string originalName = "";
    string sufix = "";
    string prefix = "";
    string conditionName = "";
    string starColor = "";

    /// <summary>
    /// Comparison value for the name parts; a part equal to it counts as unset.
    /// </summary>
    string emptyString = "";

    /// <summary>
    /// Enemies spawned under a parent or in the challenge map get 100 and 200 here, which makes
    /// DestroyCheck's fall limits deeper.
    /// </summary>
    float offsetFromPlayerStartingHeight = 20f;
    float lowerLimitValue = 100f;

    /// <summary>
    /// Reused buffer for the condition and name strings, cleared before each use.
    /// </summary>
    StringBuilder message = new StringBuilder(50);

    /// <summary>
    /// Start runs after Awake, so it can rely on the colour and shield Awake chose; it sets life,
    /// controller, audio and the first ability delay.
    /// </summary>
    void Start()
    {
        // The impact colliders stay off until a dash turns them on, so a standing enemy cannot
        // hurt the player with them.
        ImpactPointLeftCollider = ImpactPointLeft.GetComponent<Collider>();
        ImpactPointRightCollider = ImpactPointRight.GetComponent<Collider>();
        ImpactPointLeftCollider.enabled = false;
        ImpactPointRightCollider.enabled = false;
        resetedRotation.x = 0f;
        resetedRotation.z = 0f;
        resetedRotation.y = 0f;
        // Life scales with level: base 10 at enemyLevel 3 gives 30.
        enemyLifeTotal = enemyBaseLife * Character3.enemyLevel;

        if (Character3.numberOfSpells > 3 || PlayerPrefs.GetInt("BookOfKnowledge") > 0)
        {
            enemyLifeTotal = enemyBaseLife * Character3.enemyLevel;

            // Key carriers get ten extra levels of life: at enemyLevel 3 that is 10 × 13 = 130.
            if (this.transform.root.name.Contains("Key"))
            {
                enemyLifeTotal = enemyBaseLife * (Character3.enemyLevel + 10);
            }
        }

        // A totem dies to one hit; its floating rocks are created here once, guarded by
        // floatingRocksMade so SetColor does not add a second set.
        if (totem)
        {
            enemyLifeTotal = 1;

            if (!floatingRocksMade)
            {
                floatingRocksMade = true;
                EnemyFloatingRocksTotem.transform.position = Vector3.zero;
                Instantiate(EnemyFloatingRocksTotem, this.transform);
            }
        }

        // Keeps a living enemy above zero when enemyLevel is 0 or negative.
        if (enemyLifeTotal < 1)
        {
            enemyLifeTotal = 1;
        }

        // Hydra heads take the body's controller in Awake or Update instead of their own
        // component.
        if (!isHydraHead)
        {
            controller = GetComponent<CharacterController>();
        }

        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        // Random.Range with integers excludes the top, so this is 3 or 4 times the close-enemy
        // count, for example 4 × 2 = 8, clamped below to 5. With an empty CloseEnemyList it is 0,
        // so the ability is ready at once.
        if (Character3.numberOfSpells > 0)
        {
            abilityTime = Random.Range(3, 5) * Character3.CloseEnemyList.Count;
        }

        // Random.Range(1, 2) can only return 1, so with no spells the first ability comes after
        // one second.
        if (Character3.numberOfSpells <= 0)
        {
            abilityTime = Random.Range(1, 2);
        }

        if (abilityTime > 5)
        {
            abilityTime = 5;
        }
    }
    /// <summary>
    /// Awake runs before Start. It fixes the name and ranges by creature type; later type checks
    /// override earlier ones if several flags are set.
    /// </summary>
    void Awake()
    {
        if (isHydraHead)
        {
            thisName = "Hydra";
        }

        if (isGolem)
        {
            thisName = "Golem";
            // Golems animate at 0.6 speed; FixedUpdate restores anim.speed to
            // defaultAnimationSpeed when freezing ends, so this value must be stored in the field.
            defaultAnimationSpeed = 0.6f;
            anim = GetComponent<Animator>();
            anim.speed = defaultAnimationSpeed;
        }

        if (isBigWasp)
        {
            thisName = "Big Wasp";
            maxDistance = 800;
            minDistance = 100;
        }
        if (isWasp)
        {
            thisName = "Corvus";
            maxDistance = 800;
            minDistance = 100;
        }
        if (isBiped)
        {
            thisName = "Gemini";
        }
        if (isCentaur)
        {
            thisName = "Centaurus";
        }
        // Enemies with no type flag are named from their root object: "Composite" when the root
        // name contains it, otherwise "Fracture".
        if(thisName == emptyString)
        {
            if (this.transform.root.name.Contains("Composite"))
            {
                thisName = "Composite";
            }
            else
            {
                thisName = "Fracture";
            }
        }

        // originalName is the base that RewriteEnemyName and ChangeName build on; thisName is
        // rebuilt from it.
        originalName = thisName;
        
        size = this.transform.localScale.x;

        redShardOffset = new Vector3(0f, 40f, 0f);

        // The shield shows only for non-totems once the player has more than three spells or the
        // "BookOfKnowledge" preference is set; ShieldCheck enforces the same rule every frame.
        if(!totem)
        {
            if(Character3.numberOfSpells > 3 || PlayerPrefs.GetInt("BookOfKnowledge") > 0)
            {
                if(this.Shield != null)
                {
                    this.Shield.SetActive(true);
                }
            }
            else
            {
                if (this.Shield != null)
                {
                    this.Shield.SetActive(false);
                }
            }
        }
        else
        {
            if (this.Shield != null)
            {
                this.Shield.SetActive(false);
            }
        }

        // With more than seven listed enemies the new one is removed. Destroy takes effect after
        // the current frame, so the rest of Awake still runs.
        if(Character3.enemyList.Count > 7)
        {
            Destroy(this.gameObject);
        }

        spawnOffset = new Vector3(5f, 5f, 0f);
        toCenter = new Vector3(0f, 5f, 0f);
        toCenter2 = new Vector3(0f, 1f, 0f);
        verticalVector = Vector3.zero;

        // Hydra heads use the CharacterController on their root, and only when already parented;
        // unparented heads get it later in Update.
        if (controller == null)
        {
            if (!isHydraHead)
            {
                controller = GetComponent<CharacterController>();
            }
            else
            {
                if(transform.parent != null)
                {
                    controller = transform.root.gameObject.GetComponent<CharacterController>();
                }
            }
        }

        giant = false;

        // Child enemies and challenge-map enemies lose any colour set in the Inspector and get a
        // fresh pick from DefineColor, plus deeper fall limits and a 300 attack range.
        if (this.transform.parent != null || Character3.inChallengeMap)
        {
            offsetFromPlayerStartingHeight = 100f;
            lowerLimitValue = 200f;
            maxDistance = 300f;
            blue = false;
            red = false;
            green = false;
            noColor = false;
            DefineColor();
        }

        // Fixed colours from the Inspector are applied here; redOnly forces red before SetColor.
        if (!isComposite)
        {
            if (redOnly)
            {
                red = true;
                SetColor();
            }
            if (noColor || blue || green)
            {
                SetColor();
            }
        }       

        // Taken after any position changes above, so DestroyCheck measures falls from here.
        spawnHeight = this.transform.position.y;
    }
    /// <summary>
    /// Runs each frame. Bookkeeping (death checks, name, list registration, shield and colour)
    /// comes first; movement and behaviour run only while the game is unpaused and not in a story
    /// or eyecatcher; flung movement is handled last.
    /// </summary>
    void Update()
    {
        DestroyCheck();

        // Builds the status tag from the active conditions in a fixed order, for example burned
        // and frozen give "[Burned][Frozen]".
        if (poisoned || frozen || burned)
        {
            conditionName = emptyString;

            if (burned)
            {
                conditionName = "[Burned]";
            }
            if (poisoned)
            {
                message.Clear();
                message.Append(conditionName);
                message.Append("[Poisoned]");
                conditionName = message.ToString();
            }
            if (frozen)
            {
                message.Clear();
                message.Append(conditionName);
                message.Append("[Frozen]");
                conditionName = message.ToString();
            }
        }
        else
        {
            conditionName = emptyString;
        }

        RewriteEnemyName();

        // A hydra head with no controller is either still loose, then moved to the origin and
        // attached by ArrangeHydraHeads, or already attached, then it takes the root's controller.
        if(isHydraHead && controller == null)
        {
            if(transform.parent == null)
            {
                transform.position = Vector3.zero;
                ArrangeHydraHeads();
            }
            else
            {
                controller = transform.root.gameObject.GetComponent<CharacterController>();
            }            
        }

        // Growth of a hydra body renames the body and every head once per size increase; lastSize
        // stops it repeating on frames where the scale did not change.
        if(isHydraBody)
        {
            if(lastSize < transform.localScale.x)
            {
                ChangeName();
                foreach(GameObject head in HydraHeads)
                {
                    ChangeName(head);
                }
                lastSize = transform.localScale.x;
            }           
        }

        // Character3.EnemyDodged is a single shared value, so while it is set every enemy ends its
        // dash. Mismatched impact colliders are also treated as a finished dash.
        if(Character3.EnemyDodged != null || ImpactPointLeftCollider.enabled != ImpactPointRightCollider.enabled)
        {
            DashEnd();
        }

        // While dragged by a slash the enemy floats and moves 15 units along the slash's forward
        // per frame. transform.forward has length 1, so Move caps each step to 10.
        if(DraggingObject != null && Time.timeScale > 0)
        {           
            verticalVelocity = 0f;

            Move(this.transform.position + dragObjectForward * 15 - this.transform.position);
        }

        // Registration in Character3.enemyList runs every 0.2 s and only while no enemy barrier is
        // active; hydra bodies are never listed.
        if(addToListTimer <= 0f)
        {
            addToListTimer = 0.2f;

            if (!isHydraBody && !Character3.enemyList.Contains(this.gameObject) && Character3.enemyBarrierTimer <= 0)
            {
                // Key carriers, whose root and own name both contain "Key", join only when closer
                // than 40, flung, or after CheckForPlayer saw the player. Other enemies join at
                // once unless their own name contains "Key".
                if (this.transform.root.name.Contains("Key") && this.transform.name.Contains("Key"))
                {                    
                    if (raycastTimer <= 0 && !noRaycasting)
                    {
                        raycastTimer = 0.2f;
                        CheckForPlayer();
                    }

                    if (Vector3.Distance(Character3.playerPosition, this.transform.position) < 40f || fling || enemyWithKeyFoundPlayer)
                    {
                        Character3.enemyList.Add(this.gameObject);
                        isInEnemyList = true;
                    }
                }
                else if (!this.transform.name.Contains("Key"))
                {                   
                    Character3.enemyList.Add(this.gameObject);
                    isInEnemyList = true;
                }
            }

            // Key carriers are also tracked in EnemiesWithKey and ChallengeEnemyList; Contains
            // checks keep each list free of duplicates.
            if (this.transform.root.name.Contains("Key"))
            {
                if (!Character3.EnemiesWithKey.Contains(this.gameObject) && !destroyCalled)
                {
                    Character3.EnemiesWithKey.Add(this.gameObject);

                    // Under the root named exactly "EnemiesWithKey", the enemy raises the global
                    // enemyLevel to HorizonLevel + 8, gains 200 life, re-picks its colour and
                    // detaches. After that its root is itself, so later root-name checks see its
                    // own name.
                    if(this.transform.root.name == "EnemiesWithKey")
                    {
                        noRaycasting = true;
                        Character3.enemyLevel = Character3.HorizonLevel + 8;
                        enemyLifeTotal = enemyLifeTotal + 200;                        
                        changeColor = true;
                        noColor = false;                        
                        this.transform.parent = null;
                    }                    
                }

                if (!Character3.ChallengeEnemyList.Contains(this.gameObject))
                {
                    Character3.ChallengeEnemyList.Add(this.gameObject);
                }
            }
        }

        // Every enemy rewrites the shared count from the list size, which undoes the manual
        // increments made in Ability.
        Character3.enemyCount = Character3.enemyList.Count; 

        ShieldCheck();

        DefineColor();
        
        // Wasps fly and count as grounded unless flung; everyone else takes the controller's value
        // each frame, which overrides any earlier CheckGround result.
        if ((isWasp || isBigWasp) && !fling)
        {
            grounded = true;
        }
        else
        {
            grounded = controller.isGrounded;
        }

        // During a story with an active barrier, the main block below does not run, so gravity is
        // applied here for enemies that are airborne or playing a hit or launch animation.
        if (KeepOnAirTimer <= 0 && !giant)
        {
            if (!grounded || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
            {
                if (Time.timeScale > 0 && CameraFollow3.EyecatcherTimer <= 0 && !fling && Character3.TellingStory && Character3.enemyBarrierTimer > 0)
                {
                    ApplyGravity();
                }
            }

        }

        // Main behaviour block. Frozen, flung and story states skip it entirely, and so does a
        // paused game (timeScale 0).
        if (Time.timeScale > 0 && CameraFollow3.EyecatcherTimer <= 0 && !frozen && !fling && !Character3.TellingStory)
        {
            // Recovers the controller if it was lost, for every enemy except hydra heads, which
            // borrow the root's controller.
            if (controller == null && !isHydraHead)
            {
                controller = GetComponent<CharacterController>();
            }

            // While airborne, a short raycast every 0.5 s can mark the enemy grounded even when
            // the controller does not report it.
            if (timeToCheckGround <= 0 && !grounded)
            {
                CheckGround();
                timeToCheckGround = 0.5f;
                launched = false;
            }

            if (!grounded || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
            {
                ApplyGravity();
            }

            // Each grounded frame refreshes the launch ceiling to 15 units above the current
            // position.
            if (grounded && !fling)
            {
                targetHeight = new Vector3(0f, this.transform.position.y + 15f, 0f);
                smallReward = false;
            }
            // Above the ceiling, upward motion is removed so a launch peaks near targetHeight.
            if (this.transform.position.y > targetHeight.y && !fling)
            {
                offDirection.y = 0f;

                if (verticalVelocity > 0)
                {
                    verticalVelocity = 0f;
                }
            }

            if (!giant)
            {
                // While KeepOnAirTimer runs, an enemy below the player is snapped up to the
                // player's height; hydra heads are left where they are because they move with the
                // body.
                if (KeepOnAirTimer > 0 && !grounded)
                {
                    if (this.transform.position.y < Character3.playerPosition.y && !fling)
                    {
                        targetHeight.y = Character3.playerPosition.y;
                        targetHeight.x = this.transform.position.x;
                        targetHeight.z = this.transform.position.z;

                        if (!isHydraHead)
                        {
                            this.transform.position = targetHeight;
                        }
                    }
                }
            }

            // A hit while airborne extends the shared air time by onAirDelay, clamped to the range
            // 0 to onAirDelay, so it never grows past one second.
            if (hit)
            {
                if (!grounded && !totem)
                {
                    Character3.enemyOnAirTimer = Character3.enemyOnAirTimer + onAirDelay;
                    Character3.enemyOnAirTimer = Mathf.Clamp(Character3.enemyOnAirTimer, 0, onAirDelay);
                }
            }

            // An enemy kept in the air close to the player sets the shared timer to 0.2 s and
            // flags it as close.
            if (KeepOnAirTimer > 0 && enemyDistance <= minDistance && !totem)
            {
                Character3.enemyOnAirTimer = 0.2f;
                Character3.enemyOnAirIsClose = true;
            }

            if (KeepOnAirTimer <= 0 && !giant)
            {
                ApplyGravity();
            }

            if(totem)
            {
                TotemBehaviour();
            }

            if (!totem && !hit)
            {
                if (grounded || isWasp || isBigWasp)
                {
                    DefaultBehaviour();
                }
            }

            if (hit)
            {
                HitBehaviour();
            }

            if(grounded || isWasp || isBigWasp)
            {
                AttackBehaviour();
            }

            // Green giants keep growing each frame until giantScale reaches the current cap; Grow
            // also waits for regrowTimer.
            if (green && giant && giantScale < maxCurrentScale)
            {
                Grow();
            }

            enemyHit = hit;
        }

        // Flung enemies drift along offDirection under gravity. The flight ends on landing, or for
        // hydra heads when flingTimer runs out, unless a hit state is still active.
        if (fling)
        {
            KeepOnAirTimer = 0f;
            launched = false;

            if(timeToCheckGround <= 0)
            {
                CheckGround();
                timeToCheckGround = 0.5f;
            }

            ApplyGravity();

            if(!grounded)
            {
                // offDirection after Fling can be around 150 units long, so this step is usually
                // capped to 10 by Move.
                Move(offDirection * 5 * Time.deltaTime);
            }           

            if(grounded || (isHydraHead && flingTimer <= 0))
            {
                if (!hit1 && !hit2 && !beenHit)
                {
                    fling = false;
                }
            }            
        }       
    }
    /// <summary>
    /// Handles the timed parts at the fixed step: animator sync, health display, growth, burns,
    /// freezing and all countdowns. Inside FixedUpdate, Time.deltaTime returns the fixed step
    /// length.
    /// </summary>
    void FixedUpdate()
    {       
        Animating(grounded, run, attack1, attack2, hit1, hit2, launched);

        // When the player targets one of this enemy's children, this enemy's life and name are
        // shown as the current target.
        if (Character3.currentTargetObject != null)
        {
            if(Character3.currentTargetObject.transform.parent != null)
            {
                if (Character3.currentTargetObject.transform.parent == this.gameObject.transform)
                {
                    Character3.currentEnemyHealth = enemyLifeTotal;
                    Character3.enemyName = thisName;
                }
            }            
        }

        if(regrowTimer > 0)
        {
            regrowTimer -= Time.deltaTime;
        }

        // Once growth hits its cap and regrowTimer ends, the cap rises by 5 up to 5 per spell:
        // with 3 spells it steps 5, 10, 15.
        if(regrowTimer <= 0 && giantScale >= maxCurrentScale && maxCurrentScale < (5 * Character3.numberOfSpells))
        {
            maxCurrentScale = maxCurrentScale + 5;
            regrowTimer = 10f;
        }

        if(addToListTimer > 0)
        {
            addToListTimer -= Time.deltaTime;
        }

        // The hydra body only ages its head-spawn delay outside story scenes; CheckNullHeads waits
        // for it before killing a headless body.
        if(hydraHeadsSpawnDelay > 0)
        {
            if(isHydraBody && !Character3.TellingStory)
            {
                hydraHeadsSpawnDelay -= Time.deltaTime;
            }
        }
       
        // A burn deals 5 damage every 2 s, pausing while the launch animation plays, and keeps a
        // single flames object attached under the spell point's parent.
        if(burned)
        {
            if(burnTimer >= 0f)
            {
                burnTimer -= Time.deltaTime;
            }
            
            if(burnTimer <= 0f)
            {
                if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
                {
                    burnTimer = 2f;

                    TakeDamage(5, false);

                    BurnEffect.transform.position = this.transform.position + toCenter;
                    Instantiate(BurnEffect);
                }
            }

            if (FlamesObject == null)
            {
                Flames.transform.position = Vector3.zero;
                FlamesObject = Instantiate(Flames, spellAttackPoint.transform.parent.transform);
            }
        }

        // Freezing ends when frozenTimer passes zero: the ice is destroyed, animation speed
        // returns and an ice-break effect spawns.
        if(frozenTimer > 0)
        {
            frozenTimer -= Time.deltaTime;

            if(frozenTimer <= 0)
            {
                frozen = false;
                anim.speed = defaultAnimationSpeed;
                Destroy(IceObject);
                IceBreak.transform.position = this.transform.position + toCenter;
                Instantiate(IceBreak);
            }
        }

        // The frozen state follows the ice object. With ice present the animator is stopped, and
        // without it the enemy is unfrozen, so destroying the ice from elsewhere also ends the
        // freeze.
        if(IceObject == null)
        {
            frozen = false;
            anim.speed = defaultAnimationSpeed;
            Destroy(IceObject);           
        }
        else
        {
            frozen = true;
            anim.speed = 0f;
        }

        if (raycastTimer > 0)
        {
            raycastTimer -= Time.deltaTime;
        }

        if (flingTimer > 0)
        {
            flingTimer -= Time.deltaTime;
        }

        if(fling)
        {
            if(flingTimer <= 0)
            {
                fling = false;

                if (isWasp || isBigWasp)
                {
                    launched = false;
                    grounded = true;
                }
            }
        }

        if(timeToCheckGround > 0)
        {
            timeToCheckGround -= Time.deltaTime;
        }

        if (enemyCounterTimer > 0)
        {
            enemyCounterTimer -= Time.deltaTime;
        }

        if (hitSoundTimer > 0)
        {
            hitSoundTimer -= Time.deltaTime;
        }

        if (KeepOnAirTimer > 0)
        {
            KeepOnAirTimer -= Time.deltaTime;
        }

        // Attack cooldown only counts down while the player is within maxDistance, so far-away
        // enemies stay ready but do not attack.
        if (enemyDistance < maxDistance)
        {
            if (timeToAttack > 0)
            {
                timeToAttack -= Time.deltaTime;
            }            
        }

        // Once the attack timer is spent, both hit flags are cleared so the Animator leaves the
        // hit state.
        if (timeToAttack <= 0)
        {
            hit1 = false;
            hit2 = false;
        }

        // The ability countdown pauses while a hit or launch animation plays, so being juggled
        // delays abilities.
        if (abilityTime > 0)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
                    {
                        abilityTime -= Time.deltaTime;
                    }
                }
            }
        }        

        if (abilityEffectTimer > 0)
        {
            abilityEffectTimer -= Time.deltaTime;
        }

        if (abilityEffectTimer <= 0)
        {
            abilityEffectRED.SetActive(false);
            abilityEffectBLUE.SetActive(false);
            abilityEffectGREEN.SetActive(false);
        }

        if (damageTimer > 0)
        {
            damageTimer -= Time.deltaTime;
        }

        // During a singularity, energy pickups spawn when the player is close enough: within 40
        // with fewer than 2 moons, 60 with exactly 2, and 240 with more.
        if (Character3.singularityTimer > 0 && damageTimer % 0.2f == 0)
        {
            if (((Vector3.Distance(this.transform.position, Character3.playerPosition) < 40f) && Character3.numberOfMoons < 2f)
                || ((Vector3.Distance(this.transform.position, Character3.playerPosition) < 60f) && Character3.numberOfMoons == 2f)
                || ((Vector3.Distance(this.transform.position, Character3.playerPosition) < 240f) && Character3.numberOfMoons > 2f))
            {
                SpawnAroundEnemy(Energy);
            }
        }

        // The push pause set by Push counts down only while the enemy is grounded or flying, so an
        // enemy in mid-air keeps the pause until it lands.
        if (offDirectionTimer > 0)
        {
            if (grounded || isWasp || isBigWasp)
            {
                offDirectionTimer -= Time.deltaTime;
            }
        }

        // flashTime advances in unscaled time, so flashes end even while the game is slowed or
        // paused. For example, FlashColor sets flashTime to 0; once it reaches 0.1, the checks
        // below set and then clear Flash in the same step and ResetColor runs.
        if (flashTime < flashTimeBase || this.renderer1.sharedMaterial == outlinerWHITE)
        {
            if(!Flash)
            {
                flashTime += Time.unscaledDeltaTime;
            }            
        }

        if (flashTime >= flashTimeBase && !Flash)
        {
            Flash = true;
        }

        if (flashTime >= flashTimeBase && Flash)
        {
            Flash = false;
            ResetColor();
        }        
    }
    /// <summary>
    /// Copies the action flags into Animator bool parameters of the same names; the moving
    /// parameter receives the run flag.
    /// </summary>
    void Animating(bool grounded, bool moving, bool attack1, bool attack2, bool hit1, bool hit2, bool launched)
    {
        anim.SetBool("grounded", grounded);
        anim.SetBool("moving", moving);
        anim.SetBool("attack1", attack1);
        anim.SetBool("attack2", attack2);
        anim.SetBool("hit1", hit1);
        anim.SetBool("hit2", hit2);
        anim.SetBool("launched", launched);
    }
    /// <summary>
    /// Flings only enemies smaller than the player's horizonDamageScale, or any enemy once that
    /// scale reaches 20, and not during a story unless a barrier is active.
    /// </summary>
    void Fling(bool flyTowardsTarget = false)
    {
        if (size < Character3.horizonDamageScale || Character3.horizonDamageScale >= 20)
        {
            if (!Character3.TellingStory || (Character3.TellingStory && Character3.enemyBarrierTimer > 0))
            {
                flingTimer = 4f;
                timeToCheckGround = 0.5f;

                // With the argument set, the enemy gets no upward kick, a 3 s ground-check delay,
                // and a direction away from the player of length 15 before the ×10 below.
                if (flyTowardsTarget)
                {
                    verticalVelocity = 0f;
                    timeToCheckGround = 3f;
                    offDirection = (this.transform.position - Character3.playerPosition).normalized * 15f;
                }
                else
                {
                    // Otherwise, an enemy within 250 of an active pit is aimed at it horizontally;
                    // the vertical part of offDirection keeps its old value.
                    if (Character3.Pit && Character3.pitPosition != Vector3.zero && Vector3.Distance(this.transform.position, Character3.pitPosition) < 250f)
                    {
                        Vector3 toCenter = (Character3.pitPosition - this.transform.position).normalized;
                        offDirection.x = toCenter.x;
                        offDirection.z = toCenter.z;
                    }

                    verticalVelocity = 5f;
                }

                // Scaling happens after the branch, so the Grab case ends with a horizontal length
                // of 150 and the pit case with 10.
                offDirection.x = offDirection.x * 10f;
                offDirection.z = offDirection.z * 10f;

                goVector = offDirection;

                launched = false;
                attack1 = false;
                attack2 = false;

                // The first step is taken only when grounded or more than 20 away from the player;
                // Update carries the flight on after that.
                if (grounded || Vector3.Distance(this.transform.position, Character3.playerPosition) > 20f)
                {
                    Move(goVector * Time.deltaTime);
                }

                EnemyPieces.transform.position = this.transform.position + toCenter;

                // Enemies scaled above 1 get their debris three times higher so it appears at
                // their larger centre.
                if (this.transform.localScale.x > 1)
                {
                    EnemyPieces.transform.position = this.transform.position + toCenter * 3f;
                }

                EnemyPieces.transform.forward = this.transform.forward;
                EnemyPieces.transform.localScale = this.transform.localScale;
                Instantiate(EnemyPieces);

                FlashColor();

                if (EnemyHitSound != null && !destroyCalled && audioSource != null)
                {
                    audioSource.PlayOneShot(EnemyHitSound, 1.5f);
                }
                
                anim.Play("Armature|lauched");

                // Set last, so the Update fling block starts on the next frame with flingTimer at
                // 4 s.
                fling = true;
            }
        }       
    }    
    /// <summary>
    /// Spawns a colour-specific volley. ShardCount follows the spell count, clamped to 1-4; with
    /// zero spells it keeps its previous value, raised to 1 from the initial 0.
    /// </summary>
    public void ShardAttack()
    {
        if(BeamSound != null && !destroyCalled)
        {
            audioSource.PlayOneShot(BeamSound, 1.0f);
        }

        // Default aim from enemy to player at the same raised height; the red and green branches
        // replace it with a flat direction to the predicted player step.
        offsetDir = ((Character3.playerPosition + toCenter) - (this.transform.position + toCenter)).normalized;

        // Skipped only for a totem while a barrier is active.
        if (!(Character3.enemyBarrierTimer > 0) || !totem)
        {
            // With no fragment prefab yet, ShardBurst only picks one, so the first call after
            // spawning can fire nothing.
            if (FragmentAttack != null)
            {
                if (Character3.numberOfSpells != 0)
                {
                    ShardCount = Character3.numberOfSpells;
                }

                if (ShardCount < 1)
                {
                    ShardCount = ShardCount + 1;
                }

                if (ShardCount > 4)
                {
                    ShardCount = 4;
                }

                if (red)
                {
                    Vector3 shardPositionReference = StepPrediction.playerNextPosition;

                    // Red splits the distance to the predicted step into ShardCount parts, for
                    // example 80 / 4 = 20.
                    distanceFraction = (Vector3.Distance(spellAttackPoint.transform.position, shardPositionReference)) / ShardCount;

                    redShardHeightSpot = this.transform.position + redShardOffset;

                    if (Character3.numberOfSpells != 0)
                    {
                        offsetDir = (shardPositionReference - spellAttackPoint.transform.position).normalized;
                        offsetDir.y = 0;
                        EnemyAimRed.transform.position = Character3.playerPosition;
                        Instantiate(EnemyAimRed);

                        FragmentAttack = EnemyFragmentAttackRED;
                        FragmentAttack.transform.position = Character3.playerPosition + redShardOffset;
                        FragmentAttack.transform.forward = Vector3.down;
                        Instantiate(FragmentAttack);

                        // Extra red shards go along the aim line at (i + 2) parts: with a part of
                        // 20 they land 60, 80 and 100 from the enemy. Each aim mark is at ground
                        // level, with its shard 40 units above it.
                        for (int i = 1; i < ShardCount; i++)
                        {
                            EnemyAimRed.transform.position = this.transform.position + (offsetDir) * (distanceFraction * (i + 2));
                            Instantiate(EnemyAimRed);
                            FragmentAttack.transform.position = redShardHeightSpot + (offsetDir) * ((distanceFraction * (i + 2)));
                            FragmentAttack.transform.forward = Vector3.down;
                            Instantiate(FragmentAttack);
                        }
                    }
                    else
                    {
                        EnemyAimRed.transform.position = Character3.playerPosition;
                        Instantiate(EnemyAimRed);
                        FragmentAttack.transform.position = Character3.playerPosition + redShardOffset;
                        FragmentAttack.transform.forward = Vector3.down;
                        Instantiate(FragmentAttack);
                    }
                }

                if (blue)
                {
                    // Integer division: 4 shards give 90° steps and 3 give 120°.
                    float angle = 360 / ShardCount;

                    if (Character3.numberOfSpells != 0)
                    {
                        // Blue places aim markers evenly on a circle around the player of radius
                        // 1.5 × minDistance, 45 by default, each facing the player. This branch
                        // spawns only markers, no fragment.
                        for (int i = 1; i <= ShardCount; i++)
                        {                            
                            pointAroundPlayer.x = Character3.playerPosition.x + Mathf.Sin((angle * i) * Mathf.Deg2Rad) * (minDistance * 1.5f);
                            pointAroundPlayer.y = Character3.playerPosition.y;
                            pointAroundPlayer.z = Character3.playerPosition.z + Mathf.Cos((angle * i) * Mathf.Deg2Rad) * (minDistance * 1.5f);
                            EnemyAimBlue.transform.position = pointAroundPlayer;
                            EnemyAimBlue.transform.forward = -(pointAroundPlayer - Character3.playerPosition).normalized;
                            Instantiate(EnemyAimBlue);
                        }
                    }
                    else
                    {
                        FragmentAttack.transform.position = spellAttackPoint.transform.position + toCenter2;
                        FragmentAttack.transform.forward = offsetDir;
                        Instantiate(FragmentAttack);
                    }
                }

                if (green)
                {
                    Vector3 shardPositionReference = StepPrediction.playerNextPosition;
                    distanceFraction = (Vector3.Distance(spellAttackPoint.transform.position, shardPositionReference)) / ShardCount;
                    // Green markers follow the same line as red but start from the spell point at
                    // the player's height.
                    Vector3 lastPosition = spellAttackPoint.transform.position;
                    lastPosition.y = Character3.playerPosition.y;

                    if (Character3.numberOfSpells != 0)
                    {
                        offsetDir = (shardPositionReference - spellAttackPoint.transform.position).normalized;
                        offsetDir.y = 0f;
                        EnemyAimGreen.transform.position = Character3.playerPosition;
                        Instantiate(EnemyAimGreen);

                        for (int i = 1; i < ShardCount; i++)
                        {
                            EnemyAimGreen.transform.position = lastPosition + (offsetDir) * (distanceFraction * (i + 2));
                            Instantiate(EnemyAimGreen);
                        }
                    }
                    else
                    {
                        EnemyAimGreen.transform.position = Character3.playerPosition;
                        Instantiate(EnemyAimGreen);
                    }
                }

                // Shard bursts are fired by uncoloured enemies and, in addition to their colour
                // volley, by wasps and bipeds.
                if ((!red && !green && !blue) || isWasp || isBiped)
                {
                    ShardBurst();
                }
            }
            else
            {
                ShardBurst();
            }
        }
    }
    /// <summary>
    /// Fires one fragment from the spell point along offsetDir; with no prefab chosen yet it only
    /// chooses one and returns.
    /// </summary>
    void ShardBurst()
    {
        if (FragmentAttack == null)
        {
            SetFragment();
            return;
        }

        FragmentAttack.transform.position = spellAttackPoint.transform.position + toCenter2;
        FragmentAttack.transform.forward = offsetDir;
        Instantiate(FragmentAttack);
    }
    /// <summary>
    /// Priority when several colours are set: red, then green, then blue, then the no-colour
    /// fragment.
    /// </summary>
    void SetFragment()
    {
        if (red)
        {
            FragmentAttack = EnemyFragmentAttackRED;
        }
        else
        {
            if (green)
            {
                FragmentAttack = EnemyFragmentAttackGREEN;
            }
            else
            {
                if (blue)
                {
                    FragmentAttack = EnemyFragmentAttackBLUE;
                }
                else
                {
                    FragmentAttack = EnemyFragmentAttackNoColor;
                }
            }
        }
    }  
    /// <summary>
    /// Resolves attack1. ranAttack comes from Random.Range(1, 10), so 1-4 (four of nine rolls) fire
    /// shards unless the enemy was hit during the attack. Other rolls charge, but only for listed,
    /// ordinary enemies; giants, golems, hydras and totems fire shards instead.
    /// </summary>
    public void EnemyAttack()
    {
        attack1 = false;

        if (ranAttack < 5 && !beenHit)
        {
            if (BeamSound != null && !destroyCalled)
            {
                audioSource.PlayOneShot(BeamSound, 1.0f);
            }

            offsetDir = ((Character3.playerPosition + toCenter) - (this.transform.position + toCenter)).normalized;

            // Green giants shake the camera with their attack.
            if (green && giant)
            {
                CameraFollow3.cameraShakeTimer = 0.2f;
                offsetDir = ((Character3.playerPosition + toCenter) - (this.transform.position + toCenter)).normalized;
            }

            ShardAttack();
        }
        else
        {
            if (isInEnemyList && !totem && !giant && !isGolem && !isHydraHead && !isHydraBody)
            {                
                ChargeBehaviour();
            }
            else
            {
                ShardAttack();
            }
        }
    }
    /// <summary>
    /// Spawns the colour's ability effect under the enemy; red shows it only while fewer than 5
    /// enemies are counted.
    /// </summary>
    public void AbilityStart()
    {
        if (!totem)
        {
            if (red)
            {
                if (Character3.enemyCount < 5)
                {
                    Instantiate(abilityEffectRED2, this.transform);
                }
            }
            if (blue)
            {
                Instantiate(abilityEffectBLUE2, this.transform);
            }

            if (green)
            {
                Instantiate(abilityEffectGREEN2, this.transform);
            }
        }
    }    
    /// <summary>
    /// Prepares a dash. The impact points are shown with their colliders still off, a ground mark
    /// is placed at the player, and the target is stored unless the player position is still the
    /// zero vector.
    /// </summary>
    public void DashGroundMark()
    {
        burnTimer = 2f;

        ImpactPointLeft.SetActive(true);
        ImpactPointRight.SetActive(true);
        ImpactPointLeftCollider.enabled = false;
        ImpactPointRightCollider.enabled = false;
        beenHit = false;

        offsetDir = ((Character3.playerPosition + toCenter) - (this.transform.position + toCenter)).normalized;
        offsetDir.y = 0;

        YellowGroundMark.transform.position = Character3.playerPosition;
        Instantiate(YellowGroundMark);

        Character3.preemptive = 1f;

        if(Character3.playerPosition != Vector3.zero)
        {
            chargeTargetPoint = Character3.playerPosition + toCenter;
        }       
    }
    /// <summary>
    /// First dash hit. Unless the enemy is a giant or was hit during the dash, both impact
    /// colliders turn on. The enemy faces the target on the flat plane and dashes there in one
    /// uncapped Move if it is within maxDistance; otherwise it fires a no-colour shard and returns
    /// to idle.
    /// </summary>
    public void DashImpact1()
    {
        attack2 = false;

        if (ImpactPointLeft != null && !giant && !beenHit)
        {
            ImpactPointLeft.SetActive(true);

            if (ImpactPointLeftCollider != null)
            {
                ImpactPointLeftCollider.enabled = true;
            }
            if (ImpactPointRightCollider != null)
            {
                ImpactPointRightCollider.enabled = true;
            }
        }

        if(spellAttackPoint != null)
        {
            // Multiplying by Time.deltaTime only shortens the vector; setting transform.forward
            // uses its direction alone.
            forwardToDash = ((chargeTargetPoint) - (spellAttackPoint.transform.position + toCenter)).normalized * Time.deltaTime;
        }        

        forwardToDash.y = 0f;
        this.transform.forward = forwardToDash;

        if (chargeTargetPoint != Vector3.zero && Vector3.Distance(this.transform.position, chargeTargetPoint) < maxDistance)
        {
            Move(chargeTargetPoint - (this.transform.position + toCenter), true);
        }
        else
        {
            if (EnemyFragmentAttackNoColor != null)
            {
                EnemyFragmentAttackNoColor.transform.position = spellAttackPoint.transform.position + toCenter2;
                EnemyFragmentAttackNoColor.transform.forward = offsetDir;
                Instantiate(EnemyFragmentAttackNoColor);
                anim.Play("Armature|still");
            }
        }

        if (audioSource != null)
        {
            // Integer roll 0-9 split by the comparisons: 0-2 play sound 1, 3-4 sound 2, 5-7 sound
            // 3, 8-9 sound 4.
            int playHitSound = Random.Range(0, 10);

            if (playHitSound < 2.5f)
            {
                audioSource.PlayOneShot(hitSound1, 1f);
            }

            if (playHitSound >= 2.5f && playHitSound < 5)
            {
                audioSource.PlayOneShot(hitSound2, 1f);
            }

            if (playHitSound >= 5 && playHitSound < 7.5f)
            {
                audioSource.PlayOneShot(hitSound3, 1f);
            }

            if (playHitSound >= 7.5f)
            {
                audioSource.PlayOneShot(hitSound4, 1f);
            }

            audioSource.PlayOneShot(DashAttackSound, 5f);
        }
    }
    /// <summary>
    /// Second dash hit: it re-enables both colliders, and with no captured target it fires the
    /// fallback shard.
    /// </summary>
    public void DashImpact2()
    {
        if (ImpactPointRight != null && !giant && !beenHit)
        {
            ImpactPointRight.SetActive(true);

            if (ImpactPointLeftCollider != null)
            {
                ImpactPointLeftCollider.enabled = true;
            }
            if (ImpactPointRightCollider != null)
            {
                ImpactPointRightCollider.enabled = true;
            }
        }

        if (chargeTargetPoint == Vector3.zero && EnemyFragmentAttackNoColor != null)
        {
            EnemyFragmentAttackNoColor.transform.position = spellAttackPoint.transform.position + toCenter2;
            EnemyFragmentAttackNoColor.transform.forward = offsetDir;
            Instantiate(EnemyFragmentAttackNoColor);
        }

        if (audioSource != null)
        {
            audioSource.PlayOneShot(DashAttackSound2, 5f);
        }
    }
    /// <summary>
    /// Hides the impact points and turns their colliders off; Update also calls it whenever the two
    /// colliders disagree or a dash was blocked.
    /// </summary>
    public void DashEnd()
    {
        if(ImpactPointLeft != null && ImpactPointRight != null)
        {
            ImpactPointLeft.SetActive(false);
            ImpactPointRight.SetActive(false);

            if (ImpactPointLeftCollider != null)
            {
                ImpactPointLeftCollider.enabled = false;
            }
            if (ImpactPointRightCollider != null)
            {
                ImpactPointRightCollider.enabled = false;
            }
        }       

        beenHit = false;
    }
    /// <summary>
    /// Runs the ability and rolls the next delay. Random.Range(3, 10) gives 3-9, times the
    /// close-enemy count, with a floor of 2, then a range of 1 to 5; red always gets 1. For
    /// example, 2 close enemies and a roll of 4 give 8, then 5.
    /// </summary>
    public void Ability()
    {
        attack2 = false;

        // A hydra body uses every ability call to add a head, on top of any colour ability below.
        if(isHydraBody)
        {
            SpawnHydraHead();
        }

        if (!totem)
        {
            if(Character3.numberOfSpells != 0)
            {
                abilityTime = Random.Range(3, 10) * Character3.CloseEnemyList.Count;
            }
            else
            {
                abilityTime = Random.Range(3, 10);
            }

            if (abilityTime < 2)
            {
                abilityTime = 2;
            }

            // Blue rolls again without the floor of 2, so an empty close list gives 0, raised to 1
            // below.
            if (blue)
            {
                if (Character3.numberOfSpells != 0)
                {
                    abilityTime = Random.Range(3, 10) * Character3.CloseEnemyList.Count;
                }
                else
                {
                    abilityTime = Random.Range(3, 10);
                }
            }

            if (red)
            {
                abilityTime = 1f;
            }

            if (abilityTime < 1)
            {
                abilityTime = 1;
            }

            if (abilityTime > 5)
            {
                abilityTime = 5;
            }

            if (red)
            {
                if(Character3.enemyCount < 5)
                {
                    abilityEffectRED.SetActive(true);
                    abilityEffectTimer = 0.5f;
                }

                // Red summons up to two more enemies, each only while the list holds fewer than 5.
                // The second also needs spells, starlight or the book. The caster lists itself
                // first so the count check includes it.
                if(Spawn != null)
                {
                    if(Character3.enemyList.Count < 5)
                    {                        
                        Character3.enemyCount = Character3.enemyCount + 1;

                        if (!isHydraBody && !Character3.enemyList.Contains(this.gameObject))
                        {
                            Character3.enemyList.Add(this.gameObject);
                            isInEnemyList = true;
                        }

                        Character3.enemyCount = Character3.enemyList.Count;

                        Instantiate(Spawn, this.transform.position + spawnOffset, this.transform.rotation);
                        CameraFollow3.cameraShakeTimer = 0.2f;
                    }
                    
                    if(Character3.enemyList.Count < 5)
                    {                       
                        if ((Character3.numberOfSpells > 0 || Character3.starlight || PlayerPrefs.GetInt("BookOfKnowledge") > 0))
                        {
                            Character3.enemyCount = Character3.enemyCount + 1;

                            if (!isHydraBody && !Character3.enemyList.Contains(this.gameObject))
                            {
                                Character3.enemyList.Add(this.gameObject);
                                isInEnemyList = true;
                            }

                            Character3.enemyCount = Character3.enemyList.Count;

                            Instantiate(Spawn, this.transform.position + spawnOffset, this.transform.rotation);
                            CameraFollow3.cameraShakeTimer = 0.2f;
                        }
                    }                                         
                    
                    // If the list is full after summoning, red falls back to a shard attack in the
                    // same call.
                    if (Character3.enemyList.Count >= 5)
                    {
                        ShardAttack();
                    }
                }
            }

            if (blue)
            {
                // Blue places four frost objects at one random radius of 10-20 on the world ±x and
                // ±z axes. At most 2 such circles exist at once, tracked by the shared
                // frostCircleCount.
                if (Character3.frostCircleCount < 2)
                {
                    Character3.frostCircleCount = Character3.frostCircleCount + 1;

                    abilityEffectBLUE.SetActive(true);
                    abilityEffectTimer = 0.5f;

                    float randomDistance = Random.Range(10f, 20f);
                    
                    Instantiate(Frost, this.transform.position + new Vector3(randomDistance, 0f, 0f), Quaternion.Euler(0, 180, 0));
                    Instantiate(Frost, this.transform.position + new Vector3(0f, 0f, randomDistance), Quaternion.Euler(0, 90, 0));
                    Instantiate(Frost, this.transform.position + new Vector3(-randomDistance, 0f, 0f), Quaternion.Euler(0, 0, 0));
                    Instantiate(Frost, this.transform.position + new Vector3(0f, 0f, -randomDistance), Quaternion.Euler(0, -90, 0));
                    CameraFollow3.cameraShakeTimer = 0.2f;

                }
                else
                {
                    ShardAttack();
                }
            }

            // Green turns the enemy into a giant, or lets an existing giant grow further. The
            // number of giants is capped by the spell count, so with no spells the check fails and
            // green fires shards.
            if (green &&
                (!giant || (giant && regrowTimer <= 0 && giantScale < maxCurrentScale)) &&
                Character3.totalOfGiants < Character3.numberOfSpells)
            {
                // totalOfGiants rises only on the first transformation; DestroyThisEnemy lowers it
                // when a giant dies.
                if (!giant)
                {
                    Character3.totalOfGiants = Character3.totalOfGiants + 1;
                }
                giant = true;
                regrowTimer = 10f;

                defaultAnimationSpeed = 0.8f;
                anim.speed = defaultAnimationSpeed;
                maxDistance = 800;
                minDistance = 100;

                abilityEffectGREEN.SetActive(true);
                abilityEffectTimer = 5f;
                CameraFollow3.cameraShakeTimer = 0.2f;
            }
            else
            {
                ShardAttack();
            }

            // A green giant also fires shards, including on the call that made it a giant, and so
            // does an uncoloured enemy.
            if ((green && giant) || noColor)
            {
                ShardAttack();
            }
        }
    }
    /// <summary>
    /// Picks a colour when none is set or when changeColor asks for one. Higher progress, many
    /// spells, the book, or a parent give a random 1-20 roll. Otherwise "RuinTrial" 4, 3 and 2 give
    /// fixed blue, red and green picks, and 1 or below leaves an unparented enemy uncoloured.
    /// </summary>
    void DefineColor()
    {
        if (!red && !blue && !green && !noColor && !isComposite)
        {
            changeColor = true;
        }       

        if (numberOfColorsPicked == 1 && !totem && !noColor)
        {
            changeColor = true;
        }

        if (changeColor && !noColor && !isComposite)
        {
            changeColor = false;

            // The random roll gives blue 7/20, red 6/20 and green 7/20.
            if (PlayerPrefs.GetInt("RuinTrial") > 4 || Character3.numberOfSpells > 3 || PlayerPrefs.GetInt("BookOfKnowledge") > 0 || this.transform.parent != null)
            {
                colorPic = Random.Range(1, 21);
            }
            else
            {
                if (PlayerPrefs.GetInt("RuinTrial") == 4)
                {
                    colorPic = 2;
                }                    
                if (PlayerPrefs.GetInt("RuinTrial") == 3)
                {
                    colorPic = 8;
                }                    
                if (PlayerPrefs.GetInt("RuinTrial") == 2)
                {
                    colorPic = 14;
                }                    
                if (PlayerPrefs.GetInt("RuinTrial") <= 1)
                {
                    if(transform.parent == null)
                    {
                        noColor = true;
                    }
                }                    
            }

            if (PlayerPrefs.GetInt("RuinTrial") > 0 || transform.parent != null)
            {               

                if (colorPic < 8)
                {
                    blue = true;

                    // With numberOfColorsPicked at 0, picking one colour clears the other two, so
                    // only one colour flag stays set.
                    if (numberOfColorsPicked == 0)
                    {
                        red = false;
                        green = false;
                    }                    
                }
                if (colorPic > 7 && colorPic < 14)
                {
                    red = true;

                    if (numberOfColorsPicked == 0)
                    {
                        green = false;
                        blue = false;
                    }
                }
                if (colorPic > 13)
                {
                    green = true;

                    if (numberOfColorsPicked == 0)
                    {
                        blue = false;
                        red = false;
                    }
                }
            }

            // SetColor runs only when a pick happened, not every frame.
            SetColor();
        }
    }
    /// <summary>
    /// Puts the material on every vital core and shows it. Named creature types enable the core
    /// itself; generic enemies enable the core's parent.
    /// </summary>
    void SetStarsColor(Material material)
    {
        foreach(GameObject star in VitalCores)
        {
            star.GetComponent<Renderer>().material = material;

            if (isGolem || isHydraBody || isHydraHead || isBigWasp || isWasp || isBiped || isCentaur)
            {
                star.SetActive(true);
            }
            else
            {
                star.transform.parent.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Applies the chosen colour: outline material on child index 1, colour particles, fragment
    /// prefab and one set of floating rocks guarded by floatingRocksMade. Then it rebuilds the
    /// colour and totem parts of the name. Hydra bodies skip the visual part.
    /// </summary>
    void SetColor()
    {
        if (!isHydraBody)
        {
            if (!noColor)
            {
                if (red)
                {
                    this.transform.GetChild(1).GetComponent<Renderer>().material = outlinerRED;

                    if (numberOfColorsPicked == 0)
                    {
                        blueParticle.SetActive(false);
                        greenParticle.SetActive(false);
                    }

                    whiteParticle.SetActive(false);

                    if (EnemyFragmentAttackRED != null)
                    {
                        FragmentAttack = EnemyFragmentAttackRED;
                    }

                    if (!totem)
                    {
                        if (!floatingRocksMade)
                        {
                            floatingRocksMade = true;
                            EnemyFloatingRocksRed.transform.position = Vector3.zero;
                            Instantiate(EnemyFloatingRocksRed, this.transform);
                        }                       
                    }

                    thisEnemyColor = redMaterial;
                    SetStarsColor(thisEnemyColor);
                }

                if (blue)
                {
                    this.transform.GetChild(1).GetComponent<Renderer>().material = outlinerBLUE;

                    if (numberOfColorsPicked == 0)
                    {
                        greenParticle.SetActive(false);
                        redPaticle.SetActive(false);
                    }

                    whiteParticle.SetActive(false);

                    if (EnemyFragmentAttackBLUE != null)
                    {
                        FragmentAttack = EnemyFragmentAttackBLUE;
                    }

                    if (!totem)
                    {
                        if (!floatingRocksMade)
                        {
                            floatingRocksMade = true;
                            EnemyFloatingRocksBlue.transform.position = Vector3.zero;
                            Instantiate(EnemyFloatingRocksBlue, this.transform);
                        }
                    }

                    thisEnemyColor = blueMaterial;
                    SetStarsColor(thisEnemyColor);
                }

                if (green)
                {
                    this.transform.GetChild(1).GetComponent<Renderer>().material = outlinerGREEN;
                   
                    if (numberOfColorsPicked == 0)
                    {
                        redPaticle.SetActive(false);
                        blueParticle.SetActive(false);
                    }

                    whiteParticle.SetActive(false);

                    if (EnemyFragmentAttackGREEN != null)
                    {
                        FragmentAttack = EnemyFragmentAttackGREEN;
                    }

                    if (!totem)
                    {
                        if (!floatingRocksMade)
                        {
                            floatingRocksMade = true;
                            EnemyFloatingRocksGreen.transform.position = Vector3.zero;
                            Instantiate(EnemyFloatingRocksGreen, this.transform);
                        }
                    }

                    thisEnemyColor = greenMaterial;
                    SetStarsColor(thisEnemyColor);
                }
            }
            else
            {
                // Uncoloured enemies get a grey outline, white cores, no colour particles and the
                // no-colour fragment.
                this.transform.GetChild(1).GetComponent<Renderer>().material = outlinerGREY;

                redPaticle.SetActive(false);
                blueParticle.SetActive(false);
                greenParticle.SetActive(false);

                thisEnemyColor = whiteMaterial;
                SetStarsColor(thisEnemyColor);

                if (EnemyFragmentAttackNoColor != null)
                {
                    FragmentAttack = EnemyFragmentAttackNoColor;
                }

                if(!floatingRocksMade)
                {
                    floatingRocksMade = true;
                    EnemyFloatingRocks.transform.position = Vector3.zero;
                    Instantiate(EnemyFloatingRocks, this.transform);
                }                                
            }

            // Totems replace the outline with white after the colour branch.
            if (totem)
            {
                this.transform.GetChild(1).GetComponent<Renderer>().material = outlinerWHITE;

                if(!floatingRocksMade)
                {
                    floatingRocksMade = true;
                    EnemyFloatingRocksTotem.transform.position = Vector3.zero;
                    Instantiate(EnemyFloatingRocksTotem, this.transform);
                }                
            }
        }

        // Colour words are appended in a fixed order, so a red and blue enemy reads " Red  Blue ".
        this.starColor = emptyString;

        if (red)
        {
            this.starColor = " Red ";
        }

        if (blue)
        {
            this.starColor = this.starColor + " Blue ";
        }

        if (green)
        {
            this.starColor = this.starColor + " Green ";
        }

        if (noColor)
        {
            this.starColor = this.starColor + " Yellow ";
        }

        if (totem)
        {
            this.prefix = " Totem ";
        }

        RewriteEnemyName();
    }
    /// <summary>
    /// Enemies smaller than 2 flash their outline white; larger ones flash their cores. FixedUpdate
    /// ends the flash after flashTimeBase.
    /// </summary>
    public void FlashColor()
    {
        if(size < 2f)
        {
            this.renderer1.material = outlinerWHITE;
        }
        else
        {
            SetStarsColor(outlinerWHITE);
        }
        
        this.flashTime = 0f;
    }
    public void ResetColor()
    {
        this.renderer1.material = outlinerGREY;
        SetStarsColor(thisEnemyColor);
    }
    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet checked; destroyed Unity objects
    /// compare equal to null and are removed too.
    /// </summary>
    void RemoveNullFromList(List<GameObject> list)
    {
        if (list.Count > 0)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == null)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }
    /// <summary>
    /// Integer Random.Range excludes the top, so each axis offset is -10 to 9 around centerPoint.
    /// </summary>
    void SpawnAroundEnemy(GameObject objectToSpawn)
    {
        randomVector.x = Random.Range(-10, 10);
        randomVector.y = Random.Range(-10, 10);
        randomVector.z = Random.Range(-10, 10);

        objectToSpawn.transform.position = centerPoint.transform.position + randomVector;
        Instantiate(objectToSpawn);
    }
    /// <summary>
    /// Four of the given pickup plus one energy, all scattered around the enemy.
    /// </summary>
    void Burst(GameObject burstObject)
    {
        for (int i = 0; i < 4; i++)
        {
            SpawnAroundEnemy(burstObject);
        }

        SpawnAroundEnemy(Energy);
    }
    /// <summary>
    /// Each freeze refreshes the timer to 6 s, but only creates the ice once; FixedUpdate then
    /// keeps frozen in step with the ice object.
    /// </summary>
    void Freeze()
    {
        frozenTimer = 6f;       

        if(!frozen)
        {
            frozen = true;
            Ice.transform.position = Vector3.zero;
            IceObject = Instantiate(Ice, this.transform);
        }
    }
    /// <summary>
    /// Damage falls off with distance as base × 100 / distance, with distance floored at 10 and the
    /// result never below base. Base 40 gives 400 at 10 or closer, 80 at 50, and 40 beyond 100.
    /// </summary>
    public void AreaDamage(int damageBase = 40)
    {
        float distance = Vector3.Distance(this.transform.position, Character3.playerPosition);

        if(distance <= 10)
        {
            distance = 10;
        }

        int finalDamage = (int)((damageBase * 100) / distance);

        if(finalDamage < damageBase)
        {
            finalDamage = damageBase;
        }

        TakeDamage(finalDamage);
    }
    /// <summary>
    /// Applies one hit. Hydra bodies, eyecatchers and story scenes ignore it. A hit always
    /// registers the enemy when close, keeps it up if the player is airborne, and cancels any dash.
    /// Life only drops when no shield is showing, the enemy is burning, or the damage is lethal.
    /// </summary>
    public void TakeDamage(int damage, bool resetFlingTimer = true)
    {
        if(!isHydraBody && CameraFollow3.EyecatcherTimer <= 0 && !Character3.TellingStory)
        {           
            // Most hits stop an active fling; ticks such as burns pass false to leave the flight
            // running.
            if(resetFlingTimer)
            {
                this.flingTimer = 0f;
            }
            
            if(Vector3.Distance(Character3.playerPosition, this.transform.position) < 40f && 
                !this.transform.name.Contains("Key") && Character3.enemyBarrierTimer <= 0 && !isHydraBody && !Character3.enemyList.Contains(this.gameObject))
            {
                 Character3.enemyList.Add(this.gameObject);
                 isInEnemyList = true;
            }
            if (Character3.notGrounded && !totem)
            {
                this.KeepOnAirTimer = 0.8f;
                Character3.enemyOnAirTimer = 0.8f;
            }

            if(ImpactPointLeft != null && ImpactPointRight != null)
            {
                ImpactPointLeft.SetActive(false);
                ImpactPointRight.SetActive(false);
            }

            if(ImpactPointLeftCollider != null && ImpactPointRightCollider != null)
            {
                ImpactPointLeftCollider.enabled = false;
                ImpactPointRightCollider.enabled = false;
            }            

            beenHit = true;
            attackDodged = false;

            if (this.Shield == null || !this.Shield.activeInHierarchy || burned || damage >= enemyLifeTotal)
            {
                if (EnemyHitSound != null && !destroyCalled && audioSource != null)
                {
                    audioSource.PlayOneShot(EnemyHitSound, 1.5f);
                }

                // Giants only play the hit animation when airborne. Hits alternate between hit1
                // and hit2 so repeated hits restart the reaction.
                if (!giant || (giant && !grounded))
                {
                    this.hit = true;

                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1"))
                    {
                        anim.Play("Armature|hit2");
                    }
                    else
                    {
                        anim.Play("Armature|hit1");
                    }
                }

                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|dash1"))
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|attack3"))
                    {
                        timeToAttack = 1f;
                    }
                }

                if (Character3.HorizonLevel >= Character3.enemyLevel)
                {
                    attack1 = false;
                }

                // Small enemies and key carriers drop energy per hit; scale 6 and up drops magic
                // instead.
                if (this.transform.localScale.x < 6 || this.transform.name.Contains("Key"))
                {
                    SpawnAroundEnemy(Energy);
                }
                else
                {
                    SpawnAroundEnemy(Magic);
                }

                FlashColor();

                Character3.hitComboAmount = Character3.hitComboAmount + 1;

                // Experience per hit grows with the combo. For combo 1250: 4 × 1250 / 1000 = 5,
                // plus 1 for a remainder over 10 and 1 over 100, giving 7. Moons and extra damage
                // are added, key carriers get 1, and roots larger than 2 add their scale. The
                // total is multiplied by comboMultiplier.
                this.experienceAmount = 1;

                if (Character3.hitComboAmount >= 1000)
                {
                    this.experienceAmount = (4 * Character3.hitComboAmount) / 1000;                    
                }
                if ((Character3.hitComboAmount % 1000) > 10)
                {
                    this.experienceAmount = this.experienceAmount + 1;
                }                    
                if ((Character3.hitComboAmount % 1000) > 100)
                {
                    this.experienceAmount = this.experienceAmount + 1;
                }                    
                if ((Character3.hitComboAmount % 1000) > 1000)
                {
                    this.experienceAmount = this.experienceAmount + 1;
                }
                
                this.experienceAmount = this.experienceAmount + Character3.numberOfMoons + Character3.extraDamage;

                if (this.transform.root.name.Contains("Key"))
                {
                    this.experienceAmount = 1;
                }

                // This local shadows the size field for the rest of the method, so the debris
                // check below uses the root's scale.
                var size = this.transform.root.transform.localScale.x;

                if (this.transform.root.transform.localScale.x > 2)
                {
                    this.experienceAmount = this.experienceAmount + (int)(size);
                }

                Character3.experiencePoints = Character3.experiencePoints + ((this.experienceAmount) * (Character3.comboMultiplier));
                this.experienceAmount = 0;

                Character3.shakeHitPainel = true;
                Character3.comboTimer = 4f + Character3.extraComboScreenTimer;
               
                // Hits near the player or at the launch ceiling stop vertical motion so the enemy
                // hangs for the combo.
                if (Vector3.Distance(this.transform.position, Character3.playerPosition) < 30f ||
                    (!grounded && targetHeight.y != 0f && this.transform.position.y >= targetHeight.y))
                {
                    verticalVelocity = 0f;
                    offDirection.y = 0f;
                }

                if (size < 2f)
                {
                    EnemyPieces.transform.position = this.transform.position + toCenter;
                    EnemyPieces.transform.forward = this.transform.forward;
                    EnemyPieces.transform.localScale = this.transform.localScale;
                    Instantiate(EnemyPieces);
                }
            

                // Zero damage, as totem hits pass, still plays the hit reaction and gives
                // experience, but leaves life unchanged.
                if (damage > 0)
                {
                    if (Character3.comboMultiplier > 1 && Character3.hitComboAmount > 50)
                    {
                        damage = damage + Character3.comboMultiplier;
                    }

                    // A player above the enemy's level adds the level gap and skips the Monoceros
                    // multiplier. For example, base 4 with extra 1, moons 2 and levels 10 against
                    // 7 gives 4 + 1 + 2 + 3 = 10, and "BinaryStar" doubles it to 20.
                    if (Character3.HorizonLevel > Character3.enemyLevel)
                    {
                        damage = damage + Character3.extraDamage + Character3.numberOfMoons + (Character3.HorizonLevel - Character3.enemyLevel);

                        if(PlayerPrefs.GetInt("BinaryStar") > 0)
                        {
                            damage = damage * 2;
                        }

                        enemyLifeTotal = enemyLifeTotal - damage;
                    }
                    else
                    {
                        damage = damage + Character3.extraDamage + Character3.numberOfMoons;

                        if (PlayerPrefs.GetInt("BinaryStar") > 0)
                        {
                            damage = damage * 2;
                        }

                        damage = damage * Character3.MonocerosMultiplier;
                        enemyLifeTotal = enemyLifeTotal - damage;
                    }
                }

                if (enemyLifeTotal <= 0)
                {
                    DestroyThisEnemy();
                }
            }

            // A shielded hit makes the ability come in 2 s and lets a key carrier join the enemy
            // list.
            if (this.Shield != null && this.Shield.activeInHierarchy)
            {
                abilityTime = 2f;
                enemyWithKeyFoundPlayer = true;
            }
        }
    }
    /// <summary>
    /// Moves through the controller, capping any non-dash step to length 10. Hydra heads divide
    /// their step by the head count, since each head moves the shared body: 3 heads and a step of
    /// 30 give 10.
    /// </summary>
    void Move(Vector3 position, bool dashing = false)
    {
        if (isHydraHead)
        {
            float magnitude = position.magnitude;
            magnitude = magnitude / HydraHeads.Count;
            position = position.normalized * magnitude;
        }

        if(position.magnitude >= 10f && !dashing)
        {
            position = position.normalized;

            position *= 10f;
        }

        controller.Move(position);
    }
    /// <summary>
    /// Knocks the enemy away from the player along a direction of length 1, with its horizontal
    /// part scaled by 2.5 for non-totems and then by force. A negative force pulls the enemy toward
    /// the player. It also pauses walking for 1 s.
    /// </summary>
    void Push(float force = 60f)
    {
        if (size < Character3.horizonDamageScale || Character3.horizonDamageScale >= 20)
        {
            offDirectionTimer = 1f;

            offDirection = (this.transform.position - Character3.playerPosition).normalized;

            if (!totem)
            {
                offDirection.x *= 2.5f;
                offDirection.z *= 2.5f;
            }

            pushDirection.x = offDirection.x * force;
            pushDirection.y = offDirection.y;
            pushDirection.z = offDirection.z * force;

            if (controller != null)
            {
                Move(pushDirection * Time.deltaTime);
            }
        }
    }
    /// <summary>
    /// The argument only decides whether to turn; the facing always comes from offsetDir, whose
    /// length does not matter to transform.forward.
    /// </summary>
    void SetForward(Vector3 direction)
    {
        if (direction != Vector3.zero)
        {
            this.transform.forward = offsetDir * Time.deltaTime;
        }
    }
    /// <summary>
    /// Refreshes the flat direction to the player. Only when already facing within about 53° (dot
    /// product above 0.6) and not in a hit, launch or dash animation does it set goVector to
    /// forward × speed and mark moving.
    /// </summary>
    void TurnForwardToPlayer()
    {
        offsetDir = ((Character3.playerPosition + toCenter) - (this.transform.position + toCenter)).normalized;
        offsetDir.y = 0;

        if (Vector3.Dot(offsetDir, this.transform.forward) > 0.6f)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|dash1"))
                        {
                            if (offsetDir != Vector3.zero)
                            {
                                if (enemyDistance > minDistance || Vector3.Dot(offsetDir, this.transform.forward) > 0.6f)
                                {
                                    SetForward(offsetDir * Time.deltaTime);
                                }
                            }

                            goVector = (this.transform.forward * speed);
                            moving = true;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Speed 1 scaled by 60 × deltaTime moves about one unit per 1/60 s; the run animation restarts
    /// only while the controller is actually moving.
    /// </summary>
    void MoveTowardsPlayer()
    {
        if (controller.velocity != Vector3.zero)
        {
            anim.Play("Armature|run");
        }
        run = true;
        Move(goVector * Time.deltaTime * 60f);
    }
    /// <summary>
    /// Builds a size prefix from the root's scale: above 1 up to 6 "Giant", up to 11 "Colossal", up
    /// to 16 "Titan", and above 16 the suffix " Constellation" with no prefix. For example, scale 8
    /// gives "Colossal Golem".
    /// </summary>
    void ChangeName(GameObject ObjectToRename = null)
    {
        size = this.transform.root.transform.localScale.x;
        sufix = emptyString;
        prefix = emptyString;

        if (size > 1)
        {
            if (size <= 6)
            {
                prefix = "Giant ";
            }
        }
        if (size > 6)
        {
            if (size <= 11)
            {
                prefix = "Colossal ";
            }
        }
        if (size > 11)
        {
            if (size <= 16)
            {
                prefix = "Titan ";
            }
        }
        if (size > 16)
        {
            sufix = " Constellation";
        }

        if (prefix != emptyString || sufix != emptyString)
        {
            if (ObjectToRename != null)
            {
                ObjectToRename.GetComponent<EnemyScript>().thisName = prefix + originalName + sufix;
            }
            else
            {
                thisName = prefix + originalName + sufix;
            }
        }

        RewriteEnemyName();
    }
    /// <summary>
    /// With "FullEnemyInfo" set, the name joins condition, colour, prefix, base and suffix, for
    /// example "[Burned]" + " Red " + "Giant " + "Golem". Otherwise only the base name is shown.
    /// </summary>
    void RewriteEnemyName()
    {
        if(PlayerPrefs.GetInt("FullEnemyInfo") > 0)
        {           
            message.Clear();
            message.Append(conditionName);
            message.Append(starColor);
            message.Append(prefix);
            message.Append(originalName);
            message.Append(sufix);
            thisName = message.ToString();
            thisName = conditionName + starColor + prefix + originalName + sufix;
        }
        else
        {
            thisName = originalName;
        }
    }
    /// <summary>
    /// Each call adds 0.05 to the scale and to giantScale, so a full step of 5 takes 100 calls.
    /// Life rises by spell count × current scale, for example 3 spells at scale 2 gives 6. Hydra
    /// heads grow their root.
    /// </summary>
    void Grow()
    {
        if(giant && giantScale < maxCurrentScale && regrowTimer <= 0)
        {
            if (isHydraHead)
            {
                transform.root.localScale = transform.root.localScale + Vector3.one * 0.05f;
            }
            else
            {
                transform.localScale = transform.localScale + Vector3.one * 0.05f;
            }

            giantScale = giantScale + 0.05f;           

            enemyLifeTotal = enemyLifeTotal + (int)(Character3.numberOfSpells * transform.localScale.x);

            ChangeName();
        }      
    }
    /// <summary>
    /// Adds one head while free slots in HeadPositions remain, then attaches it.
    /// </summary>
    void SpawnHydraHead()
    {
        if(HydraHeads.Count < HeadPositions.Count)
        {            
            HydraHead.transform.position = this.transform.position;
            HydraHeads.Add(Instantiate(HydraHead));
            ArrangeHydraHeads();
        }       
    }
    /// <summary>
    /// Puts each unattached head at the slot matching its index in HydraHeads and parents it to
    /// this object, so later body movement carries it.
    /// </summary>
    void ArrangeHydraHeads()
    {
        foreach (GameObject head in HydraHeads)
        {
            if(head != null && head.transform.parent == null)
            {
                GameObject position = HeadPositions[HydraHeads.IndexOf(head)];
                head.transform.position = position.transform.position;
                head.transform.parent = this.transform;
            }            
        }     
    }
    /// <summary>
    /// After the spawn delay, a hydra body with no surviving head dies; destroyed heads compare
    /// equal to null.
    /// </summary>
    void CheckNullHeads()
    {
        if(hydraHeadsSpawnDelay <= 0)
        {
            bool hasHeadAlive = false;

            foreach (GameObject head in HydraHeads)
            {
                if (head != null)
                {
                    hasHeadAlive = true;
                    break;
                }
            }

            if (!hasHeadAlive)
            {
                DestroyThisEnemy();
            }
        }       
    }
    void MoveBehindPlayer()
    {
        Vector3 position = Character3.playerPosition;
        // The point lies 20 units past the player on the line from enemy to player. The move
        // there is made in one uncapped step, as a dash is.
        position += (Character3.playerPosition - this.transform.position).normalized * 20f;
        Move(position - this.transform.position, true);
        attackDodged = false;
    }
    /// <summary>
    /// Ignored while frozen. Otherwise it flags the attack as dodged and steps 10 units to
    /// alternate sides along world x.
    /// </summary>
    void DodgePlayerAttack()
    {
        if(!frozen)
        {
            attackDodged = true;
            dodgeSide = -dodgeSide;
            Move(dodgeSide);
        }        
    }
    /// <summary>
    /// Caches the first two shield children and their scripts once the shield is active. It then
    /// enforces the same visibility rule as Awake each frame: shown only for non-totems with more
    /// than three spells or the book.
    /// </summary>
    void ShieldCheck()
    {
        if (this.Shield != null &&
            this.ShieldScript1 == null &&
            !shield1Set &&
            this.Shield.activeInHierarchy &&
            this.Shield.transform.childCount > 0)
        {
            Shield1 = this.Shield.transform.GetChild(0).gameObject;
            ShieldScript1 = this.Shield.transform.GetChild(0).GetComponent<EnemyShieldScript>();
            shield1Set = true;
        }
        if (this.Shield != null &&
                    this.ShieldScript2 == null &&
                    !shield2Set &&
                    this.Shield.activeInHierarchy &&
                    this.Shield.transform.childCount > 1)
        {
            Shield2 = this.Shield.transform.GetChild(1).gameObject;
            ShieldScript2 = this.Shield.transform.GetChild(1).GetComponent<EnemyShieldScript>();
            shield2Set = true;
        }

        if (!totem)
        {
            if (Character3.numberOfSpells > 3 || PlayerPrefs.GetInt("BookOfKnowledge") > 0)
            {
                if (this.Shield != null)
                {
                    this.Shield.SetActive(true);
                }
            }
            else
            {
                if (this.Shield != null)
                {
                    this.Shield.SetActive(false);
                }
            }
        }
        else
        {
            if (this.Shield != null)
            {
                this.Shield.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Casts 8 units down, or 16 for giants, from 5 above the feet against every layer except 10. A
    /// hit sets grounded, but a miss leaves it unchanged.
    /// </summary>
    void CheckGround()
    {
        int layerMask = 1 << 10;
        layerMask = ~layerMask;

        Vector3 start = this.transform.position + toCenter;
        RaycastHit hit;
        float rayDistance = 8f;

        if (giant)
        {
            rayDistance = 16f;
        }

        Vector3 direction = -Vector3.up;
        if (Physics.Raycast(start, direction, out hit, rayDistance, layerMask))
        {
            grounded = true;
            launched = false;
        }
    }
    /// <summary>
    /// Casts up to 100 units toward the player's raised position against layer 10 only. A hit whose
    /// root name contains "Remodel4" marks the player as found, which lets a key carrier join the
    /// enemy list.
    /// </summary>
    void CheckForPlayer()
    {
        int layerMask = 1 << 10;

        Vector3 start = this.transform.position + toCenter;
        RaycastHit hit;
        float rayDistance = 100f;

        Vector3 direction = ((Character3.playerPosition + toCenter2) - start).normalized;
        if (Physics.Raycast(start, direction, out hit, rayDistance, layerMask))
        {            
            if (hit.collider.gameObject.transform.root.name.Contains("Remodel4"))
            {
                enemyWithKeyFoundPlayer = true;
            }
        }
    }
    /// <summary>
    /// Lifts a non-head enemy toward targetHeight by gravity units per second and, unless flung or
    /// a totem, extends the shared air timer. Unlike Update, this addition is not clamped.
    /// </summary>
    void ApplyImpulse()
    {
        if (!isHydraHead)
        {
            if (targetHeight.y > this.transform.position.y && !giant)
            {
                offDirection.y = gravity;

                Move(offDirection * Time.deltaTime);
            }

            if (targetHeight.y >= this.transform.position.y && !fling && !totem)
            {
                Character3.enemyOnAirTimer = Character3.enemyOnAirTimer + onAirDelay;
            }
        }
    }
    /// <summary>
    /// Wasps only fall when launched or flung, and hydra heads never do. Velocity drops 0.12 per
    /// call down to -gravity, so from +5 to -5 takes about 84 calls. The vertical step is velocity
    /// × 25 per second, 125 at the floor, and zero while grounded.
    /// </summary>
    void ApplyGravity()
    {
        if (!isWasp && !isBigWasp || ((isWasp || isBigWasp) && (launched || fling)))
        {
            if (!isHydraHead)
            {
                if (KeepOnAirTimer <= 0)
                {
                    if (verticalVelocity > -gravity)
                    {
                        verticalVelocity = verticalVelocity - 0.12f;
                    }

                    if (verticalVelocity <= -gravity)
                    {
                        verticalVelocity = -gravity;
                    }
                }

                verticalVector.y = verticalVelocity;

                if (grounded)
                {
                    verticalVector.y = 0;
                }

                Move(verticalVector * Time.deltaTime * 25f);
            }
        }
    }
    /// <summary>
    /// Removes enemies that leave play: falling below the world limit or below their spawn height,
    /// falling under the player's start in zones with start z above 1500, running during listed
    /// story parts, or straying too far. Key carriers that fall add a key first; a centaur that
    /// just dodged moves behind the player instead.
    /// </summary>
    void DestroyCheck()
    {
        if (this.transform.position.y <= -lowerLimitValue ||
                spawnHeight - lowerLimitValue >= this.transform.position.y ||
                (this.transform.position.y <= Character3.startPosition.y - offsetFromPlayerStartingHeight && Character3.startPosition.z > 1500))
        {
            if (isCentaur && attackDodged)
            {
                MoveBehindPlayer();
            }
            else
            {
                if (this.transform.root.name.Contains("Key") && !countedOnPit)
                {
                    Character3.monocerosKeys++;
                    countedOnPit = true;
                }

                if (!isHydraHead)
                {
                    DestroyThisEnemy();
                }
            }
        }

        if (PlayerPrefs.GetInt("StoryPart") == 5 || PlayerPrefs.GetInt("StoryPart") == 7 || PlayerPrefs.GetInt("StoryPart") == 9 || PlayerPrefs.GetInt("StoryPart") == 11 || PlayerPrefs.GetInt("StoryPart") == 17)
        {
            if(Character3.TellingStory)
            {
                DestroyThisEnemy();
            }
        }

        // && binds before ||, so the 1000-unit distance check is waived in story part 11, while
        // coordinates beyond 90000 always count. Key carriers are never removed by this check.
        if (enemyDistance > 1000f &&
            PlayerPrefs.GetInt("StoryPart") != 11 ||
            this.transform.position.x > 90000f || this.transform.position.y > 90000f || this.transform.position.z > 90000f)
        {
            if (!this.transform.root.name.Contains("Key") && !this.transform.name.Contains("Key"))
            {
                DestroyThisEnemy();
            }
        }

        if (isHydraBody)
        {
            CheckNullHeads();

            if(HydraHeads.Count == 0)
            {
                DestroyThisEnemy();
            }
        }
    }
    /// <summary>
    /// Runs once per enemy. It undoes every shared registration, adjusts giant counts, spawns
    /// rewards, increments the persisted "EnemiesDefeated" and destroys the object.
    /// </summary>
    void DestroyThisEnemy()
    {
        if (!destroyCalled)
        {
            destroyCalled = true;

            if(isBiped)
            {
                if(VitalCores.Count > 0)
                {
                    MiniBlast.transform.position = VitalCores[0].transform.position;
                }
                else
                {
                    MiniBlast.transform.position = this.transform.position;
                }

                Instantiate(MiniBlast);
            }

            if (audioSource != null)
            {
                audioSource.Stop();
            }

            Character3.enemyCount = Character3.enemyCount - 1;
            Character3.enemyList.Remove(this.gameObject);      

            if (Character3.CloseEnemyList.Contains(this.gameObject))
            {
                Character3.CloseEnemyList.Remove(this.gameObject);
            }

            if (this.transform.root.name.Contains("Key"))
            {
                if (Character3.ChallengeEnemyList.Contains(this.gameObject))
                {
                    Character3.ChallengeEnemyList.Remove(this.gameObject);
                    RemoveNullFromList(Character3.ChallengeEnemyList);
                }
            }

            if (this.transform.root.name.Contains("Key"))
            {
                if (Character3.EnemiesWithKey.Contains(this.gameObject))
                {
                    Character3.EnemiesWithKey.Remove(this.gameObject);
                    RemoveNullFromList(Character3.EnemiesWithKey);
                }
            }

            if (giant)
            {
                Character3.totalOfGiants = Character3.totalOfGiants - 1;
            }

            if (!reward)
            {
                reward = true;
                this.EnemyShards.transform.position = this.transform.position;
                this.EnemyShards.transform.forward = this.transform.forward;
                this.EnemyShards.transform.localScale = this.transform.localScale;
                Instantiate(EnemyShards);

                if (red)
                {
                    SpawnAroundEnemy(EnergyBig);
                }
                if (green)
                {
                    SpawnAroundEnemy(Life);
                }
                // && binds before ||: blue non-key enemies drop magic. Key carriers not killed in
                // a pit either drop magic when "Asterism" is active or add a key directly.
                if (blue && !this.transform.root.name.Contains("Key") || (this.transform.root.name.Contains("Key") && !Character3.Pit && !countedOnPit))
                {
                    if (this.transform.root.name.Contains("Key"))
                    {
                        if (PlayerPrefs.GetInt("Asterism") > 0 && Character3.asterismLevel > 0)
                        {
                            // A key carrier that died from a fall spawns its magic at the player,
                            // so the pickup is still reachable.
                            if ((this.transform.position.y <= -100f) || (this.transform.position.y - spawnHeight <= -100f))
                            {
                                Magic.transform.position = Character3.playerPosition + toCenter;
                            }
                            else
                            {
                                Magic.transform.position = centerPoint.transform.position + toCenter;
                            }

                            Instantiate(Magic);
                        }
                        else
                        {
                            Character3.monocerosKeys++;
                        }

                        countedOnPit = true;
                    }
                    else
                    {
                        SpawnAroundEnemy(Magic);
                    }
                }
                // Giants larger than scale 4 give a bonus burst of big energy and a life pickup.
                if (giant && this.transform.localScale.x > 4)
                {
                    Burst(EnergyBig);
                    SpawnAroundEnemy(Life);
                }
                // Integer Random.Range(1, 100) gives 1-99, so the extra reward has a 1 in 99
                // chance. It homes to the player when the enemy died below them.
                if (!totem && Random.Range(1, 100) < 2)
                {
                    if(ExtraReward != null)
                    {
                        this.ExtraReward.transform.position = centerPoint.transform.position;
                        extraArtifact = Instantiate(ExtraReward);

                        if (this.transform.position.y < Character3.playerPosition.y)
                        {
                            extraArtifact.AddComponent<GoToThePlayer>();
                        }
                    }                    
                }
            }

            PlayerPrefs.SetInt("EnemiesDefeated", PlayerPrefs.GetInt("EnemiesDefeated") + 1);

            if(isHydraHead)
            {
                HydraHeads.Remove(this.gameObject);
            }

            Destroy(this.gameObject);            
        }
    }
    /// <summary>
    /// Grounded or flying behaviour per frame: measure distance, turn toward the player, attack
    /// when hit or when the shared attack timer has run out, straighten the rotation while idle,
    /// and walk under the conditions below.
    /// </summary>
    void DefaultBehaviour()
    {
        enemyDistance = Vector3.Distance(Character3.playerPosition, this.transform.position);

        TurnForwardToPlayer();

        // Launched, hit or pushed enemies drop their walking vector so they do not walk during
        // knockback.
        if (launched || hit || offDirectionTimer > 0)
        {
            goVector = Vector3.zero;
        }

        if (Vector3.Dot(offsetDir, this.transform.forward) > 0.6f || enemyDistance > maxDistance || enemyDistance <= minDistance)
        {
            moving = false;
            run = false;
        }

        if (beenHit || Character3.enemiesShouldAttackTimer <= 0f)
        {
            if (grounded)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|dash1"))
                {
                    AttackBehaviour();
                }
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|still"))
        {
            // In the idle animation any tilt left by launches is removed, keeping only the yaw.
            if (this.transform.localRotation.x != 0 || this.transform.localRotation.z != 0)
            {
                resetedRotation = Quaternion.Euler(0f, this.transform.localEulerAngles.y, 0f);
                this.transform.localRotation = resetedRotation;
            }
        }

        // Walking needs a non-flying, non-key enemy, outside minDistance, not pushed, kept in the
        // air, totem or in any hit, launch or dash animation, and no enemy in the shared hit
        // state.
        if (!isWasp && !isBigWasp && !this.transform.root.name.Contains("Key") && offDirectionTimer <= 0 && grounded && 
            KeepOnAirTimer <= 0 && !enemyHit && moving && !totem && enemyDistance > minDistance)
        {           
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|dash1"))
                        {
                            if (!launched && !hit)
                            {
                                MoveTowardsPlayer();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts the dash animation and faces the last offsetDir. minDistance stays at 20 afterwards,
    /// so this enemy walks closer from then on.
    /// </summary>
    void ChargeBehaviour()
    {
        minDistance = 20f;

        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|dash1"))
        {
            anim.Play("Armature|dash1");
        }

        this.transform.forward = offsetDir * Time.deltaTime;
    }
    /// <summary>
    /// With the angle fixed at 90°, sin is 1 and cos is about 0, so the point lies on the player's
    /// +x side at the enemy's current distance.
    /// </summary>
    void CautiousBehaviour()
    {
        int angle = 90;
        pointAroundPlayer.x = Character3.playerPosition.x + Mathf.Sin((angle) * Mathf.Deg2Rad) * (Vector3.Distance(this.transform.position, Character3.playerPosition));
        pointAroundPlayer.y = this.transform.position.y;
        pointAroundPlayer.z = Character3.playerPosition.z + Mathf.Cos((angle) * Mathf.Deg2Rad) * (Vector3.Distance(this.transform.position, Character3.playerPosition));

        goVector = pointAroundPlayer;

        this.transform.forward = (pointAroundPlayer - this.transform.position).normalized;

        moving = true;
    }
    void RunawayBehaviour()
    {

    }
    /// <summary>
    /// Keeps a totem's vertical velocity within -150 to 100 and makes it sink once it is at or
    /// above its launch ceiling.
    /// </summary>
    void TotemBehaviour()
    {
        if (totem)
        {
            enemyDistance = Vector3.Distance(Character3.playerPosition, this.transform.position);

            verticalVelocity = Mathf.Clamp(verticalVelocity, -150, 100);

            if (!hit && !grounded && targetHeight.y != 0f && this.transform.position.y >= targetHeight.y)
            {
                verticalVelocity = verticalVelocity - gravity * Time.deltaTime;
            }

            if (grounded && targetHeight.y != 0f && this.transform.position.y >= targetHeight.y)
            {
                verticalVelocity = verticalVelocity - 1;
            }
        }
    }
    /// <summary>
    /// Clears attacks and sets the ability to come in 0.5 s. Once a hit or launch animation is
    /// playing, it clears the hit state, waits 1 s before the next attack and stops walking.
    /// </summary>
    void HitBehaviour()
    {
        attack1 = false;
        attack2 = false;
        abilityTime = 0.5f;
        launched = false;

        if(giant && this.transform.localScale.x > 4 && launched && !smallReward)
        {
            smallReward = true;
            SpawnAroundEnemy(EnergyBig);
            SpawnAroundEnemy(Life);
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1") ||
                        anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
        {
            hit = false;
            timeToAttack = 1f;
            hit1 = false;
            hit2 = false;
            moving = false;

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
            {
                launched = false;
            }
        }

        if (launched)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched") || grounded)
            {
                launched = false;
            }
        }

        if (hit && launched)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1") &&
                !anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2") &&
                !anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
            {

                if (Character3.numberOfSpells != 0 && !giant)
                {
                    abilityTime = Random.Range(5, 10) * Character3.CloseEnemyList.Count;
                }
                else
                {
                    abilityTime = Random.Range(3, 10);
                }

                if (abilityTime < 2)
                {
                    abilityTime = 2;
                }

                if (red)
                {
                    abilityTime = 1f;
                }

                if (abilityTime < 1)
                {
                    abilityTime = 1;
                }

                if (abilityTime > 5)
                {
                    abilityTime = 5;
                }

                timeToAttack = 2f;

                int hitAnimation = Random.Range(0, 10);

                if (hitSoundTimer <= 0 && !destroyCalled)
                {
                    hitSoundTimer = 0.5f;

                    if (hitAnimation < 2.5f)
                    {
                        audioSource.PlayOneShot(hitSound1, 1f);
                    }

                    if (hitAnimation >= 2.5f && hitAnimation < 5f)
                    {
                        audioSource.PlayOneShot(hitSound2, 1f);
                    }

                    if (hitAnimation >= 5f && hitAnimation < 7.5f)
                    {
                        audioSource.PlayOneShot(hitSound3, 1f);
                    }

                    if (hitAnimation >= 7.5f)
                    {
                        audioSource.PlayOneShot(hitSound4, 1f);
                    }
                }

                // Of the 0-9 roll, 0-5 play hit1 and 6-9 play hit2.
                if (hitAnimation < 6)
                {
                    anim.Play("Armature|hit1");
                    hit1 = true;
                    hit2 = false;
                }

                if (hitAnimation >= 6)
                {
                    anim.Play("Armature|hit2");
                    hit2 = true;
                    hit1 = false;
                }
            }
        }
    }
    /// <summary>
    /// Decides the next attack while the player is within range and grounded. The attack timer is
    /// 1.5 × the close-enemy count, clamped to 2-4 (giants 3), so 3 close enemies give 4.5, then 4.
    /// It also sets the shared attack timer to 1 s so enemies take turns.
    /// </summary>
    void AttackBehaviour()
    {
        if (enemyDistance < maxDistance)
        {
            if (timeToAttack <= 0 || Character3.enemiesShouldAttackTimer <= 0f)
            {
                if (grounded)
                {
                    attack1 = false;
                    attack2 = false;

                    if (!giant)
                    {
                        timeToAttack = 1.5f * Character3.CloseEnemyList.Count;
                    }

                    if (giant)
                    {
                        timeToAttack = 3f;
                    }

                    if (timeToAttack < 2)
                    {
                        timeToAttack = 2;
                    }

                    if (timeToAttack > 4)
                    {
                        timeToAttack = 4;
                    }

                    Character3.enemiesShouldAttackTimer = 1f;

                    // While the ability is still charging, the enemy makes a normal attack and the
                    // ability is pushed back by 1 s; once charged, it uses the ability.
                    if (abilityTime > 0 || totem)
                    {
                        ranAttack = Random.Range(1, 10);
                        attack1 = true;
                        abilityTime = abilityTime + 1;
                    }

                    if (abilityTime <= 0 && !totem)
                    {
                        attack2 = true;
                    }
                }
            }
        }
    }   
    /// <summary>
    /// Reacts to triggers by their name or tag. Kill zones and seal projectiles destroy the enemy
    /// through full-life damage. Player attacks push the enemy and then deal damage and effects
    /// chosen by name. A "Limit" tag removes the enemy.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if(col.name == "LastPedestalCheckPoint(Clone)")
        {
            TakeDamage(enemyLifeTotal);
        }

        if(col.name.Contains("SealProjectile"))
        {
            Destroy(col.gameObject);

            // The seal copy loses its infuse components, shows children 1-3 only and points up at
            // the first vital core, or at a raised point when there are no cores.
            GameObject SealArtifactLocal = Instantiate(this.SealArtifact);
            Destroy(SealArtifactLocal.GetComponent<Infusable>());
            Destroy(SealArtifactLocal.GetComponent<InfuseToGrab>());

            if (VitalCores.Count > 0)
            {
                SealArtifactLocal.transform.position = VitalCores[0].transform.position;
            }
            else
            {
                SealArtifactLocal.transform.position = this.transform.position + toCenter * 2f;
            }

            SealArtifactLocal.transform.forward = Vector3.up;
            
            SealArtifactLocal.transform.GetChild(0).gameObject.SetActive(false);
            SealArtifactLocal.transform.GetChild(1).gameObject.SetActive(true);
            SealArtifactLocal.transform.GetChild(2).gameObject.SetActive(true);
            SealArtifactLocal.transform.GetChild(3).gameObject.SetActive(true);
            SealArtifactLocal.transform.GetChild(4).gameObject.SetActive(false);

            TakeDamage(enemyLifeTotal);
        }

        // A centaur dodges most player attacks once; the names listed here cannot be dodged.
        if (isCentaur && col.tag == "PlayerAttack" && !col.name.Contains("Pushslash2") && !col.name.Contains("monocerosslash3") &&
            !col.name.Contains("Flames") && !col.name.Contains("MiniBlast") && !col.name.Contains("Ascension") && !attackDodged)
        {
            DodgePlayerAttack();
        }

        if (!attackDodged && col.tag == "PlayerAttack")
        {
            if (col.name.Contains("Accretion") || col.name.Contains("Ascension"))
            {
                if (Character3.TellingStory && Character3.enemyBarrierTimer > 0)
                {
                    this.KeepOnAirTimer = 0.8f;
                    Character3.enemyOnAirTimer = 0.8f;
                }
            }
        }

        // Every undodged player attack pushes first, and the name checks below add damage and
        // effects. One collider can match several checks and take several hits.
        if (!attackDodged && col.tag == "PlayerAttack")
        {
            if (!Character3.TellingStory || (Character3.TellingStory && Character3.enemyBarrierTimer > 0))
            {
                Push();

                if (col.name.Contains("SpearProjectile"))
                {
                    TakeDamage(1);
                }

                // A player's shield touching this enemy during a dash records it as the dodged
                // enemy, which makes Update end dashes.
                if (col.name.Contains("Shield") && !col.name.Contains("Enemy"))
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|dash1") || ImpactPointLeftCollider.enabled || ImpactPointRightCollider.enabled)
                    {
                        if (Character3.EnemyDodged == null)
                        {
                            Character3.EnemyDodged = this.gameObject;
                        }
                    }
                }

                // Pushslash hits launch the enemy and store the slash as the drag source; Update
                // then moves the enemy along the slash's forward each frame.
                if(
                    col.transform.root.name.Contains("Pushslash") || 
                    col.transform.root.name == "Pushslash(Clone)" ||
                    col.transform.root.name == "Pushslash2(Clone)")
                {
                    hit = true;
                    anim.Play("Armature|lauched");

                    if (DraggingObject == null)
                    {
                        DraggingObject = col.gameObject;
                        dragObjectForward = DraggingObject.transform.forward;
                    }
                }

                if (col.name.Contains("Flames"))
                {
                    if (!burned)
                    {
                        burned = true;  
                    }                    
                }

                // A totem loses 1 life per player attack except the area and horn attacks, which
                // fling it instead.
                if (totem && col.name != "AreaTop" && col.name != "megaHorn")
                {
                    audioSource.pitch = 1.4f;
                    TakeDamage(1);
                }
                if (col.name == "AreaTop")
                {
                    Fling();
                    audioSource.pitch = 1f;
                    offDirection = (this.transform.position - col.gameObject.transform.root.transform.position).normalized;
                }
                if (col.name == "Grab")
                {
                    hit = true;
                    anim.Play("Armature|lauched");
                    Fling(true);
                }
                if (col.name == "AccretionDiskC(Clone)" || col.name == "AccretionDisk2C(Clone)")
                {
                    Push(180f);
                }
                if (col.name == "AccretionDisk(Clone)" || col.name == "AccretionDiskb(Clone)" || col.name == "AccretionDiskC(Clone)" ||
                  col.name == "slash2(Clone)" || col.name == "slash2")
                {
                    TakeDamage(4, false);

                    if (!grounded)
                    {
                        audioSource.pitch = 1.1f;
                    }
                    else
                    {
                        audioSource.pitch = 1.3f;
                    }

                    if (col.name == "slash2(Clone)" || col.name == "slash2" || col.name.Contains("slash4"))
                    {
                        hit = true;
                        anim.Play("Armature|lauched");
                        TakeDamage(2, false);

                        if (col.name.Contains("slash4"))
                        {
                            Push(-60f);
                        }
                        else
                        {
                            Push(80f);
                        }
                    }

                    // Reads the parent's name, so the colliders listed above must have a parent
                    // object.
                    if (col.transform.parent.name == "slash3(Clone)" || col.transform.parent.name == "monocerosslash3(Clone)")
                    {
                        Fling();
                        TakeDamage(4, false);

                        col.enabled = false;
                    }
                }
                if (col.name == "AccretionDisk2(Clone)" || col.name == "AccretionDisk2b(Clone)" || col.name == "AccretionDisk2C(Clone)")
                {
                    TakeDamage(8);
                    audioSource.pitch = 1.2f;

                    // The "C" disk keeps a non-giant up for 0.75 s and, when both player and enemy
                    // are airborne, lifts it and marks an ascension hit.
                    if (col.name == "AccretionDisk2C(Clone)" && !giant)
                    {
                        KeepOnAirTimer = 0.75f;
                        if (Character3.notGrounded)
                        {
                            if (!grounded)
                            {
                                ApplyImpulse();

                                if ((!giant && grounded) || this.transform.position.y < Character3.playerPosition.y + 1f)
                                {
                                    Move(Vector3.up * 10f);
                                }

                                anim.Play("Armature|lauched");

                                offDirection =
                                    (this.transform.position - Character3.playerPosition).normalized;
                                offDirection.x = 0f;
                                offDirection.z = 0f;

                                Character3.ascensionHit = true;
                            }
                        }
                    }
                }
                if (col.name.Contains("Ascension") || col.name == "AscensionAttack(Clone)" || col.name == "AscensionAttack3(Clone)" || col.name == "AirAscension(Clone)" ||
                     col.name.Contains("Shadow"))
                {
                    TakeDamage(1);
                    audioSource.pitch = 1.2f;

                    if (grounded)
                    {
                        ApplyImpulse();
                        KeepOnAirTimer = 0.75f;

                        if ((!giant && grounded) || this.transform.position.y < Character3.playerPosition.y + 1f)
                        {
                            Move(Vector3.up * 10f);
                        }

                        anim.Play("Armature|lauched");

                        offDirection =
                            (this.transform.position - Character3.playerPosition).normalized;
                        offDirection.x = 0f;
                        offDirection.z = 0f;

                        Character3.ascensionHit = true;
                    }
                }
                if (col.name == "AscensionAttack2(Clone)")
                {
                    TakeDamage(4);
                    audioSource.pitch = 1.2f;
                    ApplyImpulse();
                    anim.Play("Armature|lauched");

                    offDirection =
                        (this.transform.position - Character3.playerPosition).normalized;
                    offDirection.x = 0f;
                    offDirection.z = 0f;

                    Character3.ascensionHit = true;
                }
                if (col.name == "arc")
                {
                    TakeDamage(5, false);
                    audioSource.pitch = 1.5f;
                }
                if (col.name == "shard" || col.name == "redMoonShard")
                {
                    TakeDamage(20);
                    audioSource.pitch = 1.4f;
                }
                if (col.name == "chargedArc")
                {
                    TakeDamage(200, false);
                    audioSource.pitch = 1.5f;
                }
                // Beams and deflected shards add their own effects: red burns, blue freezes, green
                // drops life and certain beams fling. The projectile object is destroyed after the
                // hit.
                if (col.name == "Beam1(Clone)" || col.name.Contains("DeflectedShard") || col.name == "BeamShift1(Clone)" || col.name == "BeamShift2(Clone)")
                {
                    audioSource.pitch = 1.5f;

                    if (col.name == "BeamShift1(Clone)")
                    {
                        Fling();
                    }

                    if (!grounded)
                    {
                        launched = true;
                        ApplyImpulse();
                        anim.Play("Armature|lauched");

                        if (grounded)
                        {
                            offDirection = (this.transform.position - Character3.playerPosition).normalized;
                            offDirection = offDirection * 5f;
                            Move(offDirection * Time.deltaTime);
                        }
                    }

                    if (!totem)
                    {
                        TakeDamage(2, false);
                    }

                    if (col.name.Contains("DeflectedShard"))
                    {
                        TakeDamage(5);

                        if (!giant)
                        {
                            if (col.name.Contains("RED") || col.name.Contains("GREEN"))
                            {
                                Fling();
                            }
                        }
                        

                        if (col.name.Contains("RED"))
                        {
                            TakeDamage(1);
                            burned = true;
                        }

                        if (col.name.Contains("BLUE"))
                        {
                            Freeze();
                        }

                        if (col.name.Contains("GREEN"))
                        {
                            Life.transform.position = this.transform.position + toCenter;
                            Instantiate(Life);
                        }
                    }

                    if (col.name == "BeamShift1(Clone)")
                    {
                        TakeDamage(40, false);
                    }

                    if (col.name == "BeamShift2(Clone)")
                    {
                        TakeDamage(300, false);
                    }

                    Destroy(col.gameObject);
                }
            }
        }

        // A dodge only cancels the attack of this one trigger call.
        if (attackDodged)
        {
            attackDodged = false;
        }

        if (col.tag == "Limit")
        {
            if (isCentaur && attackDodged)
            {
                MoveBehindPlayer();
            }
            else
            {
                if (this.transform.root.name.Contains("Key") && !countedOnPit)
                {
                    Character3.monocerosKeys++;
                    countedOnPit = true;
                }

                DestroyThisEnemy();
            }
        }
    }
    /// <summary>
    /// Particle attacks fling and damage by effect name, and each one sets a 1 s push pause with a
    /// direction of length 2 away from the particle source.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if (other.tag == "PlayerAttack")
        {
            if (!Character3.TellingStory || (Character3.TellingStory && Character3.enemyBarrierTimer > 0))
            {
                audioSource.pitch = 1.5f;

                if (other.name == "BeamCharged1(Clone)")
                {
                    Fling();
                    TakeDamage(200, false);
                }

                if (other.name == "summonCometRED(Clone)")
                {
                    Fling();
                    TakeDamage(100);
                    burned = true;
                }

                if (other.name == "summonCometBLUE(Clone)")
                {
                    Fling();
                    TakeDamage(100);
                    Freeze();
                }

                if (other.name == "BeamCharged2(Clone)")
                {
                    TakeDamage(50, false);
                }

                offDirectionTimer = 1f;

                offDirection = (this.transform.position - other.transform.position).normalized;
                offDirection = offDirection * 2f;
            }
        }
    }
    /// <summary>
    /// Runs at every physics step while overlapping, so repeating attacks rely on damageTimer for
    /// their rate. Covers kill zones, barriers and pits, then area attacks that only count outside
    /// story scenes unless a barrier is active.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        // The "Itemfier" stops the animation, holds the enemy in a launched pose and raises it by
        // 0.5 per step.
        if (col.name.Contains("Itemfier"))
        {
            damageTimer = 10;
            anim.speed = 0f;
            anim.Play("Armature|lauched");
            verticalVelocity = 0f;
            Move(Vector3.up * 0.5f);
        }

        if(col.name.Contains("EnemyDestroyer"))
        {
            TakeDamage(enemyLifeTotal);
        }

        if (col.name == "AreaTop")
        {
            Fling();
            offDirection =
                (this.transform.position - col.gameObject.transform.position).normalized;
        }

        // A totem inside a barrier becomes a normal enemy with full life and takes its colour.
        if (totem)
        {
            if(col.name == "EnemyBarrier")
            {
                enemyLifeTotal = enemyBaseLife * Character3.enemyLevel;
                totem = false;
                SetColor();
            }
        }

        // Barriers other than the player's own destroy non-totems; inside the player's barrier,
        // enemies are listed while it is active.
        if(col.name == "EnemyBarrier")
        {
            if(Character3.playerEnemyBarrierReference != col.gameObject && !totem)
            {
                DestroyThisEnemy();
            }

            if (Character3.playerEnemyBarrierReference == col.gameObject && !totem && !isHydraBody &&
                !Character3.enemyList.Contains(this.gameObject) && Character3.enemyBarrierTimer > 0)
            {
                Character3.enemyList.Add(this.gameObject);
                isInEnemyList = true;
            }
        }

        if (!Character3.TellingStory || (Character3.TellingStory && Character3.enemyBarrierTimer > 0))
        {
            // Pits kill enemies within 1000 of the player except totems and key carriers already
            // counted; key carriers add a key first.
            if (col.name == "PitPuzzle" || col.name == "PitPuzzle(Clone)")
            {
                if (Character3.playerEnemyBarrierReference != col.gameObject && !countedOnPit && !totem && Vector3.Distance(Character3.playerPosition, this.transform.position) < 1000f)
                {
                    if (this.transform.root.name.Contains("Key") && !countedOnPit)
                    {
                        Character3.monocerosKeys++;
                        countedOnPit = true;
                    }

                    DestroyThisEnemy();
                }
            }

            if (col.name == "BarrelSpin")
            {
                damageTimer = 0.3f;
                TakeDamage(1);
                Push(-60f);
                Character3.enemyOnAirTimer = 0.8f;
                Character3.enemyOnAirIsClose = true;
            }
            // A comet damages each enemy once: lastAttack holds the comet object when the enemy
            // was flingable. AreaDamage(80) gives 80 to 800 by distance.
            if (col.name == "summonComet(Clone)" && col.gameObject != lastAttack && damageTimer <= 0)
            {
                Fling();

                if(size < Character3.horizonDamageScale || Character3.horizonDamageScale >= 20)
                {
                    lastAttack = col.gameObject;
                }                
               
                AreaDamage(80);
            }
            // && binds before ||: a matching name outside a "MiniBlast", or any MiniBlast collider
            // once damageTimer has run out. MiniBlast hits are spaced 0.05 s apart.
            if (col.name == "MoonBreakerGreen(Clone)" && (!col.gameObject.transform.root.name.Contains("MiniBlast")) ||
                (damageTimer <= 0 && col.gameObject.transform.root.name.Contains("MiniBlast")))
            {
                audioSource.pitch = 1.6f;
                AreaDamage(4);

                if (col.gameObject.transform.root.name.Contains("MiniBlast"))
                {
                    damageTimer = 0.05f;
                }

                if (col.transform.parent != null && col.gameObject.transform.parent.name == "StarBlast(Clone)")
                {
                    AreaDamage(1);
                }
                else
                {
                    if (col.transform.parent == null)
                    {
                        AreaDamage(4);
                    }
                }

                hit = true;
            }
            // Same test as above, so the launch part follows every damage part; damageTimer ends
            // at 1.5 s after being set to 2.
            if (col.name == "MoonBreakerGreen(Clone)" && (!col.gameObject.transform.root.name.Contains("MiniBlast")) ||
                (damageTimer <= 0 && col.gameObject.transform.root.name.Contains("MiniBlast")))
            {
                if (col.transform.parent != null)
                {
                    if (col.gameObject.transform.parent.name != "MiniBlast(Clone)" && col.gameObject.transform.parent.name != "summonComet(Clone)")
                    {
                        Fling();
                    }
                }
                else
                {
                    Fling();
                }

                if (this.Shield != null && this.Shield.activeInHierarchy)
                {
                    if (Shield1 != null)
                    {
                        ShieldScript1.ShieldDamage(2);
                    }

                    if (Shield2 != null)
                    {
                        ShieldScript2.ShieldDamage(2);
                    }
                }

                damageTimer = 2f;

                if (!totem)
                {
                    Character3.enemyOnAirTimer = 0.2f;
                }

                if (!grounded)
                {
                    verticalVelocity = 0f;
                }

                damageTimer = 1.5f;
                ApplyImpulse();
                anim.Play("Armature|lauched");
                offDirection =
                    (this.transform.position - Character3.playerPosition).normalized;
                offDirection.x = offDirection.x * 3f;
                offDirection.z = offDirection.z * 3f;

                Character3.ascensionHit = true;
                Move(offDirection * Time.deltaTime);
            }
            if (col.name == "singularity" || col.name == "singularity2" || col.name == "singularity3")
            {
                if (Character3.singularityTimer > 0)
                {
                    // Inside a singularity the enemy orbits the player at 750° per second.
                    this.transform.RotateAround(Character3.playerPosition, Vector3.up, 750f * Time.deltaTime);
                }
            }
            // Cooldown-gated damage: singularities deal 3-5 with a pull every 0.2 s, and comet
            // showers deal 4, 6 or 8 every 0.5, 0.4 or 0.3 s. Each also damages the shield and
            // stops vertical motion.
            if (damageTimer <= 0)
            {
                if (Character3.singularityTimer > 0)
                {
                    if (col.name == "singularity")
                    {
                        AreaDamage(3);
                    }
                    if (col.name == "singularity2")
                    {
                        AreaDamage(4);
                    }
                    if (col.name == "singularity3")
                    {
                        AreaDamage(5);
                    }
                }
                if (col.name == "singularity" || col.name == "singularity2" || col.name == "singularity3")
                {
                    if (Character3.singularityTimer > 0)
                    {
                        Push(-60f);
                        audioSource.pitch = 1.8f;

                        if (this.Shield != null && this.Shield.activeInHierarchy)
                        {
                            if (Shield1 != null)
                            {
                                ShieldScript1.ShieldDamage(1);
                            }

                            if (Shield2 != null)
                            {
                                ShieldScript2.ShieldDamage(1);
                            }
                        }

                        Energy.transform.position = centerPoint.transform.position;
                        Instantiate(Energy);
                        Instantiate(Energy);

                        damageTimer = 0.2f;

                        if (!totem)
                        {
                            Character3.enemyOnAirTimer = 0.2f;
                        }

                        if (!grounded)
                        {
                            verticalVelocity = 0f;
                        }
                    }
                }

                if (col.name == "CometShower(Clone)")
                {
                    TakeDamage(4);
                    audioSource.pitch = 1.7f;

                    if (this.Shield != null && this.Shield.activeInHierarchy)
                    {
                        if (Shield1 != null)
                        {
                            ShieldScript1.ShieldDamage(2);
                        }

                        if (Shield2 != null)
                        {
                            ShieldScript2.ShieldDamage(2);
                        }
                    }

                    damageTimer = 0.5f;

                    if (!totem)
                    {
                        Character3.enemyOnAirTimer = 0.2f;
                    }

                    if (!grounded)
                    {
                        verticalVelocity = 0f;
                    }
                }
                if (col.name == "CometShower2(Clone)")
                {
                    TakeDamage(6);
                    audioSource.pitch = 1.9f;

                    if (this.Shield != null && this.Shield.activeInHierarchy)
                    {
                        if (Shield1 != null)
                        {
                            ShieldScript1.ShieldDamage(2);
                        }

                        if (Shield2 != null)
                        {
                            ShieldScript2.ShieldDamage(2);
                        }
                    }

                    damageTimer = 0.4f;

                    if (!totem)
                    {
                        Character3.enemyOnAirTimer = 0.2f;
                    }

                    if (!grounded)
                    {
                        verticalVelocity = 0f;
                    }
                }
                if (col.name == "CometShower3(Clone)")
                {
                    TakeDamage(8);
                    audioSource.pitch = 2f;

                    if (this.Shield != null && this.Shield.activeInHierarchy)
                    {
                        if (Shield1 != null)
                        {
                            ShieldScript1.ShieldDamage(2);
                        }

                        if (Shield2 != null)
                        {
                            ShieldScript2.ShieldDamage(2);
                        }
                    }

                    damageTimer = 0.3f;

                    if (!totem)
                    {
                        Character3.enemyOnAirTimer = 0.2f;
                    }

                    if (!grounded)
                    {
                        verticalVelocity = 0f;
                    }
                }
            }
            // Horn and joust hits deal 1000 once horizonDamageScale reaches 20. Otherwise they
            // deal 1 per 0.5 s, or 10 with no cooldown during an asterism, and totems take 0. They
            // fling unshielded enemies and knock them back with a horizontal length of 15.
            if (col.name == "megaHorn" || col.name.Contains("JoustCollider"))
            {
                if (!Character3.TellingStory)
                {
                    SpawnAroundEnemy(Energy);
                }

                audioSource.pitch = 1.4f;

                if (Character3.horizonDamageScale >= 20)
                {
                    TakeDamage(1000);
                }

                if (damageTimer <= 0 && !totem)
                {
                    TakeDamage(Character3.isDoingAsterism ? 10 : 1);
                }
                if (totem)
                {
                    TakeDamage(0);
                }
                if (this.Shield == null || !this.Shield.activeInHierarchy || Character3.horizonDamageScale >= 20)
                {
                    Fling();
                }

                damageTimer = Character3.isDoingAsterism ? 0f : 0.5f;
                ApplyImpulse();
                anim.Play("Armature|lauched");
                offDirection =
                    (this.transform.position - Character3.playerPosition).normalized;
                offDirection.x = offDirection.x * 15f;
                offDirection.z = offDirection.z * 15f;

                Character3.ascensionHit = true;
                Move(offDirection * Time.deltaTime);
            }
        }
    }
}
