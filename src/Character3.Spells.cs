/*
 * Runs the player character's spells and special attacks: the dash slash, the magic beam, the
 * dodge roulette window, singularity, the event-horizon toggle, moon breaker and comet shower,
 * plus getting frozen by ice particles. Most effects are spawned by moving and turning a template
 * object, then calling Instantiate on it. The methods share character state: playerMagicTotal and
 * magicCostReduction set the costs, while numberOfMoons, eventHorizonActive and energyTotal pick
 * which prefab variant appears. Aimed spells call AimTarget, then may replace targetPosition with
 * an enemy from EnemyFaced, which is queried again only when autoTargetTimer has run out, and
 * derive aimDirection from spellPoint.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Character3 : MonoBehaviour {

	/// <summary>
	/// Passes through the current target when it is within 100 units of the body centre:
	/// InstantDisplace gets a point 10 units short of the target, then Slash1 runs, then
	/// InstantDisplace gets a point 5 units past it. Move then gets the offset from the current
	/// position to a point 2 units short of the target. With no target, or one farther away, only
	/// the swing animation plays.
	/// </summary>
	public void DashSlash()
	{
		strafing = false;
		dashStrikeTimer = 0f;
		if (currentTargetObject != null) {
			Vector3 position1 = currentTargetObject.transform.position;
			// Distance is measured from the body centre (position plus toCenter), not from the
			// feet.
			if (Vector3.Distance (position1, transform.position + toCenter) < 100f) {
				Vector3 dir1 = (position1 - (transform.position + toCenter)).normalized;
				Vector3 position2 = dir1 * 10f;
				InstantDisplace (position1 - position2);
				Slash1 ();
				position2 = position1 + (dir1 * 5f);
				InstantDisplace (position2);
				dir1 = dir1 * 2f;
				Move (position1 - dir1 - transform.position); 
				lockMassEjection = true;
			}
			else {
				anim.Play ("Armature|swing");
			} 
		}
		else {
			anim.Play ("Armature|swing");
		} 
	}

	public void DashAscension()
	{
		RageAscension ();
	}

    /// <summary>
    /// Places the PushSlash template at the given point and spawns a copy. During a dodge the sound
    /// is skipped and the copy is kept in SnapAshesToObject.
    /// </summary>
    private void PushSlash1(Vector3 position)
    {
        Vector3 direction;
        if (!dodge)
        {
            PlayWithRandomPitch(massejection, 2f);
        }
        CastingEffect();
        PushSlash.transform.position = position;
        if (currentTargetObject != null)
        {
            if (!totemCheck && currentTargetObject != null)
            {
                // The target is expected to have a parent transform. If the parent's name contains
                // AsterismTarget, or totemCheck is set, the slash faces the character's forward
                // instead of the target.
                if (!(currentTargetObject.transform.parent.name).Contains("AsterismTarget"))
                {
                    onAirTimer = 0.2f;
                    // Subtracting toCenter here gives the direction from the body centre to the
                    // target, since target - toCenter - position equals target - (position +
                    // toCenter).
                    direction = (currentTargetObject.transform.position - toCenter - transform.position).normalized;
                    PushSlash.transform.forward = direction;
                }
                else
                {
                    PushSlash.transform.forward = transform.forward;
                }
            }
            else
            {
                PushSlash.transform.forward = transform.forward;
            }
        }
        else
        {
            PushSlash.transform.forward = transform.forward;
        }

        if (dodge)
        {
            SnapAshesToObject = Instantiate(PushSlash);
        }
        else
        {
            Instantiate(PushSlash);
        }

        // Moves the character forward by one frame's step at twice runSpeed.
        Move(transform.forward * runSpeed * 2f * Time.deltaTime);
    }


	/// <summary>
	/// Beam is refused in the scene named Challenge and while equipment is carried or mounted on an
	/// enemy. In that case only the no-magic feedback may play.
	/// </summary>
	public void Beam(Vector3 target)
	{
		if (SceneManager.GetActiveScene ().name != "Challenge" && equipBeingCarried == null && equipMountedOnEnemy == null) {
				
				AimTarget ();

				// Minimum magic needed to fire: 3 normally, 2 with magicCostReduction 1, 1 with
				// reduction 2. Any amount works while priorityTarget is set.
				if (playerMagicTotal >= 3 || (playerMagicTotal > 1 && magicCostReduction == 1) || (playerMagicTotal > 0 && magicCostReduction == 2) || priorityTarget != null) {
					// While either roulette screen is open nothing fires and control drops to the
					// no-magic check below.
					if (!RouletteScreen.activeInHierarchy && !RouletteScreen2.activeInHierarchy) {
						moonShot1 = true;
						moonShot2 = true;
						moonShot3 = true;
						chargeEffect = false;
						if (chargedBeamTimer >= chargedTime) {
							chargedShot = true;
						}
						// The nested tests come down to one rule: the charge timer resets whenever
						// Dash is not held, whatever chargedBeamGot is.
						if (!chargedBeamGot || !Input.GetButton ("Dash")) {
							if (!Input.GetButton ("Dash")) {
								chargedBeamTimer = 0f;
							} 
						}
						// Base cost: 1 with reduction 2, 4 + numberOfMoons with reduction 1,
						// otherwise 4 + numberOfMoons + extraDamage capped at 10. For example, 2
						// moons and extraDamage 5 give 11, so 10 is taken.
						if (magicCostReduction == 2) {
							playerMagicTotal -= 1;
						} 
						else if (magicCostReduction == 1) {
							playerMagicTotal -= 4 + numberOfMoons;
						}
						else {
							if (4 + numberOfMoons + extraDamage > 10) {
								playerMagicTotal -= 10;
							} 
							else {
							playerMagicTotal -= 4 + numberOfMoons + extraDamage;
							}
						}
						// A charged shot adds 20, 10 or 2 outside the event horizon, and 50, 25 or
						// 5 inside it, again by cost reduction.
						if (chargedShot && !eventHorizonActive) {
							if (magicCostReduction == 2) {
								playerMagicTotal -= 2;
							}
							else if (magicCostReduction == 1) {
								playerMagicTotal -= 10;
							}
							else {
								playerMagicTotal -= 20;
							} 
						}
						if (chargedShot && eventHorizonActive) {
							if (magicCostReduction == 2) {
								playerMagicTotal -= 5;
							}
							else if (magicCostReduction == 1) {
								playerMagicTotal -= 25;
							}
							else {
								playerMagicTotal -= 50;
							} 
						}
						UpdateMagicBar ();
						beamAttackDelay = 0.12f;
						// A zero target means no explicit point was given, so the shot auto-aims.
						// Any other value is used directly.
						if (target == Vector3.zero) {
							if (priorityTarget == null) {
								if (enemyList.Count > 0) {
									// EnemyFaced is called again only once autoTargetTimer has run
									// down, and each call sets it back to 0.5 s. Results named
									// AsterismTarget or with a root name containing Star are
									// dropped.
									if (autoTargetTimer <= 0f) {									
										autotarget = EnemyFaced ();
										if (autotarget != null) {
											if(autotarget.name.Contains("AsterismTarget") || autotarget.transform.root.name.Contains("Star")) {
												autotarget = null;
											}												
										}										
										autoTargetTimer = 0.5f;
									}
									// If there is no auto-target, or it is 400 units or more away,
									// the beam aims at whatever targetPosition already holds.
									if (autotarget != null && Vector3.Distance (transform.position, autotarget.transform.position) < 400f) {
										// Enlarged enemies have the centre offset scaled with
										// them; a scale.x of 3 aims at 3 × toCenter above the
										// pivot. The listed root names always get the plain
										// offset.
										if (autotarget.transform.localScale.x > 1f && !autotarget.transform.root.name.Contains("Star") && !autotarget.transform.root.name.Contains("Vulpecula") && !autotarget.transform.root.name.Contains("Scutum") && !autotarget.transform.root.name.Contains("Orion") && !autotarget.transform.root.name.Contains("Ashes")) {
											targetPosition = autotarget.transform.position + toCenter * autotarget.transform.localScale.x;
										} else {
											targetPosition = autotarget.transform.position + toCenter;
										}
										aimDirection = (targetPosition - spellPoint.transform.position).normalized;
									} else {
										aimDirection = (targetPosition - spellPoint.transform.position).normalized;
									}
								} else {
									aimDirection = (targetPosition - spellPoint.transform.position).normalized;
								}
							} 
							else {
								aimDirection = (targetPosition - spellPoint.transform.position).normalized;
							} 
						} 
						else {
							targetPosition = target;
							aimDirection = (targetPosition - spellPoint.transform.position).normalized;
						} 
						magicMissileTarget = targetPosition;
						PlayerAim = MainCamera.forward;
						// The Still pose is forced only when the character is idle: no axis input,
						// grounded, alive, and no singularity, recoil delay or barrel spin active.
						if (!BarrelSpin.activeInHierarchy && playerLifeTotal > 0f && Input.GetAxisRaw ("Horizontal") == 0f && Input.GetAxisRaw ("Vertical") == 0f && grounded && singularityTimer <= 0f && beamRecoilAnimDelay <= 0f) {
							anim.Play ("Armature|Still");
						} 
						if (grounded) {
							BeamDust.transform.position = transform.position;
							BeamDust.transform.forward = -aimDirection;
							Instantiate (BeamDust);
						} 
						CastingEffect ();
                        // In the event horizon with no energy left, a charged shot is downgraded
                        // to a normal one.
                        if (eventHorizonActive && energyTotal <= 0) {
                            chargedShot = false;
                        }
							// A charged shot spawns ShiftBeam1, or ShiftBeam2 when the event
							// horizon has energy. Holding Spell2 with particleBeam then drains 500
							// energy.
							if (chargedShot && chargedBeamGot) {
								if (!eventHorizonActive || (eventHorizonActive && energyTotal <= 0)) {
									audioSource.PlayOneShot (ChargedBeamSound, 3f);
									ShiftBeam1.transform.position = spellPoint.transform.position;
									ShiftBeam1.transform.forward = aimDirection;
									Instantiate (ShiftBeam1);
									chargedBeamTimer = 0f;
								} 
								if (eventHorizonActive && energyTotal > 0) {
									if (Input.GetButton ("Spell2") && particleBeam) {
										UpdateEnergy (-500);
									}
									audioSource.PlayOneShot (ChargedBeamSound, 3f);
									ShiftBeam2.transform.position = spellPoint.transform.position;
									ShiftBeam2.transform.forward = aimDirection;
									Instantiate (ShiftBeam2);
									chargedBeamTimer = 0f;
								} 
							} 
							else if (!chargedBeamGot || chargedBeamGot && !Input.GetButton ("Dash")) {
								// An uncharged shot spawns BeamCharged2 when event-horizon energy
								// remains (draining 100 with Spell2 and particleBeam), and Beam1
								// otherwise.
								if (eventHorizonActive && energyTotal > 0) {
									if (Input.GetButton ("Spell2") && particleBeam) {
										UpdateEnergy (-100);
									}
									audioSource.PlayOneShot (ChargedBeamSound, 3f);
									BeamCharged2.transform.position = spellPoint.transform.position;
									BeamCharged2.transform.forward = aimDirection;
									Instantiate (BeamCharged2);
								} 
								if (!eventHorizonActive || (eventHorizonActive && energyTotal <= 0)) { 
									audioSource.PlayOneShot (BeamSound, 0.2f);
									Beam1.transform.position = spellPoint.transform.position;
									Beam1.transform.forward = aimDirection;
									Instantiate (Beam1);
								} 
							}
						// Clearing the flag makes the next call judge the charge again from
						// chargedBeamTimer alone.
						chargedShot = false;
						return;
					} 
				} 
					// Reached when the beam was unaffordable or a roulette screen was open. The
					// feedback plays only below 3 magic with no priority target.
					if (noMagicEffect <= 0f && playerMagicTotal < 3 && priorityTarget == null) {
						NoMagicLeft ();
					} 
		} 
		else {
			if (noMagicEffect <= 0f && equipBeingCarried == null) {
				NoMagicLeft ();
			} 
		} 
	}

	/// <summary>
	/// EnemyDodged must be set before this call, because its root name picks the screen:
	/// RouletteScreen2 for names containing EnemyBody, RouletteScreen otherwise. refrostTimer of 1
	/// s briefly stops ice from freezing the character again.
	/// </summary>
	public void RouletteOn()
	{
		refrostTimer = 1f;
		FrenzyOffTimer = 0f;
		// With the roulette option on, the dodge opens the Frenzy window in which W A S D cast.
		if (RouletteEnabled) {
			Frenzy = true;
			FrenzyTimer = 4f;
		}
		if ((EnemyDodged.transform.root.name).Contains("EnemyBody")) {
			RouletteScreen2.SetActive (true);
		} else {
			RouletteScreen.SetActive (true);
		}
	}

	/// <summary>
	/// Does nothing unless dodgeDelayTimer is at most 0.8 or the caller forces it through
	/// dodgeOptionSelected. When it runs, it clears the whole dodge state: shadows, target, camera,
	/// Frenzy, screens and slow motion.
	/// </summary>
	public void RouletteOff(bool dodgeOptionSelected = false)
	{
        if (dodgeDelayTimer <= 0.8f || dodgeOptionSelected)
        {          
            if (DodgeShadowsObject != null)
            {
                Destroy(DodgeShadowsObject);
            }
            dashStrikeTimer = 0f;
            EnemyDodged = null;
            ShoulderCamera = false;
            Frenzy = false;
            FrenzyTimer = 0f;
            RouletteScreen.SetActive(false);
            RouletteScreen2.SetActive(false);
            dodge = false;
            slowMotionTimer = 0f;
        }
    }

	public void SingularitySpell()
	{
		// Needs the singularity flag, no active hits or launch, and an expired singularityLimit.
		// There is no affordability check; the 80, 40 or 8 cost is clamped so magic stops at 0.
		if (singularity && !hit1 && !hit2 && !launched && singularityLimit <= 0f) {
				singularityTimer = 2f;
				slowMotionTimer = 0.5f;
				refrostTimer = 2f;
				singularityDissolveEffect = true;
				if (magicCostReduction == 2) {
					playerMagicTotal -= 8;
				} 
				else if (magicCostReduction == 1) {
					playerMagicTotal -= 40;
				}
				else {
					playerMagicTotal -= 80;
				}
				if (playerMagicTotal < 0) {
					playerMagicTotal = 0;
				}
				UpdateMagicBar ();
				if (grounded) {
						anim.Play ("Armature|AttackPose");
				} 
				// A MonocerosMultiplier above 9 adds a lightning storm at the character.
				if (MonocerosMultiplier > 9) {
					LightningStorm.transform.position = transform.position;
					Instantiate (LightningStorm);
				} 
				// Variant by moons: 0 uses singularityObject, 1 uses singularityObject2, 2 or more
				// uses singularityObject3. Event-horizon energy also forces object 3, so 1 moon
				// with energy activates only object 3.
				if (numberOfMoons < 1) {
                    if (!eventHorizonActive || (eventHorizonActive && energyTotal <= 0))
                    {
                        singularityObject.SetActive(true);
                    }
				}
				if (numberOfMoons == 1) {
					if (!eventHorizonActive || (eventHorizonActive && energyTotal <= 0)) {
						singularityObject2.SetActive (true); 
					}
				} 
				if (numberOfMoons > 1 || (eventHorizonActive && energyTotal > 0)) {
					singularityObject3.SetActive (true);
				} 
		} 
	}

	public void EventHorizonSpell()
	{		
		// The two blocks need opposite values of eventHorizonActive and eventHorizonNotActive, so
		// at most one runs per call. This one switches the event horizon off and restores the day
		// skybox and fog.
		if (eventHorizon && eventHorizonActive && !eventHorizonNotActive && !eventHorizonButtonHold) {
			PhasingEffectScript.PhasingEffectFunction ();
			RenderSettings.skybox = SunDaySkybox;
			RenderSettings.fog = true;
			// The original coat material comes back only when starlight is off.
			if (!starlight) {
				coat.GetComponent<Renderer> ().material = coatMaterialOriginal;
			}
			CastingEffect ();
			eventHorizonActive = false;
			eventHorizonValue = eventHorizonActive;
			// Deactivating and then reactivating the aura makes its enable-time behaviour play
			// again.
			EventHorizonAura.SetActive (false);
			EventHorizonAura.SetActive (true);
			EventHorizonBlast.transform.position = transform.position;
			Instantiate (EventHorizonBlast);
			audioSource.PlayOneShot (EventHorizonSound, 1f);
			if (!moving && grounded) {
				anim.Play ("Armature|AttackPose");
			} 
			UpdateLevel ();
		}
		// Switches the event horizon on: black-hole skybox, no fog, the alternate coat and the
		// second directional light.
		if (eventHorizon && !eventHorizonActive && eventHorizonNotActive && !eventHorizonButtonHold) {
			PhasingEffectScript.PhasingEffectFunction ();
			RenderSettings.skybox = BlackholeSkybox;
			RenderSettings.fog = false;
			coat.GetComponent<Renderer> ().material = coatMaterialEH;
			CastingEffect ();
			eventHorizonActive = true;
			eventHorizonValue = eventHorizonActive;
			EventHorizonAura.SetActive (false);
			EventHorizonAura.SetActive (true);
			EventHorizonBlast.transform.position = transform.position;
			Instantiate (EventHorizonBlast);
			audioSource.PlayOneShot (EventHorizonSound, 1f);
			directionalLight.SetActive (false);
			directionalLight2.SetActive (true);
			if (!moving && grounded) {
				anim.Play ("Armature|AttackPose");
			} 

			UpdateLevel ();
		}
	}

	public void MoonBreakerSpell() 
	{
		// Needs at least one moon. moonColor 0, 1 or 2 picks the projectile, and any other value
		// fires nothing after the aiming.
		if (numberOfMoons > 0) {
			slowMotionTimer = 0.2f;
			MoonGotDestroyed = true;
			ShakeCameraEffect ();
			if (grounded && moonColor == 2) {
				anim.Play ("Armature|AttackPose");
			} 

			AimTarget ();

			// With a priority target the shot aims at a faced enemy's centre, or 50 units along
			// the camera forward from aimPoint. An auto-target found below still overrides this.
			if (priorityTarget) {
				var faced = enemyList.Count > 0 ? EnemyFaced () : null;
				if (faced != null) {
					targetPosition = faced.transform.position + toCenter;
				} else {
					targetPosition = aimPoint.transform.position + MainCamera.forward * 50f;
				}
			}

			if (enemyList.Count > 0) {
				if (autoTargetTimer <= 0f) {
					autotarget = EnemyFaced ();
					if (autotarget != null) {
						if (autotarget.name.Contains ("AsterismTarget")) {
							autotarget = null;
						}
					}
					autoTargetTimer = 0.5f;
				}
				if (autotarget != null) {
					if (autotarget.transform.localScale.x > 1f && !autotarget.transform.root.name.Contains("Star") && !autotarget.transform.root.name.Contains("Vulpecula") && !autotarget.transform.root.name.Contains("Scutum") && !autotarget.transform.root.name.Contains("Orion") && !autotarget.transform.root.name.Contains("Ashes")) {
						targetPosition = autotarget.transform.position + toCenter * autotarget.transform.localScale.x;
					} else if (!autotarget.transform.root.name.Contains("Star")) {
						targetPosition = autotarget.transform.position + toCenter;
					} else {
						AimTarget();
					}
					aimDirection = (targetPosition - spellPoint.transform.position).normalized;
				} else {
					aimDirection = (targetPosition - spellPoint.transform.position).normalized;
				}
			} else {
				aimDirection = (targetPosition - spellPoint.transform.position).normalized;
			}

			if (moonColor == 0) {
				audioSource.PlayOneShot (ChargedBeamSound, 0.2f);
				BeamCharged1.transform.position = spellPoint.transform.position;
				BeamCharged1.transform.forward = aimDirection;
				Instantiate (BeamCharged1);
				// Inside the event horizon a second BeamCharged1 spawns with the same pose.
				if (eventHorizonActive) {
					Instantiate (BeamCharged1);
				} 
				if (grounded) {
					BeamDust.transform.position = transform.position;
					BeamDust.transform.forward = -aimDirection;
					Instantiate (BeamDust);
				} 
				CastingEffect ();
			}
			if (moonColor == 1) {
				audioSource.PlayOneShot (ChargedBeamSound, 0.2f);
				// The red breaker sets magicMissileTarget only when no target object is locked and
				// targetPosition is non-zero.
				if (currentTargetObject == null && targetPosition != Vector3.zero) {
					magicMissileTarget = targetPosition;
				}
				MoonBreakerRed.transform.position = spellPoint.transform.position;
				MoonBreakerRed.transform.forward = aimDirection;
				Instantiate (MoonBreakerRed);
				if (grounded) {
					BeamDust.transform.position = transform.position;
					BeamDust.transform.forward = -aimDirection;
					Instantiate (BeamDust);
				} 
				CastingEffect ();
			}
			if (moonColor == 2) {
				audioSource.PlayOneShot (ChargedBeamSound, 0.2f);
				MoonBreakerGreen.transform.position = spellPoint.transform.position;
				MoonBreakerGreen.transform.forward = aimDirection;
				Instantiate (MoonBreakerGreen);
				if (grounded) {
					BeamDust.transform.position = transform.position;
					BeamDust.transform.forward = -aimDirection;
					Instantiate (BeamDust);
				} 
				CastingEffect ();
			}
		} 
	}

	public void CometShowerSpell()
	{
		// Needs the Armband PlayerPrefs value above 0, an expired armbandTimer and positive
		// energy. Each cast sets a 15 s cooldown.
		if (PlayerPrefs.GetInt ("Armband") > 0) {
			if (armbandTimer <= 0f && energyTotal > 0) {
				CastingEffect ();
				armbandGlow.SetActive (true);			
				if (armbandArtifact != null) {
					armbandArtifact.SetActive (false);
				}
				if (grounded) {
					anim.Play ("Armature|AttackPose");
				} 
				// A displaced comet lands at the aimed targetPosition, otherwise at the character.
				// The flag is cleared after one cast.
				if (displacedComet)
				{
					AimTarget();
				}				
				armbandTimer = 15f;
				// Variant by moons: fewer than 2 uses CometShower, exactly 2 uses CometShower2,
				// more uses CometShower3.
				if (numberOfMoons < 2) {
					if (displacedComet) {
						CometShower.transform.position = targetPosition;
					} 
					if (!displacedComet) {
						CometShower.transform.position = transform.position;
					} 
					Instantiate (CometShower);
				} 
				if (numberOfMoons == 2) {
					if (displacedComet) {
						CometShower2.transform.position = targetPosition;
					} 
					if (!displacedComet) {
						CometShower2.transform.position = transform.position;
					} 
					Instantiate (CometShower2);
				} 
				if (numberOfMoons > 2) {
					if (displacedComet) {
						CometShower3.transform.position = targetPosition;
					} 
					if (!displacedComet) {
						CometShower3.transform.position = transform.position;
					} 
					Instantiate (CometShower3);
				}	
				displacedComet = false;
			} 
		} 
	}

	/// <summary>
	/// The Still pose returns only if input was flagged since the last call. someInput is cleared
	/// on every call, so each input needs setting again.
	/// </summary>
	public void ResetStillAnimation()
	{
		if (!BarrelSpin.activeInHierarchy) {
			if (someInput && grounded && playerLifeTotal > 0) {
				anim.Play ("Armature|Still");
			}
		} 
		someInput = false;
	}

	/// <summary>
	/// Unity calls this when a particle hits the character. An Ice-tagged particle object is
	/// parented to the character and Frost starts a 2 s defrost timer. It is ignored while already
	/// frozen or while refrostTimer runs, which RouletteOn sets to 1 and SingularitySpell to 2.
	/// </summary>
	private void OnParticleCollision(GameObject other)
	{
		if (other.tag == "Ice" && !Frost && refrostTimer <= 0f) {
			iceToDefrost = other.gameObject;
			other.transform.SetParent (transform);
			defrostTimer = 2f;
			Frost = true;
			audioSource.PlayOneShot (iceSound, 1f);
		}
	}
}
