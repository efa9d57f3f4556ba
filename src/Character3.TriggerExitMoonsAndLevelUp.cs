/*
 * Handles the player character's contact events and progression rewards. CharacterController hits
 * drive crumbling sky ground, ice that freezes the player, wall-hit and wall-jump poses, and the
 * wall jump itself, all through fields shared with the rest of the partial class. Comet pickups
 * record a color index in moonColor, which matches the color scheme SetMoons uses to pick the
 * orbiting moon prefab spawned under MoonPattern, while SetMoonsRed and SetMoonsGreen step the
 * same moon counter with fixed colors. LevelUp raises the level, stores rewards in PlayerPrefs and
 * builds the text in context for the popups it spawns. Screen checks feed an off-screen arrow that
 * points at the closest enemy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.EventSystems;

public partial class Character3 : MonoBehaviour
{
    /// <summary>
    /// Leaving any trigger whose name contains "chest" drops the chest interaction: the hold timer
    /// restarts from zero and the chest reference is cleared, so no interaction state carries over
    /// once the player walks away.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.name.Contains("chest"))
        {
            interactTimer = 0;
            chest = false;
            chestScript = null;
        }
    }

    /// <summary>
    /// Unity calls this for every collider the CharacterController touches during a Move, possibly
    /// several times per frame, so each block here must tolerate repeated calls for the same
    /// surface. A hit counts as a wall when the normal's y lies strictly between -0.1 and 0.1, that
    /// is a surface within about six degrees of vertical.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Crumbling sky ground needs both the UnstableGround tag and a name containing "Sky";
        // other unstable ground is ignored here.
        if (hit.collider.gameObject.tag == "UnstableGround" && hit.collider.gameObject.name.Contains("Sky"))
        {
            // The sound and dust run only when the touched object differs from the last one
            // remembered, so many hits on the same platform play them once. The dust prefab is
            // moved to the player first because Instantiate without a position copies the
            // original's transform, and two copies are spawned.
            if (unstableGroundObject != hit.collider.gameObject)
            {
                PlayWithRandomPitch(Crumbling, 3);
                unstableGroundObject = hit.collider.gameObject;
                unstableGroundDust.transform.position = transform.position;
                Instantiate(unstableGroundDust);
                Instantiate(unstableGroundDust);

            }
            // playerOnIt is set on every hit, not just the first, whenever the component exists; a
            // platform without UnstableGround2 is still remembered above.
            unstableGround = hit.collider.gameObject.GetComponent<UnstableGround2>();
            if (unstableGround != null)
                unstableGround.playerOnIt = true;
        }

        // Ice freezes the player only when not already frozen and refrostTimer has run out, which
        // keeps a just-thawed player from refreezing on the same ice at once. The ice is parented
        // to the player so it moves with them, and defrostTimer starts at 2.
        if (hit.collider.gameObject.tag == "Ice" && !Frost && refrostTimer <= 0)
        {
            iceToDefrost = hit.collider.gameObject;
            hit.collider.gameObject.transform.SetParent(transform);
            defrostTimer = 2;
            Frost = true;
            audioSource.PlayOneShot(iceSound, 1f);
        }

        // While airborne, a near-vertical hit during the launched animation switches to the
        // wall-hit animation unless the player is frozen.
        if (!grounded)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched") && !Frost && hit.normal.y < 0.1f && hit.normal.y > -0.1f)
            {
                anim.Play("Armature|WallHit");
            }
        }

        // Any airborne hit on a near-vertical surface that is not an enemy marks a wall-jump
        // opportunity and stores its normal; every other hit, including any hit while grounded,
        // clears the flag, so it reflects only the latest hit.
        if (!grounded && hit.normal.y < 0.1f && hit.normal.y > -0.1f && !hit.collider.gameObject.name.Contains("Enemy"))
        {
            readyToWallJump = true;
            wallNormal = hit.normal;
            // Wall poses are skipped during attacks, during the swing animation and while
            // BarrelSpin is active.
            if (!attacking)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|swing"))
                {
                    // The normal points away from the wall, so a non-negative dot with the
                    // player's right means the wall lies on the player's left and the left pose is
                    // used. Each cross-fade is skipped while the opposite pose plays, so one pose
                    // does not cut into the other when the dot sign changes between hits.
                    if (!BarrelSpin.activeInHierarchy && Vector3.Dot(transform.right, hit.normal) >= 0)
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|walljumpPoseR"))
                            anim.CrossFade("Armature|walljumpPoseL", 0.2f);
                    }
                    if (!BarrelSpin.activeInHierarchy && Vector3.Dot(transform.right, hit.normal) < 0)
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|walljumpPoseL"))
                            anim.CrossFade("Armature|walljumpPoseR", 0.2f);
                    }
                }
            }
            // A step dust puff is placed at the contact point on every wall hit, so sliding along
            // a wall spawns one per hit.
            StepDust.transform.position = hit.point;
            Instantiate(StepDust);
        }
        else
        {
            readyToWallJump = false;
        }

        // The wall jump is checked on every airborne hit outside a shift combo and is blocked
        // during the air dash and twist jump animations. The input test reads as the Jump button
        // press, or a non-zero direction on JumpJoystick when it exists, because && binds tighter
        // than ||.
        if (!grounded && !shiftComboRunning)
        {

            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|AirDash2"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|twistJump"))
                {
                    if (Input.GetButtonDown("Jump") || JumpJoystick != null && JumpJoystick.InputDirection != Vector3.zero)
                    {
                        // The jump fires only against a near-vertical surface; it clears the
                        // wall-ready and dash states, leaves the shoulder camera, starts the
                        // wall-jump timer from defaultWallJumpTime and sets the upward speed to
                        // jumpForce.
                        if (hit.normal.y < 0.1f && hit.normal.y > -0.1f)
                        {
                            readyToWallJump = false;
                            Dash = false;
                            ShoulderCamera = false;
                            wallJumpTimer = defaultWallJumpTime;
                            wallJump = true;
                            verticalVelocity = jumpForce;
                            audioSource.PlayOneShot(WallJumpSound, 1f);
                            LandingParticles.transform.position = hit.point;
                            LandingParticles.transform.up = hit.normal;
                            Instantiate(LandingParticles);
                            // The kick direction is the horizontal vector from centerpoint to the
                            // contact point, mirrored about the wall normal, with y zeroed so the
                            // kick stays horizontal. Example: running into a wall along +z whose
                            // normal is -z gives d = (0,0,1) and a reflection of (0,0,-1),
                            // straight back out; a glancing approach along (1,0,1) gives (1,0,-1)
                            // normalized, keeping the sideways part.
                            Vector3 d = hit.point - centerpoint.transform.position;
                            d.y = 0;
                            d *= 50;
                            wallKickDir = Vector3.Reflect(d.normalized, hit.normal);
                            // wallKickDir keeps a length of 50; assigning it to transform.forward
                            // uses only its direction, turning the player to face away from the
                            // wall.
                            wallKickDir *= 50;
                            transform.forward = wallKickDir;
                            CastingEffect();
                            Spawn(ShadowLeap);
                            anim.CrossFade("Armature|Leap", 0.1f);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds one moon, or removes one when MoonGotDestroyed is set, then spawns the prefab for the
    /// new count under MoonPattern. color selects a row of three in the list: 0 plain, 1 red, 2
    /// green, the same values GotComet stores in moonColor. Example: two moons and color 1 give
    /// index 2 + 3 - 1 = 4, which is Moon2Red.
    /// </summary>
    public void SetMoons(int color)
    {
        if (MoonGotDestroyed)
            numberOfMoons--;
        else
            numberOfMoons++;
        // Because of the clamp to 0..3, a gain at three moons or a loss at zero leaves the count
        // unchanged, yet a prefab is still spawned whenever the count is nonzero.
        numberOfMoons = Mathf.Clamp(numberOfMoons, 0, 3);
        if (numberOfMoons > 0)
        {
            List<GameObject> comets = new List<GameObject>();
            comets.Add(Moon1);
            comets.Add(Moon2);
            comets.Add(Moon3);
            comets.Add(Moon1Red);
            comets.Add(Moon2Red);
            comets.Add(Moon3Red);
            comets.Add(Moon1Green);
            comets.Add(Moon2Green);
            comets.Add(Moon3Green);
            int number = (numberOfMoons + (color * 3) - 1);
            if (number <= comets.Count)
                CurrentComet = comets[number];
            // An unstable comet, when present, overrides the color choice with MoonUnstable.
            if (UnstableComet != null)
                CurrentComet = MoonUnstable;
            Instantiate(CurrentComet, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
        }
        else
        {
            // Losing the last moon also ends the corrupted comet state.
            hasCorruptedComet = false;
        }
        // MoonGotDestroyed is a one-shot flag that each call consumes, so it must be set right
        // before the call that should remove a moon.
        MoonGotDestroyed = false;
    }

    /// <summary>
    /// Same step as SetMoons with the red prefabs fixed, written as separate if blocks. Gains test
    /// 2, 1, 0 in descending order and losses test 1, 2, 3 in ascending order, so a count changed
    /// by one block never matches a later block; reversing either order would cascade, for example
    /// turning 0 into 3 in one call. No prefab spawns when the count drops to zero, and a gain at
    /// three or a loss at zero changes nothing.
    /// </summary>
    public void SetMoonsRed()
    {
        if (!MoonGotDestroyed)
        {
            if (numberOfMoons == 2)
            {
                numberOfMoons = 3;
                Instantiate(Moon3Red, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
            if (numberOfMoons == 1)
            {
                numberOfMoons = 2;
                Instantiate(Moon2Red, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
            if (numberOfMoons == 0)
            {
                numberOfMoons = 1;
                Instantiate(Moon1Red, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
        }

        if (MoonGotDestroyed)
        {
            if (numberOfMoons == 1)
            {
                numberOfMoons = 0;
            }
            if (numberOfMoons == 2)
            {
                numberOfMoons = 1;
                Instantiate(Moon1Red, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
            if (numberOfMoons == 3)
            {
                numberOfMoons = 2;
                Instantiate(Moon2Red, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
        }
        MoonGotDestroyed = false;
    }
    /// <summary>
    /// Green twin of SetMoonsRed, with the same ordering rule for its if blocks and the same
    /// consumption of MoonGotDestroyed.
    /// </summary>
    public void SetMoonsGreen()
    {
        if (!MoonGotDestroyed)
        {
            if (numberOfMoons == 2)
            {
                numberOfMoons = 3;
                Instantiate(Moon3Green, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
            if (numberOfMoons == 1)
            {
                numberOfMoons = 2;
                Instantiate(Moon2Green, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
            if (numberOfMoons == 0)
            {
                numberOfMoons = 1;
                Instantiate(Moon1Green, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
        }

        if (MoonGotDestroyed)
        {
            if (numberOfMoons == 1)
            {
                numberOfMoons = 0;
            }
            if (numberOfMoons == 2)
            {
                numberOfMoons = 1;
                Instantiate(Moon1Green, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
            if (numberOfMoons == 3)
            {
                numberOfMoons = 2;
                Instantiate(Moon2Green, MoonPattern.transform.position, MoonPattern.transform.rotation, MoonPattern.transform);
            }
        }
        MoonGotDestroyed = false;
    }

    /// <summary>
    /// Handles picking up a comet artifact: the pickup is destroyed, a sound plays and destroyMoon
    /// is raised. The clone name then sets moonColor to 0, 1 or 2. Names are compared exactly, so
    /// only objects instantiated from these prefabs with the default "(Clone)" suffix match, and
    /// any other name leaves moonColor unchanged.
    /// </summary>
    private void GotComet(Collider col)
    {
        // The corrupted state is dropped when a non-corrupted comet is collected while no moons
        // remain.
        if (hasCorruptedComet && !col.name.Contains("Corrupted") && numberOfMoons < 1)
        {
            hasCorruptedComet = false;
        }

        Destroy(col.gameObject);
        audioSource.PlayOneShot(artifactSound, 1f);
        destroyMoon = true;

        if (col.name == "MoonArtifact(Clone)")
        {
            moonColor = 0;
        }
        if (col.name == "MoonArtifactRed(Clone)")
        {
            moonColor = 1;
        }
        if (col.name == "MoonArtifactGreen(Clone)")
        {
            moonColor = 2;
        }
        // A corrupted comet sets hasCorruptedComet every time, but its explanation popup appears
        // only while the stored CorruptedComet flag is still 0; the flag is written before the
        // popup is shown, so the popup appears once per PlayerPrefs store, and time is stopped
        // while it is up.
        if (col.name == "MoonArtifactCorrupted(Clone)")
        {
            if (PlayerPrefs.GetInt("CorruptedComet") == 0)
            {
                PlayerPrefs.SetInt("CorruptedComet", 1);
                Time.timeScale = 0;
                context = "\nCorrupted Comet Found!\nMore Damage. Prevent Dark Spike Damage.";
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
            }
            hasCorruptedComet = true;
        }
    }

    /// <summary>
    /// Extra lives are capped at 99 by checking the stored PlayerPrefs value rather than the field.
    /// At the cap the pickup sound still plays and the top HUD still shows for four seconds, but
    /// nothing is counted. Below the cap the count, its text and the stored copy are updated
    /// together, and CanCreateExtraLife is set to 1.
    /// </summary>
    private void ExtraLifeGot()
    {
        topHudVisibilityTimer = 4.0f;
        if (PlayerPrefs.GetInt("ExtraLife") < 99)
        {
            extraLife++;
            extraLifesCount.text = extraLife.ToString();
            PlayerPrefs.SetInt("ExtraLife", extraLife);
            PlayerPrefs.SetInt("CanCreateExtraLife", 1);
        }
        audioSource.PlayOneShot(HorseshoeSound, 1f);
    }

    /// <summary>
    /// Raises HorizonLevel by one, saves it, and grants that level's rewards by incrementing
    /// PlayerPrefs counters while appending one line per reward to context through the shared
    /// message builder. Each append step clears the builder, copies context back in and adds the
    /// new text, so context always holds the whole accumulated text. A short slow motion and a
    /// noDamageTimer of 2 are started first.
    /// </summary>
    private void LevelUp()
    {
        slowMotionTimer = 0.2f;
        noDamageTimer = 2f;
        HorizonLevel++;
        PlayerPrefs.SetInt("HorizonLevel", HorizonLevel);
        message.Clear();
        message.Append("Lv. ");
        message.Append(HorizonLevel.ToString());
        message.Append("!");
        context = message.ToString();
        int v;
        // Random.Range with int arguments excludes the maximum, so health grants 1 or 2 points and
        // magic below grants 2 or 3. Health is offered only while DefaultHealthTotal is under 400;
        // magic also needs more than one spell.
        if (PlayerPrefs.GetInt("DefaultHealthTotal") < 400)
        {
            v = Random.Range(1, 3);
            PlayerPrefs.SetInt("HealthAvailable", PlayerPrefs.GetInt("HealthAvailable") + v);
            message.Clear();
            message.Append(context);
            message.Append("\n+");
            message.Append(v.ToString());
            message.Append(" Health Available");
            context = message.ToString();
        }
        if (numberOfSpells > 1 && PlayerPrefs.GetInt("DefaultMagicTotal") < 400)
        {
            v = Random.Range(2, 4);
            PlayerPrefs.SetInt("MagicAvailable", PlayerPrefs.GetInt("MagicAvailable") + v);
            message.Clear();
            message.Append(context);
            message.Append(", +");
            message.Append(v.ToString());
            message.Append(" Magic Available");

            context = message.ToString();
        }
        // The cached totals are refreshed from PlayerPrefs after the grants; they read the stored
        // totals, not the available points just added.
        defaultHealthTotal = PlayerPrefs.GetInt("DefaultHealthTotal");
        defaultMagicTotal = PlayerPrefs.GetInt("DefaultMagicTotal");

        // Beyond level 100, rewards repeat by divisibility, and several can land on one level.
        // Example: level 140 is divisible by 10, 20 and 35 but not 25, so it grants damage,
        // asterism and combo time; level 150 grants damage and, if shootingMoons is at most 2, a
        // turret. Up to level 100 only the switch below applies, so no level gets both.
        if (HorizonLevel > 100)
        {
            if (HorizonLevel % 10 == 0)
            {
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
            }
            if (HorizonLevel % 20 == 0)
            {
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
            }
            if (HorizonLevel % 25 == 0)
            {
                if (shootingMoons <= 2)
                {
                    PlayerPrefs.SetInt("TurretAvailable", PlayerPrefs.GetInt("TurretAvailable") + 1);
                    message.Clear();
                    message.Append(context);
                    message.Append("\n +1 Turret Comet Available");

                    context = message.ToString();
                }
            }
            if (HorizonLevel % 35 == 0)
            {
                PlayerPrefs.SetInt("ComboTimeoutAvailable", PlayerPrefs.GetInt("ComboTimeoutAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Second for Combo Available");

                context = message.ToString();
            }
        }

        // Milestone levels up to 100 each have their own rewards; any other level gets only the
        // stat points above. Spell unlocks set a PlayerPrefs flag, raise HorizonSpellLevel to a
        // floor only when it is lower, stop time and spawn the Context popup. Levels that only add
        // counters show no popup here, though the context text still grows.
        switch (HorizonLevel)
        {
            case (5):
                message.Clear();
                message.Append(context);
                message.Append("\nMass Ejection Spell Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("MassEjection", 1);
                if (HorizonSpellLevel < 15)
                {
                    HorizonSpellLevel = 15;
                    PlayerPrefs.SetInt("HorizonSpellLevel", 15);
                }
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (8):
                message.Clear();
                message.Append(context);
                message.Append("\nAsterism Spell Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (10):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                break;
            // The charged beam unlocks at 15 only when particleBeam is true; otherwise the check
            // after the switch grants it on the first later level-up where particleBeam is true.
            case (15):
                if (particleBeam)
                {
                    if (HorizonSpellLevel < 25)
                    {
                        HorizonSpellLevel = 25;
                        PlayerPrefs.SetInt("HorizonSpellLevel", 25);
                    }
                    PlayerPrefs.SetInt("ShiftBeam", 1);
                    message.Clear();
                    message.Append(context);
                    message.Append("\nCharged Beam Spell Available!");

                    context = message.ToString();
                    slowMotionTimer = 0.2f;
                    Time.timeScale = 0;
                    Instantiate(Context);
                }
                break;
            case (20):
                PlayerPrefs.SetInt("TurretAvailable", PlayerPrefs.GetInt("TurretAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Turret Comet Available");

                context = message.ToString();
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                break;
            case (25):
                message.Clear();
                message.Append(context);
                message.Append("\nAir Dash Spell Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("AirDash", 1);
                if (HorizonSpellLevel < 30)
                {
                    HorizonSpellLevel = 30;
                    PlayerPrefs.SetInt("HorizonSpellLevel", 30);
                }
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (30):
                message.Clear();
                message.Append(context);
                message.Append("\nWormhole Spell Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("Wormhole", 1);
                if (HorizonSpellLevel < 40)
                {
                    HorizonSpellLevel = 40;
                    PlayerPrefs.SetInt("HorizonSpellLevel", 40);
                }
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (32):
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Comet in Orbit Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("OrbitAvailable", PlayerPrefs.GetInt("OrbitAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (35):
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Second for Combo Available");

                context = message.ToString();
                PlayerPrefs.SetInt("ComboTimeoutAvailable", PlayerPrefs.GetInt("ComboTimeoutAvailable") + 1);
                break;
            case (40):
                message.Clear();
                message.Append(context);
                message.Append("\nMonoceros Rage Spell Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("MonocerosRage", 1);
                if (HorizonSpellLevel < 55)
                {
                    HorizonSpellLevel = 55;
                    PlayerPrefs.SetInt("HorizonSpellLevel", 55);
                }
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (44):
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Comet in Orbit Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("OrbitAvailable", PlayerPrefs.GetInt("OrbitAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (47):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                break;
            case (50):
                message.Clear();
                message.Append(context);
                message.Append("\nHalf Way To The Supermassive Artifact!");
                message.Append("\nMagic Costs Reduction Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("ReductionAvailable", 1);
                PlayerPrefs.SetInt("TurretAvailable", PlayerPrefs.GetInt("TurretAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Turret Comet Available");

                context = message.ToString();
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                break;
            case (55):
                message.Clear();
                message.Append(context);
                message.Append("\nMonoceros Summon Spell Available!");

                context = message.ToString();
                if (HorizonSpellLevel < 68)
                {
                    HorizonSpellLevel = 68;
                    PlayerPrefs.SetInt("HorizonSpellLevel", 68);
                }
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);
                HorizonSpellLevel = 100;
                PlayerPrefs.SetInt("HorizonSpellLevel", 100);
                PlayerPrefs.SetInt("MonocerosSummon", 1);
                break;
            case (60):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                break;
            case (64):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                break;
            case (68):
                message.Clear();
                message.Append(context);
                message.Append("\nStar Blast Spell Available!");

                context = message.ToString();
                PlayerPrefs.SetInt("StarBlast", 1);
                if (HorizonSpellLevel < 80)
                {
                    HorizonSpellLevel = 80;
                    PlayerPrefs.SetInt("HorizonSpellLevel", 80);
                }
                slowMotionTimer = 0.2f;
                Time.timeScale = 0;
                Instantiate(Context);

                break;
            case (70):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Second for Combo Available");

                context = message.ToString();
                PlayerPrefs.SetInt("ComboTimeoutAvailable", PlayerPrefs.GetInt("ComboTimeoutAvailable") + 1);
                break;
            case (75):
                PlayerPrefs.SetInt("TurretAvailable", PlayerPrefs.GetInt("TurretAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n +1 Turret Comet Available");

                context = message.ToString();
                break;
            case (80):
                if (HorizonSpellLevel < 100)
                {
                    HorizonSpellLevel = 100;
                }
                PlayerPrefs.SetInt("HorizonSpellLevel", 100);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                break;
            case (85):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                break;
            case (90):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                break;
            case (92):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                break;
            case (96):
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Asterism Level Available");

                context = message.ToString();
                PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") + 1);
                break;
            // Level 100 unlocks the final rewards: it sets hyperMassive and the second cost
            // reduction tier, and stops time while opening bookOfKnowledgeScreen instead of
            // spawning the Context popup.
            case (100):
                PlayerPrefs.SetInt("Massive", 1);
                hyperMassive = true;
                message.Clear();
                message.Append(context);
                message.Append("\n Supermassive Artifact Achieved!");

                context = message.ToString();
                PlayerPrefs.SetInt("ReductionAvailable", 2);
                PlayerPrefs.SetInt("DeflectAvailable", 1);
                audioSource.PlayOneShot(NewSpell, 1);
                Time.timeScale = 0;
                bookOfKnowledgeScreen.SetActive(true);
                message.Clear();
                message.Append(context);
                message.Append("\n+1 Damage Available");

                context = message.ToString();
                PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") + 1);
                break;
        }
        // Catch-up for the charged beam: at any level from 15 on, if the stored ShiftBeam flag is
        // still below 1 and particleBeam is true, the beam is granted now. At level 15 with
        // particleBeam the switch case has just set the flag, so this block does not grant it a
        // second time.
        if (HorizonLevel >= 15 && PlayerPrefs.GetInt("ShiftBeam") < 1 && particleBeam)
        {
            PlayerPrefs.SetInt("ShiftBeam", 1);
            message.Clear();
            message.Append(context);
            message.Append("\nCharged Beam Available!");
            context = message.ToString();
            if (HorizonSpellLevel < 25)
            {
                HorizonSpellLevel = 25;
                PlayerPrefs.SetInt("HorizonSpellLevel", 25);
            }
            slowMotionTimer = 0.2f;
            Time.timeScale = 0;
            Instantiate(Context);
        }

        // Every level-up ends with the level-up message, an attention effect parented to the main
        // camera and a level-up effect on the player.
        Instantiate(LevelUpMessage);
        Instantiate(LevelUpAttention, Camera.main.transform);
        // Zeroing the prefab's position matters because Instantiate with a parent and no position
        // keeps the original's position as the local offset, so the effect appears at the player's
        // origin.
        LevelUpEffect.transform.position = Vector3.zero;
        Instantiate(LevelUpEffect, transform);
        PlayWithRandomPitch(LevelUpSound, 2f);
    }

    /// <summary>
    /// Returns true when the point is in front of the camera (viewport z &gt; 0) and within ten
    /// viewport units of the 0..1 screen range on both axes. One viewport unit is a full screen
    /// width or height, so this also accepts points well outside the visible area: a point at x =
    /// -5 passes and one at x = -11 fails.
    /// </summary>
    private bool OnScreenChecker(Vector3 position)
    {
        Vector3 objPos = Camera.main.WorldToViewportPoint(position);
        return (objPos.x + 10f > 0 && objPos.x - 10f < 1 && objPos.y + 10f > 0 && objPos.y - 10f < 1 && objPos.z > 0);
    }
    /// <summary>
    /// Stricter test: the point must lie inside the viewport horizontally, between the player's
    /// viewport height and the top edge, and farther from the camera than the player, since
    /// viewport z is the depth along the camera's view.
    /// </summary>
    private bool OnScreenChecker2(Vector3 position)
    {
        Vector3 objPos = Camera.main.WorldToViewportPoint(position);
        return (objPos.x > 0 && objPos.x < 1 && objPos.y > Camera.main.WorldToViewportPoint(transform.position).y && objPos.y < 1 && objPos.z > Camera.main.WorldToViewportPoint(transform.position).z);
    }

    /// <summary>
    /// Keeps an arrow toward the closest enemy while that enemy fails OnScreenChecker and time is
    /// running; otherwise the arrow is hidden. The arrow advances one step per call: a null arrow
    /// is instantiated from ArrowGuideToEnemy, an inactive one is activated, and only an active one
    /// has its icon and orientation updated, so a new arrow is first aimed on a later call.
    /// </summary>
    private void ArrowToEnemy()
    {
        if (ClosestEnemy(false) != null && Time.timeScale > 0)
        {
            if (!OnScreenChecker(ClosestEnemy(false).transform.position))
            {
                if (ArrowTowardsEnemy != null)
                {
                    if (!ArrowTowardsEnemy.activeInHierarchy)
                    {
                        ArrowTowardsEnemy.SetActive(true);
                    }
                    else
                    {
                        // Child 1 is shown for targets named AsterismTarget or whose root name
                        // contains Star, and child 0 for all others, so exactly one of the two is
                        // active.
                        if (ClosestEnemy(false).name.Contains("AsterismTarget") || ClosestEnemy(false).transform.root.name.Contains("Star"))
                        {
                            ArrowTowardsEnemy.transform.GetChild(0).gameObject.SetActive(false);
                            ArrowTowardsEnemy.transform.GetChild(1).gameObject.SetActive(true);
                        }
                        else
                        {
                            ArrowTowardsEnemy.transform.GetChild(0).gameObject.SetActive(true);
                            ArrowTowardsEnemy.transform.GetChild(1).gameObject.SetActive(false);
                        }
                        // The arrow sits at the player's position offset by toCenter. Its up axis
                        // is set opposite the direction to the enemy, so its local down axis
                        // points at the enemy.
                        ArrowTowardsEnemy.transform.position = transform.position + toCenter;
                        ArrowTowardsEnemy.transform.up = -(ClosestEnemy(false).transform.position - transform.position).normalized;
                    }
                }
                else
                {
                    ArrowTowardsEnemy = Instantiate(ArrowGuideToEnemy);
                }
            }
            else
            {
                if (ArrowTowardsEnemy != null)
                    ArrowTowardsEnemy.SetActive(false);
            }
        }
        else
        {
            if (ArrowTowardsEnemy != null)
                ArrowTowardsEnemy.SetActive(false);
        }
    }
}
