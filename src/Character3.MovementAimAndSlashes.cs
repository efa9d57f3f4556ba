/*
 * Handles the player's per-frame neck aiming, animator flags, movement routing, jumps, raycast
 * checks and the spawning of slash and ascension attack prefabs. LateUpdate eases the neck bone
 * toward the camera or back to the body. It keeps storedNeckForward between frames so each frame's
 * easing starts from the last result rather than from the animated pose. Movement requests go
 * through Move, which sends a displacement either to a mounted vehicle or to the controller. The
 * raycast helpers write shared fields (targetPosition, priorityTarget, lastSafeObject,
 * lastHitPoint, cameraAimDir) that other members read. The slash methods choose between base and
 * enhanced prefabs from eventHorizonActive, energyTotal and MonocerosMultiplier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Character3 : MonoBehaviour
{
    /// <summary>
    /// Unity runs LateUpdate after the animation system has posed the bones, so writing
    /// Neck.transform.forward here overrides the animated neck for this frame; the animator
    /// rewrites it next frame, which is why the direction is kept in storedNeckForward and
    /// reapplied before each easing step.
    /// </summary>
    private void LateUpdate()
    {
        // Neck aiming runs only while the game is unpaused, the player has life left, Frost is
        // false and canControl is true; the head and neck override at the end of the method sits
        // outside this gate.
        if (Time.timeScale > 0 && playerLifeTotal > 0 && !Frost && canControl)
        {
            // Outside the Still and SpellRecoil1 states the stored direction follows whatever the
            // animation produced, so when one of those states begins, the easing starts from the
            // current animated pose instead of a stale one.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Still"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|SpellRecoil1"))
                {
                    storedNeckForward = (Neck.transform.forward);
                }
            }
            // The camera forward is flattened but not normalized, so its dot product with the real
            // forward equals cos² of the camera pitch; for example a level camera gives 1.0, and a
            // camera pitched 60 degrees gives 0.25. The 0.6 threshold below therefore allows
            // pitches up to about 39 degrees.
            MainCameraHorizontalReference = MainCamera.forward;
            MainCameraHorizontalReference.y = (0);


            // The neck follows the camera in two cases: in the Still state when the camera faces
            // the same half-space as the body and is pitched no more than about 39 degrees, or in
            // SpellRecoil1 when the camera only has to face the body's half-space, with no pitch
            // limit.
            if ((Vector3.Dot(MainCamera.forward, transform.forward) >= 0 && Vector3.Dot(MainCamera.forward, MainCameraHorizontalReference) >= 0.6f && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Still")) || (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|SpellRecoil1") && Vector3.Dot(MainCamera.forward, transform.forward) >= 0))
            {
                Neck.transform.forward = storedNeckForward;

                // Lerp clamps its factor to 0..1, so with smoothFactor 5 and a 0.02 s frame the
                // neck closes 10% of the remaining gap. At time scale 1 only the scaled branch
                // runs. Below 0.9 only the unscaled branch runs, so slow motion does not slow the
                // head. Strictly between 0.9 and 1 both branches run in the same frame.
                if (Time.timeScale > 0.9f)
                {
                    Neck.transform.forward = Vector3.Lerp(Neck.transform.forward, MainCamera.forward, smoothFactor * Time.deltaTime);
                }
                if (Time.timeScale < 1)
                {
                    Neck.transform.forward = Vector3.Lerp(Neck.transform.forward, MainCamera.forward, smoothFactor * Time.unscaledDeltaTime);
                }
                storedNeckForward = (Neck.transform.forward);
            }

            // In these attack, flip and rush states the neck is left entirely to the animation;
            // elsewhere it is only corrected when the camera is behind the body or pitched past
            // the limit.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|AirSlash4"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Front_Flip2"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Front_Flip1"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|swing"))
                        {
                            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash6"))
                            {
                                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash5"))
                                {
                                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash4"))
                                    {
                                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAscension1"))
                                        {
                                            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAscensionReverse"))
                                            {
                                                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAirAscension1"))
                                                {
                                                    // This is the inverse of the camera-follow test
                                                    // above: when the camera faces away or is pitched
                                                    // steeply, the neck eases back toward the body's own
                                                    // forward direction using the same time-scale split.
                                                    if (Vector3.Dot(MainCamera.forward, transform.forward) < 0 || Vector3.Dot(MainCamera.forward, MainCameraHorizontalReference) < 0.6f)
                                                    {
                                                        Neck.transform.forward = storedNeckForward;

                                                        if (Time.timeScale > 0.9f)
                                                        {
                                                            Neck.transform.forward = Vector3.Lerp(Neck.transform.forward, transform.forward, smoothFactor * Time.deltaTime);
                                                        }
                                                        if (Time.timeScale < 1)
                                                        {
                                                            Neck.transform.forward = Vector3.Lerp(Neck.transform.forward, transform.forward, smoothFactor * Time.unscaledDeltaTime);
                                                        }
                                                        storedNeckForward = (Neck.transform.forward);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // SetDir latches on the first frame with the shoulder camera active, so this faster
            // easing (ten times smoothFactor, on unscaled time) happens once. Storing the body
            // forward itself, not the eased result, makes the next frame's easing start exactly
            // from the body's facing.
            if (ShoulderCamera && !SetDir)
            {
                SetDir = true;
                Neck.transform.forward = Vector3.Lerp(Neck.transform.forward, transform.forward, smoothFactor * 10 * Time.unscaledDeltaTime);
                storedNeckForward = (transform.forward);
            }
            // PlayerAim trails the neck direction at a fixed rate of 1 per scaled second; with a
            // 0.016 s frame it closes only 1.6% of the gap, so it changes slowly compared with the
            // neck.
            PlayerAim = Vector3.Lerp(PlayerAim, Neck.transform.forward, 1.0f * Time.deltaTime);
        }

        // && binds tighter than ||, so this reads as (Dash while in Run with accretionDisk) or
        // (Dash and Meteor buttons both held). It runs after the neck aiming, so the fixed local
        // angles replace any aiming done earlier this frame.
        if (Dash && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Run") && accretionDisk || Input.GetButton("Dash") && Input.GetButton("Meteor"))
        {
            Head.transform.localRotation = Quaternion.Euler(HeadAngle);
            Neck.transform.localRotation = Quaternion.Euler(NeckAngle);
        }
    }

    /// <summary>
    /// Copies the movement and combat state into the animator's bool parameters of the same names;
    /// the animator's transitions decide what plays.
    /// </summary>
    private void Animating(bool grounded, bool moving, bool jump, bool launched, bool hit1, bool hit2, bool airControl, bool ascension, bool defeated, bool dash)
    {
        anim.SetBool("grounded", grounded);
        anim.SetBool("moving", moving);
        anim.SetBool("jump", jump);
        anim.SetBool("launched", launched);
        anim.SetBool("hit1", hit1);
        anim.SetBool("hit2", hit2);
        anim.SetBool("airControl", airControl);
        anim.SetBool("ascension", ascension);
        // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no stored ExtraLife
        // counts as having none. The parameter receives the negation of the defeated argument, and
        // only once life is at or below zero.
        if (playerLifeTotal <= 0 && PlayerPrefs.GetInt("ExtraLife") <= 0) { anim.SetBool("defeated", !defeated); }
        anim.SetBool("dash", dash);
    }

    /// <summary>
    /// The argument is a displacement for this call, not a destination; callers scale it by
    /// Time.deltaTime themselves when they want per-frame motion.
    /// </summary>
    private void Move(Vector3 position)
    {
        // When mounted with a vehicle reference, the vehicle is moved instead of the player. When
        // EnemyMounted is set but enemyVehicle is null, neither branch moves anything.
        if (enemyVehicle != null && EnemyMounted != null)
        {
            // Raw axes are unsmoothed, so the vehicle animation stops on the frame the keys or
            // stick return to zero, independent of how far the vehicle actually moves.
            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                enemyVehicle.Animate();
            }
            else
            {
                enemyVehicle.StopAnimate();
            }

            enemyVehicle.Move(position, 0);
        }
        else
        {
            if (EnemyMounted == null)
            {
                controller.Move(position);
            }
        }
    }

    /// <summary>
    /// The jump is refused while either roulette screen is shown or the game is paused. fullJump
    /// picks the full jumpForce, otherwise half: with jumpForce 20 the vertical velocity is 20 or
    /// 10.
    /// </summary>
    private void Jump(bool fullJump = false)
    {
        if (RouletteScreen.activeInHierarchy == false && RouletteScreen2.activeInHierarchy == false && Time.timeScale > 0)
        {
            // A jump cancels strafing and zeroes the dash, rush, blunt and beam attack timers, so
            // an attack in progress does not carry into the air.
            AshesTakeOff = true;
            strafingOffTimer = 2;
            strafing = false;
            dashStrikeTimer = 0;
            rushStrikeTimer = 0;
            targetHeight = new Vector3(0, transform.position.y + 10, 0);
            jumpTimer = 1;
            bluntAttackDelay = 0;
            beamAttackDelay = 0;
            // With pegasusFeather, a jump made after the first (jumpCount above 0) sets jumpCount
            // straight to jumpLimit and plays the second flip, so only one extra air jump is
            // granted this way.
            if (pegasusFeather)
            {
                if (jumpCount > 0)
                {
                    jumpCount = jumpLimit;

                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|swing"))
                    {
                        anim.Play("Armature|Front_Flip2");
                    }
                }
            }
            canJump = false;
            // Only the first jump from zero spawns landing dust and plays jump2; the particle
            // template is moved to the feet before Instantiate so the clone starts there.
            if (jumpCount == 0)
            {
                jumpCount++;
                LandingParticles.transform.position = transform.position;
                Instantiate(LandingParticles);
                if (BarrelSpin.activeInHierarchy == false)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|swing"))
                    {
                        anim.Play("Armature|jump2");
                    }
                }
            }
            audioSource.PlayOneShot(JumpSound, 1f);
            jump = true;
            if (fullJump == true)
            {
                verticalVelocity = jumpForce;
            }
            else
            {
                verticalVelocity = jumpForce / 2;
            }
        }
    }

    /// <summary>
    /// Casts a ray from the aim point along the camera-to-aim-point direction against every layer
    /// except the bits set in 1024, storing the hit in targetPosition. Starting at the aim point
    /// keeps anything between the camera and the player from being picked.
    /// </summary>
    private void AimTarget()
    {
        if (MainCamera == null)
        {
            // The camera is looked up by tag only when the cached reference is null, so later
            // calls reuse it.
            MainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }

        int environmentMask = 1024;
        environmentMask = ~environmentMask;

        Vector3 origin = aimPoint.transform.position;
        aimPoint.transform.forward = MainCamera.forward;
        cameraAimDir = (aimPoint.transform.position - MainCamera.position).normalized;
        RaycastHit hit;
        if (Physics.Raycast(origin, cameraAimDir, out hit, Mathf.Infinity, environmentMask))
        {
            // Hits on these named barrier, trigger and checkpoint objects are ignored without
            // updating anything, so targetPosition and priorityTarget keep the values from the
            // previous call.
            if (hit.collider.gameObject.name != "EnemyBarrier" && hit.collider.gameObject.name != "Quad (1)" && hit.collider.gameObject.name != "Quad (2)" && hit.collider.gameObject.name != "Quad (3)" && hit.collider.gameObject.name != "CheckPointObject (2)" && hit.collider.gameObject.name != "PillarsEntrace" && hit.collider.gameObject.name != "TradePoint" && !hit.collider.gameObject.name.Contains("SealInfusable") && !hit.collider.gameObject.transform.root.name.Contains("Remodel4"))
            {
                targetPosition = hit.point;
                // Only the two named objects become priorityTarget and clear lockBeam; any other
                // accepted hit clears priorityTarget.
                if (hit.collider.gameObject.name == "scriptObject" || hit.collider.gameObject.name == "EnemyPlataform")
                {
                    priorityTarget = hit.collider.gameObject;
                    lockBeam = false;
                }
                else
                {
                    priorityTarget = null;
                }
            }
        }
        else
        {
            // On a miss the target is a point 50 units along the camera's forward from the aim
            // point, and priorityTarget is left as it was.
            targetPosition = origin + (MainCamera.forward * 50);
        }
    }

    /// <summary>
    /// Casts 5 units straight down from toCatRaycaster against all layers. It triggers the ToCat
    /// animation only on Structure or UnstableGround whose normal equals up; Unity's Vector3
    /// equality tolerates only tiny differences, so sloped surfaces do not trigger it.
    /// </summary>
    private void CheckToCat()
    {
        int environmentMask = 0;
        environmentMask = ~environmentMask;

        Vector3 origin = toCatRaycaster.transform.position;
        RaycastHit hit;
        Vector3 castDirection = -Vector3.up;
        if (Physics.Raycast(origin, castDirection, out hit, 5, environmentMask))
        {
            if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround")
            {
                if (hit.normal == Vector3.up)
                {
                    // Zeroing verticalVelocity stops any fall or jump speed before the ToCat
                    // animation starts.
                    verticalVelocity = 0;
                    anim.Play("Armature|ToCat");
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one nearby enemy has a clear line: the first thing hit along the ray
    /// is neither a named barrier nor tagged Structure. An empty list returns false.
    /// </summary>
    public bool CanGo()
    {
        bool result = false;
        int environmentMask = 1024;
        environmentMask = ~environmentMask;
        Vector3 origin = aimPoint.transform.position;

        RaycastHit hit;
        for (int i = 0; i < CloseEnemyList.Count; i++)
        {
            // Null entries are skipped and leave result unchanged. The ray is cast from the aim
            // point with a direction computed from spellPoint toward the enemy's centre. Its
            // length is the player-to-enemy distance. This overwrites the cameraAimDir field that
            // AimTarget also writes.
            if (CloseEnemyList[i] != null)
            {
                cameraAimDir = (CloseEnemyList[i].transform.position + toCenter - spellPoint.transform.position).normalized;

                if (Physics.Raycast(origin, cameraAimDir, out hit, Vector3.Distance(transform.position, CloseEnemyList[i].transform.position), environmentMask))
                {
                    // A first hit on a named barrier leaves result as it was from the previous
                    // enemy. A miss or a Structure hit sets it false, so a blocked enemy after an
                    // unchecked one resets the answer.
                    if (hit.collider.gameObject.name != "EnemyBarrier" && hit.collider.gameObject.name != "Quad (1)" && hit.collider.gameObject.name != "Quad (2)" && hit.collider.gameObject.name != "Quad (3)")
                    {
                        if (hit.collider.gameObject.tag != "Structure")
                        {
                            result = true;
                            // Adding Count to the index ends the loop with result true; for a list
                            // [A, B] where A is behind a Structure and B is clear, A sets false
                            // and B sets true and stops the loop.
                            i += CloseEnemyList.Count;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true when nothing counts as ground below the player (a drop or the LowerLimit
    /// object), and false over Structure, UnstableGround, EnemyPlataform or objects named with
    /// Star. Along the way it records the last ground stood on for other code to read.
    /// </summary>
    public bool limitUnderHooves(int setDistance = 0)
    {
        bool result = false;
        // Inverting 1028 makes the ray hit every layer except the bits set in 1028. setDistance 1
        // casts without a length limit, and any other value limits the cast to 50 units.
        int environmentMask = 1028;
        environmentMask = ~environmentMask;
        Vector3 origin = transform.position + toCenter;

        RaycastHit hit;
        float distance;
        if (setDistance == 1)
        {
            distance = Mathf.Infinity;
        }
        else
        {
            distance = 50;
        }
        if (Physics.Raycast(origin, Vector3.down, out hit, distance, environmentMask))
        {
            // Accepted ground always yields false, even when the hit point is at or below 1 and
            // nothing is recorded; only other tags reach the true branch.
            if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround" || hit.collider.gameObject.name == "EnemyPlataform" || hit.collider.gameObject.name.Contains("Star"))
            {
                {

                    // Ground is recorded only above height 1. Objects named cliff or SafePlatform
                    // still count as ground but never become lastSafeObject, and in that case
                    // lastHitPoint keeps its previous value.
                    if (hit.point.y > 1)
                    {
                        if (!hit.collider.gameObject.name.Contains("cliff") && !hit.collider.gameObject.name.Contains("SafePlatform"))
                        {
                            if (hit.collider.gameObject.transform.parent != null)
                            {
                                // Children of a centerPath parent are not stored as the safe
                                // object, but their hit point can still be recorded below.
                                if (!hit.collider.gameObject.transform.parent.name.Contains("centerPath"))
                                {
                                    lastSafeObject = hit.collider.gameObject;
                                }

                                // lastHitPoint is kept only on ruin and arena pieces, matched by
                                // parent or root name; on any other recorded ground it is reset to
                                // zero. For example, standing at y 3 on a RuinBlock child stores
                                // that block and the hit point and returns false.
                                if (hit.collider.gameObject.transform.parent.name.Contains("RuinBlock") || hit.collider.gameObject.transform.parent.name.Contains("Ruin_") || hit.collider.gameObject.transform.parent.name == "arenaVulpecula(Clone)" || hit.collider.gameObject.transform.root.name.Contains("arena") || hit.collider.gameObject.transform.root.name.Contains("Arena") || hit.collider.gameObject.transform.root.name.Contains("Ruinlet"))
                                {
                                    lastHitPoint = hit.point;
                                }
                                else
                                {
                                    lastHitPoint = Vector3.zero;
                                }
                            }
                            else
                            {
                                lastSafeObject = hit.collider.gameObject;
                                if (hit.collider.gameObject.name.Contains("RuinBlock") || hit.collider.gameObject.transform.root.name.Contains("Ruinlet"))
                                {
                                    lastHitPoint = hit.point;
                                }
                                else
                                {
                                    lastHitPoint = Vector3.zero;
                                }
                            }
                        }
                        result = false;
                    }
                }
            }
            else
            {
                result = true;
            }
            // LowerLimit overrides every earlier case, so a hit on it always returns true even if
            // it carries an accepted tag.
            if (hit.collider.gameObject.name == "LowerLimit")
            {
                result = true;
            }
        }
        else
        {
            result = true;
        }

        // Safe objects from the tutorial and the first-area ruins are discarded after recording,
        // so those pieces never remain as lastSafeObject.
        if (lastSafeObject != null)
        {
            if (lastSafeObject.name.Contains("Tutorial") || lastSafeObject.name.Contains("Area1Ruin1") || lastSafeObject.name.Contains("Area1Ruin2") || lastSafeObject.name.Contains("Area1Ruin3") || lastSafeObject.name.Contains("Area1Ruin4"))
            {
                lastSafeObject = null;
            }
        }

        return result;
    }

    /// <summary>
    /// This is a stricter variant that writes lastHitPoint2 instead of lastHitPoint. It returns
    /// true whenever the player is dead or at or below height 1, whatever is below. Only Structure
    /// and UnstableGround count as ground, and EnemyPlataform counts as a drop.
    /// </summary>
    public bool limitUnderHooves2()
    {
        bool result = false;
        int environmentMask = 1028;
        environmentMask = ~environmentMask;
        Vector3 origin = transform.position + toCenter;

        RaycastHit hit;
        if (Physics.Raycast(origin, Vector3.down, out hit, 50f, environmentMask) && playerLifeTotal > 0 && transform.position.y > 1)
        {
            if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround")
            {
                if (hit.collider.gameObject.name != "EnemyPlataform")
                {
                    // Ground with an ObstacleRise component, or hit below height -44, still
                    // returns false but records nothing.
                    if (hit.collider.gameObject.GetComponent<ObstacleRise>() == null && hit.point.y > -44)
                    {
                        if (hit.point.y > 1)
                        {
                            if (!hit.collider.gameObject.name.Contains("cliff"))
                            {
                                if (hit.collider.gameObject.transform.parent != null)
                                {
                                    if (!hit.collider.gameObject.transform.parent.name.Contains("centerPath"))
                                    {
                                        lastSafeObject = hit.collider.gameObject;
                                    }
                                    // Here only RuinBlock pieces keep a hit point, so arena and
                                    // Ruinlet ground, which limitUnderHooves records, reset
                                    // lastHitPoint2 to zero.
                                    if (hit.collider.gameObject.transform.parent.name.Contains("RuinBlock"))
                                    {
                                        lastHitPoint2 = hit.point;
                                    }
                                    else
                                    {
                                        lastHitPoint2 = Vector3.zero;
                                    }
                                }
                                else
                                {
                                    lastSafeObject = hit.collider.gameObject;
                                    if (hit.collider.gameObject.name.Contains("RuinBlock"))
                                    {
                                        lastHitPoint2 = hit.point;
                                    }
                                    else
                                    {
                                        lastHitPoint2 = Vector3.zero;
                                    }
                                }
                            }
                        }
                    }
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            if (hit.collider.gameObject.name == "LowerLimit")
            {
                result = true;
            }
        }
        else
        {
            result = true;
        }

        if (lastSafeObject != null)
        {
            if (lastSafeObject.name.Contains("Tutorial"))
            {
                lastSafeObject = null;
            }
        }
        return result;
    }

    /// <summary>
    /// Tests an arbitrary position and direction over 10 units with the same mask and changes no
    /// fields. It returns false only when the first hit is Structure or UnstableGround other than
    /// EnemyPlataform and not LowerLimit; a miss returns true.
    /// </summary>
    public bool limitUnderPosition(Vector3 position, Vector3 direction)
    {
        bool result = false;
        int environmentMask = 1028;
        environmentMask = ~environmentMask;

        RaycastHit hit;
        if (Physics.Raycast(position + toCenter, direction, out hit, 10f, environmentMask))
        {
            if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround")
            {
                if (hit.collider.gameObject.name != "EnemyPlataform")
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            if (hit.collider.gameObject.name == "LowerLimit")
            {
                result = true;
            }
        }
        else
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Hides one collider's Renderer at a time when it blocks the camera's view of the player, and
    /// restores it when the view clears. It casts only against the first layer (bit 0).
    /// </summary>
    private void CameraViewObjectCulling()
    {
        if (MainCamera == null)
        {
            MainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }

        int environmentMask = 1;

        Vector3 origin = MainCamera.position;

        // The ray stops one unit short of the camera-to-player distance, so colliders in the last
        // unit before the player's position are not tested.
        cameraToPlayerDistance = Vector3.Distance(MainCamera.position, transform.position);
        cameraToPlayerDistance -= 1;
        cameraCullingAimDir = (transform.position + toCenter - MainCamera.position).normalized;
        RaycastHit hit;
        if (Physics.Raycast(origin, cameraCullingAimDir, out hit, cameraToPlayerDistance, environmentMask))
        {
            // When the blocker is new or carries a ground tag, the previously hidden object is
            // shown again before the new one is hidden, which keeps at most one object hidden.
            if (hit.collider.gameObject.tag == "Structure" || hit.collider.gameObject.tag == "UnstableGround" || objectToHideFromCamera != hit.collider.gameObject)
            {
                if (objectToHideFromCamera != null)
                {
                    if (objectToHideFromCamera.GetComponent<Renderer>() != null)
                    {
                        if (!objectToHideFromCamera.GetComponent<Renderer>().enabled)
                        {
                            objectToHideFromCamera.GetComponent<Renderer>().enabled = true;
                        }
                    }
                }
                objectToHideFromCamera = hit.collider.gameObject;
                if (objectToHideFromCamera != null)
                {
                    if (objectToHideFromCamera.GetComponent<Renderer>() != null)
                    {
                        if (objectToHideFromCamera.GetComponent<Renderer>().enabled)
                        {
                            objectToHideFromCamera.GetComponent<Renderer>().enabled = false;
                        }
                    }
                }
            }
            // Anything not tagged Structure is shown again right after being hidden, so only
            // Structure blockers stay hidden; for example a Structure wall stays hidden until the
            // ray misses, and then the miss branch below restores it.
            if (objectToHideFromCamera != null)
            {
                if (objectToHideFromCamera.GetComponent<Renderer>() != null)
                {
                    if (hit.collider.gameObject.tag != "Structure")
                    {
                        if (!objectToHideFromCamera.GetComponent<Renderer>().enabled)
                        {
                            objectToHideFromCamera.GetComponent<Renderer>().enabled = true;
                        }
                    }
                }
            }
        }
        else
        {
            if (objectToHideFromCamera != null)
            {
                if (objectToHideFromCamera.GetComponent<Renderer>() != null)
                {
                    if (!objectToHideFromCamera.GetComponent<Renderer>().enabled)
                    {
                        objectToHideFromCamera.GetComponent<Renderer>().enabled = true;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Places the player directly at the given world point without collision, then turns to face
    /// the horizontal direction of travel. A purely vertical or zero move skips the turn so the
    /// facing stays as it was.
    /// </summary>
    private void DashDisplace(Vector3 place)
    {
        place -= transform.position;
        transform.position += place;
        place.y = 0;
        if (place != Vector3.zero)
        {
            transform.forward = place.normalized;
        }
    }

    /// <summary>
    /// Plays the dash cues and writes the horizontal part of moveVector; no movement happens here.
    /// Stick x maps to world x and stick y to z, scaled by 750 and turned by facingVector, so input
    /// (0, 1) becomes 750 along the facing direction. moveVector.y keeps its old value.
    /// </summary>
    private void DashMovement(Vector3 input)
    {
        QuickStep = true;
        audioSource.PlayOneShot(dashSound, 1f);
        anim.Play("Armature|AttackPose");
        CastingEffect();
        Spawn(ShadowPose);
        moveVector.x = 750 * input.x;
        moveVector.z = 750 * input.y;
        moveVector = Quaternion.Euler(facingVector) * moveVector;
        if (grounded)
        {
            BeamDust.transform.position = transform.position;
            // Dust is only spawned on the ground and points opposite the dash, so it trails behind
            // the player.
            BeamDust.transform.forward = -moveVector;
            Instantiate(BeamDust);
        }
    }

    /// <summary>
    /// Teleports like DashDisplace, but with the controller disabled so the direct position write
    /// is not contested by it. It then stores whether the new spot has no ground within 50 units in
    /// asterismUsed.
    /// </summary>
    private void InstantDisplace(Vector3 place)
    {
        controller.enabled = false;
        place -= transform.position;
        transform.position += place;
        place.y = 0;
        if (place != Vector3.zero)
        {
            transform.forward = place.normalized;
        }
        asterismUsed = limitUnderHooves(0);
        controller.enabled = true;
    }

    /// <summary>
    /// Moves by the full offset to the targetPosition set by AimTarget in one Move call, so the
    /// motion goes through the controller or mounted vehicle rather than a direct position write.
    /// </summary>
    private void InstantDisplace()
    {
        audioSource.PlayOneShot(TeleportSound, 1f);
        Move(targetPosition - transform.position);
    }

    /// <summary>
    /// Casts down along the player's own up axis, not world down, against all layers. On a miss the
    /// previous ShadowAimPosition and ShadowAimNormal are kept.
    /// </summary>
    private void ShadowAim()
    {
        int environmentMask = 0;
        environmentMask = ~environmentMask;

        Vector3 origin = transform.position;
        shadowAimDir = -transform.up;
        RaycastHit hit;
        if (Physics.Raycast(origin, shadowAimDir, out hit, Mathf.Infinity, environmentMask))
        {
            ShadowAimPosition = hit.point;
            ShadowAimNormal = hit.normal;
        }
    }

    private void PlayWithRandomPitch(AudioClip audioTrack, float volume)
    {
        // The float Random.Range includes both ends, giving 0.8 to 1.3. The pitch is set back to 1
        // so later calls on this source use normal pitch.
        audioSource.pitch = Random.Range(0.8f, 1.3f);
        audioSource.PlayOneShot(audioTrack, volume);
        audioSource.pitch = 1;
    }

    public void ShakeCameraEffect()
    {
        ShakeCamera = true;
    }

    /// <summary>
    /// The base disk spawns when the event horizon is off or out of energy, and the enhanced disk
    /// spawns when it is on with energy or MonocerosMultiplier exceeds 1, so at least one spawns
    /// per call. For example, an event horizon with 0 energy and multiplier 2 spawns both. Clones
    /// are parented to the player.
    /// </summary>
    public void Slash1()
    {
        if (eventHorizonActive == false || (eventHorizonActive == true && energyTotal <= 0))
        {
            AccretionDisk1.transform.position = spellPoint.transform.position;
            AccretionDisk1.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            // The base disk tilts 45 degrees whenever airborne, while the enhanced one tilts only
            // while stayOnAirTimer is also positive.
            if (!grounded)
            {
                AccretionDisk1.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 45);

            }
            Instantiate(AccretionDisk1, transform);
        }
        if ((eventHorizonActive == true && energyTotal > 0) || (MonocerosMultiplier > 1))
        {
            AccretionDisk2.transform.position = spellPoint.transform.position;
            AccretionDisk2.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            if (!grounded && stayOnAirTimer > 0)
            {
                AccretionDisk2.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 45);
                // Setting onAirTimer to 0.2 needs a current target whose parent is not an
                // AsterismTarget and a false totemCheck; this line reads the parent without a null
                // check, unlike SetupAscensionJump.
                if (!totemCheck && currentTargetObject != null && !currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                {
                    onAirTimer = 0.2f;
                }
            }
            Instantiate(AccretionDisk2, transform);
        }
    }

    /// <summary>
    /// Same tier rules as Slash1 with the b prefabs, but both tiers tilt whenever airborne and
    /// onAirTimer is never touched.
    /// </summary>
    public void Slash2()
    {
        if (eventHorizonActive == false || (eventHorizonActive == true && energyTotal <= 0))
        {
            AccretionDisk1b.transform.position = spellPoint.transform.position;
            AccretionDisk1b.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            if (!grounded)
            {
                AccretionDisk1b.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 45);
            }
            Instantiate(AccretionDisk1b, transform);
        }
        if ((eventHorizonActive == true && energyTotal > 0) || (MonocerosMultiplier > 1))
        {
            AccretionDisk2b.transform.position = spellPoint.transform.position;
            AccretionDisk2b.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            if (!grounded)
            {
                AccretionDisk2b.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 45);
            }
            Instantiate(AccretionDisk2b, transform);
        }
    }

    public void Slash3()
    {
        if (eventHorizonActive == false || (eventHorizonActive == true && energyTotal <= 0))
        {
            // leadOrAscension is a field reused as the base template: the ground disk on the
            // ground and AirAscension in the air, both positioned and tilted the same way.
            if (grounded)
            {
                leadOrAscension = AccretionDisk1c;
            }
            else
            {
                leadOrAscension = AirAscension;
            }
            leadOrAscension.transform.position = spellPoint.transform.position;
            leadOrAscension.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            if (!grounded && stayOnAirTimer > 0)
            {
                leadOrAscension.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 45);
                if (!totemCheck && currentTargetObject != null && !currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                {
                    onAirTimer = 0.2f;
                }
            }
            Instantiate(leadOrAscension, transform);
        }
        if ((eventHorizonActive == true && energyTotal > 0) || (MonocerosMultiplier > 1))
        {
            AccretionDisk2c.transform.position = spellPoint.transform.position;
            AccretionDisk2c.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            if (!grounded && stayOnAirTimer > 0)
            {
                AccretionDisk2c.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 45);
                if (!totemCheck && currentTargetObject != null && !currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                {
                    onAirTimer = 0.2f;
                }
            }
            Instantiate(AccretionDisk2c, transform);
        }
    }

    /// <summary>
    /// With MonocerosMultiplier above 1 the third prefab is added on top of the enhanced one, so up
    /// to three attacks spawn, none of them tilted for air.
    /// </summary>
    public void Ascension()
    {
        AshesTakeOff = true;
        if (eventHorizonActive == false || (eventHorizonActive == true && energyTotal <= 0))
        {
            AscensionAttack.transform.position = spellPoint.transform.position;
            AscensionAttack.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            Instantiate(AscensionAttack, transform);
        }
        if ((eventHorizonActive == true && energyTotal > 0) || (MonocerosMultiplier > 1))
        {
            AscensionAttack2.transform.position = spellPoint.transform.position;
            AscensionAttack2.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            Instantiate(AscensionAttack2, transform);
        }
        if (MonocerosMultiplier > 1)
        {
            AscensionAttack3.transform.position = spellPoint.transform.position;
            AscensionAttack3.transform.rotation = transform.rotation * Quaternion.Euler(90, 0, 0);
            Instantiate(AscensionAttack3, transform);
        }
    }

    /// <summary>
    /// Starts an ascension jump from the ground with 1.2 times jumpForce, so jumpForce 20 gives 24.
    /// Unlike Jump, it has no roulette or pause check and does not reset the dash or rush timers
    /// itself.
    /// </summary>
    private void SetupAscensionJump()
    {
        ascensionTimer = 0;
        canJumpAscension = false;
        anim.Play("Armature|Front_Flip2 1");
        targetHeight = new Vector3(0, transform.position.y + 10, 0);
        jumpTimer = 1;
        if (!totemCheck && currentTargetObject != null && currentTargetObject.transform.parent != null && !currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
        {
            onAirTimer = 0.2f;
        }
        bluntAttackDelay = 0;
        beamAttackDelay = 0;
        if (pegasusFeather)
        {
            if (jumpCount > 0)
            {
                jumpCount = jumpLimit;
            }
        }

        // canJump is cleared only on the first jump here; an air jump via pegasusFeather leaves it
        // as it was.
        if (jumpCount == 0)
        {
            jumpCount++;
            canJump = false;
        }
        audioSource.PlayOneShot(JumpSound, 1f);
        jump = true;

        verticalVelocity = jumpForce * 1.2f;
        LandingParticles.transform.position = transform.position;
        Instantiate(LandingParticles);
    }

    /// <summary>
    /// Called repeatedly: setup runs only while grounded. moveVector.y is refilled from
    /// verticalVelocity each call, so its sixth applies once, while x and z shrink by six on every
    /// call. For example, a dash value of 750 becomes 125 and then about 20.8.
    /// </summary>
    private void AscensionJump()
    {
        if (grounded)
        {
            SetupAscensionJump();
        }
        dashStrikeTimer = 0;
        rushStrikeTimer = 0;
        moveVector.y = verticalVelocity;
        moveVector.x /= 6;
        moveVector.y /= 6;
        moveVector.z /= 6;
        // Movement is skipped while preventWalkTimer is positive, though the vector is still
        // scaled down.
        if (preventWalkTimer <= 0)
        {
            Move(moveVector * Time.deltaTime);
        }
    }

    /// <summary>
    /// The forward step is twice runSpeed for one frame; with runSpeed 10 and a 0.02 s frame the
    /// player advances 0.4 units.
    /// </summary>
    public void SecondSwingSlash()
    {
        Slash1();
        if (preventWalkTimer <= 0)
        {
            Move(transform.forward * 2 * runSpeed * Time.deltaTime);
        }

    }

    /// <summary>
    /// The rush methods forward to the same slash and ascension routines, so the same
    /// eventHorizonActive, energyTotal and MonocerosMultiplier rules decide which prefabs appear.
    /// </summary>
    public void RushSlash1()
    {
        Slash1();
    }

    public void RushSlash2()
    {
        Slash2();
    }

    public void RushSlash3()
    {
        Slash3();
        MassEjection1();
    }

    public void RushAscension1()
    {
        Ascension();
    }

    public void RushAscension2()
    {
        RageFling();
    }
}
