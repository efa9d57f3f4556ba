/*
 * Runs the player character's whole per-frame logic: it reads input, drives animation, movement,
 * melee, beam and spell casting, tracks experience, checkpoints and respawn, and saves progress to
 * PlayerPrefs. The work runs in stages. First come mounted and equipment handling, one-time item
 * popups, damage scale and levelling, and ground and checkpoint tracking. Then a block that runs
 * only while the game is unpaused, the player is alive, not frozen and controllable handles
 * gravity, walking, dashing, strafing, attacks and spells. Last come respawn, frozen and launched
 * falls, control locking, mini-game exit, Monoceros rage and enemy-list upkeep. Timers are read
 * and set here but never counted down here.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Character3 : MonoBehaviour {

	/// <summary>
	/// Order inside this method matters: grounded is read from the controller before this frame's
	/// Move calls, so every grounded test reflects the previous frame's move, and flags set late in
	/// one frame (attacking, canControl, difGravity) are read early in the next.
	/// </summary>
	private void Update () {

		// The Dash+Meteor press is latched here so the next physics step sees it.
		if (Input.GetButton ("Dash") && Input.GetButtonDown ("Meteor")) {
			meteorPressed = true;
		}

		// While an enemy is mounted, the rider is held in the first frame of the ToCat clip by
		// playing it at speed 0 and then disabling the animator. Flight ability is copied from the
		// vehicle each frame.
		if (EnemyMounted != null) {
			anim.Play ("Armature|ToCat");
			anim.speed = 0;

			anim.enabled = false ; 
			if (enemyVehicle != null) {
				canFly = enemyVehicle.canFly ;
			}

			// Dash held plus a Meteor press is the way off a mount: controls are restored and the
			// air attack clip is requested in the same frame.
			if (Input.GetButton ("Dash") && Input.GetButtonDown ("Meteor")) {
				EnableControlsBack () ;
				anim.Play ("Armature|AirAttack") ;
			}

		} else {

			// With no mount, EnableControlsBack is called on every frame, not just once after
			// dismounting.
			EnableControlsBack () ;
		}

		// Equipment logic runs only while something is carried or mounted; otherwise the else
		// branch clears both equipment references and the damage modifier.
		if (ItemPlayerCarry != null || EnemyMounted != null) {

			// isWearing is true when the carried object's name contains "Equip", or, while
			// mounted, when either equipment reference is already set. The later tests only run if
			// the earlier ones left it false.
			bool isWearing = false ;

			if (ItemPlayerCarry != null) {
				isWearing = ItemPlayerCarry.name.Contains("Equip") ;
			}

			if (EnemyMounted != null && isWearing == false) {
				isWearing = equipBeingCarried != null ;
			}

			if (EnemyMounted != null && isWearing == false) {
				isWearing = equipMountedOnEnemy != null ;
			}

			if (isWearing) {

				// The carried Equip component is fetched on the first frame and used from the
				// next, so aiming and firing start one frame after pickup. If the object has no
				// Equip component, GetComponent returns null and the lookup repeats every frame.
				if (ItemPlayerCarry != null) {
					if (equipBeingCarried != null) {
						AimTarget () ;
						equipBeingCarried.Aim (targetPosition);

						// EquipAction fires on every frame Spell2 is held; EquipAction2 fires on
						// the frame it is released, when GetButton already reads false, so the two
						// do not both fire in one frame.
						if (Input.GetButton ("Spell2")) {
							equipBeingCarried.EquipAction ();
						} if (Input.GetButtonUp ("Spell2")) {
							equipBeingCarried.EquipAction2 ();
						}

					} else {
						equipBeingCarried = ItemPlayerCarry.GetComponent <Equip> (); 
					}
				}

				// Equipment mounted on an enemy aims and fires with the same Spell2 pattern as
				// carried equipment, and both run in the same frame if both references are set.
				if (equipMountedOnEnemy != null) {

					AimTarget () ;
					equipMountedOnEnemy.Aim (targetPosition);

					if (Input.GetButton ("Spell2")) {
						equipMountedOnEnemy.EquipAction ();
					} if (Input.GetButtonUp ("Spell2")) {
						equipMountedOnEnemy.EquipAction2 ();
					} 
				}

				// Carrying a Joust raises damageScaleModifier to 20 and anything else drops it to
				// 0. UpdateLevel is called only when the value actually changes, not every frame.
				// This only runs while isWearing is true.
				if (ItemPlayerCarry != null) {
					if (ItemPlayerCarry.name.Contains("Joust")) {

						if (damageScaleModifier < 20) {
							damageScaleModifier = 20 ;

							UpdateLevel () ;
						}

					} else {
						if (damageScaleModifier > 0) {
							damageScaleModifier = 0 ;

							UpdateLevel () ;
						}
					}


				}
			}

			// One-time item descriptions: each name test also reads a PlayerPrefs flag and sets it
			// to 1 before showing the popup, so each description appears once ever, across
			// sessions. Time.timeScale 0 pauses the game, and context is filled before the Context
			// prefab is spawned. The tests are independent substring checks, so a name matching
			// two keys shows both popups in the same frame.
			if (ItemPlayerCarry != null) {
				if (ItemPlayerCarry.name.Contains ("Seal") && PlayerPrefs.GetInt ("SealDescription")==0) {
					PlayerPrefs.SetInt ("SealDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Seal: Use Accretion Disk to Launch towards an Enemy activating the Seal and sending to oblivion Enemies that touches it. Lasts for a few seconds.");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("Shield") && PlayerPrefs.GetInt ("ShieldDescription")==0) {
					PlayerPrefs.SetInt ("ShieldDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Hoplite's Shield: Destroy Projectiles and Prevent Damage from Enemy's Dash Attacks");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("Spear") && PlayerPrefs.GetInt ("SpearDescription")==0) {
					PlayerPrefs.SetInt ("SpearDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Sagita Spear: Launch Magic Spears when using beam that blasts after some time");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("Torch") && PlayerPrefs.GetInt ("TorchDescription")==0) {
					PlayerPrefs.SetInt ("TorchDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Torch: Attack it to Lit. Set Burn Condition on enemies it touches");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("MoonArtifactWhite") && PlayerPrefs.GetInt ("WhiteMoonDescription")==0) {
					PlayerPrefs.SetInt ("WhiteMoonDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("White Moon: Regenerates Magic and Health over time");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("MoonArtifactYellow") && PlayerPrefs.GetInt ("YellowMoonDescription")==0) {
					PlayerPrefs.SetInt ("YellowMoonDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Yellow Moon: Protect Horizon from getting Conditions");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("Joust") && PlayerPrefs.GetInt ("JoustDescription")==0) {
					PlayerPrefs.SetInt ("JoustDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Joust Spear: Keep Damage Scale at Constellation and Destroy Enemy Shields");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("Gatling") && PlayerPrefs.GetInt ("GatlingDescription")==0) {
					PlayerPrefs.SetInt ("GatlingDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Gatling Shards: Shoot Rapid Flame Shards");
					context = message.ToString ();
					Instantiate(Context);
				}

				if (ItemPlayerCarry.name.Contains ("Cannon") && PlayerPrefs.GetInt ("CannonDescription")==0) {
					PlayerPrefs.SetInt ("CannonDescription", 1);
					Time.timeScale = 0;

					message.Clear();
					message.Append ("Infused Cannon Engine: Fires Multiple Homing Icicles");
					context = message.ToString ();
					Instantiate(Context);
				}
			}

		} else {
			// Nothing carried or mounted: the equipment references are dropped so the next pickup
			// fetches fresh components. The Joust bonus is zeroed here without an UpdateLevel
			// call.
			equipBeingCarried = null ;
			equipMountedOnEnemy = null ;
			damageScaleModifier = 0 ;
		}

		// The total damage scale is rebuilt from scratch every frame as a sum. Example:
		// eventHorizonDamage 0, comboCountRate 0, MonocerosMultiplier 1 and a Joust modifier of 20
		// give 1+0+0+1+20 = 22. Because a later step keeps MonocerosMultiplier at 1 or more, the
		// value with no bonuses is 2.
		horizonDamageScale = 1 + eventHorizonDamage + comboCountRate + MonocerosMultiplier + damageScaleModifier ;

		// A destroyed star is a one-shot signal: it grants 0.2 s of slow motion and is cleared so
		// it fires only once.
		if (starGotDestroyed) {
			slowMotionTimer = 0.2f ;
			starGotDestroyed = false ;
		}


		// The magic missile aims at AimTarget's point when there is no target, the target has no
		// parent, it sits under an AsterismTarget, or its root is a Star. Any other parented
		// target is aimed at directly, lifted by toCenter.
		if (currentTargetObject != null) {
			if (currentTargetObject.transform.parent != null) {
				if (currentTargetObject.transform.parent.name.Contains("AsterismTarget") || currentTargetObject.transform.root.name.Contains ("Star")) {
					AimTarget ();
					magicMissileTarget = targetPosition ;
				} else {
					magicMissileTarget = currentTargetObject.transform.position + toCenter ;
				}
			} else {
				AimTarget ();
				magicMissileTarget = targetPosition ;
			}
		} else {
			AimTarget ();
			magicMissileTarget = targetPosition ;
		}

		// The Ashes landing spot is switched on once AccretionDisk is owned, unless Ashes is
		// heading to the cliff spot.
		if (PlayerPrefs.GetInt ("AccretionDisk") != 0 && AshesSpot.activeInHierarchy == false && Ashes.goToCliffSpot == false) {
			AshesSpot.SetActive (true);
		}

		// The Challenge intro pauses the game and shows its rules once per character instance. The
		// noBeamAllowedMessage latch is not saved, so a scene reload shows it again.
		if (SceneManager.GetActiveScene().name == "Challenge" && noBeamAllowedMessage == false) {

			inChallengeMap = true ;
			noBeamAllowedMessage = true ;
			Time.timeScale = 0 ;

			context = "Collect 50 Blue Pieces.\n\nParticle Beam, Charged Beam, Monoceros Summon and Wormhole Spells are Not Allowed.\nTargets Appears When Close To Enemies." ;
			Instantiate (Context) ;

		}

		// Any change in monocerosKeys, up or down, recomputes the level display once.
		if (monocerosKeys != lastMonocerosKeyValue) {
			lastMonocerosKeyValue = monocerosKeys ;

			UpdateLevel () ;
		}

		// Challenge victory at 50 keys: the challengeWon latch stops repeat rewards. Saved health
		// and magic totals each rise by 20, with the in-memory copies reread from PlayerPrefs. The
		// player gets 10000 XP, 20000 energy and 20000 more saved MaxEnergy; the win screen pauses
		// the game and the Challenge flag is saved.
		if (SceneManager.GetActiveScene().name == "Challenge" && monocerosKeys >= 50 && challengeWon ==false) {

			challengeWon = true ;
			PlayerPrefs.SetInt ("DefaultHealthTotal", PlayerPrefs.GetInt ("DefaultHealthTotal") + 20);
			PlayerPrefs.SetInt ("DefaultMagicTotal", PlayerPrefs.GetInt ("DefaultMagicTotal") + 20);
			defaultHealthTotal = PlayerPrefs.GetInt ("DefaultHealthTotal");
			defaultMagicTotal = PlayerPrefs.GetInt ("DefaultMagicTotal");

			experiencePoints += 10000 ;
			UpdateEnergy (20000);
			PlayerPrefs.SetInt("MaxEnergy",PlayerPrefs.GetInt("MaxEnergy") + 20000);
			PlayerPrefs.SetInt("EnergyTotal",energyTotal ) ;

			Instantiate (ChallengeWinScreen) ;
			Time.timeScale = 0 ;

			PlayerPrefs.SetInt ("Challenge", 1);
			ChallengeEnemyList.Clear () ;
		}


		// The combo multiplier steps up by one when hitComboAmount/150, with integer division,
		// reaches the current multiplier. It stops at 4. Example: multiplier 2 and a combo of 300
		// give 300/150 = 2 ≥ 2, so it becomes 3. lastStoredCombo allows only one step per distinct
		// combo value, so a combo of 600 still climbs just one step per change.
		if (hitComboAmount / 150 >= comboMultiplier && hitComboAmount > 0 && lastStoredCombo != hitComboAmount && comboMultiplier < 4) {
			lastStoredCombo = hitComboAmount ;

			comboMultiplier++;
		}

		// XP is saved whenever it differs from the stored value. toNextLevel shows one tenth of
		// large gaps: barrier 500000 and XP 100000 give a gap of 400000, shown as 40000; a gap of
		// 90000 is shown as is. Negative gaps are clamped to 0 here.
		if (PlayerPrefs.GetInt ("ExperiencePoints") != experiencePoints) {

			PlayerPrefs.SetInt ("ExperiencePoints", experiencePoints);

			if (experiencePointsBarrier - experiencePoints > 100000) {
				toNextLevel = (experiencePointsBarrier - experiencePoints) / 10 ;
			} else {
				toNextLevel = experiencePointsBarrier - experiencePoints ;
			}

			if (toNextLevel < 0) {
				toNextLevel = 0 ;
			}

			UpdateLevel ();
		}


		// Level-up happens at most once per frame. After LevelUp the barrier rises by
		// HorizonLevel*400; for example level 5 moves a 10000 barrier to 12000. XP past several
		// barriers levels up over consecutive frames. toNextLevel is not clamped here and can be
		// briefly negative in that case.
		if (experiencePointsBarrier > 0 && experiencePoints > 0 && experiencePoints >= experiencePointsBarrier) {
			LevelUp () ;

			experiencePointsBarrier = experiencePointsBarrier + (HorizonLevel * 400) ;

			PlayerPrefs.SetInt ("ExperiencePointsBarrier", experiencePointsBarrier) ;

			if (experiencePointsBarrier - experiencePoints > 100000 && HorizonLevel < 100) {
				toNextLevel = (experiencePointsBarrier - experiencePoints) / 10;
			} else {
				toNextLevel = experiencePointsBarrier - experiencePoints;
			}

			UpdateLevel () ;
		}


		// While enemyBarrierTimer is positive an encounter is running. The first frame snapshots
		// XP into lastXP and clears tookDamage; lastXP 0 means no snapshot, so starting an
		// encounter with exactly 0 XP never arms the bonus.
		if (enemyBarrierTimer > 0) {

			// Story step 26 moves to step 16 once there is a target during an encounter; step 16
			// moves to 25 when the encounter ends, further down.
			if (PlayerPrefs.GetInt ("StoryPart") == 26 && currentTargetObject != null) {
				StoryPart (16) ;
			}

			if (lastXP == 0) {
				tookDamage = false ;

				lastXP = experiencePoints ;
			}
				
			if (tookDamage == false) {
				canTriggerNoDamageMessage = true ;
			}

		}

		// No-damage bonus: when an encounter ends unhurt, a fifth of the XP gained in it is added.
		// Example: lastXP 1000 and XP 1600 give a gain of 600 and a bonus of 120, for 1720. Gains
		// under 5 give a bonus of 0 and are skipped. This must run before the end-of-encounter
		// block below, which clears canTriggerNoDamageMessage.
		if ((experiencePoints - lastXP) / 5 > 0 && canTriggerNoDamageMessage && enemyBarrierTimer <= 0 && lastXP > 0 && lastXP != experiencePoints && tookDamage == false) {

			experiencePoints = experiencePoints + (experiencePoints - lastXP) / 5 ;

			message.Clear();
			message.Append ("NO DAMAGE!"+ "\n" + "+");
			message.Append(((experiencePoints - lastXP) / 5));
			message.Append (" XP Bonus!");
			context = message.ToString ();
			Instantiate(NoDamageTookMessage);

			lastXP = 0 ;
		}
			
		// When no encounter is running, the bonus is disarmed. A damaged encounter drops its
		// snapshot so the next encounter starts fresh.
		if (enemyBarrierTimer <= 0) {

			if (PlayerPrefs.GetInt ("StoryPart") == 16) {
				StoryPart (25) ;
			}

			canTriggerNoDamageMessage = false ;

			if (tookDamage) {
				tookDamage = false ;
				lastXP = 0 ;
			}

		}

		// The CharacterController is fetched lazily. Velocity and isGrounded both describe the
		// last Move call, so they lag this frame's input by one frame.
		if (controller) {
			playerVelocity = controller.velocity;
		}
		else{
			controller = GetComponent< CharacterController >();
		}
		grounded = controller.isGrounded;

		// The armband is spawned once when owned and reattached to ArmbandSpot whenever it ends up
		// under another parent, snapping to the spot's position and rotation.
		if (armbandArtifact == null && PlayerPrefs.GetInt ("Armband") > 0) {
			armbandArtifact = Instantiate (ArmbandArtifactPrefab) ;
		}

		if (armbandArtifact != null && armbandArtifact.transform.parent != ArmbandSpot.transform && PlayerPrefs.GetInt ("Armband") > 0) {
			armbandArtifact.transform.SetParent (ArmbandSpot.transform);
			armbandArtifact.transform.rotation = ArmbandSpot.transform.rotation ;
			armbandArtifact.transform.position = ArmbandSpot.transform.position ;
		}

		if (StarClusterToggle != null && PlayerPrefs.GetInt ("StarCluster") > 0) {
			starCluster = true ;
		}

		if (PlayerPrefs.GetInt ("StarCluster") > 0) {
			starCluster = true ;
		}

		// The UI toggles for EnergyBound and HyperMassive only take effect once the matching
		// PlayerPrefs unlock is above 0; otherwise their flags keep whatever value they had.
		if (EnergyBoundToggle != null && PlayerPrefs.GetInt ("EnergyBound") > 0) {
			energyBound = EnergyBoundToggle.isOn ;
		}

		// bookOfKnowledge follows the saved value every frame, so clearing the pref also turns it
		// off.
		if (PlayerPrefs.GetInt ("BookOfKnowledge") > 0) {
			bookOfKnowledge = true ;
		} else {
			bookOfKnowledge = false ;
		}

		if (HyperMassiveToggle != null && PlayerPrefs.GetInt ("Massive") > 0) {
			hyperMassive = HyperMassiveToggle.isOn ;
		}


		// playerPosition is the body centre (position plus toCenter), kept in a field so other
		// code can read it without recomputing.
		if (playerPosition != transform.position + toCenter) {
			playerPosition = transform.position + toCenter ;
		}

		// makeAJump is a deferred jump request: it is consumed here and turned into one Jump(true)
		// call.
		if(makeAJump){
			makeAJump = false;
			Jump (true);
		}


		// The Pegasus Feather allows two jumps before landing; without it the limit returns to 1.
		if (pegasusFeather) {
			jumpLimit = 2;
		}

		if (pegasusFeather == false && jumpLimit != 1) {
			jumpLimit = 1;
		}


		// On the ground, a constant -20 vertical speed keeps the controller pressed to the floor
		// unless stayOnAirTimer is holding it up. Every air-only state is reset: jumps, wall
		// jumps, air slash, air dash, hover timers and the fall grace timer.
		if (grounded) {
			if (stayOnAirTimer <= 0) {
				// We apply gravity manually for more tuning control
				verticalVelocity = -20F ;	
			}

			jump = false ;
			wallJump = false ;
			wallJumpTimer = defaultWallJumpTime ;

			canJump = true;
			aboutToFallTimer = 0 ;
			airControl = false;
			onAirTimer = 0;
			stayOnAirTimer = 0 ;
			airSlash = false ;
			canAirDash = true ;
			jumpCount = 0 ;
			// notGrounded still holds last frame's airborne state here, so the landing sound and
			// particles fire only on the first grounded frame. The heavy step sound is skipped
			// during barrel spin and the slash5 and slash6 attacks.
			if (notGrounded) {
				if (BarrelSpin.activeInHierarchy==false) {
					if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|slash5")==false) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6")==false) {

							audioSource.PlayOneShot (StepSound2, 2F);
							totalSteps=0;

						}
					}
				}


				LandingParticles.transform.position = transform.position;
				Instantiate (LandingParticles);
			}

			limitUnderHooves (0) ;

			// Checkpoint tracking while grounded on a known safe object. lastGroundedPosition,
			// used for quick-step recovery, takes the object's position only when the object is
			// above y 1 and not in the extra chamber, the tutorial or the centre area; otherwise
			// the player's own position is used.
			if (lastSafeObject != null) {
				if (AsterismTimer <= 0 && limitUnderHooves (0)==false && lastSafeObject.transform.position.y > 1) {

					if (lastSafeObject.transform.parent != null) {
						if (lastSafeObject.transform.parent.name != "extraChamber1" && lastSafeObject.transform.root.name.Contains("Tutorial")==false && lastSafeObject.transform.root.name.Contains("Center")==false) {
							lastGroundedPosition = lastSafeObject.transform.position ;
						} else {
							lastGroundedPosition = transform.position ;
						}
					} else {
						lastGroundedPosition = transform.position ;
					}
				}

				// lastGroundedPosition2 is the respawn point and is also where Ashes comes down.
				// Enemy platforms respawn 20 units above and 20 ahead of the platform; Area
				// objects respawn 80 units ahead along their forward; anything else uses the
				// object's own position.
				if (AsterismTimer <= 0 && limitUnderHooves2 ()==false && playerLifeTotal > 0 && lastSafeObject.transform.position.y > 1 && transform.position.y > 1) {

					if (lastSafeObject.transform.parent != null) {
						if (lastSafeObject.transform.parent.name != "extraChamber1" && lastSafeObject.transform.root.name.Contains("Tutorial")==false && lastSafeObject.transform.root.name.Contains("center")==false) {
							if (lastSafeObject.name.Contains ("EnemyPlataform")) {
								lastGroundedPosition2 = new Vector3(lastSafeObject.transform.position.x, lastSafeObject.transform.position.y+20, lastSafeObject.transform.position.z) + (lastSafeObject.transform.forward * 20) ;
							} else if (lastSafeObject.name.Contains ("Area")) {
								lastGroundedPosition2 = lastSafeObject.transform.position + (lastSafeObject.transform.forward * 80) ;
							}
							else {
								lastGroundedPosition2 = lastSafeObject.transform.position ;
							}
							ashesComeDownSpot = lastGroundedPosition2 ;
						} else {
							lastGroundedPosition = transform.position ;
						}

					} else {
						lastGroundedPosition = transform.position ;
					}
				}

				// Respawn points within 500 units of the world origin are replaced with the centre
				// path checkpoint. Example: (100, 50, 200) is about 229 units out, so both points
				// snap to centerPathCheckpointPosition.
				if (Vector3.Distance (lastGroundedPosition2, Vector3.zero) < 500 || Vector3.Distance (lastGroundedPosition3, Vector3.zero) < 500) {
					lastGroundedPosition2 = centerPathCheckpointPosition ;
					lastGroundedPosition3 = centerPathCheckpointPosition ;
				}

			}

			notGrounded = false;

		}

		// On the first airborne frame, aboutToFallTimer is loaded with canJumpDelay. The air dash
		// below waits until it runs out, so walking off a ledge does not trigger an air dash at
		// once.
		if (grounded==false) {
			if (notGrounded == false) {
				aboutToFallTimer = canJumpDelay ;
			}

			notGrounded = true;
		}

		// Refines checkpoints every frame. A zero lastHitPoint means no recorded hit point; then
		// the safe object's position is used, offset for enemy platforms and areas. A non-zero hit
		// point is used directly. The same rule applies to lastHitPoint2, except Area and
		// enemy-platform objects keep their offset point.
		if (lastSafeObject != null) {

			if (lastHitPoint == Vector3.zero) {
				if (lastGroundedPosition != lastSafeObject.transform.position) {
					if (lastSafeObject.name.Contains ("EnemyPlataform")) {
						lastGroundedPosition2 = new Vector3(lastSafeObject.transform.position.x, lastSafeObject.transform.position.y+20, lastSafeObject.transform.position.z) + (lastSafeObject.transform.forward * 20) ;
					} else if (lastSafeObject.name.Contains ("Area")) {
						lastGroundedPosition2 = lastSafeObject.transform.position + (lastSafeObject.transform.forward * 80) ;
					}
					else {
						lastGroundedPosition2 = lastSafeObject.transform.position ;
					}
				}

			} else {
				lastGroundedPosition = lastHitPoint ;
			}


			if (lastHitPoint2 == Vector3.zero) {
				if (lastGroundedPosition2 != lastSafeObject.transform.position && lastSafeObject.name.Contains("Area")==false && lastSafeObject.name.Contains("EnemyPlataform")==false) {

					lastGroundedPosition2 = lastSafeObject.transform.position ;
					ashesComeDownSpot = lastGroundedPosition2 ;
				}
			} else {
				if (lastSafeObject.name.Contains ("Area") == false && lastSafeObject.name.Contains ("EnemyPlataform") == false) {
					lastGroundedPosition2 = lastHitPoint2;
				}

			}

			// Objects under a Ruinlet get both checkpoints lifted by toCenter.
			if (lastSafeObject.transform.parent != null && lastSafeObject.transform.parent.name.Contains("Ruinlet")) {
				lastGroundedPosition = lastGroundedPosition + toCenter ;
				lastGroundedPosition2 = lastGroundedPosition2 + toCenter ;
			}
		}

		// With no safe object or a checkpoint below y 1, both checkpoints fall back to
		// startPosition.
		if (lastSafeObject == null || lastGroundedPosition.y < 1 || lastGroundedPosition2.y < 1) {
			lastGroundedPosition = startPosition ;
			lastGroundedPosition2 = startPosition ;
		}

		// The energy label is rewritten only when the value changes, so the string is not rebuilt
		// every frame.
		if (energyTotal != previousEnergyAmount) {
			energyCount.text = energyTotal.ToString();
			previousEnergyAmount = energyTotal;
		}

		// Everything from here to the closing brace of this block needs the game unpaused, the
		// player alive, not frozen and controllable. Otherwise no gravity, walking, dashing or
		// casting happens this frame.
		if (Time.timeScale > 0 && playerLifeTotal > 0 && !Frost && canControl) {

			// Starlight is applied once per activation; the done flag stops repeated calls.
			if (starlight &&  stalightDone == false) {
				Starlight ();
				stalightDone = true ;
			}

			if (EnemyDodged != null && dodge == false && dodgeDelayTimer <= 0) {
				Dodge (EnemyDodged);
			}

			// shiftComboRunning marks any shift-combo animation (rage, mass ejection, spins, air
			// dash, smash) or a running shiftComboTimer. Other Dash-modified spells check it so
			// only one runs at a time. The timer is zeroed when no such state plays.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Rage2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|RageAir") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|MassEjection") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|MassEjectionAir") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin") 
				|| anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 1") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 3") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 4") 
				|| anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|AirDash2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|AirDashGrounded") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Smash") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|SmashAir") || shiftComboTimer > 0 ) {
				shiftComboRunning = true ;
			} else {
				shiftComboRunning = false ;
				shiftComboTimer = 0 ;
			}

			// Gravity is added only when not flying and the hover window is over, the jump impulse
			// is over, or the player has reached targetHeight. Gravity is frozen below timeScale
			// 0.9, so slow motion holds the player in the air.
			if (!canFly) {
				if (stayOnAirTimer <= 0 || jumpTimer <= 0 || (targetHeight != Vector3.zero && (transform.position.y >= targetHeight.y))) {
					// Apply gravity
					if (Time.timeScale > 0.9f) {
						verticalVelocity -= gravity * Time.deltaTime ;
					}
				}
			}


			// Apply inputs

			if (wallJump == false) {

				// Input axes are scaled by scaled or unscaled delta time and then normalized, so
				// only direction survives. Any non-zero input becomes a unit vector and speed
				// comes from runSpeed later. Between timeScale 0.9 and 1 both branches run and the
				// unscaled one is kept.
				if (Time.timeScale > 0.9f) {
					inputVector.x = Input.GetAxis("Horizontal") * Time.deltaTime;
				} if (Time.timeScale < 1f) {
					inputVector.x = Input.GetAxis("Horizontal") * Time.unscaledDeltaTime;
				}
				inputVector.y = 0 ;
				if (Time.timeScale > 0.9f) {
					inputVector.z = Input.GetAxis ("Vertical") * Time.deltaTime;
				} if (Time.timeScale < 1f) {
					inputVector.z = Input.GetAxis ("Vertical") * Time.unscaledDeltaTime;
				}

				inputVector = inputVector.normalized;
				moveVector = inputVector ;

			}

			// The Buck animation pins the player in place by discarding this frame's input.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Buck")) {
				moveVector = Vector3.zero ;
			}

			if (moveVector != Vector3.zero || actualSpeed > 0) {
				moving = true ;
			}

			// When both raw axes are zero, movement and dash stop. Stopping from a grounded dash
			// plays a slide animation with step and beam dust facing forward.
			if (Input.GetAxisRaw ("Horizontal") == 0 && Input.GetAxisRaw ("Vertical") == 0) {

				if (moving && grounded && Dash) {
					StepDust.transform.position = transform.position ;
					Instantiate (StepDust) ;
					anim.Play ("Armature|SlipLeft");

					BeamDust.transform.position = transform.position ;
					BeamDust.transform.forward = transform.forward ;
					Instantiate (BeamDust) ;
				}


				moving = false ;
				Dash = false ;
				moveVector = Vector3.zero ;

			}


			// The run clip is started only when moving with real velocity, grounded, outside shift
			// combos and barrel spin, and not in any listed attack or recoil state. An attack in
			// progress is not cut off by running.
			if (moving && shiftComboRunning == false && BarrelSpin.activeInHierarchy==false && playerVelocity != Vector3.zero) {

				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Run") == false && grounded) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|AttackPose") == false) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead1") == false) {
							if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead2") == false) {
								if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead3") == false) {
									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing") == false) {
										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash4") == false) {
											if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash5") == false) {
												if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6") == false) {
													if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|ascension") == false) {
														if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash1") == false) {
															if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash2") == false) {
																if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false) {
																	if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|RushAscensionReverse") == false) {
																		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|RushAscension1") == false) {
																			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|RushAscension2") == false) {
																				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|dashSlash") == false) {
																					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|dashAscension") == false) {
																						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Buck") == false && singularityTimer <= 0) {
																							anim.Play ("Armature|Run");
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
											}
										}
									}
								}
							}
						}
					}

				}
			}


			actualSpeed = runSpeed ;

			// Jump!
			if(Input.GetButton("Jump") == false){
				if(grounded) {
					lastJumpPressed = Time.time;
				}
			
				else if (canJump) {
					lastJumpPressed = Time.time ;
				}
			}

			if(Input.GetButton("Jump") && Time.time < lastJumpPressed + defaultJumpImpulseTimer && (canJump || jumpCount < jumpLimit) && moonBreakerRedTimer <= 0){

				shiftComboRunning = false ;

				Jump(true);
			}

			// Once the jump2 clip plays, the jump flag is cleared.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|jump2")) {
				jump = false ;
			}


			// Air dash: a fresh Jump press while airborne, with air dash unlocked, past the fall
			// grace timer, not able to ground-jump, and outside wall-jump poses, the run clip and
			// shift combos. It is used once per airborne stretch; landing sets canAirDash again.
			if (Input.GetButtonDown("Jump") && canAirDash && readyToWallJump==false && aboutToFallTimer <= 0 && canJump==false && grounded==false) {
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|walljumpPoseL")==false) {
					if(anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|walljumpPoseR")==false){
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Run") == false && airDashGot && shiftComboRunning == false) {

							shiftComboRunning = true ;


							canAirDash = false ;

							CastingEffect ()  ;

							AirDash ()  ;

							Dash = true;

							if (grounded == false) {

								// Hovering for 0.2 s after the dash only happens for a real
								// target, not a totem and not an asterism target.
								if (!totemCheck && currentTargetObject != null && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false) {
									onAirTimer = 0.2f;
								}

								anim.Play ("Armature|AirDash2");

							} else {
								anim.Play ("Armature|twistJump");

								Jump(true);
								anim.Play ("Armature|AirDash2");
							}

							// During an encounter the dash lunges toward the target, otherwise
							// forward. It moves 2000 units per second for one frame; at 60 fps
							// that is about 33 units.
							if (enemyBarrierTimer > 0 && currentTargetObject != null) {
								
								Move ((currentTargetObject.transform.position - transform.position).normalized * 100 * 20 * Time.deltaTime);
							} else {
								Move (transform.forward * 100 * 20 * Time.deltaTime);
							}

						}
					}
				}
			}

			// readyToWallJump only blocks the air dash in a frame where it was set before this
			// point; it is cleared here every frame.
			readyToWallJump = false ;
			// Face where we are moving
			facingVector = cameraTransform.localEulerAngles ;

			//Strafing distance limit increase if target is a boss or a large enemy
			if (currentTargetObject != null) {
				// Targets whose root is scaled 2 or more raise the strafing range to 200. Nothing
				// in this method lowers it again.
				if (currentTargetObject.transform.root.localScale.x >= 2) {
					strafingDistanceLimit = 200 ;
				}
			}

			lastFacingVector = facingVector;

			// Attacking cancels the cooldown set by breaking strafe with the mouse, so strafing
			// can resume right away.
			if (attacking) {
				strafingOffTimer = 0 ;
			}

			//Strafing
			if (currentTargetObject != null) {

				// Lock-on strafing needs strafing on or a shift combo running, and no singularity
				// or charged beam. Scripts are looked up on the target's root. Bosses without an
				// EnemyScript are excluded.
				if (strafingToggle || shiftComboRunning) {
					if (singularityTimer <= 0 && chargedBeamTimer <= 0) {

						enemyScript = currentTargetObject.transform.root.GetComponent <EnemyScript> ();
						bossScript = currentTargetObject.transform.root.GetComponent <BossScript> ();

						if (enemyScript != null || bossScript == null) {
							if (enemyScript != null) {
								totemCheck = enemyScript.totem  ;
								enemyFling = enemyScript.fling ;
							}

							// Strafing also needs the player grounded, no recent mouse break, a
							// small target (parent scale up to 2) that is not an asterism target,
							// and not a totem or fling enemy. An object with neither script also
							// passes.
							if (grounded && strafingOffTimer < 0.5f && currentTargetObject.transform.parent.transform.localScale.x <= 2 && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false) {

								if (enemyScript != null && totemCheck == false && enemyFling == false || enemyScript == null && bossScript == null) {

									if (Vector3.Distance (transform.position, currentTargetObject.transform.position) < strafingDistanceLimit) {
										enemyPlanarPosition = currentTargetObject.transform.position;
										enemyPlanarPosition.y = transform.position.y;

										enemyPlanarDistance = Vector3.Distance (enemyPlanarPosition, transform.position);


										// The planar distance test stops a zero-length look
										// direction when standing on top of the target. The camera
										// rig eases toward the target each frame, but only when
										// CameraRotation3.proportion is 0. The body turns to face
										// the target flat on the ground.
										if (enemyPlanarDistance >= 1) {

											lastFacingVector = facingVector;
											facingVector = transform.localEulerAngles;

											Vector3 lookPosition = Vector3.Lerp ((Camera.main.transform.root.transform.position + (Camera.main.transform.root.transform.forward * Vector3.Distance (currentTargetObject.transform.position, Camera.main.transform.root.transform.position))), currentTargetObject.transform.position, 7 * Time.deltaTime);
											lookPosition.y = Camera.main.transform.root.transform.position.y;

											if (CameraRotation3.proportion == 0) {
												Camera.main.transform.root.transform.LookAt (lookPosition);
											}

											Vector3 heroLook = (currentTargetObject.transform.position - transform.position).normalized;
											heroLook.y = 0;
											transform.forward = heroLook;
										}


										// A fast mouse swing beyond ±5 on Mouse X breaks the lock.
										// strafingOffTimer 1 keeps it off until that timer drops
										// below 0.5 elsewhere.
										if (Input.GetAxis ("Mouse X") > 5 || Input.GetAxis ("Mouse X") < -5) {
											strafingOffTimer = 1 ;

											strafing = false;
										} else {
											strafing = true;
										}



									} else {
										strafing = false;
									}
								} else {
									strafing = false;
								}

							} else {
								strafing = false;
							}
						} else {
							strafing = false;
						}

					} else {
						strafing = false;
					}
				}
			} else {
				strafing = false;
			}

			// Strafing is forced off when the toggle is off, the target is closer than 1 unit, or
			// time is slowed. A shift combo alone therefore never leaves strafing on.
			if (strafingToggle == false || enemyPlanarDistance < 1 || Time.timeScale < 1) {
				strafing = false;
			}

			// Without strafing, the cached enemy scripts are dropped. Totem and fling flags are
			// kept while any target remains, since later air-hover checks read totemCheck.
			if (strafing == false) {
				enemyScript = null  ;
				bossScript = null ;

				if (currentTargetObject == null) {
					totemCheck = false ;
					enemyFling = false ;
				}
			}


			if (strafing == false) {
				facingVector = lastFacingVector;
			}

			// Input is rotated into camera space by the facing angles.
			moveVector = Quaternion.Euler(facingVector) * moveVector;
			if (strafing==false) {
				if(wallJump == false){
					if (singularityTimer <= 0 && Frost == false) {
						if (moveVector != Vector3.zero) {

							forwardVector = moveVector ;
							forwardVector.y = 0;


							// Turning toward a direction more than 90° behind first eases toward
							// the right side, because lerping straight to an opposite vector
							// passes near zero length. Otherwise the body eases toward the flat
							// move direction at 1.5 times smoothFactor per second.
							if (Vector3.Dot (moveVector, transform.forward) < 0) {
								transform.forward = Vector3.Lerp (transform.forward, transform.right, smoothFactor*1.5f * Time.deltaTime) ;
							}

							if (Vector3.Dot (moveVector, transform.forward)>=0)
								transform.forward = Vector3.Lerp (transform.forward, forwardVector, smoothFactor*1.5f * Time.deltaTime) ;
						}
					}
				}
			}
				


			// Shoulder-camera mode turns the body directly by the horizontal mouse delta.
			if (ShoulderCamera) {
				mouseRotation = Quaternion.Euler(0, Input.GetAxis("Mouse X"), 0);
				transform.localRotation *= mouseRotation;
			}
				

			// Walking
			moveVector *= runSpeed;
			// Frost or no movement zeroes horizontal motion. During a wall jump the kick direction
			// replaces input entirely.
			if (moving == false || Frost) {
				moveVector = Vector3.zero ;
			}

			if (wallJump && moveVector != wallKickDir) {
				moveVector = wallKickDir ;
			}

			// Vertical speed is clamped to between -150 and 100 before it becomes the y part of
			// this frame's motion. difGravity and the red moon breaker timer keep the y part from
			// verticalVelocity.
			if (verticalVelocity>100 || verticalVelocity<-150) {
				verticalVelocity = Mathf.Clamp (verticalVelocity, -150, 100);
			}

			if (difGravity == false && moonBreakerRedTimer <= 0) {
				moveVector.y = verticalVelocity;
			}


			// A running singularity cast hovers the player: vertical motion and knockback are
			// zeroed every frame, the camera shakes, and the attack pose plays when grounded.
			if (singularityTimer > 0) {
				moveVector.y = 0 ;
				verticalVelocity = 0 ;

				offDirection = Vector3.zero ;
			}


			if (singularityTimer > 0) {
				ShakeCameraEffect () ;
				if (grounded) {
					anim.Play ("Armature|AttackPose");
				}
			}

			// Holding Dash plays the casting effect and keeps the top HUD visible for 4 s.
			if (Input.GetButton ("Dash")) {
				CastingEffect () ;

				topHudVisibilityTimer = 4 ;
			}


			// Double-tap detection, step one: a WASD press, with the opposite key up, records the
			// direction in input. The tap time is recorded only while not ready, so the whole
			// double tap is measured from the first press.
			if (Input.GetKeyDown (KeyCode.W) && Input.GetKey (KeyCode.S)==false) {

				input = Vector3.zero;
				input.y = 1;

				if (ready == false) {
					lastTapTime = Time.time;
				}
			}

			if (Input.GetKeyDown (KeyCode.A) && Input.GetKey (KeyCode.D)==false) {

				input = Vector3.zero;
				input.x = -1;

				if (ready == false) {
					lastTapTime = Time.time;
				}
			}
			if (Input.GetKeyDown (KeyCode.S) && Input.GetKey (KeyCode.W)==false) {

				input = Vector3.zero;
				input.y = -1;

				if (ready == false) {
					lastTapTime = Time.time;
				}
			}

			if (Input.GetKeyDown (KeyCode.D) && Input.GetKey (KeyCode.A)==false) {

				input = Vector3.zero;
				input.x = 1;

				if (ready == false) {
					lastTapTime = Time.time;
				}
			}
				
			// Step two: releasing that same key within tapTimeLimit of the first press arms ready
			// and remembers the direction.
			if (input != Vector3.zero && ready == false) {
			
				if ((input.x == 1 && (Input.GetKeyUp (KeyCode.D))) || (input.x == -1 && (Input.GetKeyUp (KeyCode.A))) || (input.y == -1 && (Input.GetKeyUp (KeyCode.S))) || (input.y == 1 && (Input.GetKeyUp (KeyCode.W)))) {

					if (Time.time - lastTapTime < tapTimeLimit) {
						ready = true;
						lastDirectionTapped = input;
					}
				}
			}

			// Step three: pressing the remembered direction again within tapTimeLimit of the first
			// press dashes. Example: limit 0.3, D pressed at 5.00, released at 5.10, pressed at
			// 5.25 dashes; pressed at 5.35 is too late, because the state is cleared once 0.3 s
			// have passed.
			if (input != Vector3.zero && ready && QuickStep == false) {
			
				if ((lastDirectionTapped.x == 1 && (Input.GetKeyDown (KeyCode.D))) || (lastDirectionTapped.x == -1 && (Input.GetKeyDown (KeyCode.A))) || (lastDirectionTapped.y == -1 && (Input.GetKeyDown (KeyCode.S)))||(lastDirectionTapped.y == 1 && (Input.GetKeyDown (KeyCode.W)))) {
				
					if (Time.time - lastTapTime < tapTimeLimit) {

						
						// Double-tap dashes need the ground, or a mass-ejection lock whose dash
						// strike has expired.
						if (grounded || (lockMassEjection && dashStrikeTimer <= 0)){

							if ((input.x == lastDirectionTapped.x && input.x != 0) || (input.y == lastDirectionTapped.y && input.y != 0)) {

								// The Joust tornado effect fires only when the dash starts, while
								// Dash is still false.
								if (ItemPlayerCarry!=null && ItemPlayerCarry.name.Contains ("Joust") && Dash == false) {
									AirDashTornadoEffect () ;
								}

								Dash = true;

								// dashStrikeTimer of 0.3 s turns a Spell1 press in that window
								// into a dash slash.
								dashStrikeTimer = 0.3f ;



								// With the accretion disk and no barrel spin, the dash shows the
								// mega horn; otherwise the horn is hidden if it is showing.
								if (accretionDisk && Dash && BarrelSpin.activeInHierarchy==false) {
									megaHorn.SetActive (true);

									CastingEffect () ;
								} else if (megaHorn.activeInHierarchy) {
									megaHorn.SetActive (false);
								}

								DashMovement (input);

							}
						}

					}

				}

			}

			// A charged beam or beam lock blocks Dash-based dashes. The lock lifts when Dash is
			// released, or when Spell2 is up and no charge is running.
			if (chargedBeamTimer > 0 || lockBeam) {
				lockDash = true;
			} else if(Input.GetButton ("Dash") == false) {
				lockDash = false ;
			}

			if (Input.GetButton ("Spell2") == false && chargedBeamTimer <= 0) {
				lockDash = false ;
			}

			// Dash held plus a fresh WASD press dashes at once, with no double tap, using the raw
			// axes as the direction.
			if (grounded || (lockMassEjection && dashStrikeTimer <= 0)) {

				if ((lockDash == false && lockBeam == false && chargedBeamTimer <= 0) || preemptive > 0) {

					if (Input.GetButton ("Dash")) {
						if (Input.GetKeyDown (KeyCode.A) || Input.GetKeyDown (KeyCode.D) || Input.GetKeyDown (KeyCode.W) || Input.GetKeyDown (KeyCode.S)) {

							if (castingEffectTimer <= 0 && accretionDisk) {
								CastingEffect ();
							} 

							input.x = Input.GetAxisRaw ("Horizontal");
							input.y = Input.GetAxisRaw ("Vertical");

							DashMovement (input);

							if (ItemPlayerCarry!=null && ItemPlayerCarry.name.Contains ("Joust") && Dash == false) {
								AirDashTornadoEffect () ;
							}

							Dash = true ;
							dashStrikeTimer = 0.3f ;


							if (accretionDisk && Dash && BarrelSpin.activeInHierarchy==false) {
								megaHorn.SetActive (true);

							}


						}

					}
				}

			}

			// Once tapTimeLimit has passed since the first tap, double-tap state and the QuickStep
			// flag are reset.
			if (Time.time - lastTapTime >= tapTimeLimit) {

				ready = false ;
				input = Vector3.zero ;

				QuickStep = false ;
			}


			// While dashing and moving, with the accretion disk, the horn and casting effect stay
			// up until the blunt attack delay ends.
			if (Dash && moving && bluntAttackDelay <= 0) {
				if (accretionDisk && BarrelSpin.activeInHierarchy==false) {
					megaHorn.SetActive (true);
				}

				if (castingEffectTimer <= 0 && accretionDisk) {
					CastingEffect () ;
				} 
			}


			// With no dash, the mega horn is hidden unless a spin animation still uses it.
			if (Dash == false) {

				if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin")==false) {
					if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2")==false) {
						if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 1")==false) {
							megaHorn.SetActive (false);
						}
					}
				}
			}

			// While onAirTimer runs in the air, falling is cancelled for this frame. Vertical
			// speed is also zeroed once the player is above targetHeight or already falling.
			if (grounded==false && moveVector.y < 0 && onAirTimer > 0) {
				moveVector.y = 0;

				if (transform.position.y >= targetHeight.y || verticalVelocity < 0) {
					verticalVelocity = 0 ;
				}
			}

			// Attacking or beaming in the air within 30 units of the closest enemy gives a 0.2 s
			// hover when magic remains and the target is not a totem. Totems are excluded so the
			// player still falls next to them.
			if (ClosestEnemy (false) != null) {
				if (Input.GetButtonDown ("Spell1") || (Input.GetButton ("Spell2") && particleBeam)) {
					if (currentTargetObject != null && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false && Vector3.Distance (transform.position, ClosestEnemy (false).transform.position) < 30 && grounded == false) {

						if (playerMagicTotal > 0 && totemCheck == false) {
							onAirTimer = 0.2f;

						}

						if (transform.position.y >= targetHeight.y || verticalVelocity < 0) {
							if (totemCheck == false) {
								verticalVelocity = 0;
							}
						}
					}
				}
			}

			// The single walking Move of the frame. It is skipped in slow motion, during a
			// singularity, and while preventWalkTimer runs.
			if (Time.timeScale > 0.9f && singularityTimer <= 0 && preventWalkTimer <= 0) {
				Move (moveVector * Time.deltaTime);
			}

			// During a quick step, stepping off safe ground snaps the player back to
			// lastGroundedPosition.
			if (QuickStepTimer > 0) {
				
				if (limitUnderHooves (0)) {
					InstantDisplace (lastGroundedPosition);
				}
			}

			// difGravity is cleared after it was read for this frame's motion, so setting it
			// suppresses gravity for one frame only.
			difGravity = false ;
			// The first time the accretion disk is unlocked, the enemy level is updated and, if
			// enemyLevel is 0 and no extra lives are held, 3 extra lives are granted.
			if (accretionDisk==false) {
			
				if (accretionGot == true || PlayerPrefs.GetInt ("AccretionDisk")>0) {
					accretionDisk = true ;

					if (enemyLevel == 0) {
						UpdateEnemyLevel () ;

						if (extraLife == 0) {
							extraLife = 3 ;

							ExtraLifeGot () ;
						}
					}

				}
			}

			if (particleBeam == false) {
				if (particleGot == true || PlayerPrefs.GetInt ("ParticleBeam")>0) {
					particleBeam = true ;
				}
			}


			if (eventHorizon == false) {

				if (eventHorizonGot == true || PlayerPrefs.GetInt ("EventHorizon")>0) {
					eventHorizon = true ;
				}

			}

			if (singularity == false) {

				if (singularityGot == true || PlayerPrefs.GetInt ("Singularity")>0) {
					singularity = true ;
				}

			}

			// These skills unlock from PlayerPrefs only when the saved value is above 1, unlike
			// the three above, which need just above 0. A latch stops each lookup once the flag is
			// true.
			if (massEjectionGot == false) {
				if (PlayerPrefs.GetInt ("MassEjection")>1) {
					massEjectionGot = true ;
				}
			}

			if (chargedBeamGot == false) {
				if (PlayerPrefs.GetInt ("ShiftBeam")>1) {
					chargedBeamGot = true ;
				}
			}

			if (wormholeGot == false) {
				if (PlayerPrefs.GetInt ("Wormhole")>1) {
					wormholeGot = true ;
				}
			}

			if (airDashGot == false) {
				if (PlayerPrefs.GetInt ("AirDash")>1) {
					airDashGot = true ;
				}
			}

			if (monocerosRageGot == false) {
				if (PlayerPrefs.GetInt ("MonocerosRage")>1) {
					monocerosRageGot = true ;
				}
			}

			if (monocerosSummonGot == false) {
				if (PlayerPrefs.GetInt ("MonocerosSummon")>1) {
					monocerosSummonGot = true ;
				}
			}

			if (starBlastGot == false) {
				if (PlayerPrefs.GetInt ("StarBlast")>1) {
					starBlastGot = true ;
				}
			}

			//Show Aim

			if (PlayerPrefs.GetInt ("ParticleBeam") > 0 || (numberOfMoons > 0 && moonColor != 2) || starlight) {
				if (currentTargetObject != null && autotarget != null) {
					if (currentTargetObject.activeInHierarchy && Vector3.Distance (transform.position, autotarget.transform.position) < 400) {
						visibleAimRenderer.enabled = false;
					} else {
						visibleAimRenderer.enabled = true;
					}
				} else {
					visibleAimRenderer.enabled = true;
				}
			} else {
				visibleAimRenderer.enabled = false;
			}

			// When no asterism is running, the trail is detached from its parent and forgotten.
			if (AsterismTriggered == false && newAsterismTrail != null) {
				newAsterismTrail.transform.parent = null;
				newAsterismTrail = null;
			}

			// Asterism starts only with charges available, cooldown over, roulette off and an
			// enemy faced. Candidates are gathered again from an empty CloseEnemyList.
			if (Input.GetButtonDown ("Asterism") && Input.GetButton ("Dash") == false && asterismLevel + extraAsterism > 0 && AsterismAvailabilityTimer <= 0 && RouletteEnabled == false) {

				CloseEnemyList.Clear();

				if (EnemyFaced () != null) {
					AsterismTriggered = true;
				}

			} 

			// Wormhole with Dash: costs 20 magic outside the Challenge scene. In Challenge it only
			// shows the no-magic effect. The 20 magic is taken before the target is checked, so a
			// cast with no valid target still spends it.
			if (Input.GetButtonDown ("Asterism") && Input.GetButton ("Dash") && wormholeGot && shiftComboRunning == false && BarrelSpin.activeInHierarchy==false) {

				if (playerMagicTotal >= 20) {


					if (SceneManager.GetActiveScene().name != "Challenge") {

						playerMagicTotal -= 20;
						UpdateMagicBar ();

						GameObject enemyWormholed = EnemyFaced ();

						if (enemyWormholed != null) {

							enemyWormholed = enemyWormholed.transform.root.gameObject;

							float scaleOfEnemyWormholed = 0 ;

							if (enemyWormholed.name.Contains ("Enemy")) {
								scaleOfEnemyWormholed = enemyWormholed.transform.localScale.x;
							}

							// Only keys, Enemy roots smaller than the damage scale, Movable
							// objects, and parentless Stars can be pulled. Example: an enemy
							// scaled 1.5 against a scale of 2 is pulled; one scaled 2.5 is not.
							if (enemyWormholed.name.Contains ("MonocerosKey") || (enemyWormholed.name.Contains ("Enemy") && scaleOfEnemyWormholed < horizonDamageScale) || enemyWormholed.name.Contains ("Movable") || (enemyWormholed.name.Contains ("Star") && enemyWormholed.transform.parent == null)) {

								TargetEffect.transform.position = enemyWormholed.transform.position;
								Instantiate (TargetEffect);

								// The enemy's CharacterController is turned off while its
								// transform is moved and turned back on afterwards.
								if (enemyWormholed.name.Contains ("Enemy") && enemyWormholed.name.Contains ("EnemyBody") == false) {
									enemyWormholed.GetComponent <CharacterController> ().enabled = false;
								}

								// Pulled objects land 10 units ahead of the body, at twice
								// toCenter up, or twenty times for a Seal.
								Vector3 onFrontOfHero = transform.position + toCenter * 2;


								if (enemyWormholed.name.Contains ("Seal")) {
									onFrontOfHero = transform.position + toCenter * 20 ;
								}

								enemyWormholed.transform.position = onFrontOfHero + (transform.forward * 10);

								if (enemyWormholed.name.Contains ("Enemy")  && enemyWormholed.name.Contains ("Body")==false) {
									enemyWormholed.GetComponent <CharacterController> ().enabled = true;
								}

								TargetEffect.transform.position = enemyWormholed.transform.position;
								Instantiate (TargetEffect);

								PlayWithRandomPitch (wormholeSound, 3f);
							} else {
								if (noMagicEffect <= 0) {
									NoMagicLeft ();
								}
							}
						} else {
							if (noMagicEffect <= 0) {
								NoMagicLeft ();
							}
						}
					} else {
						if (noMagicEffect <= 0) {
							NoMagicLeft ();
						}
					}

				} else {
					if (noMagicEffect <= 0) {
						NoMagicLeft ();
					}
				}

			}

			// Spin clips keep shiftComboTimer at 1 so the combo still counts as running. A real,
			// non-totem target also gets a 0.2 s hover.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin") 
				|| anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 1") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 3") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|Spin2 4")) {

				shiftComboTimer = 1 ;
				if (!totemCheck && currentTargetObject != null && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false) {
					onAirTimer = 0.2f;
				}
			}

			// Asterism state machine, run only after its cooldown. Each frame it casts while the
			// strike timer is idle, an enemy is faced and strikes remain. Facing an asterism
			// target ends the chain. Attacking, outside barrel spin, or pressing Jump cancels it.
			if (AsterismAvailabilityTimer <= 0) {

				if (AsterismTriggered) {

					if (AsterismTimer <= 0 && EnemyFaced () != null && AsterismCount <= AsterismStrikes && playerLifeTotal > 0) {

						changeTargetDelay = 0 ;

						Asterism ();

						if (EnemyFaced ().name.Contains ("AsterismTarget")) {
							AsterismTriggered = false;
						}
					} else {

						if (EnemyFaced () == null || AsterismCount > AsterismStrikes || playerLifeTotal <= 0) {

							isDoingAsterism = false;
						}

						if (EnemyFaced () != null) {
							if (EnemyFaced ().name.Contains ("AsterismTarget")) {
								AsterismTriggered = false;
							}
						}
					}
				} else {
					AsterismTriggered = false;
				}


				if ((attacking && barrelSpin==false) || Input.GetButton ("Jump")) {
					AsterismTriggered = false;
					isDoingAsterism = false;
				}

				// Using every strike zeroes the strike timer so the wrap-up runs right away.
				if (AsterismCount >= AsterismStrikes) {
					AsterismTimer = 0 ;
				}

				// Wrap-up once strikes were used and the timer is idle: a chain still active adds
				// a 1 s cooldown. An airborne asterism freezes walking for 0.5 s.
				if (AsterismCount >= AsterismStrikes || AsterismCount > 0) {
					if (AsterismTimer <= 0) {

						if (AsterismTriggered && isDoingAsterism) {
							AsterismAvailabilityTimer = 1;
						}

						AsterismTriggered = false;
						isDoingAsterism = false;
						if (grounded==false && asterismUsed) {
							moveVector = Vector3.zero ;
							preventWalkTimer = 0.5f ;
						}
						asterismUsed = false ;


					}
				}
			} //Availability timer has to be zero to asterism trigger become true

			// The mass-ejection lock is released as soon as Dash is let go.
			if (lockMassEjection && Input.GetButton ("Dash") == false) {
				lockMassEjection = false ;
			}

			// Spell1 melee. It needs the accretion disk and no blunt delay, singularity, red moon
			// breaker, hit stun or launch. The autotarget refreshes at most every 0.5 s and is
			// never an asterism target.
			if(Input.GetButtonDown("Spell1") && bluntAttackDelay <= 0 && accretionDisk && singularityTimer <= 0 && moonBreakerRedTimer <= 0 && hit1==false && hit2==false && launched==false){

				megaHorn.SetActive (false);

				if (autoTargetTimer <= 0) {
					autotarget = EnemyFaced () ;

					if (autotarget != null) {
						if (autotarget.name.Contains ("AsterismTarget")) {
							autotarget = null;
						}
					}

					autoTargetTimer = 0.5f ;
				}

				if (grounded==false && enemyOnAirIsClose && totemCheck == false && currentTargetObject != null && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false) {
					onAirTimer = 0.15f;

				}



				if (Input.GetButton ("Dash")) {
					AshesTakeOff = true ;
				}

				// During a roulette frenzy, Spell1 starts an asterism chain right away instead of
				// a melee swing.
				if (AsterismStrikes > 0 && FrenzyTimer > 0 && AsterismAvailabilityTimer <= 0 && RouletteEnabled) {

					CloseEnemyList.Clear ();

					AsterismTimer = 0.04f;
					AsterismTriggered = true;

				} else {


					// A plain Spell1 press sets recoil, beam delay and casting effect. The blunt
					// delay is 0.15 s, or 0.12 s with event horizon active and energy left.
					if (Input.GetButton ("Dash") == false) {
						ascensionTimer = 0 ;
						beamRecoilAnimDelay = 1 ;

						beamAttackDelay = 0.5f ;
						CastingEffect () ;

						bluntAttackDelay = 0.15f ; //Light attack cast

						if (eventHorizonActive && energyTotal > 0) {
							bluntAttackDelay = 0.12f ; //Quick Attack cast
						}

					}


					if (grounded) {
						if (dashStrikeTimer <= 0 && !Input.GetButton ("Dash")) {

							if (rushStrikeTimer <= 0) {

								// Ground combo without event horizon energy: standing still, lead1
								// leads to lead2 and then lead3, which adds MassEjection1 and a
								// camera shake. swing is also requested from most other states.
								if (eventHorizonActive == false || (eventHorizonActive && energyTotal <= 0)) {
									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing") == false) {
										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false || moving || anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead3")) {
											anim.Play ("Armature|swing");
										}
									}

									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead2")) {
										anim.Play ("Armature|lead3");
										MassEjection1 ();
										ShakeCameraEffect ();
									}

									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead1")) {
										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead2") == false) {
											anim.Play ("Armature|lead2");
										}
									}

									if (moving == false) {
										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead1") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead2") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lead3") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing") == false) {
											anim.Play ("Armature|lead1");
										}
									}

									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing")) {
										anim.Play ("Armature|lead1");
									}
								}


								// Event horizon combo: slash4 first, lunging forward at double run
								// speed. From slash4, a standing press gives slash5; a moving
								// press gives slash6 with MassEjection1. Each step costs 10 energy
								// while energy remains.
								if (eventHorizonActive && energyTotal > 0) {
									if (moving) {

										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash5") == false) {

											if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash4")) {
												anim.Play ("Armature|slash6");

												if (energyTotal > 0) {
													UpdateEnergy (-10);
												}

												MassEjection1 ();
											}
										}
									}

									if (moving == false) {

										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash4")) {
											if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash5") == false) {
												anim.Play ("Armature|slash5");

												if (energyTotal > 0) {
													UpdateEnergy (-10);
												}
											}
										}

									}

									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash4") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash5") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6") == false) {

										anim.Play ("Armature|slash4");
										if (grounded && preventWalkTimer <= 0) {
											Move (transform.forward * runSpeed * 2 * Time.deltaTime);
										}

										if (energyTotal > 0) {
											UpdateEnergy (-10);
										}
									}

								}

							} else {

								// Rush strike chain while rushStrikeTimer runs: rushSlash1, then
								// 2, then 3. Each hit calls its slash method and refreshes the
								// timer; the third zeroes it. Event horizon charges 10 energy per
								// hit.
								if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash2")) {
									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false) {
										anim.Play ("Armature|rushSlash3");

										Slash3 ();

										rushStrikeTimer = 0;
									}
								} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash1")) {
									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false) {
										anim.Play ("Armature|rushSlash2");

										RushSlash2 ();

										rushStrikeTimer = 1;
									}
								} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing") == false) {
									if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash1") == false) {
										if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash2") == false) {
											anim.Play ("Armature|rushSlash1");

											RushSlash1 ();

											rushStrikeTimer = 1;
										}
									}
								} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false) {
									anim.Play ("Armature|swing");
									rushStrikeTimer = 0;
								}


								if (energyTotal > 0 && eventHorizonActive) {
									UpdateEnergy (-10);
								}

							}

						} else if (dashStrikeTimer > 0) {
							anim.Play ("Armature|dashSlash");
							DashSlash();
						} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false) {
							anim.Play ("Armature|swing");
						}



					}

					// airSlash flips on every Spell1 press, so air attacks alternate between
					// AirSlash1 (Slash2) and AirSlash2 (Slash1).
					airSlash = !airSlash;

					if (grounded == false && Input.GetButton ("Dash") == false) {
						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash4") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash5") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6") == false) {
							if (dashStrikeTimer > 0) {
								anim.Play ("Armature|dashSlash");
								DashSlash();
							}

							if (rushStrikeTimer <= 0) {
								if (moving && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|AirSlash1") == false && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|AirSlash2") == false && (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|AirAttack") == false || anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|jump2") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Falling1"))) {
									anim.Play ("Armature|swing");
								} else {

									if (airSlash) {
										anim.Play ("Armature|AirSlash1");

										Slash2 ();
										if (energyTotal > 0 && eventHorizonActive) {
											UpdateEnergy (-10);
										}
									}

									if (!airSlash) {
										anim.Play ("Armature|AirSlash2");

										Slash1 ();

										if (energyTotal > 0 && eventHorizonActive) {
											UpdateEnergy (-10);
										}

									}
								}
							} else {
								// Airborne rush chain: rushAirSlash1, then 2, then 3, with the
								// same timer rules as on the ground.
								if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushAirSlash2")) {
									anim.Play ("Armature|rushAirSlash3");
									rushStrikeTimer = 0;

								} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushAirSlash1")) {
									anim.Play ("Armature|rushAirSlash2");

									RushSlash2 ();

									rushStrikeTimer = 1;
								} else {
									anim.Play ("Armature|rushAirSlash1");

									RushSlash1 ();

									rushStrikeTimer = 1;
								}

								if (energyTotal > 0 && eventHorizonActive) {
									UpdateEnergy (-10);
								}
							}
						}

					}

					// Every Spell1 swing nudges the player one frame forward at run speed unless
					// walking is locked.
					if (preventWalkTimer <= 0) {
						Move (transform.forward * runSpeed * Time.deltaTime);
					}

				} 
			} 

			// Dash plus Spell1 casts Mass Ejection for 10 magic. In the air with a target, it
			// first turns flat toward the target. It counts as a shift combo, so no other shift
			// spell can start until it ends.
			if(Input.GetButtonDown("Spell1") && Input.GetButton("Dash") && dashStrikeTimer <= 0 && massEjectionGot && lockMassEjection==false && shiftComboRunning==false &&  bluntAttackDelay <= 0 && accretionDisk && singularityTimer <= 0 && moonBreakerRedTimer <= 0 && hit1==false && hit2==false && launched==false){

				if (playerMagicTotal >= 10) {
					playerMagicTotal -= 10;
					UpdateMagicBar ();

					shiftComboRunning = true ;

					if (grounded) {
						anim.Play ("Armature|MassEjection");
					} else {

						if (currentTargetObject != null) {
							Vector3 ascensionRotation = (currentTargetObject.transform.position - transform.position).normalized;
							ascensionRotation.y = 0;
							transform.forward = ascensionRotation ;
						}

						anim.Play ("Armature|MassEjectionAir");
					}

				} else {
					if (noMagicEffect <= 0) {
						NoMagicLeft ();
					}
				}

			} else if (lockMassEjection) {
				if (dashStrikeTimer > 0) {
					anim.Play ("Armature|dashSlash");
					DashSlash();
				} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|rushSlash3") == false) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|swing") == false) {
						anim.Play ("Armature|swing");
						lockMassEjection = false ;
					}
				}
			}

			if (preventWalkTimer <= 0 && anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash6") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|slash5"))  {
				Move (transform.forward * runSpeed * 0.2f * Time.deltaTime);
			}


			// Normal beam while Spell2 is down or just released, unless the charged-beam variant
			// applies (owned and Dash held). Cost check example: 2 moons and extraDamage 1 need 7
			// magic; cost reduction 1 needs 3; reduction 2 needs any magic.
			if(Input.GetButtonUp("Spell2") || Input.GetButton("Spell2")){
				if (chargedBeamGot==false || (chargedBeamGot && Input.GetButton ("Dash")==false)) {
					if (lockBeam == false && bluntAttackDelay <= 0 && beamAttackDelay <= 0 && particleBeam && singularityTimer <= 0 && moonBreakerRedTimer <= 0 && hit1==false && hit2==false && launched==false) {

						chargedBeamTimer = 0 ;
						changeTargetDelay = 0 ;

						if (chargedBeamTimer <= 0 && (playerMagicTotal >= 4 + numberOfMoons + extraDamage || (playerMagicTotal >= 3 && magicCostReduction==1) || (playerMagicTotal > 0 && magicCostReduction==2)) || ((eventHorizonActive==false && (playerMagicTotal >= 20 || (playerMagicTotal >= 20 && magicCostReduction ==1) || (playerMagicTotal > 1 && magicCostReduction==2)) || eventHorizonActive && (playerMagicTotal >= 50 || ((playerMagicTotal >= 25 && magicCostReduction ==1) || (playerMagicTotal >= 5 && magicCostReduction==2)))) && chargedBeamTimer > 0)) {

							Beam (Vector3.zero);
						} else {
							if (noMagicEffect <= 0 && priorityTarget==null) {
								NoMagicLeft ();
							}
						}


						// Firing in the air within 30 units of a close faced enemy gives a very
						// short hover of 0.025 s.
						if (EnemyFaced () != null && currentTargetObject != null && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false && Vector3.Distance (transform.position, EnemyFaced ().transform.position) < 30 && grounded == false && enemyOnAirIsClose && playerMagicTotal > 0 && totemCheck == false) {
							onAirTimer = 0.025f;
						}


					}
				} 
			}

			// Charged beam fires once Spell2 is up and the charge has reached chargedTime, with
			// the same magic check and air hover as the normal beam.
			if (Input.GetButtonUp ("Spell2") || Input.GetButton("Spell2")==false) {
				if (chargedBeamTimer >= chargedTime && bluntAttackDelay <= 0 && beamAttackDelay <= 0 && chargedBeamGot && particleBeam && singularityTimer <= 0 && moonBreakerRedTimer <= 0 && hit1==false && hit2==false && launched==false) {
					
					if (playerMagicTotal >= 4 + numberOfMoons + extraDamage || (playerMagicTotal >= 3 && magicCostReduction==1) || (playerMagicTotal > 0 && magicCostReduction==2) || ((eventHorizonActive==false && (playerMagicTotal >= 20 || (playerMagicTotal >= 20 && magicCostReduction ==1) || (playerMagicTotal > 1 && magicCostReduction==2)) || eventHorizonActive && (playerMagicTotal >= 50 || ((playerMagicTotal >= 25 && magicCostReduction ==1) || (playerMagicTotal >= 5 && magicCostReduction==2)))) && chargedBeamTimer > 0)){
						Beam (Vector3.zero);

					} else {
						if (noMagicEffect <= 0 && priorityTarget==null) {
							NoMagicLeft ();
						}
					}


					if (EnemyFaced () != null && currentTargetObject != null && currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false && Vector3.Distance (transform.position, EnemyFaced ().transform.position) < 30 && grounded == false && enemyOnAirIsClose && playerMagicTotal > 0 && totemCheck == false) {
						onAirTimer = 0.025f;
					}
				}
			}


			// Releasing Dash, or letting go of Spell2 before full charge, discards the charge with
			// a sound. lockBeam then blocks beams until Spell2 is released.
			if(Input.GetButtonUp("Dash") || Input.GetButton ("Dash")==false || (Input.GetButton("Spell2")==false && chargedBeamTimer < chargedTime)) {

				if (chargedBeamTimer > 0) {
					chargedBeamTimer = 0 ;
					chargeEffect = false ;
					audioSource.PlayOneShot (dechargedSound, 1F); 
					lockBeam = true ;
				}
			}

			if (Input.GetButton ("Spell2")==false) {
				lockBeam=false;
			}

			// Event horizon trigger, using C# precedence where && binds before ||. It fires on a D
			// press inside the roulette frenzy window (0 to 3.75 s), on Special pressed without
			// Dash when the roulette is off, or on any joystick input.
			if (Input.GetKeyDown (KeyCode.D) && FrenzyTimer > 0 && FrenzyTimer < 3.75f && RouletteEnabled || (RouletteEnabled == false && Input.GetButtonDown ("Special") && Input.GetButton ("Dash")==false) || (EventHorizonJoystick!=null && EventHorizonJoystick.InputDirection != Vector3.zero)) {
				EventHorizonSpell ();
			}


			if (Input.GetKeyDown (KeyCode.D) && FrenzyTimer > 0 && FrenzyTimer < 3.75f && RouletteEnabled || (RouletteEnabled == false && Input.GetButtonDown ("Special") && Input.GetButton ("Dash")==false) || (EventHorizonJoystick != null && EventHorizonJoystick.InputDirection != Vector3.zero)) {
				EventHorizonSpell ();
			}

			// eventHorizonNotActive latches the inactive state, so the day skybox, fog and
			// original coat are restored once per deactivation, not every frame. Under starlight
			// the coat is left alone.
			if (eventHorizonNotActive && eventHorizonActive) {
				eventHorizonNotActive = false ;
			}

			if (eventHorizonNotActive == false && eventHorizonActive == false) {
				eventHorizonNotActive = true ;

				RenderSettings.skybox = SunDaySkybox;
				RenderSettings.fog = true;
				if (starlight==false) {
					coat.GetComponent<Renderer>().material = coatMaterialOriginal;
				}
			}

			if (eventHorizonValue != eventHorizonActive) {
				eventHorizonValue = eventHorizonActive ;
			}

			// After event horizon ends, the main directional light comes back and the second is
			// turned off.
			if (eventHorizonActive==false && eventHorizonNotActive && directionalLight.activeInHierarchy==false) {
				directionalLight.SetActive(true) ;
				directionalLight2.SetActive (false);

			}
				
			// eventHorizonButtonHold follows Special or the joystick, for code that needs to know
			// the button is still held.
			if (Input.GetButtonDown("Special") || (EventHorizonJoystick != null && EventHorizonJoystick.InputDirection != Vector3.zero)) {
				eventHorizonButtonHold = true ;
			}

			if (Input.GetButtonUp("Special") || (EventHorizonJoystick != null && EventHorizonJoystick.InputDirection == Vector3.zero)) {
				eventHorizonButtonHold = false ;
			}
				

			// Infusion: Dash plus Meteor for 10 magic. It drops both equipment references, starts
			// a 1 s infusion, and picks up an unstable comet within 10 units, rebuilding the
			// moons.
			if ((Input.GetButtonDown ("Meteor") && Input.GetButton ("Dash")) && shiftComboRunning == false) {

				equipBeingCarried = null ;
				equipMountedOnEnemy = null ;

				if (playerMagicTotal >= 10) {
					CastingEffect () ;
					playerMagicTotal -= 10;
					UpdateMagicBar ();

					shiftComboRunning = true ;
					infusionTimer = 1;
					Infusion.SetActive(true);


					if (UnstableComet != null && Vector3.Distance (transform.position, UnstableComet.transform.position)<= 10) {
						GotComet (UnstableComet.GetComponent <Collider>());
						SetMoons (moonColor);
					} 
				} else {
					if (noMagicEffect <= 0) {
						NoMagicLeft ();
					}
				}
			}

			// Spell3 (or its roulette or joystick forms) casts Star Blast when Dash is held and
			// affordable. Otherwise, without Dash, it casts Singularity.
			if (Input.GetKeyDown (KeyCode.W) && FrenzyTimer > 0 && FrenzyTimer < 3.75f && RouletteEnabled || (RouletteEnabled == false && Input.GetButtonDown ("Spell3") || (SingularityJoystick!=null && SingularityJoystick.InputDirection != Vector3.zero))) {

				bool starBlastCast = false ;

				if (Input.GetButton ("Dash") && starblastTimer <= 0 && singularityTimer <= 0) {
					// Star Blast needs and deducts 50, 35 or 20 magic depending on the reduction
					// level. It has a 10 s cooldown.
					if (playerMagicTotal >= 50 || (playerMagicTotal >= 35 && magicCostReduction ==1) || (playerMagicTotal >= 20 && magicCostReduction==2)) {
						if (PlayerPrefs.GetInt ("StarBlast")>1 || starBlastGot) {
							starBlastCast = true ;
							starblastTimer = 10;

							if (magicCostReduction == 2) {
								playerMagicTotal -= 20;
							} else if (magicCostReduction == 1) {
								playerMagicTotal -= 35;
							} else {
								playerMagicTotal -= 50;
							}

							UpdateMagicBar ();

							if (grounded) {
								anim.Play ("Armature|ascension");
							} else {
								anim.Play ("Armature|AirAttack");
							}

							StarBlast.transform.position = transform.position ;
							Instantiate (StarBlast);
						}
					}
				}

				// With star blast owned, under 50 magic shows the no-magic effect whenever no
				// blast was cast, even when cost reduction would have allowed it.
				if (starBlastCast == false) {
					if (playerMagicTotal < 50 && starBlastGot) {
						NoMagicLeft ();
					}

					if (Input.GetButton ("Dash") == false) {
						SingularitySpell ();
					}
				}

			}

			// While a singularity runs, all three singularity objects are pinned to
			// singularitySpot each frame, with the ground or air casting pose.
			if (singularityObject.activeInHierarchy && singularityTimer > 0) {

				if (grounded) {
					anim.Play ("Armature|AttackPose");

					singularityObject.transform.position = singularitySpot.transform.position;

					singularityObject2.transform.position = singularitySpot.transform.position;

					singularityObject3.transform.position = singularitySpot.transform.position;
				}

				if (grounded == false) {
					anim.Play ("Armature|AirAttack");

					singularityObject.transform.position = singularitySpot.transform.position;

					singularityObject2.transform.position = singularitySpot.transform.position;

					singularityObject3.transform.position = singularitySpot.transform.position;
				}


			}
				

			//arrow towards enemy
			if (ClosestEnemy (false) != null) {
				if (OnScreenChecker (ClosestEnemy (false).transform.position) == false) {
					ArrowToEnemy ();
				} else {
					if (ArrowTowardsEnemy != null) {
						ArrowTowardsEnemy.SetActive (false);
					}
				}
			} else {
				if (ArrowTowardsEnemy != null) {
					ArrowTowardsEnemy.SetActive (false);
				}
			}

			// Dodge roulette during slow motion. Up, left, right and down pick an action, each
			// needing its own unlocked ability. EnemyBody roots get the matching Neutralize call;
			// others are struck, thrown, flung or turned into items. Each choice closes the
			// roulette.
			if (dodge && slowMotionTimer > 0 && singularityTimer <= 0) {
				if (RouletteScreen.activeInHierarchy == false && RouletteScreen2.activeInHierarchy == false) {
					RouletteOn () ;
				}

				if (EnemyDodged != null) {
					if (Input.GetButtonDown ("Vertical") && Input.GetAxisRaw ("Vertical") > 0 && accretionDisk) {

						if (EnemyDodged.transform.root.name.Contains ("EnemyBody")) {
							NeutralizeEnemyMovement ();
						} else {
							Monocerotids ();
						}

						RouletteOff (true);
					}

					if (Input.GetButtonDown ("Horizontal") && Input.GetAxisRaw ("Horizontal") < 0 && particleBeam) {

						if (EnemyDodged.transform.root.name.Contains ("EnemyBody")) {
							NeutralizeEnemyControl ();
						} else {
							Throw (EnemyDodged, EnemyFaced());
						}

						RouletteOff (true);

					}

					if (Input.GetButtonDown ("Horizontal") && Input.GetAxisRaw ("Horizontal") > 0 && singularity) {

						if (EnemyDodged.transform.root.name.Contains ("EnemyBody")) {
							NeutralizeEnemyEquipment ();
						} else {
							FlingEnemy (EnemyDodged);
						}

						RouletteOff (true);

					}

					if (Input.GetButtonDown ("Vertical") && Input.GetAxisRaw ("Vertical") < 0 && eventHorizon) {

						if (EnemyDodged.transform.root.name.Contains ("EnemyBody")) {
							NeutralizeEnemyBody ();
						} else {
							Itemfy (EnemyDodged);
						}

						RouletteOff (true);
					}
				}

				// The dodge ends when slow motion runs out or the dodged enemy is gone, and the
				// enemy reference is cleared.
				if (slowMotionTimer <= 0 || EnemyDodged == null) {
					dodge = false;
				}

				if (dodge == false) {
					EnemyDodged = null ;
				}
			}

			// ascensionHit only lasts for one frame.
			if (ascensionHit) {
				ascensionHit = false ;
			}

			// Comet shower triggers on an A press in the frenzy window with energy, on Spell4
			// without Dash when the roulette is off, or on the rain joystick.
			if (Input.GetKeyDown (KeyCode.A) && FrenzyTimer > 0 && FrenzyTimer < 3.75f && energyTotal > 0 && RouletteEnabled || (RouletteEnabled == false &&  Input.GetButtonDown ("Spell4") && Input.GetButton ("Dash")==false) || (RainJoystick != null && RainJoystick.InputDirection != Vector3.zero)) {

				CometShowerSpell ();
			}


			// Monoceros summon with Dash and Spell4 costs 20 magic, 15 with reduction 1, or 5 with
			// reduction 2, and has a 1.5 s cooldown. It is not allowed in the Challenge scene.
			if(Input.GetButtonDown("Spell4") && Input.GetButton("Dash") && monocerosSummonGot && shiftComboRunning==false && summonTimer <= 0){

				if (SceneManager.GetActiveScene().name != "Challenge") {

					if ((magicCostReduction == 2 && playerMagicTotal >= 5) || ((magicCostReduction == 1 && playerMagicTotal >= 15) || playerMagicTotal >= 20)) {
					
						if (magicCostReduction == 2) {
							playerMagicTotal -= 5;
						} else if (magicCostReduction == 1) {
							playerMagicTotal -= 15;
						} else {
							playerMagicTotal -= 20;
						}

						UpdateMagicBar ();

						if (grounded) {
							anim.Play ("Armature|AttackPose");
						} else {
							anim.Play ("Armature|AirAttack");
						}

						shiftComboRunning = true ;
						CastingEffect ();
						summonTimer = 1.5f ;

						MonocerosSummonSpell (null);

					} else {
						NoMagicLeft ();
					}
				} else {
					NoMagicLeft () ;
				}
			}

			// Footstep cadence: three steps 0.12 s apart (0.08 when dashing), then the fourth step
			// resets the count and waits 0.2 s (0.15 dashing). Example: totalSteps goes 0→1→2→3→4,
			// and the same frame resets it to 0 with the longer wait.
			if (grounded && stepTimer <= 0 && moving && BarrelSpin.activeInHierarchy==false && RouletteScreen.activeInHierarchy==false && RouletteScreen2.activeInHierarchy==false) {


				if (totalSteps <= 3) {
					totalSteps++;

					stepTimer = 0.12f ;

					if (Dash) {
						stepTimer = 0.08f ;
					}

				} 

				if (totalSteps > 3) {
					totalSteps = 0 ;
					stepTimer = 0.2f ;

					if (Dash) {
						stepTimer = 0.15f ;
					}
				}

				if (moving == false) {
					totalSteps = 0 ;
				}


				// The four step sounds cycle in order 1→2→3→4. Each needs the previous flag set,
				// and step1 needs step4. Dashing plays them louder. Dashing also spawns three
				// extra dust puffs.
				if (StepSound1 != null && step1 == false && step4) {
					step1 = true;
					step2 = false;
					step3 = false;
					step4 = false;

					if (Dash==false) {
						audioSource.PlayOneShot (StepSound1, 0.2F);
					}

					if (Dash) {
						audioSource.PlayOneShot (StepSound1, 0.3F);
					}
				}

				if (StepSound2 != null && step2 == false && step1) {
					step1 = false;
					step2 = true;
					step3 = false;
					step4 = false;

					if (Dash==false) {
						audioSource.PlayOneShot (StepSound2, 0.2F);
					}

					if (Dash) {
						audioSource.PlayOneShot (StepSound2, 0.3F);
					}
				}

				if (StepSound3 != null && step3 == false && step2) {
					step1 = false;
					step2 = false;
					step3 = true;
					step4 = false;

					if (Dash==false) {
						audioSource.PlayOneShot (StepSound3, 0.8F);
					}

					if (Dash) {
						audioSource.PlayOneShot (StepSound3, 1F);
					}

				}

				if (StepSound4 != null && step4 == false && step3) {
					step1 = false;
					step2 = false;
					step3 = false;
					step4 = true;

					if (Dash==false) {
						audioSource.PlayOneShot (StepSound4, 0.8F);
					}

					if (Dash) {
						audioSource.PlayOneShot (StepSound4, 1F);
					}

				}

				StepDust.transform.position = transform.position;
				Instantiate (StepDust);

				if (Dash) {
					Instantiate (StepDust);
					Instantiate (StepDust);
					Instantiate (StepDust);
				}
			}

			// Hit animations and frost clear the hit flags and stop any hover.
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|hit1") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|hit2") || Frost) {
				hit1 = false ;
				hit2 = false ;
				stayOnAirTimer = 0 ;
			}

			if (miniGameEffect && miniGame == false) {
				miniGameEffect = false ;
			}

		}

		// Falling below y -100 counts as defeat wherever the player is.
		if (transform.position.y <= -100) {
			PlayerDefeated () ;
		}
			
		// Respawn sequence in three stages, each 1 s apart through respawnDelay. Stage one places
		// the continue marker; stage two sends Ashes down; stage three heals and moves the player.
		if (respawnRoutine0) {
			
			if (respawnRoutine0 && respawnRoutine1 == false) {

				// On story step 7, respawn points at or below the start height are raised to 20
				// units above it.
				if (PlayerPrefs.GetInt ("StoryPart") == 7) {
					if (startPosition.y >= lastGroundedPosition2.y || startPosition.y >= lastGroundedPosition3.y) {
						lastGroundedPosition2.y = startPosition.y + 20 ;
						lastGroundedPosition3.y = startPosition.y + 20 ;
					}
				}

				if (PlayerPrefs.GetInt ("StoryPart") == 9 && ScutumPlatformMovement.scutumPlatformPosition != Vector3.zero) {
					EyeCatcherToContinue.transform.position = ScutumPlatformMovement.scutumPlatformPosition + new Vector3 (-80, 150, 150);
					Instantiate (EyeCatcherToContinue);
				} else {
					// The later-z checkpoint is preferred: lastGroundedPosition3 wins when set and
					// further along z than lastGroundedPosition2.
					if (lastGroundedPosition3 != Vector3.zero && lastGroundedPosition2.z < lastGroundedPosition3.z) {
						EyeCatcherToContinue.transform.position = lastGroundedPosition3;
						Instantiate (EyeCatcherToContinue);
					} else {
						EyeCatcherToContinue.transform.position = lastGroundedPosition2;
						Instantiate (EyeCatcherToContinue);
					}
				}

				respawnDelay = 1 ;

				respawnRoutine1 = true ;
			}


			if (respawnDelay <= 0 && respawnRoutine1 && respawnRoutine2==false) {
				ashesComeDown = true ;
				respawnDelay = 1 ;

				respawnRoutine2 = true ;
			}

			// Final stage: life and magic are refilled to their maxima, never lowered. Safe
			// platforms are placed 10 units under the checkpoints. The player is teleported there
			// (or to the Scutum platform on story step 9), and control, frost and defeat flags are
			// reset.
			if (respawnDelay <= 0 && respawnRoutine2) {

				respawnRoutine0 = false ;
				respawnRoutine1 = false ;
				respawnRoutine2 = false ;

				offDirection = Vector3.zero ;
				verticalVelocity = 0 ;

				audioSource.PlayOneShot (LifeSound, 0.6F);
				if (playerLifeTotal < playerMaxLife) {
					playerLifeTotal = playerMaxLife ;
				}
				UpdateLifeBar ();

				if (playerMagicTotal < playerMaxMagic) {
					playerMagicTotal = playerMaxMagic ;
				}
				UpdateMagicBar ();

				anim.Play ("Armature|getup1") ;
					
				SafePlatform.transform.position = lastGroundedPosition2 + new Vector3(0, -10, 0) ;
				Instantiate (SafePlatform) ;

				if (lastGroundedPosition3 != Vector3.zero && lastGroundedPosition2.z < lastGroundedPosition3.z) {
					SafePlatform.transform.position = lastGroundedPosition3 + new Vector3(0, -10, 0) ;
					Instantiate (SafePlatform) ;
				} else {
					SafePlatform.transform.position = lastGroundedPosition2 + new Vector3(0, -10, 0) ;
					Instantiate (SafePlatform) ;
				}

				if (PlayerPrefs.GetInt ("StoryPart") == 9 && ScutumPlatformMovement.scutumPlatformPosition != Vector3.zero) {
					InstantDisplace (ScutumPlatformMovement.scutumPlatformPosition + new Vector3 (-80, 150, 150));
					ExtraLifeEffect.transform.position = ScutumPlatformMovement.scutumPlatformPosition + new Vector3 (-80, 150, 150) ;
					Instantiate (ExtraLifeEffect);
				} else {
					if (lastGroundedPosition3 != Vector3.zero && lastGroundedPosition2.z < lastGroundedPosition3.z) {
						InstantDisplace (lastGroundedPosition3);
					} else {
						InstantDisplace (lastGroundedPosition2);
					}
					ExtraLifeEffect.transform.position = lastGroundedPosition2 ;
					Instantiate (ExtraLifeEffect);

					if (lastGroundedPosition3 != Vector3.zero && lastGroundedPosition2.z < lastGroundedPosition3.z) {
						ExtraLifeEffect.transform.position = lastGroundedPosition3 ;
						Instantiate (ExtraLifeEffect);
					} else {
						ExtraLifeEffect.transform.position = lastGroundedPosition2 ;
						Instantiate (ExtraLifeEffect);
					}
				}

				EnableControlsBack () ;

				Frost = false ;

				PlayerDefeatedCalled = false ;
				DefeatedSound = false ;
			}

		}
			

		// Frozen in the air: upward speed is removed and gravity pulls the player along
		// FrostDirection. Scaled delta time applies above timeScale 0.9 and unscaled delta time
		// below 1.
		if (Frost && grounded == false) {

			verticalVelocity = Mathf.Clamp (verticalVelocity, -150, 0);
			// Apply gravity
			if (Time.timeScale > 0.9f) {
				verticalVelocity -= gravity * Time.deltaTime;
			}

			if (Time.timeScale < 1f) {
				verticalVelocity -= gravity * Time.unscaledDeltaTime;
			}

			FrostDirection.y = verticalVelocity ;

			if (grounded == false && Time.timeScale > 0.9f && preventWalkTimer <= 0) {
				Move (FrostDirection * Time.deltaTime);
			}
		}


		// someInput becomes true on any key press or beam input and is never cleared here.
		if (Input.anyKeyDown || (Input.GetButton ("Spell2") && particleBeam || (BeamJoystick != null && BeamJoystick.InputDirection != Vector3.zero))) {
			
			someInput = true ;
		}
			
		// Control returns only outside launched, fall-down, get-up and wall-hit clips, mini-games
		// and stories. The next check can take it away again in the same frame, and that check
		// wins.
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lauched")==false) {
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|falldown") == false) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|getup1") == false) {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|wallHit")==false && miniGame==false && TellingStory==false) {
						canControl = true;
					}

				}
			}
		}

		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|lauched") || miniGame || CameraFollow3.EyecatcherTimer > 0 || anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|falldown")) {
			canControl = false;
			Dash = false ;

		}

		// Without control, movement, hover and both horns are shut off.
		if (canControl==false) {
			moving = false;
			stayOnAirTimer = 0 ;
			horn.SetActive(false);
			megaHorn.SetActive (false);
		}
			
		if (CameraFollow3.EyecatcherTimer > 0) {

			showPuzzle = false ;
		}


		// The dodge roulette closes on pause, hit stun, launch, death, loss of control, or nearly
		// any action button press.
		if (Time.timeScale <= 0 || hit1 || hit2 || launched || playerLifeTotal <= 0 || canControl==false || Input.GetButtonDown("Spell2") || Input.GetButtonDown("Spell3") || Input.GetButtonDown("Spell4") || Input.GetButtonDown ("Special") || Input.GetButtonDown ("Asterism") || Input.GetButtonDown ("Jump") || Input.GetButtonDown ("Meteor") || Input.GetButtonDown("Next") || (Input.GetButton ("Dash") && Input.GetButtonDown ("Meteor"))) {
			RouletteOff (false);
		}

		if (miniGame && ExitMiniGameReminder != null && TellingStory==false) {
			ExitMiniGameReminder.SetActive(true) ;
		}

		if (miniGame==false && ExitMiniGameReminder != null) {
			ExitMiniGameReminder.SetActive(false) ;
		}

		// Jump, or a story starting, leaves the mini-game and resets every ruin decoder.
		if (Input.GetButtonDown("Jump") || TellingStory) {

			if (miniGame) {
				spellFail = false ;
				miniGame = false ;
				miniGameEffect = false ;
				stayOnAirTimer = 0 ;

				Ruin1Decoder = false ;
				Ruin2Decoder = false ;
				Ruin3Decoder = false ;
				Ruin4Decoder = false ;
				LastRuinDecoder = false ;
			}
		}

		// A mini-game also ends when the animation leaves Still and Run, such as when the player
		// is hit.
		if (miniGame) {
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Still") == false) {
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Run") == false) {

					miniGame = false ;
					miniGameEffect = false ;
				}
			}

		}

		// A failed spell throws the player: launched, 3 s of air time, jumpForce upward, and
		// knockback at run speed toward centerpoint. The mini-game and decoders are reset and
		// Ashes is told to take off.
		if (spellFail) {
			launched = true ;
			onAirTimer = 3 ;

			verticalVelocity = jumpForce ;

			offDirection = (centerpoint.transform.position - transform.position).normalized;
			offDirection *= runSpeed ;

			spellFail = false ;
			miniGame = false ;
			miniGameEffect = false ;
			stayOnAirTimer = 0 ;

			Ruin1Decoder = false ;
			Ruin2Decoder = false ;
			Ruin3Decoder = false ;
			Ruin4Decoder = false ;
			LastRuinDecoder = false ;

			AshesTakeOff = true ;
		}


		// Uncontrolled or launched: gravity and the knockback vector drive a separate Move.
		// Vertical knockback is zeroed when frozen or grounded.
		if (canControl==false || launched) {

			AshesTakeOff = true ;

			if (playerLifeTotal > 0) {
				verticalVelocity = Mathf.Clamp (verticalVelocity, -150, 100);
				// Apply gravity
				if (Time.timeScale > 0.9f) {
					verticalVelocity -= gravity * Time.deltaTime;
				}

				if (Time.timeScale < 1f) {
					verticalVelocity -= gravity * Time.unscaledDeltaTime;
				}
			}

			offDirection.y = verticalVelocity ;

			if (Frost || grounded) {
				offDirection.y = 0 ;
			}
				

			if (grounded==false && Time.timeScale > 0.9f && preventWalkTimer <= 0) {
				Move (offDirection * Time.deltaTime);
			}

			// Horizontal knockback shrinks by 0.1 per axis each frame, so the decay depends on
			// frame rate. Example: an x of 30 drops to 29.9, then 29.8.
			if (offDirection != Vector3.zero) {
				stayOnAirTimer = 0 ;

				if (offDirection.x > 0) {
					offDirection.x -= 0.1f ;
				}

				if (offDirection.x < 0) {
					offDirection.x += 0.1f ;
				}

				if (offDirection.z > 0) {
					offDirection.z -= 0.1f ;
				}

				if (offDirection.z < 0) {
					offDirection.z += 0.1f ;
				}
			}
		}

		// Air juggling: attacking within 30 units of a hit enemy in the air gives a small downward
		// speed of -5 and tops the hover timer up to at most 0.2 s. It also restores the air dash.
		if (ClosestEnemy (false) != null && currentTargetObject != null && EnemyScript.enemyHit && Vector3.Distance (transform.position, ClosestEnemy (false).transform.position) < 30) {
			if (attacking || BarrelSpin.activeInHierarchy) {
				if (grounded == false && hit1 == false && hit2 == false && launched==false) {

					if (currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false) {

						if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|jump2")==false && jump==false && jumpTimer <= 0) {
							verticalVelocity = -5 ;
						}
					}

					if (currentTargetObject.transform.parent.name.Contains ("AsterismTarget") == false && totemCheck==false) {
						stayOnAirTimer += 0.2f ;
						stayOnAirTimer = Mathf.Clamp (stayOnAirTimer, 0, 0.2f);
						canAirDash = true ;
					}
				}
			}
		}
			

		// Animator speed is reset to 1 each frame. It is 1.35 while dash-running and 0 when
		// frozen; spikes leave it untouched.
		if (Frost==false && ContextScript.spikes == false) {
			anim.speed = 1;
		}

		if (Frost == false && ContextScript.spikes == false && Dash) {
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|Run")) {
				anim.speed = 1.35f;
			}
		}


		if (Frost) {
			anim.speed = 0 ;
			// Freezing spawns a defrost aid once per freeze. It deals 20 damage unless the player
			// is protected, in asterism, under an eyecatcher or casting a singularity.
			if (defrostAid == false) {
				defrostAid = true ;

				Instantiate (DefrostAid) ;

				if (noDamageTimer <= 0 && isDoingAsterism == false && CameraFollow3.EyecatcherTimer <= 0 && singularityTimer <= 0) {
					ChangePlayerHealth (-20) ;
				}
			}

		}
			

		// PlayerDefeated runs on every frame life is at or below 0, not once.
		if (playerLifeTotal <= 0) {
			moving = false ;
			PlayerDefeated () ;
		}

		// A dead player who starts to get up is forced back into the lying clip.
		if (playerLifeTotal <= 0) {
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Armature|getup1")) {
				anim.Play ("Armature|lied1") ;
			}
		}


		// The moon count is clamped at 0; with no moons left, the corrupted comet flag is cleared.
		if (numberOfMoons < 0) {
			numberOfMoons = 0 ;
		}

		if (numberOfMoons == 0 && hasCorruptedComet) {
			hasCorruptedComet = false ;
		}
			


		// attacking is true while Spell3 (with energy and singularity), Spell2 (with the beam), or
		// Spell1 is held; Spell1 counts during barrel spin only in the air. The last attack time
		// is stored in magicRegenTimer.
		if (Input.GetButton ("Spell3") && energyTotal > 0 && singularity || Input.GetButton ("Spell2") && particleBeam || (Input.GetButton ("Spell1") && (barrelSpin==false || (barrelSpin && grounded==false)))) {
			attacking = true ;

			topHudVisibilityTimer = 4 ;
			strafingOffTimer = 0 ;

			magicRegenTimer = Time.time ;
		} else {
			attacking = false;
		}


		// Moon breaker fires on an S press in the frenzy window, without Dash, or on Meteor
		// without Dash when the roulette is off.
		if ((Input.GetKeyDown (KeyCode.S) && Input.GetButton("Dash")==false && playerLifeTotal > 0 && canControl && FrenzyTimer > 0 && FrenzyTimer < 3.75f && RouletteEnabled) || (RouletteEnabled==false && playerLifeTotal > 0 && canControl  && Input.GetButton ("Dash")==false && Input.GetButtonDown("Meteor"))) {

			MoonBreakerSpell () ;
		}

		// Monoceros rage: holding Special with Dash charges it. Releasing Dash with more than 10
		// build-up cancels. Releasing Special while Dash is held fires at 20 or more build-up and
		// cancels between 11 and 19.
		if (playerLifeTotal > 0 && canControl && MonocerosMultiplier <= 1 && Input.GetButton("Special") && Input.GetButton("Dash") && shiftComboRunning==false && monocerosRageGot) { 

			shiftComboRunning = true ;

			MonocerosCharging = true; 
		} else {	
			if (MonocerosCharging && MonocerosBuildUp > 10 && MonocerosMultiplier <= 1 && Input.GetButton ("Dash") == false) {
				CancelMonocerosRage ();
			}

			if (MonocerosCharging && MonocerosBuildUp > 10 && Input.GetButton("Dash") && playerLifeTotal > 0 && canControl && Time.timeScale > 0) {
				if (MonocerosBuildUp >= 20) {
					MonocerosCharging = false ;

					if (MonocerosBuildUp > 10) {
						// On firing, the multiplier comes from the build-up and the build-up gains
						// 35. Example: a build-up of 30 gives a multiplier of 3 and 65 build-up. A
						// 0.5 s slow motion and blast follow.
						MonocerosMultiplier = MonocerosBuildUp / 10 ;
						MonocerosBuildUp += 35 ;
					} else {
						MonocerosMultiplier = 1 ;
					}

					message.Clear();
					message.Append ("Temporary Damage Multiplier x");
					message.Append (MonocerosMultiplier.ToString());
					message.Append ("!");
					context = message.ToString ();
					Instantiate(NoDamageTookMessage);


					EventHorizonBlast.transform.position = transform.position ;
					Instantiate (EventHorizonBlast);
					audioSource.PlayOneShot (EventHorizonSound, 1F); 

					slowMotionTimer = 0.5f ;
				} else {
					CancelMonocerosRage () ;
				}



				UpdateLevel () ;
			}


		}

		// When build-up falls to 10 or less, the multiplier returns to 1. The light intensity is
		// restored, with a stored 0 treated as 1.
		if (MonocerosBuildUp <= 10 && MonocerosMultiplier > 1) {
			MonocerosMultiplier = 1 ;
			UpdateLevel () ;

			if (lightValue == 0) {
				lightValue = 1 ;
			}

			if (directionalLight.transform.GetChild (4).GetComponent <Light> ().intensity != lightValue && lightValue > 0) {
				directionalLight.transform.GetChild (4).GetComponent <Light> ().intensity = lightValue;
			}
		}
		if (MonocerosMultiplier < 1) {
			MonocerosMultiplier = 1 ;
		}

		// While the multiplier is above 1, lightning pulses every 0.2 s when dashing, otherwise
		// every 0.5 s. The red pulse is parented to the player, so its prefab position acts as a
		// local offset.
		if (MonocerosMultiplier > 1 && lightningEffectTimer <= 0) {
			if (Dash) {
				lightningEffectTimer = 0.2f ;

			} else {
				lightningEffectTimer = 0.5f ;
			}

			if (moving == false && grounded && MonocerosCharging) {
				RedPulseEffect.transform.position = Vector3.zero + redPulseDisplace;
			} else {
				RedPulseEffect.transform.position = Vector3.zero ;
			}
			Instantiate (RedPulseEffect, transform);

			LightningEffect.transform.position = transform.position ;
			Instantiate (LightningEffect);

		}




		// A destroyed moon makes the moons rebuild from the current colour.
		if (MoonGotDestroyed) {
			SetMoons (moonColor);
		}
			
		CameraViewObjectCulling ();

		// With enemies listed, the HUD stays visible. A destroyed first entry empties the list,
		// and EnemyFaced runs again to refresh it.
		if (enemyList.Count()>0) {
			topHudVisibilityTimer = 4 ;

			if (enemyList [0] == null) {
				enemyList.Clear () ;
			}
			EnemyFaced ();
		}

		// The enemy list is dropped when it no longer matches the dot-product list, or when
		// paused.
		if (enemyList.Count != listOfEnemyDotProducts.Count || Time.timeScale == 0) {
			enemyList.Clear () ;
		}

	}
}
