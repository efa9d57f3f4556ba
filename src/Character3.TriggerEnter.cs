/*
 * Handles each trigger contact of the player character by testing the other collider's name or tag
 * against a series of independent if blocks, so one collider can run several of them in turn.
 * Enemy attacks pass one gated path that can knock the player back, freeze them, take health or
 * energy, and end in defeat. Pickups add energy, magic or life, or unlock spells. Named trigger
 * volumes pause the game for help panels, advance the story, move respawn points or save
 * checkpoints. Progress persists through PlayerPrefs keys such as StoryPart, RuinTrial, Completed
 * and the StartPosition coordinates, and state is shared with the rest of the partial class
 * through fields like noDamageTimer, Frost, launched and energyBound.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Character3 : MonoBehaviour
{
    /// <summary>
    /// Unity calls this when another collider enters the player's trigger. Because the blocks are
    /// not an else chain, a later block sees fields an earlier one changed. For example, Frost set
    /// by the damage path then blocks the Ice tag block further down in the same call.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        // Dark spike knockback sits outside the main damage gate, so it still fires during story
        // or eyecatcher time, as long as the invulnerability window is over and no corrupted comet
        // is held.
        if(noDamageTimer <= 0 && !hasCorruptedComet)
        {
            // The Contains test already matches both exact DarkSpikes2 names, so the extra
            // comparisons never change the result.
            if(col.name.Contains("DarkSpikes") || col.name == "DarkSpikes2" || col.name == "DarkSpikes2(Clone)")
            {
                launched = true;
                audioSource.PlayOneShot(HitSound, 1);
                onAirTimer = 3;
                verticalVelocity = jumpForce;
                // offDirection is the unit vector from the spike to the player, scaled by twice
                // runSpeed. With runSpeed 10 the push has length 20.
                offDirection = (transform.position - col.transform.position).normalized;
                offDirection *= runSpeed * 2f;
                spellFail = false;
                stayOnAirTimer = 0.0f;
            }
        }
        // Main damage gate: no eyecatcher camera, no story, the invulnerability window over, and
        // the name in the attack list. Names containing "Star" and the PhoenixSpawn clone are
        // rejected first, which matters because the "Phoenix" Contains test would otherwise let
        // the spawn object through. Dark spikes count only while no corrupted comet is held.
        if
            ( CameraFollow3.EyecatcherTimer <= 0 && !TellingStory

            && noDamageTimer <= 0 && !col.name.Contains("Star")
            && col.name != "PhoenixSpawn(Clone)"
            &&
            (col.name == "EnemyJoust" || col.name == "EnemyFragmentAttack(Clone)" ||
            col.name == "EnemyBeamRED(Clone)" || col.name == "EnemyREDShard(Clone)" ||
            col.name == "EnemyBeamBLUE(Clone)" || col.name == "EnemyBeamGREEN(Clone)" ||
            col.name == "EnemyBeamNoColor" || col.name == "EnemyBeamNoColor(Clone)" ||
            col.name == "ImpactPointLeft" || col.name == "ImpactPointRight" ||
            col.name == "VulpeculaShardAttack(Clone)" ||
            col.name == "ScutumIcicle2" || col.name == "ScutumIcicle2(Clone)" ||
            
            col.name.Contains("OrionShard") || col.name.Contains("AshesAttack") ||
            col.name.Contains("Phoenix") || col.name == "PhoenixShardAttack(Clone)" ||

            (!hasCorruptedComet && (col.name.Contains("DarkSpikes") || col.name == "DarkSpikes2" || col.name == "DarkSpikes2(Clone)")) ))
        {
            // Shield status is re-read from the carried item's name on every hit. hot is only
            // updated while something is carried, so it keeps its last value when nothing is.
            if(ItemPlayerCarry != null)
            {

                haveShield = ItemPlayerCarry.name.Contains("Shield");
                hot = ItemPlayerCarry.name.Contains("MoonArtifactYellow");
            }
            else
            {
                haveShield = false;
            }

            // With a shield, ImpactPoint hits become a dodge against the attacker's root object.
            // The rest of the hit path is skipped: damage, destroy, defeat checks and the
            // invulnerability timer.
            if( haveShield && col.name.Contains("ImpactPoint"))
            {
                Dodge(col.transform.root.gameObject);
            }
            else
            {
                // Every hit that reaches this branch cancels the three strike moves by zeroing
                // their timers.
                dashStrikeTimer = 0.0f;
                rushStrikeTimer = 0.0f;
                ascensionFlingTimer = 0.0f;

                // Interrupting the mini game marks the spell as failed. spellFail then forces the
                // launch below whatever the grounded or frozen state.
                if(miniGame)
                {
                    spellFail = true;
                    miniGame = false;
                    miniGameEffect = false;
                }

            
                audioSource.PlayOneShot(HitSound, 1);

            

                // Only the Scutum icicle and the blue beam freeze. The freeze is refused while
                // already frozen or while the defrost or refrost cooldown is still running.
                if(col.name == "ScutumIcicle2(Clone)" || col.name == "EnemyBeamBLUE(Clone)")
                {
                    if(!Frost && defrostTimer <= 0 && refrostTimer <= 0)
                    {
                        Frost = true;
                        defrostTimer = 2;
                        // The ice prefab is moved onto the player before Instantiate, so the copy
                        // appears at the player's position.
                        IceObject.transform.position = transform.position;
                        Instantiate(IceObject);
                    }
                }

                // Launch when airborne with no singularity and no freeze, and not shielded by an
                // active event horizon, or whenever a spell just failed. The event horizon shields
                // only while energyTotal is above zero.
                if( (singularityTimer <= 0 && notGrounded && !grounded && !Frost && ( !eventHorizonActive || eventHorizonActive && energyTotal <= 0 )) || spellFail)
                {
                    launched = true;
                    onAirTimer = 3;
                    verticalVelocity = jumpForce;
                    offDirection = (transform.position - col.transform.position).normalized;
                    offDirection *= runSpeed * 2f;
                    spellFail = false;
                    stayOnAirTimer = 0.0f;
                }

                if( !eventHorizonActive || eventHorizonActive && energyTotal <= 0 )
                {
                    // A grounded hit reaction plays only when no beam or blunt attack delay and no
                    // singularity is running.
                    if(grounded && !Frost && beamAttackDelay <= 0 && bluntAttackDelay <= 0 && singularityTimer <= 0 )
                    {
                        // Integer Range(0, 5) returns 0 to 4. Values 0, 1 and 2 pick hit1 (three
                        // in five) and 3 or 4 pick hit2 (two in five), so exactly one of the two
                        // flags ends up set.
                        int chance = UnityEngine.Random.Range(0, 5);
                        stayOnAirTimer = 0.0f;

                        if(chance < 3)
                            {
                                hit1 = true;
                                hit2 = false;

                            }

                        if(chance >= 3)
                            {
                                hit1 = false;
                                hit2 = true;
                            
                            }
                    }
                }

                

                // Damage needs no asterism, no eyecatcher and no singularity. The nested animator
                // checks skip damage while layer 0 is in the launched, falldown or getup state, so
                // a knocked-down player is not hit again.
                if 
                    (noDamageTimer <= 0 && !isDoingAsterism && CameraFollow3.EyecatcherTimer <= 0 && singularityTimer <= 0 )
                    {
                        if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|lauched"))
                        {
                            if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|falldown"))
                            {
                                if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|getup1"))
                                {
                                    barrelSpin = false;

                                    // The base hit of 12 applies to every listed attack except the
                                    // fragment attack. The fragment attack can still knock back
                                    // and cancel strikes, but deals no damage in this method.
                                    if(col.name != "EnemyFragmentAttack(Clone)")
                                    {
                                        
                                        // When the player is below the enemy level, the gap is
                                        // added. HorizonLevel 5 against enemyLevel 8 costs 12 + 3
                                        // = 15. With energyBound, the same amount comes out of
                                        // energy instead of health.
                                        if(!energyBound)
                                        {
                                            if(HorizonLevel < enemyLevel)
                                            {
                                                int fix = 12 + (enemyLevel - HorizonLevel);

                                                ChangePlayerHealth(-fix);
                                            }
                                            else
                                            {
                                                ChangePlayerHealth(-12);
                                            }
                                        }

                                        if(energyBound)
                                        {
                                            if(HorizonLevel < enemyLevel)
                                            {
                                                int fix = 12 + (enemyLevel - HorizonLevel);

                                                UpdateEnergy(-fix);
                                            }
                                            else
                                            {
                                                UpdateEnergy(-12);
                                            }
                                        }
                                        
                                    
                                        // A damaging hit clears the combo count, counter combo and
                                        // timer and sets the multiplier back to 1. It records
                                        // tookDamage, blocks the no-damage message, and calls
                                        // UpdateLevel after the reset.
                                        hitComboAmount = 0;
                                        counterComboAmount = 0;
                                        comboTimer = 0;
                                        comboMultiplier = 1;
                                        tookDamage = true;
                                        canTriggerNoDamageMessage = false;
                                        UpdateLevel();
                                    }

                                    // Green beams and ImpactPoints add a heavier 18 on top of the
                                    // base 12. An unfrozen ImpactPoint hit at equal level
                                    // therefore costs 30 in total, and a frozen player skips both
                                    // this extra damage and the launch.
                                    if (   col.name == "EnemyBeamGREEN(Clone)" ||            col.name == "ImpactPointLeft" ||      col.name == "ImpactPointRight"   )
                                    {

                                        if(!Frost)
                                        {
                                            if(!energyBound)
                                            {
                                                if(HorizonLevel < enemyLevel)
                                                {
                                                    int fix = 18 + (enemyLevel - HorizonLevel);

                                                    ChangePlayerHealth(-fix);
                                                }
                                                else
                                                {
                                                    ChangePlayerHealth(-18);
                                                }
                                            }

                                            if(energyBound)
                                            {
                                                if(HorizonLevel < enemyLevel)
                                                {
                                                    int fix = 18 + (enemyLevel - HorizonLevel);

                                                    UpdateEnergy(-fix);
                                                }
                                                else
                                                {
                                                    UpdateEnergy(-18);
                                                }
                                            }
                                        

                                            // Unlike the other launches, this one also clears
                                            // grounded and leaves onAirTimer unchanged.
                                            launched = true;
                                            grounded = false;
                                            verticalVelocity = jumpForce;
                                            offDirection = (transform.position - col.transform.position).normalized;
                                            offDirection *= runSpeed * 2f;
                                            spellFail = false;
                                            stayOnAirTimer = 0.0f;

                                            hitComboAmount = 0;
                                            counterComboAmount = 0;
                                            comboTimer = 0;
                                            comboMultiplier = 1;
                                            UpdateLevel();
                                        }
                                    }


                                    // Vulpecula attacks add a level-scaled hit on top, always
                                    // taken from health even when energyBound. Below level 20 the
                                    // cost is ten per missing level, but never under 30.
                                    // HorizonLevel 15 gives 10 × 5 = 50. HorizonLevel 18 gives 20,
                                    // so 30 is used.
                                    if( col.name == "VulpeculaShardAttack(Clone)"  ||  (col.name == "ImpactPointRight"  &&  col.transform.root.name.Contains("Vulpecula"))    )
                                    {

                                        if(HorizonLevel < 20)
                                        {
                                            int fix;
                                        
                                            if( 10 * (20 - HorizonLevel) > 30 )
                                            {
                                                fix = 10 * (20 - HorizonLevel);
                                            }
                                            else
                                            {
                                                fix = 30;
                                            }
                                            ChangePlayerHealth(-fix);
                                        }
                                        else
                                        {
                                            ChangePlayerHealth(-30);
                                        }
                                    }



                                    // Same formula with a threshold of 50 for the Scutum icicle.
                                    // HorizonLevel 40 costs 100, and any level from 47 up costs
                                    // 30.
                                    if( col.name == "ScutumIcicle2(Clone)"    )
                                    {

                                        if(HorizonLevel < 50)
                                        {
                                            int fix;
                                        
                                            if( 10 * (50 - HorizonLevel) > 30 )
                                            {
                                                fix = 10 * (50 - HorizonLevel);
                                            }
                                            else
                                            {
                                                fix = 30;
                                            }
                                            ChangePlayerHealth(-fix);
                                        }
                                        else
                                        {
                                            ChangePlayerHealth(-30);
                                        }
                                    }



                                    // Orion shards use a threshold of 75. HorizonLevel 60 costs
                                    // 150, and level 72 or higher costs 30.
                                    if( col.name.Contains("OrionShard")    )
                                    {

                                        if(HorizonLevel < 75)
                                        {
                                            int fix;
                                        
                                            if( 10 * (75 - HorizonLevel) > 30 )
                                            {
                                                fix = 10 * (75 - HorizonLevel);
                                            }
                                            else
                                            {
                                                fix = 30;
                                            }
                                            ChangePlayerHealth(-fix);
                                        }
                                        else
                                        {
                                            ChangePlayerHealth(-30);
                                        }
                                    }



                                    // Ashes and Phoenix attacks use a threshold of 100, so
                                    // HorizonLevel 0 costs 1000. The inner name check repeats the
                                    // spawn exclusion already made by the outer gate.
                                    if( col.name.Contains("AshesAttack") || col.name.Contains("Phoenix") ||  col.name == "PhoenixShardAttack(Clone)"   )
                                    {
                                        if(col.name != "PhoenixSpawn(Clone)")
                                        {
                                            if(HorizonLevel < 100)
                                            {
                                                int fix;
                                        
                                                if( 10 * (100 - HorizonLevel) > 30 )
                                                {
                                                    fix = 10 * (100 - HorizonLevel);
                                                }
                                                else
                                                {
                                                    fix = 30;
                                                }
                                                ChangePlayerHealth(-fix);
                                            }
                                            else
                                            {
                                                ChangePlayerHealth(-30);
                                            }
                                        }
                                    }

                                    

                                    // Uncorrupted dark spikes add 10 on top of the base 12 and
                                    // mark the player as launched.
                                    if(!hasCorruptedComet)
                                    {
                                        if(col.name.Contains("DarkSpikes") || col.name == "DarkSpikes2" || col.name == "DarkSpikes2(Clone)")
                                        {
                                            ChangePlayerHealth(-10);
                                            launched = true;
                                        }
                                    }

                                    // The air and walk timers are cleared and a 0.2 second
                                    // invulnerability window starts. ImpactPoint and joust hits
                                    // lengthen this to 1 second further down.
                                    onAirTimer = 0.0f;
                                    stayOnAirTimer = 0.0f;
                                    preventWalkTimer = 0.0f;
                                    noDamageTimer = 0.2F;
                                }
                            }
                        }
                    }
                
                    

                // Health-based defeat triggers only when health drops below zero; exactly zero
                // does not end the run here. The body is thrown with double jumpForce.
                if(playerLifeTotal < 0 && !energyBound)
                {

                    if(!Frost)
                    {
                        launched = true;
                        onAirTimer = 3;
                        verticalVelocity = jumpForce * 2;
                        offDirection = (transform.position - col.transform.position).normalized;

                        // If the push points more than 0.45 along the camera's forward axis, it is
                        // replaced by a vector toward the camera plus an upward term scaled by
                        // verticalVelocity. This vector is not normalized, so its length grows
                        // with jumpForce before the runSpeed scaling.
                        if(Vector3.Dot(MainCamera.transform.forward, offDirection) > 0.45f)
                        {
                            offDirection = ((-MainCamera.transform.forward) + (Vector3.up * verticalVelocity));
                        }

                        offDirection *= runSpeed * 2f;
                        spellFail = false;
                        stayOnAirTimer = 0.0f;
                        
                    }

                    // The Ashes landing spot is set to the last grounded position before
                    // PlayerDefeated runs.
                    ashesComeDownSpot = lastGroundedPosition;

                    PlayerDefeated();
                }

                // An energy-bound player is defeated at zero energy or less, and is launched only
                // if already in the air.
                if(energyTotal <= 0 && energyBound)
                {
                    if(!grounded)
                    {
                        launched = true;
                    }

                    PlayerDefeated();
                }
                
                // The life bar is refreshed after every hit that got past the shield check, even
                // when the timer or animator checks skipped the damage.
                UpdateLifeBar();

                if(energyBound)
                {
                    energyCount.text = energyTotal.ToString();
                }
        

                // Projectile attacks are destroyed on contact. Joust and ImpactPoint melee points,
                // ashes attacks and spikes stay in the scene.
                if(col.name != "EnemyJoust" && col.name != "ImpactPointLeft" && col.name != "ImpactPointRight" 
                    && !col.name.Contains("AshesAttack") && !col.name.Contains("DarkSpike") )
                {
                    Destroy(col.gameObject);
                }

                // Melee points and jousts are deactivated instead, and give a full second of
                // invulnerability that overrides the 0.2 set above.
                if(col.name == "ImpactPointLeft" || col.name == "ImpactPointRight" || col.name == "EnemyJoust")
                {
                    noDamageTimer = 1;

                    col.gameObject.SetActive(false);
                }
            
            }
        }

        // Touching ice freezes the player unless they are already frozen, refrost is cooling down
        // or a singularity is active. The ice is parented to the player so it moves with them, and
        // stored for later defrosting.
        if(col.tag == "Ice" && !Frost && refrostTimer <= 0 && singularityTimer <= 0)
        {
            iceToDefrost = col.gameObject;
            col.transform.SetParent(transform);
            defrostTimer = 2;
            Frost = true;
            audioSource.PlayOneShot(iceSound, 1);
        }

        // Each help trigger pauses the game with timeScale 0, sets helpScreenTimer to 1 and shows
        // its panel. Only helpWalk checks helpScreenTimer first, so the other panels reopen on
        // every entry. Some are skipped during story, and helpRuins, helpFrenzy and moonHelp also
        // record in PlayerPrefs that they were shown.
        if(col.name == "helpWalk" && helpScreenTimer <= 0)
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpWalkScreen.SetActive(true);
        }

        if(col.name == "helpJump")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpJumpScreen.SetActive(true);
        }

        if(col.name == "helpWallJump")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpWallJumpScreen.SetActive(true);
        }

        if(col.name == "helpMiniGame" && !TellingStory)
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpMiniGameScreen.SetActive(true);
        }

        if(col.name == "helpRuins")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpRuinsScreen.SetActive(true);
            PlayerPrefs.SetInt("helpRuin", 1);
        }

        if(col.name == "helpFrenzy")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpFrenzyScreen.SetActive(true);
            PlayerPrefs.SetInt("helpFrenzy", 1);
        }

        if(col.name == "redFractureScroll")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            redEnemyPainelScreen.SetActive(true);
        }

        if(col.name == "blueFractureScroll")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            blueEnemyPainelScreen.SetActive(true);
        }

        if(col.name == "greenFractureScroll")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            greenEnemyPainelScreen.SetActive(true);
        }

        if(col.name == "moonHelp")
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            moonArtifactScreen.SetActive(true);
            PlayerPrefs.SetInt("Moon", 1);
        }

        if(col.name == "helpMonocerosWall" && !TellingStory)
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            monocerosPuzzleScreen.SetActive(true);
        }

        if(col.name == "helpPathBeam" && !TellingStory)
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpPathToBeam.SetActive(true);
        }

        if(col.name == "helpPathSingularity" && !TellingStory)
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpPathToSingularity.SetActive(true);
        }

        if(col.name == "helpPathEH" && !TellingStory)
        {
            helpScreenTimer = 1;
            Time.timeScale = 0;
            helpPathToEH.SetActive(true);
        }

        // The trade point opens only while the player has control and no story is running, and it
        // re-enables the controller before pausing.
        if(col.name == "TradePoint" && canControl && !TellingStory)
        {
            controller.enabled = true;
            helpScreenTimer = 1;
            Time.timeScale = 0;
            tradeScreen.SetActive(true);
        }

        // Ashes spawns at most once per run, because ashesSurged is set here, and only while the
        // AccretionDisk flag is still 0. The prefab is moved to the phoenix spot before it is
        // instantiated.
        if(col.name == "ShowAshes" && PlayerPrefs.GetInt("AccretionDisk") == 0 && !ashesSurged)
        {
            showPuzzle = true;
            ashesSurged = true;
            AshesCharacter.transform.position = PhoenixSpot.transform.position;
            Instantiate(AshesCharacter);
        }

        // Story part 26 needs accretionGot and a saved StoryPart of exactly 2.
        if(col.name == "TriggerStory26" && accretionGot && !TellingStory && PlayerPrefs.GetInt("StoryPart") == 2)
        {
            StoryPart(26);
        }

        // Each path story plays when the saved StoryPart equals one return value or lies below the
        // path's own part, and that path's ruin is not yet saved. For the green path, StoryPart 1
        // or 25 plays part 3, while StoryPart 4 does not.
        if(col.name == "GreenPathStoryTrigger" )
        {
            if( PlayerPrefs.GetInt("StoryPart") == 25 || PlayerPrefs.GetInt("StoryPart") < 3 )
            {
                if(PlayerPrefs.GetInt("Ruin2") < 1)
                {
                    StoryPart(3);
                }
            }
        }

        // Boss triggers store the trigger position as both secondary respawn points and start the
        // boss story part. They then instantiate the spawner at the trigger facing negative Z, and
        // destroy the trigger so it fires once.
        if(col.name == "VulpeculaStoryTrigger" && !TellingStory)
        {
            lastGroundedPosition2 = col.gameObject.transform.position;
            lastGroundedPosition3 = col.gameObject.transform.position;
            StoryPart(5);

            VulpeculaSpawner.transform.position = col.gameObject.transform.position;
            VulpeculaSpawner.transform.forward = -Vector3.forward;
            Instantiate(VulpeculaSpawner);
            Destroy(col.gameObject);
        }

        //complete right path here to get temple 3 part 7

        if(col.name == "RedPathStoryTrigger" )
        {
            // Red path rule: saved StoryPart 14 or anything below 6 plays part 6, unless Ruin3 is
            // already set.
            if( PlayerPrefs.GetInt("StoryPart") == 14 || PlayerPrefs.GetInt("StoryPart") < 6 )
            {
                if(PlayerPrefs.GetInt("Ruin3") < 1)
                {
                    StoryPart(6);
                }
            }
        }

        if(col.name == "HerculesStoryTrigger" && !TellingStory)
        {
            lastGroundedPosition2 = col.gameObject.transform.position;
            lastGroundedPosition3 = col.gameObject.transform.position;

            // For the Hercules trigger, the respawn points keep the trigger's x and z but use a
            // height of startPosition.y + 20.
            lastGroundedPosition2.y = startPosition.y + 20;
            lastGroundedPosition3.y = startPosition.y + 20;

            StoryPart(7);

            OrionSpawner.transform.position = col.gameObject.transform.position;
            OrionSpawner.transform.forward = -Vector3.forward;
            Instantiate(OrionSpawner);
            Destroy(col.gameObject);
        }


        //complete blue path here to get temple 4 part 8

        if(col.name == "BluePathStoryTrigger" )
        {
            // Blue path rule: saved StoryPart 13 or anything below 8 plays part 8, unless Ruin4 is
            // already set.
            if( PlayerPrefs.GetInt("StoryPart") == 13 || PlayerPrefs.GetInt("StoryPart") < 8 )
            {
                if(PlayerPrefs.GetInt("Ruin4") < 1)
                {
                    StoryPart(8);
                }
            }
        }

        if(col.name == "ScutumStoryTrigger" && !TellingStory)
        {
            lastGroundedPosition2 = col.gameObject.transform.position;
            lastGroundedPosition3 = col.gameObject.transform.position;
            StoryPart(9);

            ScutumSpawner.transform.position = col.gameObject.transform.position;
            // The Scutum spawner is turned to face the player, unlike the other spawners, which
            // face negative Z.
            ScutumSpawner.transform.forward = (transform.position - col.gameObject.transform.position).normalized;
            Instantiate(ScutumSpawner);

            Destroy(col.gameObject);
        }

        //complete the SPLIT path here to get temple 1 part 10

        if(col.name == "LastPathStoryTrigger" )
        {
            // The last path has no ruin check. Saved StoryPart 15 or anything below 10 plays part
            // 10.
            if( PlayerPrefs.GetInt("StoryPart") == 15 || PlayerPrefs.GetInt("StoryPart") < 10 )
            {
                StoryPart(10);
            }
        }

        // The Ashes boss trigger sets Ashes.setPosition and is destroyed after starting part 11.
        if(col.name == "AshesBossStoryTrigger" && !TellingStory)
        {
            lastGroundedPosition2 = col.gameObject.transform.position;
            lastGroundedPosition3 = col.gameObject.transform.position;
            StoryPart(11);

            Ashes.setPosition = true;
            Destroy(col.gameObject);
        }

        // This trigger has no story or flag check and is not destroyed, so every entry calls
        // StoryPart(12).
        if(col.name == "AshesDefeatedStoryTrigger")
        {
            StoryPart(12);
        }

        // Every barrier entry makes the barrier's parent position the respawn point and the Ashes
        // landing spot.
        if(col.name == "EnemyBarrier")
        {
            lastGroundedPosition = col.gameObject.transform.parent.position;
            lastGroundedPosition2 = col.gameObject.transform.parent.position;
            ashesComeDownSpot = lastGroundedPosition2;

            // On first entry into a barrier that sits above the player inside one of the four
            // Area2 clones, and while limitUnderHooves(0) holds, the player is moved to the area's
            // origin. extraChamber1 is excluded.
            if(lastEnemyBarrier != col.gameObject && col.gameObject.transform.parent.position.y > transform.position.y && limitUnderHooves(0) && col.gameObject.transform.parent.name != "extraChamber1" )
            {
                if
                (col.gameObject.transform.parent.name == "Area2(Clone)" ||
                col.gameObject.transform.parent.name == "Red_Area2(Clone)" ||
                col.gameObject.transform.parent.name == "Blue_Area2(Clone)" ||
                col.gameObject.transform.parent.name == "Green_Area2(Clone)")
                {
                    InstantDisplace(col.gameObject.transform.parent.position);
                }
                
            }

            // Any new barrier above the player, except in extraChamber1, lifts the player to the
            // barrier's height, keeps x and z, and stops vertical motion.
            if(col.gameObject.transform.parent.position.y > transform.position.y && lastEnemyBarrier != col.gameObject && col.gameObject.transform.parent.name != "extraChamber1")
            {
                verticalVelocity = 0;
                InstantDisplace(new Vector3(transform.position.x, col.gameObject.transform.parent.position.y, transform.position.z ));
            }

            // The barrier is recorded only after both checks, so they act on the first entry of
            // each barrier. Re-entering the same barrier moves nothing.
            if(lastEnemyBarrier != col.gameObject)
            {
                lastEnemyBarrier = col.gameObject;
            }

            // Both conditions amount to "a different object", so the reference always ends up
            // pointing at this barrier.
            if(playerEnemyBarrierReference == null || playerEnemyBarrierReference != col.gameObject)
            {
                playerEnemyBarrierReference = col.gameObject;
            }
        }


        // The wall breaker and chests open a two-second interact window. A chest also keeps its
        // object and ChestScript for the interaction.
        if (col.name == "WallBreaker" && !TellingStory)
        {
            interactTimer = 2;
        }

        if(col.name.Contains("chest") && !TellingStory)
        {
            chestToBuck = col.gameObject;
            chestScript = chestToBuck.GetComponent<ChestScript>();
            interactTimer = 2;
            chest = true;
        }


        if(col.name == "EnergyWallPerimeter")
        {
            singularityLimit = 0;
        }

        // Both spellings of the pillars entrance are accepted, and the entrance becomes the saved
        // start position.
        if(col.name == "PillarsEntrace" || col.name == "PillarsEntrance")
        {
            PlayerPrefs.SetFloat("StartPositionX", col.transform.position.x);
            PlayerPrefs.SetFloat("StartPositionY", col.transform.position.y);
            PlayerPrefs.SetFloat("StartPositionZ", col.transform.position.z);

            // RuinTrial picks the cliff story: above 4 plays part 24, exactly 4 plays 22, exactly
            // 3 plays 23, and below 3 plays part 21 with the puzzle. Each per-run flag stops its
            // part from replaying.
            if(PlayerPrefs.GetInt("RuinTrial") > 4  && !cliffStoryTriggerLast)
                {
                    cliffStoryTriggerLast = true;
                    StoryPart(24);
                }

            if(PlayerPrefs.GetInt("RuinTrial") == 4  && !cliffStoryTriggerBlue)
                {
                    cliffStoryTriggerBlue = true;
                    StoryPart(22);
                }

            if(PlayerPrefs.GetInt("RuinTrial") == 3 && !cliffStoryTriggerRed)
                {
                    cliffStoryTriggerRed = true;
                    StoryPart(23);
                }

            if(PlayerPrefs.GetInt("RuinTrial") < 3 && !monocerosPuzzleShown)
                {
                    StoryPart(21);
                    monocerosPuzzleShown = true;
                    showPuzzle = true;
                }

            // After any pillars entry, Ashes stops going to the cliff spot and follows the player.
            Ashes.goToCliffSpot = false;
            Ashes.followPlayer = true;
        }

        // A still energy node spawns EnergyObject at its own position when that field is assigned,
        // and is removed either way.
        if (col.name == "EnergyStill" || col.name == "EnergyStill(Clone)" || col.name == "EnergyStill2(Clone)")
        {
            if(EnergyObject != null)
            {
                EnergyObject.transform.position = col.gameObject.transform.position;
                Instantiate(EnergyObject);
            }
            
            Destroy(col.gameObject);
        }

        // An energy dash node casts the shadow leap effect unless Frenzy is on, then snaps the
        // player onto the node.
        if(col.name == "EnergyDash" || col.name == "EnergyDash(Clone)")
        {
            if(!Frenzy)
            {
                CastingEffect();
                Spawn(ShadowLeap);
            }
            
            transform.position = col.gameObject.transform.position;

            // If another node follows this one in EnergyDashList, the player is displaced to it.
            // IndexOf returns -1 for a node not in the list, which makes the target index 0
            // whenever the list is non-empty.
            if(EnergyDashList.Count > EnergyDashList.IndexOf(col.gameObject) + 1)
            {
                InstantDisplace(EnergyDashList[EnergyDashList.IndexOf(col.gameObject) + 1].transform.position);
            }
            else
            {
                // On the last node, the player does a wall-jump style launch along the node's
                // forward direction with a front flip animation.
                verticalVelocity = jumpForce;
                wallJumpTimer = defaultWallJumpTime;
                wallJump = true;
                wallKickDir = col.gameObject.transform.forward;
                wallKickDir *= 50;
                moveVector = col.gameObject.transform.forward * 750;
                Move(moveVector * Time.deltaTime);
                anim.Play("Armature|Front_Flip2");
            }
            
            // Removing the used node makes the next dash node the next target in the chain.
            EnergyDashList.Remove(col.gameObject);

            // Dash nodes restore 1 magic normally, or 5 during a singularity, and only below the
            // magic cap.
            if(playerMagicTotal < playerMaxMagic && singularityTimer <= 0)
            {
                MagicRegen(1);
            }

            if(playerMagicTotal < playerMaxMagic && singularityTimer > 0)
            {
                MagicRegen(5);
            }
        }

        // Every Energy-tagged pickup except still nodes and magic orbs gives a base amount: 1 +
        // extraEnergy, or 10 + extraEnergy with starCluster. MaxEnergy in PlayerPrefs grows by the
        // same amount, so it acts as a running lifetime total.
        if(col.tag == "Energy" && col.name != "EnergyStill" &&
            col.name != "Magic(Clone)" && col.name != "MagicBig(Clone)")
        {
            // The pickup sound is limited to one play every 0.12 seconds, so bursts of energy do
            // not stack audio.
            if(energySoundTimer <= 0)
            {
                energySoundTimer = 0.12f;
                audioSource.PlayOneShot(EnergySound, 0.2f);
            }

            if(!starCluster)
            {
                UpdateEnergy(1 + extraEnergy);

                PlayerPrefs.SetInt("MaxEnergy", PlayerPrefs.GetInt("MaxEnergy") + (1 + extraEnergy));
            }

            if(starCluster)
            {
                UpdateEnergy(10 + extraEnergy);

                PlayerPrefs.SetInt("MaxEnergy", PlayerPrefs.GetInt("MaxEnergy") + (10 + extraEnergy));
            }
            
            // Big energy adds 7 + extraEnergy on top of the base. With extraEnergy 2 the total is
            // 3 + 9 = 12, or 12 + 72 = 84 with starCluster.
            if(col.name == "EnergyBig(Clone)")
            {
                if(!starCluster)
                {
                    UpdateEnergy(7 + extraEnergy);

                    PlayerPrefs.SetInt("MaxEnergy", PlayerPrefs.GetInt("MaxEnergy") + (7 + extraEnergy));
                }

                if(starCluster)
                {
                    UpdateEnergy(70 + extraEnergy);

                    PlayerPrefs.SetInt("MaxEnergy", PlayerPrefs.GetInt("MaxEnergy") + (70 + extraEnergy));
                }
                
            }

            if(col.name == "EnergyChest(Clone)")
            {
                audioSource.PlayOneShot(HorseshoeSound, 0.25f);
            
                // Integer Range(20, 150) yields 20 to 149, multiplied by numberOfSpells and then
                // increased by extraEnergy. A roll of 50 with 3 spells and extraEnergy 2 gives
                // 152. With zero spells only extraEnergy remains, and the base pickup amount above
                // still applies.
                energyChestValue = UnityEngine.Random.Range(20,150) * numberOfSpells;
                energyChestValue += extraEnergy;

                if(!starCluster)
                {
                    UpdateEnergy(energyChestValue);
                    PlayerPrefs.SetInt("MaxEnergy", PlayerPrefs.GetInt("MaxEnergy") + energyChestValue);
                }

                if(starCluster)
                {
                    // Star cluster multiplies after extraEnergy is added, so the example becomes
                    // 1520.
                    energyChestValue *= 10;
                    UpdateEnergy(energyChestValue);
                    PlayerPrefs.SetInt("MaxEnergy", PlayerPrefs.GetInt("MaxEnergy") + energyChestValue);
                }

            }
            // Each energy pickup counts once toward the bonus. The 1000th pickup grants an extra
            // life and the counter restarts at 0.
            extraLifeBonus += 1;

            if(extraLifeBonus >= 1000)
            {
                ExtraLifeGot();
                extraLifeBonus = 0;
            }

            // Outside a singularity, magic rises by 1 per pickup, or by 10 for big energy. During
            // a singularity the small amount becomes 5, while big energy stays at 10. Both require
            // magic below its cap.
            if(playerMagicTotal < playerMaxMagic && singularityTimer <= 0)
            {
                if(col.name != "EnergyBig(Clone)")
                {
                    MagicRegen(1);
                }
                
                if(col.name == "EnergyBig(Clone)")
                {
                    MagicRegen(10);
                }
                
            }

            if(playerMagicTotal < playerMaxMagic && singularityTimer > 0)
            {
                if(col.name != "EnergyBig(Clone)")
                {
                    MagicRegen(5);
                }
                
                if(col.name == "EnergyBig(Clone)")
                {
                    MagicRegen(10);
                }
                
            }
            Destroy(col.gameObject);
        }

        // Magic orbs restore 10 magic with no cap check here.
        if(col.tag == "Energy" && col.name == "Magic(Clone)"  )
        {
            

            MagicRegen(10);
            Destroy(col.gameObject);
        }

        // Big magic orbs restore 50 magic and also call ExtraMagicPoints(2, false).
        if(col.tag == "Energy" && col.name == "MagicBig(Clone)"  )
        {
            

            MagicRegen(50);
            ExtraMagicPoints(2,false);
            Destroy(col.gameObject);
        }

        // Life pickups restore 10. The Health clone also calls ExtraLifePoints(1, false).
        if(col.tag == "Life")
        {
            
            LifeRegen(10);

            if(col.name == "Health(Clone)")
            {
                ExtraLifePoints(1, false);
            }
            Destroy(col.gameObject);
        }

        // Pickup names containing these words put a running combo timer back to 2 if it sits
        // between 0 and 2. The object may already have been passed to Destroy above, but Unity
        // destroys at the end of the frame, so its name can still be read here.
        if(col.name.Contains("Energy") ||
            col.name.Contains("Magic") || col.name.Contains("Life") ||
            col.name.Contains("Moon") || col.name.Contains("MonocerosKey"))
        {
            if(comboTimer < 2 && comboTimer > 0)
            {
                comboTimer = 2;
            }
        
        }

        // Only loose moons are handled: no parent, and not White or Yellow.
        if(col.tag == "Moon")
        {
            if(col.gameObject.transform.parent == null 
                && !col.name.Contains("White") && !col.name.Contains("Yellow")
                )
            {
                // The first stable moon ever collected pauses the game and shows the moon artifact
                // help, recording it in PlayerPrefs.
                if(PlayerPrefs.GetInt("Moon") < 1 && !col.name.Contains("Unstable"))
                {
                    helpScreenTimer = 1;
                    Time.timeScale = 0;
                    moonArtifactScreen.SetActive(true);
                    PlayerPrefs.SetInt("Moon", 1);
                }

                // Unstable comets are only stored in UnstableComet and never go through GotComet.
                if(col.name.Contains("Unstable"))
                {
                    UnstableComet = col.gameObject;
                }

                // Other moons are collected only while a free orbit slot exists, then the orbit is
                // rebuilt with the current moonColor.
                if(numberOfMoons < orbitingMoons && !col.name.Contains("Unstable"))
                {
                    
                    GotComet(col);
                    SetMoons(moonColor);

                    
                }

                // The count is clamped so it never exceeds the orbit capacity.
                if(numberOfMoons > orbitingMoons)
                {
                    numberOfMoons = orbitingMoons;
                }
            }
        }

        // Horseshoes call ExtraLifePoints(5, false) and are removed.
        if(col.tag == "Horseshoe")
        {
            
            ExtraLifePoints(5, false);

            Destroy(col.gameObject);
        }

        if(col.name == "ExtraLife" || col.name == "ExtraLife(Clone)")
        {
            ExtraLifeGot();
            Destroy(col.gameObject);
        }

        // The dissolve effect is placed at the key's position and rotation before it is
        // instantiated.
        if(col.tag == "MonocerosKey")
        {
            monocerosKeyDissolveEffect.transform.position = col.gameObject.transform.position;
            monocerosKeyDissolveEffect.transform.localRotation = col.gameObject.transform.rotation;
            Instantiate(monocerosKeyDissolveEffect);

            // The key is taken out of enemyList before Destroy, so the list does not keep a
            // destroyed object. The key count then rises by one.
            if(enemyList.Contains(col.gameObject))
            {
                enemyList.Remove(col.gameObject);
            }
            
            Destroy(col.gameObject);
            monocerosKeys += 1;
            audioSource.PlayOneShot(monocerosKeySound, 1);
        }

        if(col.name == "ShinyEffect")
        {
            Destroy(col.gameObject);
        }

        // The armband equips once per run, while armband is false. The pause, sound and screen
        // appear only the first time ever, according to the Armband flag.
        if(col.tag == "ArmBand" && !armband)
        {
            if(PlayerPrefs.GetInt("Armband") == 0)
            {
                audioSource.PlayOneShot(NewSpell, 1);
                Time.timeScale = 0;
                armbandScreen.SetActive(true);
            }

            armband = true;
            PlayerPrefs.SetInt("Armband", 1);

            // The visible armband is a new instance parented to ArmbandSpot and aligned to its
            // rotation and position. The picked-up object itself is destroyed.
            armbandArtifact = Instantiate(ArmbandArtifactPrefab);
            Destroy(col.gameObject);

            armbandArtifact.transform.SetParent(ArmbandSpot.transform);
            armbandArtifact.transform.rotation = ArmbandSpot.transform.rotation;
            armbandArtifact.transform.position = ArmbandSpot.transform.position;
        }

        // Each spell pickup triggers only while its PlayerPrefs flag is 0. It plays the new-spell
        // sound, pauses, shows its screen, sets the flag, leaves enemyList and is destroyed. Once
        // the flag is set, later copies stay in the scene untouched.
        if (col.name == "BookOfKnowledge(Clone)" && PlayerPrefs.GetInt("BinaryStar") == 0)
        {
            audioSource.PlayOneShot(NewSpell, 1);
            Time.timeScale = 0;
            bookOfKnowledgeScreen.SetActive(true);

            PlayerPrefs.SetInt("BinaryStar", 1);

            if(enemyList.Contains(col.gameObject))
            {
                enemyList.Remove(col.gameObject);
            }
            
            Destroy(col.gameObject);
        }

        // Star cluster, energy bound and massive also switch on their runtime field, which later
        // blocks read, such as starCluster multiplying energy gains.
        if (col.name == "StarCluster(Clone)" && PlayerPrefs.GetInt("StarCluster") == 0)
        {
            audioSource.PlayOneShot(NewSpell, 1);
            Time.timeScale = 0;
            starClusterScreen.SetActive(true);

            starCluster = true;

            PlayerPrefs.SetInt("StarCluster", 1);

            if(enemyList.Contains(col.gameObject))
            {
                enemyList.Remove(col.gameObject);
            }
            
            Destroy(col.gameObject);
        }

        if(col.name == "EnergyBound(Clone)" && PlayerPrefs.GetInt("EnergyBound") == 0)
        {
            audioSource.PlayOneShot(NewSpell, 1);
            Time.timeScale = 0;
            energyBoundScreen.SetActive(true);

            energyBound = true;

            PlayerPrefs.SetInt("EnergyBound", 1);


            if(enemyList.Contains(col.gameObject))
            {
                enemyList.Remove(col.gameObject);
            }
            
            Destroy(col.gameObject);
        }

        if(col.name == "Massive(Clone)" && PlayerPrefs.GetInt("Massive") == 0)
        {
            audioSource.PlayOneShot(NewSpell, 1);
            Time.timeScale = 0;
            hyperMassiveScreen.SetActive(true);

            hyperMassive = true;

            PlayerPrefs.SetInt("Massive", 1);

            if(enemyList.Contains(col.gameObject))
            {
                enemyList.Remove(col.gameObject);
            }
            
            Destroy(col.gameObject);
        }

        // Ordinary checkpoints exclude the two pedestal kinds handled below and wait out the
        // barrier cooldown. They also require both x and z to differ from the current start, so a
        // checkpoint sharing either coordinate with it is ignored.
        if(col.tag == "Checkpoint" && col.name != "CheckPointObject2" && col.name != "CheckPointObject2(Clone)"
            && enemyBarrierTimer <= 0 && startPosition.x != col.transform.position.x && startPosition.z != col.transform.position.z)
        {
            // A save happens only if energy changed since the last save, or if the second music
            // track is playing but not yet stored in PlayerPrefs.
            if(energySaved != energyTotal || (music2Set && PlayerPrefs.GetInt("Music") == 0) )
            {
                CheckPointSave();

                checkPointPosition = col.transform.position;

                // lastPosition follows the checkpoint only for the two named clone types.
                if(col.name == "CheckPointObject(Clone)" || col.name == "CheckPointObject3(Clone)")
                {
                    if(checkPointPosition != lastPosition)
                    {
                        lastPosition = checkPointPosition;
                    }
                }
                
                
                // The checkpoint becomes the live start position, and is stored in PlayerPrefs
                // together with the Checkpoint flag.
                startPosition = col.transform.position;
                
                
                PlayerPrefs.SetInt("Checkpoint", 1);
                PlayerPrefs.SetFloat("StartPositionX", col.transform.position.x);
                PlayerPrefs.SetFloat("StartPositionY", col.transform.position.y);
                PlayerPrefs.SetFloat("StartPositionZ", col.transform.position.z);
            }
            
        }

        // Pedestal checkpoints act once per object, because lastCheckPoint remembers the last one
        // used.
        if(col.name == "CheckPointObject2" || col.name == "CheckPointObject2(Clone)" ||
             col.name == "LastPedestalCheckPoint" || col.name == "LastPedestalCheckPoint(Clone)")
        {
            
            if(col.gameObject != lastCheckPoint)
            {
                CheckPointSave();

                // Only the exact LastPedestalCheckPoint name, not its clone, saves the last mini
                // game and ruin 4.
                if(col.name == "LastPedestalCheckPoint")
                {
                    PlayerPrefs.SetInt("LastMiniGame", 1);
                    PlayerPrefs.SetInt("Ruin4", 1);
                    ruin4Saved = true;
                }
                
                lastCheckPoint = col.gameObject;
                
                // Before completion and outside ErgosphereAfterIntro, the live start becomes
                // centerPathCheckpointPosition and a fixed set of start coordinates is saved.
                // Later blocks can overwrite both.
                if(PlayerPrefs.GetInt("Completed") == 0)
                {
                    if(SceneManager.GetActiveScene().name != "ErgosphereAfterIntro")
                {
                        startPosition = centerPathCheckpointPosition;
                    }

                    
                }

                if(PlayerPrefs.GetInt("Completed") == 0)
                {
                    if(SceneManager.GetActiveScene().name != "ErgosphereAfterIntro")
                    {
                        PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
                        PlayerPrefs.SetFloat("StartPositionY", 17.7f);
                        PlayerPrefs.SetFloat("StartPositionZ", 796f);
                    }
                }

                // A RuinTrial below 5 resets the trial and temples to 0. At exactly 5, only the
                // temples reset.
                if(PlayerPrefs.GetInt("RuinTrial") < 5)
                {
                    PlayerPrefs.SetInt("RuinTrial", 0);
                    PlayerPrefs.SetInt("Temples", 0);
                }

                if(PlayerPrefs.GetInt("RuinTrial") == 5)
                {
                    PlayerPrefs.SetInt("Temples", 0);
                }

                // Before completion, with no event horizon and no ruins saved, the pedestal itself
                // becomes the start. The saved z is pushed 100 beyond it.
                if(PlayerPrefs.GetInt("Completed") == 0 && !eventHorizon && PlayerPrefs.GetInt("Ruin2") < 1 
                && PlayerPrefs.GetInt("Ruin3") < 1 && PlayerPrefs.GetInt("Ruin4") < 1)
                {
                    startPosition = col.transform.position;
                    PlayerPrefs.SetFloat("StartPositionX", col.transform.position.x);
                    PlayerPrefs.SetFloat("StartPositionY", col.transform.position.y);
                    PlayerPrefs.SetFloat("StartPositionZ", col.transform.position.z + 100);
                }
                

                // After completion, the saved start is overwritten with another fixed set of
                // coordinates, replacing anything written above.
                if(PlayerPrefs.GetInt("Completed") > 0)
                {
                    PlayerPrefs.SetFloat("StartPositionX", 5194.9f);
                    PlayerPrefs.SetFloat("StartPositionY", 5807.6f);
                    PlayerPrefs.SetFloat("StartPositionZ", -5544.7f);
                }
                
                // The pedestal is deactivated once it has been used.
                col.gameObject.SetActive(false);
            }

                
        }

        // This runs on entering musicTrigger, and on every later trigger once the Music flag is
        // positive. It swaps music1 for music2 and stores the flag.
        if(col.name == "musicTrigger" ||  PlayerPrefs.GetInt("Music") > 0)
        {
            music1.SetActive(false);
            music2.SetActive(true);
            music2Set = true;
            PlayerPrefs.SetInt("Music", 1);
        }

        // Touching a Limit volume defeats the player straight away, with no damage gate.
        if(col.tag == "Limit")
        {
            PlayerDefeated();
        }

        // Winning requires all four ruins saved and fires once per run through win.
        if(col.tag == "WinPlace" && !win)
        {
            if(ruin1Saved && ruin2Saved && ruin3Saved && ruin4Saved)
            {
                win = true;

                // The win screen and pause appear only when Challenge is still 0. Completed is
                // incremented on every win, and Challenge is set afterwards.
                if(PlayerPrefs.GetInt("Challenge") == 0)
                {
                    Time.timeScale = 0;
                    winScreen.SetActive(true);
                }
                
                PlayerPrefs.SetInt("Completed", PlayerPrefs.GetInt("Completed") + 1);
                PlayerPrefs.SetInt("TimeAttack", 1); //win = 1
                PlayerPrefs.SetInt("Challenge", 1);
            }
        }
    }
}
