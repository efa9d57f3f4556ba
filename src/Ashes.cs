/*
 * Runs a flying companion from per-frame checks of saved story progress in PlayerPrefs and of
 * static flags shared with Character3 and AshesSpotScript. Awake picks story mode or follow mode:
 * story mode shows a story context and later flies to AshesSpot, while follow mode chases the spot
 * AshesSpotScript publishes, lands and parents onto it, and takes off again. Update sets flags and
 * moves the transform. FixedUpdate runs the timers, passes the flags to the Animator and drives
 * the dive started by AshesComingDown. In story part 11 the companion can grow under a spike to
 * growthSize and is then replaced by the boss prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ashes : MonoBehaviour {
    GameObject TorchesFire;
    /// <summary>
    /// Uniform scale at which Grow stops and at which the boss swap in Update becomes possible.
    /// </summary>
    private float growthSize = 40f;
    private float speed = 1f;
    private bool move;
    private bool land;
    private bool soaring;
    private bool moving;
    private bool takeOff;
    /// <summary>
    /// Seconds left before flight may start. FixedUpdate counts it down only while no story is
    /// being told, and a takeoff requested through Character3.AshesTakeOff resets it to 2.
    /// </summary>
    private float delay = 2f;
    /// <summary>
    /// Shared growth flags: with darkspike set in story part 11 and all ruins done, Update starts
    /// ashesGrow, and both are cleared when the boss appears.
    /// </summary>
    public static bool darkspike;
    public static bool ashesGrow;
    bool invencible;
    bool horizonRespawnEffect;
    bool ashesBossAppeared;
    bool positionSet;
    bool groweffect;
    bool screech;
    /// <summary>
    /// When set, this blocks the snap-to-object behaviour and, in story part 11, places the
    /// companion once in front of the player.
    /// </summary>
    public static bool setPosition;
    /// <summary>
    /// Written here and by AshesSpotScript; in follow mode it decides which spot claims AshesSpot.
    /// </summary>
    public static bool followPlayer;
    public float comingDownTimer;
    Vector3 turnTowards;
    /// <summary>
    /// Target the companion flies to and lands on. Whichever AshesSpotScript matches the current
    /// flags sets it each frame, so it stays null until one of them runs.
    /// </summary>
    public static GameObject AshesSpot;
    public GameObject AshesEventHorizonEffect, EventHorizonAuraEffectBLUE, Fire, WingShards, trailObject, GrowEffect, Spike;
    /// <summary>
    /// True while the phased body is shown instead of the normal one; only ChangeDimension flips
    /// it.
    /// </summary>
    bool EH;
    public GameObject mainMaterialObject;
    public Material originalMaterial;
    public Material transparentMaterial;
    public Material originalMaterialDetail, originalMaterialDetail2, originalMaterialDetail3;
    public GameObject AshesBody, AshesPhased, Context2;
    public GameObject GroundBlast, RedBlast;
    public static bool goToCliffSpot;
    public GameObject AshesBoss;

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        AshesBody.SetActive(true);
        AshesPhased.SetActive(false);
        // Offset from the player, 5 units along z, used whenever the companion is placed in front
        // of them.
        toCenter = new Vector3(0, 0, 5);
        // Direction of the climb after takeoff: 5 up and 2 back along z.
        landOnHorizonOffset = new Vector3(0, 5, -2);
        anim = GetComponent<Animator>();
        // A scene object tagged Fire is optional; when there is one, its first child is switched
        // on and the camera shake flag is raised.
        TorchesFire = GameObject.FindGameObjectWithTag("Fire");
        if(TorchesFire != null) {
            TorchesFire.transform.GetChild(0).gameObject.SetActive(true);
            Character3.ShakeCamera = true;
        }
        // A positive AccretionDisk value means the intro is done, so follow mode starts at once.
        // Otherwise story part 2 is saved and its context is spawned, and TellingStory holds the
        // delay countdown until the story ends.
        if(PlayerPrefs.GetInt("AccretionDisk") > 0) {
            followPlayer = true;
            Character3.AshesTakeOff = false;
        }
        else {
            delay = 2f;
            PlayerPrefs.SetInt("StoryPart", 2);
            Character3.TellingStory = true;
            Instantiate(Context2);
        }
    }

    // Cleared when the phoenix goes away, so the next scene starts unset and a cliff spot can set
    // it in its Awake whatever the order between the two Awake calls.
    void OnDestroy() {
        goToCliffSpot = false;
    }
    Vector3 landOnHorizonOffset;

    void Update() {
        // Story part 12 cancels any growth, every frame.
        if(PlayerPrefs.GetInt("StoryPart") == 12) {
            ashesGrow = false;
        }
        // The renderer is cached lazily because Grow hides it while scaling up.
        if(render == null) {
            render = mainMaterialObject.GetComponent<Renderer>();
        }
        // Nothing in Update runs while time scale is zero.
        if(Time.timeScale > 0) {
            // positionSet makes this placement happen only once per instance.
            if(PlayerPrefs.GetInt("StoryPart") == 11 && positionSet == false) {
                if(setPosition) {
                    transform.position = Character3.playerPosition + toCenter;
                    positionSet = true;
                }
            }
            // Boss swap: runs only after growth has finished (scale at least growthSize and
            // ashesGrow cleared), while unparented, in story part 11 with darkspike still set. The
            // prefab is moved here before it is instantiated, and this object is destroyed, so the
            // swap happens once.
            if(AshesBoss != null) {
                if(transform.localScale.x >= growthSize) {
                    if(transform.parent == null) {
                        if(ashesGrow == false) {
                            if(ashesBossAppeared == false) {
                                if(darkspike) {
                                    if(PlayerPrefs.GetInt("StoryPart") == 11) {
                                        darkspike = false;
                                        ashesGrow = false;
                                        ashesBossAppeared = true;
                                        AshesBoss.transform.position = transform.position;
                                        Instantiate(AshesBoss);
                                        Destroy(gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // While Character3 supplies an object to snap to, and no spike, growth or forced
            // placement is active, the companion copies that object's position and facing each
            // frame. It also sets AshesTakeOff, so it takes off as soon as the snap ends.
            if(Character3.SnapAshesToObject != null) {
                if(darkspike == false) {
                    if(ashesGrow == false) {
                        if(!setPosition) {
                            transform.position = Character3.SnapAshesToObject.transform.position;
                            transform.forward = Character3.SnapAshesToObject.transform.forward;
                            anim.Play("Armature|horizontalFly");
                            Character3.AshesTakeOff = true;
                            // screech limits the fire effect and the cry to once per snap; it is
                            // cleared below once the snap object is gone.
                            if(!screech) {
                                // The prefab's position is zeroed before it is instantiated under
                                // this transform, so the copy sits at this object's origin.
                                Fire.transform.position = Vector3.zero;
                                Instantiate(Fire, transform);
                                screech = true;
                                audioSource.pitch = 1.1f;
                                audioSource.PlayOneShot(PhoenixScreech, 0.25f);
                            }
                        }
                    }
                }
            }
            if(screech) {
                if(Character3.SnapAshesToObject == null) {
                    screech = false;
                }
            }
            // A dive requested by Character3 replaces all other movement this frame.
            // AshesComingDown acts only when its timer is at zero, so calling it every frame
            // starts the dive once.
            if(Character3.ashesComeDown) {
                if(invencible == false) {
                    AshesComingDown(Character3.ashesComeDownSpot);
                    if(comingDownTimer > 0) {
                        if(transform.position.y <= Character3.ashesComeDownSpot.y) {
                            // When the falling companion reaches the target height during the
                            // dive, the ground, red and aura effects spawn a single time.
                            // FixedUpdate clears horizonRespawnEffect when the dive ends.
                            if(horizonRespawnEffect == false) {
                                horizonRespawnEffect = true;
                                GroundBlast.transform.position = Character3.ashesComeDownSpot;
                                GroundBlast.transform.up = Vector3.up;
                                Instantiate(GroundBlast);
                                RedBlast.transform.position = Character3.ashesComeDownSpot;
                                Instantiate(RedBlast);
                                EventHorizonAuraEffectBLUE.transform.position = Character3.ashesComeDownSpot + new Vector3(0, 0.2f, 0);
                                EventHorizonAuraEffectBLUE.transform.up = transform.up;
                                Instantiate(EventHorizonAuraEffectBLUE);
                            }
                        }
                    }
                }
            }
            else {
                // In follow mode the companion follows the player unless a cliff spot has claimed
                // it.
                if(PlayerPrefs.GetInt("AccretionDisk") > 0) {
                    if(goToCliffSpot == false) {
                        followPlayer = true;
                    }
                }
                if(moving == false || PlayerPrefs.GetInt("AccretionDisk") > 0) {
                    if(land == false) {
                        turnTowards = (Character3.playerPosition - transform.position).normalized;
                        transform.localRotation = Quaternion.Euler(0, turnTowards.y, 0);
                    }
                    // Once landed it takes the spot's facing. A zero forward gives no direction,
                    // so it is skipped.
                    if(land) {
                        if(AshesSpot != null) {
                            if(AshesSpot.transform.forward != Vector3.zero) {
                                transform.forward = AshesSpot.transform.forward;
                            }
                        }
                    }
                }
                // Story-mode flight: after the delay and outside story scenes, each frame closes a
                // speed * deltaTime fraction of the gap to the spot while circling it at 65
                // degrees per second. Within 5 units it snaps onto the spot. At 60 frames per
                // second about 1/60 of the gap closes per frame, so the approach slows as it
                // nears.
                if(AshesSpot != null) {
                    if(PlayerPrefs.GetInt("AccretionDisk") == 0) {
                        if(delay <= 0) {
                            if(Character3.TellingStory == false) {
                                if(move && Vector3.Distance(transform.position, AshesSpot.transform.position) > 5f) {
                                    if(!moving) {
                                        moving = true;
                                    }
                                    if(AshesSpot != null) {
                                        if(AshesSpot.transform.position != Vector3.zero) {
                                            transform.forward = Vector3.Lerp(transform.position, AshesSpot.transform.position, speed * Time.deltaTime) - transform.position;
                                        }
                                    }
                                    transform.position = Vector3.Lerp(transform.position, AshesSpot.transform.position, speed * Time.deltaTime);
                                    transform.RotateAround(AshesSpot.transform.position, Vector3.up, speed * 65f * Time.deltaTime);
                                }
                                else if(moving && Vector3.Distance(transform.position, AshesSpot.transform.position) <= 5f) {
                                    moving = false;
                                    transform.position = AshesSpot.transform.position;
                                }
                            }
                        }
                    }
                    // Follow-mode flight: while farther than 5 units from the spot, the companion
                    // moves up to 50 units per second and circles it at 50 degrees per second.
                    // Within 10 units it plays the landing clip and adds a second move of up to 40
                    // units per second, so the last stretch closes faster.
                    if(Character3.SnapAshesToObject == null) {
                        if(goToCliffSpot || followPlayer) {
                            if(delay <= 0) {
                                if(PlayerPrefs.GetInt("AccretionDisk") > 0) {
                                    if(Vector3.Distance(transform.position, AshesSpot.transform.position) > 5f) {
                                        moving = true;
                                        if(Vector3.Distance(transform.position, AshesSpot.transform.position) <= 10) {
                                            anim.Play("Armature|Landing");
                                            transform.position = Vector3.MoveTowards(transform.position, AshesSpot.transform.position, speed * 40f * Time.deltaTime);
                                        }
                                        else if(Vector3.Distance(transform.position, AshesSpot.transform.position) > 5f) {
                                            anim.Play("Armature|horizontalFly");
                                        }
                                        if(AshesSpot != null) {
                                            if(AshesSpot.transform.position != Vector3.zero) {
                                                // Facing comes from a small step toward the spot; a
                                                // zero step is skipped.
                                                flyingDirection = Vector3.Lerp(transform.position, AshesSpot.transform.position, speed * Time.deltaTime) - transform.position;
                                                if(flyingDirection != Vector3.zero) {
                                                    transform.forward = flyingDirection;
                                                }
                                            }
                                        }
                                        transform.position = Vector3.MoveTowards(transform.position, AshesSpot.transform.position, speed * 50f * Time.deltaTime);
                                        transform.RotateAround(AshesSpot.transform.position, Vector3.up, speed * 50f * Time.deltaTime);
                                    }
                                }
                            }
                        }
                        // Landing: within 5 units the companion snaps onto the spot and becomes
                        // its child, so it moves with it. If the phased body is showing, an effect
                        // plays and ChangeDimension restores the normal body.
                        if(goToCliffSpot || followPlayer) {
                            if(PlayerPrefs.GetInt("AccretionDisk") > 0) {
                                if(delay <= 0) {
                                    if(Vector3.Distance(transform.position, AshesSpot.transform.position) <= 5f) {
                                        if(EH) {
                                            if(AshesEventHorizonEffect != null) {
                                                AshesEventHorizonEffect.transform.position = transform.position;
                                                AshesEventHorizonEffect.transform.forward = transform.up;
                                                Instantiate(AshesEventHorizonEffect);
                                            }
                                            ChangeDimension();
                                        }
                                        moving = false;
                                        land = true;
                                        if(transform.position != AshesSpot.transform.position) {
                                            transform.position = AshesSpot.transform.position;
                                        }
                                        if(transform.parent == null) {
                                            transform.SetParent(AshesSpot.transform);
                                            takeOff = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A companion still parented while neither following nor heading to a cliff
                // requests a takeoff, and the check below handles it in the same frame.
                if(transform.parent != null) {
                    if(!followPlayer) {
                        if(!goToCliffSpot) {
                            Character3.AshesTakeOff = true;
                        }
                    }
                }
                // Because && binds tighter than ||, this fires whenever AshesTakeOff is set. It
                // also fires when a landed, settled follower gets Jump or Spell1, or when the
                // player is within 5 units and running slower than 50. Only the AshesTakeOff case
                // restarts the 2 second delay, and the climb below runs only while that delay is
                // positive.
                if(!takeOff && !moving && land && followPlayer && PlayerPrefs.GetInt("AccretionDisk") > 0 && (Input.GetButtonDown("Jump") || Input.GetButtonDown("Spell1") || Vector3.Distance(transform.position, Character3.playerPosition) <= 5 && Character3.playerRunSpeed < 50) || Character3.AshesTakeOff) {
                    transform.parent = null;
                    anim.Play("Armature|wingFlap2");
                    if(Character3.AshesTakeOff) {
                        delay = 2f;
                    }
                    moving = true;
                    takeOff = true;
                    land = false;
                    Character3.AshesTakeOff = false;
                }
                // Climb after takeoff: while the delay runs and the companion is free, it moves
                // toward the point offset by landOnHorizonOffset at up to 50 units per second.
                // This goes on until it is 50 units above the player, where the check below clears
                // takeOff and moving.
                if(PlayerPrefs.GetInt("AccretionDisk") > 0) {
                    if(delay > 0) {
                        if(!land) {
                            if(transform.parent == null) {
                                if(!goToCliffSpot) {
                                    if(transform.position.y < (Character3.playerPosition.y + 50)) {
                                        transform.position = Vector3.MoveTowards(transform.position, transform.position + landOnHorizonOffset, speed * 50f * Time.deltaTime);
                                        turnTowards = (Character3.playerPosition - transform.position).normalized;
                                        transform.localRotation = Quaternion.Euler(0, turnTowards.y, 0);
                                        takeOff = false;
                                    }
                                }
                            }
                        }
                    }
                }
                if(transform.position.y >= (Character3.playerPosition.y + 50)) {
                    takeOff = false;
                    moving = false;
                }
                // During story scenes before the intro is done, the companion hovers in place.
                if(Character3.TellingStory && PlayerPrefs.GetInt("AccretionDisk") == 0) {
                    anim.Play("Armature|wingFlap2");
                    moving = false;
                }
                // Growth starts only outside story scenes, below growthSize, in story part 11 with
                // darkspike set. The four Ruin values must also sum to more than 3; for example,
                // each set to 1 gives 4.
                if(Character3.TellingStory == false) {
                    if(transform.localScale.x < growthSize) {
                        if(darkspike) {
                            if(PlayerPrefs.GetInt("StoryPart") == 11) {
                                if(PlayerPrefs.GetInt("Ruin1") + PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4") > 3) {
                                    ashesGrow = true;
                                }
                            }
                        }
                    }
                }
                if(ashesGrow) {
                    Grow();
                }
                // UnderSpike is called every frame under the same conditions, but groweffect lets
                // it act only once.
                if(darkspike) {
                    if(PlayerPrefs.GetInt("StoryPart") == 11) {
                        if(PlayerPrefs.GetInt("Ruin1") + PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4") > 3) {
                            UnderSpike();
                        }
                    }
                }
                // A grown or growing companion keeps the takeOff animator flag set every frame.
                if(ashesGrow || transform.localScale.x > 1) {
                    takeOff = true;
                }
                // The trail is hidden whenever the shoulder camera is active.
                if(Character3.ShoulderCamera) {
                    trailObject.SetActive(false);
                }
                if(Character3.ShoulderCamera == false) {
                    trailObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs the timers on the physics step, where Time.deltaTime is the fixed step length. The
    /// delay counts down only outside story scenes, and in story mode its end enables the flight
    /// toward AshesSpot.
    /// </summary>
    void FixedUpdate() {
        Animating(land, moving, soaring, takeOff);
        if(delay > 0) {
            if(!Character3.TellingStory) {
                delay -= Time.deltaTime;
            }
        }
        if(delay <= 0) {
            if(PlayerPrefs.GetInt("AccretionDisk") == 0) {
                move = true;
            }
        }
        // Dive: each step moves toward a point one unit below, so it moves at most one unit per
        // step. With a 0.02 s step that is 50 * 0.02 = 1 unit, about 50 units per second, so the 2
        // second timer can carry the companion about 100 units down, past the spot 40 units below.
        if(comingDownTimer > 0) {
            comingDownTimer -= Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, transform.position - Vector3.up, speed * 50f * Time.deltaTime);
        }
        // When the timer runs out, the dive request is cleared and the effect guard reset, so the
        // next request plays its effects again.
        if(comingDownTimer <= 0) {
            if(Character3.ashesComeDown) {
                Character3.ashesComeDown = false;
                horizonRespawnEffect = false;
            }
        }
    }

    void OnTriggerEnter(Collider col) {
    }

    /// <summary>
    /// Copies the four state flags to the Animator bool parameters of the same names on every
    /// physics step.
    /// </summary>
    void Animating(bool land, bool moving, bool soaring, bool takeOff) {
        anim.SetBool("land", land);
        anim.SetBool("moving", moving);
        anim.SetBool("soaring", soaring);
        anim.SetBool("takeOff", takeOff);
    }

    /// <summary>
    /// Swaps between the normal and the phased body, keeping one of them active; EH is true while
    /// the phased one shows.
    /// </summary>
    void ChangeDimension() {
        EH = !EH;
        if(EH) {
            AshesBody.SetActive(false);
            AshesPhased.SetActive(true);
        }
        else {
            AshesBody.SetActive(true);
            AshesPhased.SetActive(false);
        }
    }
    public AudioClip PhoenixScreech;

    /// <summary>
    /// Spike sequence, run once. If the companion is 500 or more units from the player, it is
    /// pulled back in front of them. It then spawns the spike 40 units below, plays a
    /// higher-pitched cry, freezes the animation by setting its speed to 0, and attaches the grow
    /// effect as a child.
    /// </summary>
    public void UnderSpike() {
        if(!groweffect) {
            if(Vector3.Distance(transform.position, Character3.playerPosition) >= 500) {
                transform.position = Character3.playerPosition + toCenter;
            }
            Spike.transform.position = transform.position + new Vector3(0, -40, 0);
            Instantiate(Spike);
            audioSource.pitch = 1.3f;
            audioSource.PlayOneShot(PhoenixScreech, 0.25f);
            anim.speed = 0;
            GrowEffect.transform.position = Vector3.zero;
            Instantiate(GrowEffect, transform);
            groweffect = true;
        }
    }

    /// <summary>
    /// Adds 0.5 to each scale axis per call and hides the main renderer while growing. From a scale
    /// of 1, reaching 40 takes (40 - 1) / 0.5 = 78 calls, one per Update frame. At growthSize it
    /// clears ashesGrow, which lets the boss swap proceed.
    /// </summary>
    public void Grow() {
        if(ashesGrow) {
            if(transform.localScale.x < growthSize) {
                transform.localScale += Vector3.one * 0.5f;
                render.enabled = false;
            }
        }
        if(transform.localScale.x >= growthSize) {
            ashesGrow = false;
        }
    }

    /// <summary>
    /// Starts a dive only when none is running: it plays the cry, arms a 2 second timer and places
    /// the companion 40 units above the target, pointing downward.
    /// </summary>
    public void AshesComingDown(Vector3 position) {
        if(comingDownTimer <= 0) {
            audioSource.pitch = 1;
            audioSource.PlayOneShot(PhoenixScreech, 0.25f);
            comingDownTimer = 2;
            transform.position = position + new Vector3(0, 40, 0);
            transform.up = -Vector3.up;
        }
    }
    Vector3 rayDirection, toCenter, flyingDirection;
    GameObject hitPoint;

    /// <summary>
    /// Snaps onto the current spot; AshesSpot must be set before this is called.
    /// </summary>
    public void LandInPlace() {
        if(transform.position != AshesSpot.transform.position) {
            transform.position = AshesSpot.transform.position;
        }
    }

    /// <summary>
    /// Casts a 10 unit ray forward on layers 0, 9 and 10. A hit on a breakable or structure, or on
    /// one of a few named objects, plays the horizon effect at the hit point, aligned to the
    /// surface, and toggles the body. The listed beam and body-part names are excluded even when
    /// their tag passes the first test.
    /// </summary>
    void CheckCollision() {
        LayerMask layerMask = (1 << 0) | (1 << 9) | (1 << 10);
        Vector3 rayOrigin = transform.position;
        rayDirection = transform.forward;
        RaycastHit hit;
        if(Physics.Raycast(rayOrigin, rayDirection, out hit, 10f, layerMask)) {
            if(hit.collider.gameObject.name == "cubeBreakable(Clone)" || hit.collider.gameObject.tag == "Breakable" || hit.collider.gameObject.name == "main" || hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.name == "singularity" || hit.collider.gameObject.name == "singularity2" || hit.collider.gameObject.name == "singularity3" || hit.collider.gameObject.name == "scriptObject") {
                if(hit.collider.gameObject.name != "EnemyBeamRED" && hit.collider.gameObject.name != "EnemyBeamRED(Clone)" && hit.collider.gameObject.name != "EnemyBeamGREEN" && hit.collider.gameObject.name != "EnemyBeamGREEN(Clone)" && hit.collider.gameObject.name != "EnemyBeamBLUE" && hit.collider.gameObject.name != "EnemyBeamBLUE(Clone)" && hit.collider.gameObject.name != "EnemyBeamNoColor" && hit.collider.gameObject.name != "EnemyBeamNoColor(Clone)" && hit.collider.gameObject.name != "backFeet.L_end" && hit.collider.gameObject.name != "backFeet.R.001_end" && hit.collider.gameObject.name != "head" && hit.collider.gameObject.name != "feet.L_end" && hit.collider.gameObject.name != "feet.R.001_end" && AshesEventHorizonEffect != null && hitPoint != hit.collider.gameObject) {
                    // Remembering the last object handled stops repeated toggles while the ray
                    // keeps hitting the same object.
                    hitPoint = hit.collider.gameObject;
                    AshesEventHorizonEffect.transform.position = hit.point;
                    AshesEventHorizonEffect.transform.up = hit.normal;
                    Instantiate(AshesEventHorizonEffect);
                    ChangeDimension();
                }
            }
        }
    }

    Animator anim;
    AudioSource audioSource;
    Renderer render;
}
