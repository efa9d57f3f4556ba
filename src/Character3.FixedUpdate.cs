/*
 * Runs the character's per-physics-step bookkeeping. It counts down dozens of cooldown timers and
 * fires one-shot story events keyed on the static ContextScript flags and the "StoryPart"
 * PlayerPrefs value. It turns held Spell1 and Spell2/Dash input into ascension, barrel-spin and
 * charged-beam actions, and drives slow motion through Time.timeScale. State lives in fields of
 * the partial class and in static members of ContextScript, CameraFollow3 and EnemyScript, and is
 * shared with methods such as Animating, UpdateLevel, UpdateEnergy and RouletteOff. Block order
 * matters: Animating reads the movement flags midway, so flags cleared later reach it next step,
 * and meteorPressed is cleared last.
 */
using System;
using System.Linq;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine;
using static UnityEngine.GraphicsBuffer;

public partial class Character3 : MonoBehaviour
{
    private void FixedUpdate()
    {
        if (preemptive > 0)
        {
            preemptive -= Time.deltaTime;
        }

        // The HUD timer only runs down while time advances; a zero deltaTime pins it at 4, so it
        // restarts from 4 once time moves again.
        if (topHudVisibilityTimer > 0 && Time.deltaTime > 0)
        {
            topHudVisibilityTimer -= Time.deltaTime;
        }

        if (Time.deltaTime == 0)
        {
            topHudVisibilityTimer = 4;
        }
        if (infusionTimer > 0)
        {
            infusionTimer -= Time.deltaTime;
        }
        // Once the infusion countdown runs out the Infusion object is hidden; the
        // activeInHierarchy check keeps SetActive from being called every step.
        if (infusionTimer <= 0 && Infusion.activeInHierarchy == true)
        {
            Infusion.SetActive(false);
        }

        // The dodge cooldown is frozen while a dodge is in progress and only resumes afterwards.
        if (dodge == false && dodgeDelayTimer > 0)
        {
            dodgeDelayTimer -= Time.deltaTime;
        }

        if (rushStrikeTimer > 0)
        {
            rushStrikeTimer -= Time.deltaTime;
        }

        if (dashStrikeTimer > 0)
        {
            dashStrikeTimer -= Time.deltaTime;
        }

        if (ascensionFlingTimer > 0)
        {
            ascensionFlingTimer -= Time.deltaTime;
        }

        // One-shot final-boss transformation. lastBoss is set first so the block cannot repeat.
        // Control is taken away and the animator frozen at speed 0, and event-horizon mode is
        // switched on with the galaxy coat, bright eyes, black-hole skybox and swapped directional
        // lights. It is skipped while ContextScript.rage is set, which the story-part-29 block
        // below handles instead.
        if (ContextScript.spikes == true && lastBoss == false && ContextScript.rage == false)
        {
            lastBoss = true;
            canControl = false;
            anim.speed = 0;
            coat.GetComponent<Renderer>().material = coatMaterialGalaxy;
            EyesCover.SetActive(false);
            BrightEyes.SetActive(true);
            PhasingEffectScript.PhasingEffectFunction();
            RenderSettings.skybox = BlackholeSkybox;
            RenderSettings.fog = false;
            eventHorizonActive = true;
            eventHorizonValue = eventHorizonActive;
            // Toggling the aura off and then on makes its enable-time behaviour run again even if
            // it was already active.
            EventHorizonAura.SetActive(false);
            EventHorizonAura.SetActive(true);
            // The prefab's own position is moved to the player before Instantiate, so the clone
            // appears at the player; the same pattern is used for every spawned effect in this
            // method.
            EventHorizonBlast.transform.position = this.transform.position;
            Instantiate(EventHorizonBlast);
            audioSource.PlayOneShot(EventHorizonSound, 1);
            directionalLight.SetActive(false);
            directionalLight2.SetActive(true);
        }

        // Rage release for story part 29. It runs once because it clears ContextScript.rage and
        // raises MonocerosMultiplier to 10, and either change stops the condition matching again.
        // It restores control and animator speed, puts the original coat back and sets
        // MonocerosBuildUp to 1011.
        if (MonocerosMultiplier < 10 && ContextScript.rage == true && PlayerPrefs.GetInt("StoryPart") == 29)
        {
            ContextScript.rage = false;
            ContextScript.spikes = false;

            // When no story sequence is playing, event-horizon mode is also switched on here,
            // mirroring the boss block above but without freezing the animator.
            if (TellingStory == false)
            {
                PhasingEffectScript.PhasingEffectFunction();
                RenderSettings.skybox = BlackholeSkybox;
                RenderSettings.fog = false;
                lastBoss = true;
                eventHorizonActive = true;
                eventHorizonValue = eventHorizonActive;
                EventHorizonAura.SetActive(false);
                EventHorizonAura.SetActive(true);
                EventHorizonBlast.transform.position = this.transform.position;
                Instantiate(EventHorizonBlast);
                audioSource.PlayOneShot(EventHorizonSound, 1);
                directionalLight.SetActive(false);
                directionalLight2.SetActive(true);
            }

            anim.Play("Armature|AttackPose");
            canControl = true;

            if (anim.speed < 1)
            {
                anim.speed = 1;
            }

            coat.GetComponent<Renderer>().material = coatMaterialOriginal;

            MonocerosMultiplier = 10;
            MonocerosBuildUp = 1011;
          
            context = "Temporary Damage Multiplier x" + MonocerosMultiplier + "!";
            Instantiate(NoDamageTookMessage);

            EventHorizonBlast.transform.position = this.transform.position;
            Instantiate(EventHorizonBlast);
            audioSource.PlayOneShot(EventHorizonSound, 1);
            // Half a second of slow motion follows. The spell-grant block below requires
            // slowMotionTimer to be zero or less, so the "Monoceros Rage Spell Achieved" notice
            // waits until this slow motion has run out.
            slowMotionTimer = 0.5f;
            UpdateLevel();
        }


        // Grants the Monoceros Rage spell once in story part 29: raising HorizonSpellLevel to 55
        // and saving it stops the condition matching again. The earlier context text is kept and
        // the new line appended, then time is paused and a Context object is spawned.
        if (slowMotionTimer <= 0 && HorizonSpellLevel < 55 && TellingStory == false && PlayerPrefs.GetInt("StoryPart") == 29 && HorizonLevel < 40)
        {
            message.Clear();
            message.Append(context);
            message.Append("\nMonoceros Rage Spell Achieved!");
            context = message.ToString();

            if (HorizonSpellLevel < 55)
            {
                HorizonSpellLevel = 55;
                PlayerPrefs.SetInt("HorizonSpellLevel", 55);
            }

            slowMotionTimer = 0.2f;
            Time.timeScale = 0;
            Instantiate(Context);
        }

        // Wormhole grant for story part 30. HorizonSpellLevel is not raised here, so wormholeGot
        // keeps this condition from matching again once the spell is granted.
        if (slowMotionTimer <= 0 && wormholeGot == false && HorizonSpellLevel < 40 && TellingStory == false && PlayerPrefs.GetInt("StoryPart") == 30 && HorizonLevel < 30)
        {
            message.Clear();
            message.Append(context);
            message.Append("\nWormhole Spell Achieved!");
            context = message.ToString();
            wormholeGot = true;
            slowMotionTimer = 0.2f;
            Time.timeScale = 0;
            Instantiate(Context);
        }

        if (changeTargetDelay > 0)
        {
            changeTargetDelay -= Time.deltaTime;
        }

        if (lightningEffectTimer > 0)
        {
            lightningEffectTimer -= Time.deltaTime;
        }

        if (MonocerosTimer > 0)
        {
            MonocerosTimer -= Time.deltaTime;
        }

        // Monoceros charge: while charging, alive, at multiplier 1 or lower and with more than 110
        // energy, every 0.1 s spends 111 energy for one point of MonocerosBuildUp. The energy test
        // keeps the spend from driving energy below zero; for example 111 energy becomes 0 and
        // charging stops.
        if (MonocerosCharging == true && MonocerosMultiplier <= 1 && energyTotal > 110 && playerLifeTotal > 0 && MonocerosTimer <= 0)
        {
            MonocerosTimer = 0.1f;

            if (moving == false && grounded == true)
            {
                anim.Play("Armature|AttackPose");
            }

            if (castingEffectTimer <= 0)
            {
                CastingEffect();
            }

            UpdateEnergy(-111);
            MonocerosBuildUp++;
            UpdateLevel();

            // At exactly 100 build-up, the intensity of the fifth child light of directionalLight
            // is saved in lightValue and set to 0, and a lightning storm is spawned once. From 100
            // on, ShakeCamera is set on every tick.
            if (MonocerosBuildUp == 100)
            {
                lightValue = directionalLight.transform.GetChild(4).GetComponent<Light>().intensity;
                directionalLight.transform.GetChild(4).GetComponent<Light>().intensity = 0;
                LightningStorm.transform.position = this.transform.position;
                Instantiate(LightningStorm);
            }

            if (MonocerosBuildUp > 99)
            {
                ShakeCamera = true;
            }
        }

        // Decay of a raised multiplier runs outside story parts 29 and 30, with no story playing
        // and no camera eyecatcher running. Build-up drops by 1 every 0.2 s until it reaches 10,
        // and pauses while getup1 plays. Falling from 1011 to 10 takes 1001 steps, roughly 200
        // seconds of scaled time.
        if (MonocerosMultiplier > 1 && MonocerosBuildUp > 10 && MonocerosTimer <= 0 && CameraFollow3.EyecatcherTimer <= 0 && TellingStory == false && PlayerPrefs.GetInt("StoryPart") != 29 && PlayerPrefs.GetInt("StoryPart") != 30)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|getup1") == false)
            {
                MonocerosBuildUp -= 1;
                MonocerosTimer = 0.2f;
                UpdateLevel();
            }
        }

        // Regeneration runs on Time.time rather than a countdown. Every 0.2 s of scaled time while
        // not attacking it grants 1 magic. Carrying an item whose name contains MoonArtifactWhite
        // adds a second point of magic and a point of life, each only when below its maximum.
        if (Time.time - magicRegenTimer > (0.2f) && attacking == false)
        {
            MagicRegen(1);

            if (ItemPlayerCarry != null && ItemPlayerCarry.name.Contains("MoonArtifactWhite"))
            {
                if (playerMagicTotal < playerMaxMagic)
                {
                    MagicRegen(1);
                }

                if (playerLifeTotal < playerMaxLife)
                {
                    LifeRegen(1);
                }
            }

            magicRegenTimer = Time.time;
        }

        if (summonTimer > 0)
        {
            summonTimer -= Time.deltaTime;
        }

        if (shiftComboTimer > 0)
        {
            shiftComboTimer -= Time.deltaTime;
        }

        // strafingOffTimer grows only while strafing on the ground with A, D or S held and neither
        // spell button down; any other state resets it to 0.
        if (strafing == true)
        {
            if (grounded == true && Input.GetButton("Spell1") == false && Input.GetButton("Spell2") == false
                && (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S)))
            {
                strafingOffTimer += Time.deltaTime;
            }
            else
            {
                strafingOffTimer = 0;
            }
        }


        if (energySoundTimer > 0)
        {
            energySoundTimer -= Time.deltaTime;
        }

        if (noMagicEffect > 0)
        {
            noMagicEffect -= Time.deltaTime;
        }

        if (enemiesShouldAttackTimer > 0)
        {
            enemiesShouldAttackTimer -= Time.deltaTime;
        }

        if (respawnDelay > 0)
        {
            respawnDelay -= Time.deltaTime;
        }

        if (autoTargetTimer > 0)
        {
            autoTargetTimer -= Time.deltaTime;
        }

       


        // While an interaction window is open the reminder is shown. A meteor press inside the
        // window starts the mini-game directly when no chest is involved. Otherwise it snaps the
        // player to buckChestSpot facing the chest and plays Buck. Either way interactTimer is
        // zeroed, so the press is acted on once.
        if (interactTimer > 0 && TellingStory == false)
        {
            wallBreakerInterractionReminder.SetActive(true);

            if (meteorPressed)
            {
                if (chest == false && chestScript == false)
                {
                    miniGame = true;
                    Dash = false;
                    miniGameEffect = true;
                    extraMiniGame = true;
                    interactTimer = 0;
                }
                else
                {
                    miniGame = true;
                    Dash = false;
                    transform.position = buckChestSpot;

                    // The facing direction is flattened by zeroing y, so the player turns only
                    // around the vertical axis.
                    buckDirection = (chestToBuck.transform.position - this.transform.position).normalized;
                    buckDirection.y = 0;
                    transform.forward = buckDirection;
                  
                    anim.Play("Armature|Buck");
                    interactTimer = 0;
                }
            }

            interactTimer -= Time.deltaTime;
        }
        if (enemyRespawnInteractTimer > 0)
        {
            wallBreakerInterractionReminder.SetActive(true);
            enemyRespawnInteractTimer -= Time.deltaTime;
        }

        // The reminder is hidden and the chest flag cleared only after both interaction windows
        // have closed; either timer alone keeps it up.
        if (interactTimer <= 0 && enemyRespawnInteractTimer <= 0 && wallBreakerInterractionReminder.activeInHierarchy == true)
        {
            wallBreakerInterractionReminder.SetActive(false);
            chest = false;
        }

        // preventWalkTimer is held equal to the quick-step time left, so walking stays blocked
        // until the quick step ends.
        if (QuickStepTimer > 0)
        {
            preventWalkTimer = QuickStepTimer;
            QuickStepTimer -= Time.deltaTime;
        }

        // Frost circles expire one at a time. While any remain the timer counts down, and each
        // time it runs out it is reset to 2 and one circle is removed, so 3 circles last about 6
        // seconds.
        if (frostCircleTimer > 0 && frostCircleCount > 0)
        {
            frostCircleTimer -= Time.deltaTime;
        }

        if (frostCircleTimer <= 0)
        {
            frostCircleTimer = 2;
            frostCircleCount -= 1;
        }

        if (preventWalkTimer > 0)
        {
            preventWalkTimer -= Time.deltaTime;
        }

        if (enemyBarrierTimer > 0)
        {
            AshesTakeOff = true;
        }

        if (AsterismTimer > 0)
        {
            AsterismTimer -= Time.deltaTime;
        }

        if (AsterismAvailabilityTimer > 0)
        {
            AsterismAvailabilityTimer -= Time.deltaTime;
        }

        if (AsterismRechargeTimer > 0 && AsterismTriggered == false)
        {
            AsterismRechargeTimer -= Time.deltaTime;
        }

        // Asterism charges drain the same way, one per second while AsterismTriggered is false;
        // while it is true, both the recharge timer and the count hold.
        if (AsterismRechargeTimer <= 0 && AsterismCount > 0 && AsterismTriggered == false)
        {
            AsterismRechargeTimer = 1;
            AsterismCount -=1;
        }

        if (beamRecoilAnimDelay > 0)
        {
            beamRecoilAnimDelay -= Time.deltaTime;
        }

        // At a checkpoint the local position is forced to startPosition on each of the first five
        // fixed steps; a startPosition of Vector3.zero counts as not set and skips this.
        if (iteration < 5 && startPosition != Vector3.zero && checkpoint == true)
        {
            iteration++;
            transform.localPosition = startPosition;
        }


        // Animating receives the flags as they stand at this point; flags changed further down,
        // such as launched, hit1 and hit2, reach the animator on the next step.
        Animating(grounded, moving, jump, launched, hit1, hit2, airControl, ascension, canControl, Dash);

        if (wallJump == true)
        {
            // Timers in this pattern run on scaled time at normal speed and on unscaled time when
            // timeScale is below 1, so they still run out during slow motion.
            if (Time.timeScale > 0.9f)
            {
                wallJumpTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                wallJumpTimer -= Time.unscaledDeltaTime;
            }
        }

        if (jumpTimer > 0)
        {
            jumpTimer -= Time.deltaTime;
        }

        // When the jump timer runs out the target height is cleared, and a character that can fly
        // also has its vertical velocity zeroed.
        if (jumpTimer <= 0)
        {
            targetHeight = new Vector3(0, 0, 0);

            if (canFly == true)
            {
                verticalVelocity = 0;
            }
        }

        if (stepTimer > 0 && grounded == true && moving == true)
        {
            if (Time.timeScale > 0.9f)
            {
                stepTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                stepTimer -= Time.unscaledDeltaTime;
            }
        }

        // An expired wall-jump window ends the wall jump and refills the timer to
        // defaultWallJumpTime for the next one.
        if (wallJumpTimer <= 0)
        {
            wallJump = false;
            wallJumpTimer = defaultWallJumpTime;

        }

        if (beamAttackDelay > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                beamAttackDelay -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                beamAttackDelay -= Time.unscaledDeltaTime;
            }
        }

        if (defrostTimer > 0 && playerLifeTotal > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                defrostTimer -= Time.deltaTime;
            }
            if (Time.timeScale < 1)
            {
                defrostTimer -= Time.unscaledDeltaTime;
            }
        }

        // Shaking free of frost: defrostScore goes from 0 to 1 on left input, 1 to 2 on right, 2
        // to 3 on left and 3 to 4 on right. Each correct step cuts 0.25 s off defrostTimer, and
        // holding one direction scores only once. A full left, right, left, right cycle removes 1
        // second, then the score wraps back to 0.
        if (defrostTimer > 0 && Input.GetAxis("Horizontal") < 0)
        {
            if (defrostScore == 0 || defrostScore == 2)
            {
                defrostScore += 1;
                defrostTimer -= 0.25f;
            }
        }

        if (defrostTimer > 0 && Input.GetAxis("Horizontal") > 0)
        {
            if (defrostScore == 1 || defrostScore == 3)
            {
                defrostScore += 1;
                defrostTimer -= 0.25f;
            }
        }

        if (defrostScore >= 4)
        {
            defrostScore = 0;
        }

        // The shake sequence restarts whenever the frost has ended or its timer is out.
        if (defrostTimer <= 0 || Frost == false)
        {
            defrostScore = 0;
        }

        // Frost breaks when the timer runs out or the character is hot. Control returns through
        // Ascension on the ground, or through Slash3 in the air unless RushAirAscension2 is
        // playing. refrostTimer starts at 1, and until it runs out iceBreakEffect stays set, so
        // the ice object is shattered only once.
        if (Frost == true && playerLifeTotal > 0)
        {
            if (defrostTimer <= 0 || hot == true)
            {
                Frost = false;
                defrostAid = false;
                refrostTimer = 1;

                if (grounded == true)
                {
                    Ascension();
                }
                else if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAirAscension2") == false)
                {
                    Slash3();
                }

                if (MagicBlast != null)
                {
                    MagicBlast.transform.position = this.transform.position;
                    Instantiate(MagicBlast);
                }

                if (iceToDefrost != null && iceBreakEffect == false)
                {
                    iceBreakEffect = true;
                    IceBreak.transform.position = iceToDefrost.transform.position;
                    Instantiate(IceBreak);
                    Destroy(iceToDefrost);
                }
            }
        }

        if (refrostTimer > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                refrostTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                refrostTimer -= Time.unscaledDeltaTime;
            }
        }

        if (refrostTimer <= 0)
        {
            iceBreakEffect = false;
        }


        if (notGrounded == true && aboutToFallTimer > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                aboutToFallTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                aboutToFallTimer -= Time.unscaledDeltaTime;
            }
        }

        // Once airborne past the about-to-fall grace time, jumping is disabled and jumpCount rises
        // by 1 on every step this holds.
        if (notGrounded == true && aboutToFallTimer <= 0)
        {
            canJump = false;
            jumpCount += 1;
        }

        // ascensionTimer measures how long Spell1 has been held with the accretion disk available.
        // It only grows at near-normal time scale; releasing the button or losing a condition
        // resets it and re-arms canAscension.
        if (Input.GetButton("Spell1") == true && accretionDisk == true && ascension == false
&& Frost == false && canControl == true)
        {
            if (Time.timeScale > 0.9f)
            {
                ascensionTimer += Time.deltaTime;
            }
        }
        else
        {
            ascensionTimer = 0;
            canAscension = true;
        }

        // After 0.2 s of holding, one ascension move fires, and canAscension stays false until
        // Spell1 is released, so a long hold does not repeat it.
        if (ascensionTimer > 0.2f && canAscension == true)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|ascension") == false && ascension == false
            && accretionDisk == true && Frost == false && canControl == true)
            {
                canAscension = false;
                bluntAttackDelay = 0.2f;

                CastingEffect();

                if (totemCheck == false)
                {
                    enemyOnAirTimer = 1;
                }

                // On the ground the move depends on the windows set by SetRushDashTimers. With
                // both the dash and rush windows closed it is RushAscension1. Inside the rush
                // window, a first repeat plays ascension and opens a one-second fling window, and
                // a repeat inside that plays RushAscension2 and closes both windows. With the dash
                // window open or RushAirAscension2 playing, dashAscension plays instead.
                if (grounded == true && playerLifeTotal > 0)
                {
                    if (dashStrikeTimer <= 0 && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAirAscension2") == false)
                    {
                        if (rushStrikeTimer <= 0)
                        {
                            anim.Play("Armature|RushAscension1");
                            Ascension();
                            SetRushDashTimers();
                        }
                        else
                        {
                            if (ascensionFlingTimer <= 0)
                            {
                                anim.Play("Armature|ascension");
                                RushAscension1();
                                ascensionFlingTimer = 1;
                                SetRushDashTimers();
                            }
                            else
                            {
                                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAscension2") == false)
                                {
                                    anim.Play("Armature|RushAscension2");
                                    ascensionFlingTimer = 0;
                                    rushStrikeTimer = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        anim.Play("Armature|dashAscension");
                        DashAscension();
                        SetRushDashTimers();
                    }

                    canJumpAscension = true;

                    // Under event horizon a ground ascension also costs 10 energy while any is
                    // left.
                    if (energyTotal > 0 && eventHorizonActive == true)
                    {
                        UpdateEnergy(-10);
                    }
                }


                // In the air without event-horizon energy the same rush and fling chain runs with
                // flip and air-ascension animations. SpeedingStar set to 1 in PlayerPrefs arms the
                // barrel spin on a fresh flip. ascensionTimer is zeroed here, unlike on the
                // ground, so an air move never leads into AscensionJump.
                if (grounded == false)
                {

                    if (eventHorizonActive == false || (eventHorizonActive == true && energyTotal <= 0))
                    {
                        if (rushStrikeTimer <= 0)
                        {
                            anim.Play("Armature|Front_Flip1");

                            if (PlayerPrefs.GetInt("SpeedingStar") == 1)
                            {
                                barrelSpin = true;
                            }
                            SetRushDashTimers();
                        }
                        else
                        {
                            if (ascensionFlingTimer <= 0)
                            {
                                anim.Play("Armature|RushAirAscension1");
                                ascensionFlingTimer = 1;
                                SetRushDashTimers();
                            }
                            else
                            {
                                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAirAscension2") == false)
                                {
                                    anim.Play("Armature|RushAirAscension2");
                                    ascensionFlingTimer = 0;
                                    rushStrikeTimer = 0;
                                }
                            }
                        }

                        ascensionTimer = 0;

                        canJumpAscension = false;
                    }
                }

                // With event-horizon energy the air move is AirSlash4 or the air rush chain, costs
                // 10 energy, and is skipped while slash4, slash5 or slash6 plays. This branch and
                // the one above exclude each other, since nothing between them changes energy or
                // event-horizon state.
                if (grounded == false && eventHorizonActive == true && energyTotal > 0)
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash4") == false && anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash5") == false &&
                        anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash6") == false)
                    {
                        if (rushStrikeTimer <= 0)
                        {
                            anim.Play("Armature|AirSlash4");

                            if (PlayerPrefs.GetInt("SpeedingStar") == 1)
                            {
                                barrelSpin = true;
                            }
                            SetRushDashTimers();
                        }
                        else
                        {
                            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RushAirAscension2") == false)
                            {
                                if (ascensionFlingTimer <= 0)
                                {
                                    anim.Play("Armature|RushAirAscension1");
                                    ascensionFlingTimer = 1;
                                    SetRushDashTimers();
                                }
                                else
                                {
                                    anim.Play("Armature|RushAirAscension2");
                                    ascensionFlingTimer = 0;
                                    rushStrikeTimer = 0;
                                }
                            }
                        }

                        ascensionTimer = 0;

                        canJumpAscension = false;

                        UpdateEnergy(-10);
                    }
                }


            }
        }

        // Being grounded with no hold running re-arms the jump that follows a ground ascension.
        if (ascensionTimer <= 0 && grounded == true)
        {
            canJumpAscension = true;
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|ascension"))
        {
            ascension = false;
        }

        // Holding Spell1 past 0.6 s after a ground ascension, where ascensionTimer kept running,
        // calls AscensionJump on each step while canJumpAscension remains true.
        if (ascensionTimer > 0.6f)
        {
            if (canJumpAscension == true)
            {
                AscensionJump();
            }
        }

        // Barrel spin runs while Spell1 is held on the ground with the spin armed. The spin object
        // is reactivated with the galaxy coat, or created as a child the first time. Dash is set,
        // so the dash speed below applies.
        if (Input.GetButton("Spell1") == true && dashStrikeTimer <= 0
    && barrelSpin == true && grounded == true && accretionDisk == true)
        {
            AshesTakeOff = true;
            anim.Play("Armature|BarrelSpin");

            if (BarrelSpin != null)
            {
                BarrelSpin.SetActive(true);
                EyesCover.SetActive(false);
                BrightEyes.SetActive(false);
                coat.GetComponent<Renderer>().material = coatMaterialGalaxy;
            }
            else
            {
                BarrelSpinPrefab.transform.position = toCenter;
                BarrelSpin = Instantiate(BarrelSpinPrefab, this.transform);

            }

            Dash = true;

            if (enemyOnAirIsClose == true)

            {
                if (grounded == false)
                {
                    onAirTimer = 0.15f;
                }

                if (verticalVelocity < 0)
                {
                    verticalVelocity = 0;
                }

            }

            if (moving == true)
            {
                // The spin's roll follows sideways input: moveVector rotated 90 degrees about Y is
                // dotted with the facing, and z becomes 180 plus 25 times that, clamped to 145 to
                // 215. A value of 1 gives 205 and -1 gives 155, while 2 would give 230 and be
                // clamped to 215. With no movement the roll is a flat 180.
                float forwardAndSide = Vector3.Dot(transform.forward, Quaternion.Euler(0, 90, 0) * moveVector);

                Vector3 rotation = Vector3.zero;

                if (forwardAndSide != 0)
                {
                    rotation.z = 180 + (25 * forwardAndSide);
                    rotation.z = Mathf.Clamp(rotation.z, 145, 215);

                    BarrelSpin.transform.localRotation = Quaternion.Euler(rotation);

                }

            }

            else
            {
                BarrelSpin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            }
        }

        else
        {
            // Releasing Spell1 ends the spin. If the spin object was showing, a target effect and
            // AscensionAttack3 are spawned and AscensionJump launches, preceded by
            // SetupAscensionJump when airborne.
            if (Input.GetButton("Spell1") == false && barrelSpin == true)
            {
                barrelSpin = false;

                if (BarrelSpin.activeInHierarchy == true)
                {
                    TargetEffect.transform.position = this.transform.position;
                    Instantiate(TargetEffect);
                    AscensionAttack3.transform.position = spellPoint.transform.position;
                    AscensionAttack3.transform.rotation = this.transform.rotation * Quaternion.Euler(90, 0, 0);
                    Instantiate(AscensionAttack3, this.transform);
                    if (grounded == false)
                    {

                        SetupAscensionJump();


                    }

                    AscensionJump();
                }

             
            }
        }

        // While spinning with a wall jump ready, falling speed is capped at -1.
        if (barrelSpin == true && BarrelSpin != null && BarrelSpin.activeInHierarchy == true && readyToWallJump == true && verticalVelocity < 0)
        {
            verticalVelocity = -1f;
        }

        // Frost, death or lost control cancel the spin. The next block then hides the spin object
        // and restores the event-horizon or original coat, but only when the coat is not already
        // on the original material.
        if (Frost == true || playerLifeTotal <= 0 || canControl == false)
        {
            barrelSpin = false;
        }

        if (barrelSpin == false && BarrelSpin != null)
        {
            BarrelSpin.SetActive(false);

            if (coat.GetComponent<Renderer>().sharedMaterial != coatMaterialOriginal)
            {
                if (eventHorizonActive == true)
                {
                    coat.GetComponent<Renderer>().material = coatMaterialEH;
                }
                else
                {
                    coat.GetComponent<Renderer>().material = coatMaterialOriginal;
                }
            }
        }

        bool beamButtonsHeld = false;

        // The beam needs at least 20 magic, or 50 under event horizon; && binds tighter than ||,
        // so the test reads as normal mode with 20 or event horizon with 50.
        if (eventHorizonActive == false && playerMagicTotal >= 20 || eventHorizonActive == true && playerMagicTotal >= 50)
        {
            if (Input.GetButton("Spell2") == true && Input.GetButton("Dash") == true
 && particleBeam == true && chargedBeamGot == true && Frost == false
&& canControl == true && playerLifeTotal > 0)
            {
                beamButtonsHeld = true;

                // The charge stops growing at chargedTime and is suspended while a singularity or
                // Frenzy timer runs; each charging step also sets beamAttackDelay to 0.25 and
                // lockBeam.
                if (chargedBeamTimer < chargedTime && singularityTimer <= 0 && FrenzyOffTimer <= 0 && FrenzyTimer <= 0)
                {
                    if (Time.timeScale > 0.9f)
                    {
                        chargedBeamTimer += Time.deltaTime;
                    }

                    if (Time.timeScale < 1)
                    {
                        chargedBeamTimer += Time.unscaledDeltaTime;
                    }

                    beamAttackDelay = 0.25f;
                    lockBeam = true;
                }
            }
        }

        // Holding Spell2 and Dash with the beam unlocked but failing the gate above calls
        // NoMagicLeft whenever noMagicEffect has run out. Besides too little magic, the gate also
        // fails on frost, lost control or no life.
        if (beamButtonsHeld == false && Input.GetButton("Spell2") == true && Input.GetButton("Dash") == true && chargedBeamGot == true && particleBeam == true && noMagicEffect <= 0)
        {
            NoMagicLeft();
        }

        if (lockBeam == true)
        {
            CastingEffect();
        }

        // Releasing Spell2 drops the shoulder camera only at a time scale of exactly 1 with Frenzy
        // and lockDash off, and SetDir is cleared whenever the shoulder camera is off.
        if (Input.GetButtonUp("Spell2") == true || Input.GetButton("Spell2") == false)
        {
            if (Frenzy == false && Time.timeScale == 1 && lockDash == false)
            {
                ShoulderCamera = false;
            }
        }

        if (ShoulderCamera == false)
        {
            SetDir = false;
        }

        // After 0.2 s of charge, the charging sound and one effect play once, guarded by
        // chargeEffect. The effect is ChargingEffect normally and ChargingEffect2 under event
        // horizon.
        if (chargedBeamTimer > 0.2f && chargeEffect == false && chargedBeamGot == true && chest == false)
        {
            audioSource.PlayOneShot(ChargingSound, 0.8f);
            chargeEffect = true;

            if (eventHorizonActive == false)
            {
                ChargingEffect.transform.position = spellPoint.transform.position;
                Instantiate(ChargingEffect);
            }

            if (eventHorizonActive == true)
            {
                ChargingEffect2.transform.position = spellPoint.transform.position;
                Instantiate(ChargingEffect2);
            }
        }





        if (castingEffectTimer > 0)
        {
            castingEffectTimer -= Time.deltaTime;
        }

        if (bluntAttackDelay > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                bluntAttackDelay -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                bluntAttackDelay -= Time.unscaledDeltaTime;
            }
        }

        // instinct clears the blunt-attack delay in a single step and is then consumed.
        if (instinct == true)
        {
            bluntAttackDelay = 0;
            instinct = false;
        }

        if (hit1 == true || hit2 == true)
        {
            instinct = false;
        }

        if (eventHorizonActive == true && eventHorizonTimer > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                eventHorizonTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                eventHorizonTimer -= Time.unscaledDeltaTime;
            }
        }

        // A Spell1 press during Frenzy plays the casting effect. Under event horizon with energy,
        // a press plays it only once eventHorizonTimer has run out, and the 0.05 s timer spaces
        // those casts.
        if (FrenzyTimer > 0 && Input.GetButtonDown("Spell1")
            || energyTotal > 0 && eventHorizonActive == true && eventHorizonTimer <= 0 && Input.GetButtonDown("Spell1"))
        {
            eventHorizonTimer = 0.05f;
            CastingEffect();
        }

        if (FrenzyOffTimer > 0)
        {
            FrenzyOffTimer -= Time.deltaTime;
        }


        // Energy is clamped at 0 and the counter text refreshed.
        if (energyTotal <= 0)
        {
            energyTotal = 0;
            energyCount.text = energyTotal.ToString();
        }

        // Frenzy keeps slow motion alive by holding slowMotionTimer at 1 and counts down in real
        // time. When it ends with Frenzy still set, RouletteOff(false) runs, the beam charge is
        // cleared and the discharge sound plays.
        if (FrenzyTimer > 0)
        {
            slowMotionTimer = 1;
            ShoulderCamera = true;
            FrenzyTimer -= Time.unscaledDeltaTime;
        }

        if (FrenzyTimer <= 0 && Frenzy == true)
        {
            RouletteOff(false);
            chargedBeamTimer = 0;
            audioSource.PlayOneShot(dechargedSound, 0.5f);
        }


        if (ascensionEffectTimer > 0)
        {
            ascensionEffectTimer -= Time.deltaTime;
        }

        // Dash speed is 100, raised to 150 with a Joust item while Spell2 is held or while
        // mounted, and to 200 with an active barrel spin. Later checks override earlier ones, so
        // the spin wins. Without dash the speed is 50, and the result is copied to playerRunSpeed.
        if (Dash == true)
        {
            runSpeed = 100f;

            if (ItemPlayerCarry != null && ItemPlayerCarry.name.Contains("Joust") && Dash == true && Input.GetButton("Spell2"))
            {
                runSpeed = 150;
            }

            if (EnemyMounted != null)
            {
                runSpeed = 150;

            }

            if (BarrelSpin != null && barrelSpin == true && BarrelSpin.activeInHierarchy == true)
            {
                runSpeed = 200f;
            }
        }

        if (Dash == false)
        {
            runSpeed = 50;
        }

        if (Dash == true && moving == true && speedEffect != null)
        {
            speedEffect.SetActive(true);
        }
        else
        {
            if (speedEffect != null)
            {
                speedEffect.SetActive(false);
            }
        }

        playerRunSpeed = runSpeed;



        // During a singularity the casting effect plays each step and singularityLimit is held at
        // 15; on the step the timer crosses zero, noDamageTimer is set to 1. Afterwards
        // singularityLimit counts down from 15, and the three singularity objects are hidden with
        // their dissolve amounts reset to 0 each step.
        if (singularityTimer > 0)
        {
            singularityTimer -= Time.deltaTime;
            CastingEffect();
            singularityLimit = 15;

            if (singularityTimer <= 0)
            {
                noDamageTimer = 1;
            }
        }

        if (singularityTimer <= 0 && singularityDissolveEffect == true)
        {
            singularityDissolveEffect = false;
        }

        if (singularityTimer <= 0)
        {
            singularityObject.SetActive(false);
            singularityObject2.SetActive(false);
            singularityObject3.SetActive(false);
            singularityDissolveMaterial1.SetFloat("_amount", 0);
            singularityDissolveMaterial2.SetFloat("_amount", 0);
            singularityDissolveMaterial3.SetFloat("_amount", 0);
        }

        if (singularityLimit >= 0)
        {
            singularityLimit -= Time.deltaTime;
        }

        if (starblastTimer > 0)
        {
            starblastTimer -= Time.deltaTime;
        }

        if (noDamageTimer > 0)
        {
            noDamageTimer -= Time.deltaTime;
        }

        // The combo timer pauses during the Buck animation and while the camera eyecatcher runs;
        // otherwise it follows the scaled or unscaled pattern.
        if (comboTimer > 0)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Buck") == false && CameraFollow3.EyecatcherTimer <= 0)
            {
                if (Time.timeScale > 0.9f)
                {
                    comboTimer -= Time.deltaTime;
                }

                if (Time.timeScale < 1)
                {
                    comboTimer -= Time.unscaledDeltaTime;
                }
            }
        }

        // When the combo window closes, both counters and screens, the multiplier and
        // lastStoredCombo are reset and UpdateLevel runs. The amount check makes this happen once
        // rather than every step.
        if (comboTimer <= 0)
        {
            if (hitComboAmount > 0 || counterComboAmount > 0)
            {
                hitComboScreen.SetActive(false);
                counterComboScreen.SetActive(false);
                hitComboAmount = 0;
                counterComboAmount = 0;
                comboMultiplier = 1;
                lastStoredCombo = 0;
                UpdateLevel();
            }
        }

        // The hit-combo screen appears from the second hit and the counter screen from the first
        // counter, and each best is saved to PlayerPrefs when exceeded.
        if (hitComboAmount > 1)
        {
            hitComboScreen.SetActive(true);

            if (PlayerPrefs.GetInt("MaxCombo") < hitComboAmount)
            {
                PlayerPrefs.SetInt("MaxCombo", hitComboAmount);
            }
        }

        if (counterComboAmount > 0)
        {
            counterComboScreen.SetActive(true);

            if (PlayerPrefs.GetInt("SpellsCountered") < counterComboAmount)
            {
                PlayerPrefs.SetInt("SpellsCountered", counterComboAmount);
            }
        }

        // The armband counts down only at near-normal speed and drains 1 energy per step while
        // above 11, so a timer started at 15 drains for about its first 4 seconds.
        if (armbandTimer > 0 && Time.timeScale > 0.9f)
        {
            if (energyTotal > 0 && armbandTimer > 11)
            {
                UpdateEnergy(-1);
            }
            armbandTimer -= Time.deltaTime;
        }

        // The glow is turned off when the armband has run out without displacedComet, or whenever
        // energy is exactly 0; && binds tighter than ||.
        if (armbandTimer <= 0 && displacedComet == false || energyTotal == 0)
        {
            armbandGlow.SetActive(false);

            if (armbandArtifact != null)
            {
                armbandArtifact.SetActive(true);
            }
        }

        if (onAirTimer > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                onAirTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                onAirTimer -= Time.unscaledDeltaTime;
            }
        }

        // While the player has control, the air timer is capped at 0.2 s. Once it runs out in the
        // air, air control returns, except while Front_Flip2 1 plays.
        if (canControl == true && onAirTimer > 0.2f)
        {
            onAirTimer = 0.2f;
        }

        if (onAirTimer <= 0 && airControl == false && grounded == false)
        {
            airControl = true;
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Front_Flip2 1"))
        {
            airControl = false;
        }

        // The lauched animation, frost, a grounded attack delay or being mounted clears the launch
        // and hit flags and the stay-on-air timer.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched")
|| Frost == true
|| (grounded == true && bluntAttackDelay > 0) ||
(grounded == true && beamAttackDelay > 0) ||
EnemyMounted != null)
        {
            launched = false;
            hit1 = false;
            hit2 = false;
            stayOnAirTimer = 0;
        }

        // Slow motion forces timeScale to 0.1 and counts in real time. The restore to 1 only
        // happens when the scale is exactly 0.1, so other values, such as the 0 set by the spell
        // grants, are left alone. Roulette screens are closed once slow motion is over.
        if (slowMotionTimer > 0)
        {
            slowMotionTimer -= Time.unscaledDeltaTime;
            Time.timeScale = 0.1f;
        }

        if (slowMotionTimer <= 0 && Time.timeScale == 0.1f)
        {
            Time.timeScale = 1;
        }

        if (slowMotionTimer <= 0)
        {
            if (RouletteScreen.activeInHierarchy == true || RouletteScreen2.activeInHierarchy == true)
            {
                RouletteOff(true);
            }
        }

        if (helpScreenTimer > 0)
        {
            helpScreenTimer -= Time.deltaTime;
        }


        if (EyeBlinkTimer > 0)
        {
            EyeBlinkTimer -= Time.deltaTime;
        }

        // Blinking: when the blink timer runs out the cover closes for 0.1 s, then opens, and the
        // next blink is scheduled 4 to 10 s away. Bright eyes block blinking, and event horizon or
        // a singularity force them on; they go off only when event horizon, armband and
        // singularity have all ended.
        if (EyeBlinkTimer <= 0 && EyesCover.activeInHierarchy == false && BrightEyes.activeInHierarchy == false)
        {
            EyesCover.SetActive(true);
            EyeBlinkTimer = 0.1f;
        }

        if (EyeBlinkTimer <= 0 && EyesCover.activeInHierarchy == true)
        {
            EyesCover.SetActive(false);
            EyeBlinkTimer = UnityEngine.Random.Range(4f, 10f);
        }

        if (eventHorizonActive == true
            || singularityTimer > 0)
        {
            EyesCover.SetActive(false);
            BrightEyes.SetActive(true);
        }

        if (eventHorizonActive == false && armbandTimer <= 0 && singularityTimer <= 0)
        {
            BrightEyes.SetActive(false);
        }


        if (stayOnAirTimer > 0)
        {
            if (Time.timeScale > 0.9f)
            {
                stayOnAirTimer -= Time.deltaTime;
            }

            if (Time.timeScale < 1)
            {
                stayOnAirTimer -= Time.unscaledDeltaTime;
            }
        }

        // enemyOnAirTimer only runs while canAscension is true, so it pauses from an ascension
        // firing until Spell1 is released.
        if (enemyOnAirTimer > 0 && canAscension == true)
        {
            enemyOnAirTimer -= Time.deltaTime;
        }

        // With no enemies left, the asterism flags and both air timers are cleared. An expired
        // enemy-air timer then clears the static EnemyScript.enemyHit and enemyOnAirIsClose.
        if (enemyList.Count == 0)
        {
            AsterismTrailDone = false;
            AsterismTriggered = false;
            enemyOnAirTimer = 0;
            stayOnAirTimer = 0;
        }

        if (enemyOnAirTimer <= 0)
        {
            EnemyScript.enemyHit = false;
            enemyOnAirIsClose = false;
        }

        // With a current target not under an AsterismTarget parent and the closest enemy within 30
        // units, stayOnAirTimer is kept equal to enemyOnAirTimer.
        if (ClosestEnemy(false) != null && currentTargetObject != null && currentTargetObject.transform.parent.name.Contains("AsterismTarget") == false && enemyOnAirTimer > 0
            && enemyOnAirIsClose == true
            && Vector3.Distance(transform.position, ClosestEnemy(false).transform.position) < 30 && totemCheck == false)
        {
            stayOnAirTimer = enemyOnAirTimer;
        }

        // The mini-game's charging effect plays once, guarded by miniGameEffect, and is skipped
        // while any ruin decoder is active. The no-chest interaction above sets miniGameEffect
        // itself, so the effect does not follow that path.
        if (miniGame == true && miniGameEffect == false && Ruin1Decoder == false && Ruin2Decoder == false && Ruin3Decoder == false && Ruin4Decoder == false && LastRuinDecoder == false)
        {
            Dash = false;
            miniGameEffect = true;
            ChargingEffect4.transform.position = spellPoint.transform.position;
            Instantiate(ChargingEffect4);
        }

        // Clearing meteorPressed last means a press is acted on only in the step that sees it.
        meteorPressed = false;
    }

}
