/*
 * Runs the character's attack and spell effects, settings toggles, HUD text and upgrade
 * announcements. Most effects move a template object (a slash, dust, missile or blast) into place
 * and aim it, then Instantiate a copy, which takes the template's position and rotation. Aiming
 * reads currentTargetObject whenever one is set. Settings toggles flip a flag and save it to
 * PlayerPrefs as 1 or 0. HUD methods rebuild text from the life, magic, energy and build-up totals
 * and set topHudVisibilityTimer to 4. Upgrade messages set context, freeze Time.timeScale and
 * spawn the Context object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class Character3 : MonoBehaviour {

	/// <summary>
	/// Sets the template positions before each Instantiate because each copy takes its template's
	/// transform, so shards and dust appear at the right hoof.
	/// </summary>
	public void Buck2(){

		audioSource.PlayOneShot(buck2Sound, 1f);

		chestShards.transform.position = RightHoof.transform.position;
		Instantiate (chestShards);

		StepDust.transform.position = RightHoof.transform.position;
		Instantiate (StepDust);

		ShakeCameraEffect ();
	}

	/// <summary>
	/// Spawns the dust template three times at the same spot to make a denser burst. It tells the
	/// current chest it was bucked, then clears all chest and mini-game state. chestScript is
	/// nulled last, so a repeated Buck3 finds no chest to notify.
	/// </summary>
	public void Buck3(){

		audioSource.PlayOneShot(buck3Sound, 1f);

		chestShards.transform.position = RightHoof.transform.position;
		Instantiate (chestShards);

		StepDust.transform.position = RightHoof.transform.position;
		Instantiate (StepDust);
		Instantiate (StepDust);
		Instantiate (StepDust);

		if (chestScript != null) {
			chestScript.ChestBucked ();
		}

		chest = false;
		miniGame = false;
		miniGameEffect = false;
		stayOnAirTimer = 0;
		chestScript = null;

		ShakeCameraEffect ();
	}

	/// <summary>
	/// Fires a slash aimed at the current target, unless totemCheck is set or the target's parent
	/// is named like "AsterismTarget". In those cases the slash follows the character's facing. The
	/// name check reads transform.parent, so it assumes the target has a parent.
	/// </summary>
	void MassEjection1(){

		PlayWithRandomPitch (massejection, 2f);

		CastingEffect ();

		MonocerosSlash.transform.position = transform.position;

		if (currentTargetObject != null) {
			if (!totemCheck && currentTargetObject != null) {
				if (!currentTargetObject.transform.parent.name.Contains ("AsterismTarget")) {
					// Sets onAirTimer to 0.2 only for the aimed case.
					onAirTimer = 0.2f;

					// Subtracts toCenter from the target position before taking the direction, so
					// the aim point is offset from the target's pivot.
					Vector3 targetPosition = (currentTargetObject.transform.position - toCenter - transform.position).normalized;
					MonocerosSlash.transform.forward = targetPosition;
				} else {
					MonocerosSlash.transform.forward = transform.forward;
				}
			} else {
				MonocerosSlash.transform.forward = transform.forward;
			}
		} else {
			MonocerosSlash.transform.forward = transform.forward;
		}

		// Pushes the spawn point 4 units along the chosen direction, so the slash starts ahead of
		// the body.
		MonocerosSlash.transform.position += MonocerosSlash.transform.forward * 4f;

		Instantiate (MonocerosSlash);

		// Moves the character forward by one frame of double run speed.
		Move(transform.forward * runSpeed * 2f * Time.deltaTime);
	}

	void AirDash(){

		PlayWithRandomPitch (newBeam2, 3f);

		CastingEffect ();

		AirDashTornadoEffect ();

		// The mega horn is shown only when accretionDisk is set.
		if (accretionDisk) {
			megaHorn.SetActive (true);
		}

	}

	void AirDashTornadoEffect(){

		// Instantiate(original, parent) treats the template position as local. A zero position
		// therefore places the tornado at the character's origin and keeps it parented.
		AirDashTornado.transform.position = Vector3.zero;
		Instantiate (AirDashTornado, transform);
	}

	void MonocerosSmash(){
		CastingEffect ();

		Move (transform.forward * runSpeed * 4f * Time.deltaTime);

		MiniBlast.transform.position = transform.position;

		Instantiate (MiniBlast);
	}




	/// <summary>
	/// With no origin given, the missile starts at spellPoint. It flies toward the target object if
	/// one is set, otherwise toward the static Character3.targetPosition. The local targetPosition
	/// variables in the nested blocks hide that static field, so the class name is used to reach
	/// it.
	/// </summary>
	void MonocerosSummonSpell(GameObject monocerosSummonOrigin=null){

		if (monocerosSummonOrigin == null) {
			monocerosSummonOrigin = spellPoint;
		}

		AimTarget ();

		// Copies the aimed world point into magicMissileTarget only when there is no target object
		// and AimTarget left a non-zero point.
		if (currentTargetObject == null && targetPosition != Vector3.zero) {
			magicMissileTarget = targetPosition;
		}

		MonocerosSummon.transform.position = monocerosSummonOrigin.transform.position;

		if (currentTargetObject != null) {
			Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
			MonocerosSummon.transform.forward = targetPosition;
		} else {
			MonocerosSummon.transform.forward = (Character3.targetPosition - transform.position).normalized;
		}

		Instantiate (MonocerosSummon);

		// A multiplier above 1 adds a second missile with the same aim.
		if (MonocerosMultiplier > 1) {
			if (currentTargetObject != null) {
				Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
				MonocerosSummon.transform.forward = targetPosition;
			} else {
				MonocerosSummon.transform.forward = (Character3.targetPosition - transform.position).normalized;
			}

			Instantiate (MonocerosSummon);
		}

		// A multiplier above 9 also spawns a shard eruption at the character.
		if (MonocerosMultiplier > 9) {

			ShardErruption.transform.position = transform.position;

			Instantiate (ShardErruption);

		}

		slowMotionTimer = 0.2f;

		if (!totemCheck && currentTargetObject != null) {
			if (!currentTargetObject.transform.parent.name.Contains ("AsterismTarget")) {
				onAirTimer = 0.2f;
			}
		}
	}

	/// <summary>
	/// Refunds 111 energy per build-up point above the resting value of 10, then resets build-up to
	/// 10. For example, build-up 13 refunds 111 × 3 = 333. UpdateLevel then shows the normal level
	/// line again.
	/// </summary>
	void CancelMonocerosRage(){
		MonocerosCharging = false;
		UpdateEnergy (111 * (MonocerosBuildUp - 10));
		MonocerosBuildUp = 10;
		UpdateLevel ();

		context = "Multiplier Canceled. Energy Restored";

		Instantiate (NoDamageTookMessage);

		// Replaces a light value of 0 with 1. The check below then always restores a positive
		// intensity on the fifth child light of directionalLight.
		if (lightValue == 0) {
			lightValue = 1;
		}

		if (directionalLight.transform.GetChild (4).GetComponent<Light>().intensity != lightValue && lightValue > 0) {
			directionalLight.transform.GetChild (4).GetComponent<Light>().intensity = lightValue;
		}
	}

	/// <summary>
	/// Turns the character toward the target on the horizontal plane only, since y is zeroed. The
	/// attack gets the character's rotation tilted 90° about X and is spawned as a child of the
	/// character.
	/// </summary>
	void RageAscension(){

		PlayWithRandomPitch (massejection, 2f);

		CastingEffect ();

		if (currentTargetObject != null) {
			Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
			targetPosition.y = 0;
			transform.forward = targetPosition;
		}

		AscensionAttack3.transform.position = spellPoint.transform.position;
		AscensionAttack3.transform.rotation = transform.rotation * Quaternion.Euler (90, 0, 0);

		Instantiate (AscensionAttack3, transform);

	}

	/// <summary>
	/// Called with no arguments, this overload wins over the optional-parameter one. A dodge fling
	/// spawns MonocerosSlash3, keeps the copy in SnapAshesToObject and returns before the forward
	/// nudge. Otherwise it spawns MonocerosSlash2.
	/// </summary>
	public void RageFling(){

		if (!dodge) {
			PlayWithRandomPitch (massejection, 2f);
		}

		CastingEffect ();

		if (currentTargetObject != null) {
			Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
			targetPosition.y = 0;
			transform.forward = targetPosition;
		}

		MonocerosSlash2.transform.position = transform.position;

		// On the ground the slash follows the flattened facing set above. In the air it aims
		// straight at the target in 3D, including height.
		if (grounded) {
			MonocerosSlash2.transform.forward = transform.forward;
		
		} else {
			if (!totemCheck && currentTargetObject != null) {
				if (!currentTargetObject.transform.parent.name.Contains ("AsterismTarget")) {
					onAirTimer = 0.2f;
				}
			}
			if (currentTargetObject != null) {
				Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
				MonocerosSlash2.transform.forward = targetPosition;
				MonocerosSlash3.transform.forward = targetPosition;
			} else {
				MonocerosSlash2.transform.forward = transform.forward;
				MonocerosSlash3.transform.forward = transform.forward;
			}
		}

		if (dodge) {

			MonocerosSlash3.transform.position = transform.position;
			SnapAshesToObject = Instantiate (MonocerosSlash3);

			return;
		} else {
			Instantiate (MonocerosSlash2);
		}

		Move(transform.forward * runSpeed * .2f * Time.deltaTime);
	}

	/// <summary>
	/// Works like the parameterless fling but always uses MonocerosSlash3 and can spawn at a given
	/// point. Vector3.zero means "use the character's position", so the exact world origin cannot
	/// be requested.
	/// </summary>
	public void RageFling(Vector3 position = default(Vector3)){

		if (!dodge) {
			PlayWithRandomPitch (massejection, 2f);
		}

		CastingEffect ();

		if (currentTargetObject != null) {
			Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
			targetPosition.y = 0;
			transform.forward = targetPosition;
		}

		if (position == Vector3.zero) {
			position = transform.position;
		}

		MonocerosSlash3.transform.position = position;

		if (grounded) {
			MonocerosSlash3.transform.forward = transform.forward;

		} else {
			if (!totemCheck && currentTargetObject != null) {
				if (!currentTargetObject.transform.parent.name.Contains ("AsterismTarget")) {
					onAirTimer = 0.2f;
				}
			}
			if (currentTargetObject != null) {
				Vector3 targetPosition = (currentTargetObject.transform.position - transform.position).normalized;
				MonocerosSlash3.transform.forward = targetPosition;
			} else {
				MonocerosSlash3.transform.forward = transform.forward;
			}
		}

		if (dodge) {
			SnapAshesToObject = Instantiate (MonocerosSlash3);
			return;
		} else {
			Instantiate (MonocerosSlash3);

		}


		Move(transform.forward * runSpeed * .2f * Time.deltaTime);
	}

	/// <summary>
	/// Places the object 10 units in front of spellPoint along its forward axis.
	/// </summary>
	void MagicGrab(GameObject objectToMove){

		CastingEffect ();

		objectToMove.transform.position = spellPoint.transform.position + spellPoint.transform.forward * 10f;

	}

	/// <summary>
	/// Each toggler below flips its flag and saves the new state under its own PlayerPrefs key,
	/// with 1 for on and 0 for off.
	/// </summary>
	public void ParticleBeamAimCloserToggle(){
		beamShoulderCamera = !beamShoulderCamera;

		if (beamShoulderCamera) {
			PlayerPrefs.SetInt ("BeamShoulderEnabled", 1);
		} else {
			PlayerPrefs.SetInt ("BeamShoulderEnabled", 0);
		}

	}

	public void EnergyBoundToggler(){
		energyBound = !energyBound;

		if (energyBound) {
			PlayerPrefs.SetInt ("EnergyBoundEnabled", 1);
		} else {
			PlayerPrefs.SetInt ("EnergyBoundEnabled", 0);
		}
	}

	public void RouletteEnabledToggle(){
		RouletteEnabled = !RouletteEnabled;

		if (RouletteEnabled) {
			PlayerPrefs.SetInt ("RouletteEnabled", 1);
		} else {
			PlayerPrefs.SetInt ("RouletteEnabled", 0);
		}
	}

	public void ShakeCameraToggler(){
		shakeCameraEnabled = !shakeCameraEnabled;

		if (shakeCameraEnabled) {
			PlayerPrefs.SetInt ("ShakeCameraEnabled", 1);
		} else {
			PlayerPrefs.SetInt ("ShakeCameraEnabled", 0);
		}
	}

	public void NumericHUDToggler(){
		numericHUD = !numericHUD;

		if (numericHUD){
			PlayerPrefs.SetInt ("NumericHUD", 1);
		} else {
			PlayerPrefs.SetInt ("NumericHUD", 0);
		}

		// Overwrites the value just saved with the toggle widget's isOn state. The stored setting
		// therefore follows the widget, not numericHUD. Both bars are then redrawn in the new
		// format.
		PlayerPrefs.SetInt ("NumericHUD", NumericHUDToggle.isOn ? 1 : 0);

		UpdateLifeBar ();

		UpdateMagicBar ();
	}

	public void StrafingToggler(){
		strafingToggle = !strafingToggle;

		if (strafingToggle) {
			PlayerPrefs.SetInt ("Strafing", 1);
		} else {
			PlayerPrefs.SetInt ("Strafing", 0);
		}
	}

	/// <summary>
	/// Does nothing at or above max. Otherwise it adds the amount and clamps, so 390 + 20 with a
	/// max of 400 gives 400.
	/// </summary>
	void MagicRegen(int amount){
		if (playerMagicTotal < playerMaxMagic) {
			playerMagicTotal += amount;

			if (playerMagicTotal > playerMaxMagic) {
				playerMagicTotal = playerMaxMagic;
			}

			UpdateMagicBar ();
		}
	}

	/// <summary>
	/// While energyBound is set, life is not raised and no sound plays. The clamp still runs, and
	/// the energy counter is refreshed instead of the life bar.
	/// </summary>
	void LifeRegen(int amount){

		if (!energyBound && playerLifeTotal < playerMaxLife) {
			audioSource.PlayOneShot (LifeSound, 0.6f);

			playerLifeTotal += amount;
		}

		if (playerLifeTotal >= playerMaxLife) {
			playerLifeTotal = playerMaxLife;
		}

		if (!energyBound) {
			UpdateLifeBar ();
		}

		if (energyBound) {
			energyCount.text = energyTotal.ToString ();
		}
	}

	/// <summary>
	/// Caps max and current magic at 400 for both display modes.
	/// </summary>
	public void UpdateMagicBar(){

		topHudVisibilityTimer = 4;

		blueBarsTotal.Clear ();
		blueBarsMax.Clear ();

		if (playerMaxMagic > 400) {
			playerMaxMagic = 400;
		}

		if (playerMagicTotal > 400) {
			playerMagicTotal = 400;
		}

		// Numeric mode raises negative totals to 0 and shows "Magic current / max". blueBarsMax
		// stays empty, so the max label is blanked.
		if (numericHUD) {

			if (playerMagicTotal < 0) {
				playerMagicTotal = 0;
			}

			numericHudMagicString.Clear ();
			numericHudMagicString.Append ("Magic    ");
			numericHudMagicString.Append (playerMagicTotal.ToString());
			numericHudMagicString.Append (" / ");
			numericHudMagicString.Append (playerMaxMagic.ToString());

			magicCount.text = numericHudMagicString.ToString ();

		} else {

			// One bar character stands for 4 points, using integer division. For 250 of 400, that
			// is 62 current bars and 100 max bars.
			magicBarsTotal = playerMagicTotal / 4;
			magicBarsMax = playerMaxMagic / 4;

			if (!colorBlind) {
				if (playerMagicTotal >= 4) {
					for (int i = 0; i < magicBarsTotal; i++) {
						blueBarsTotal.Append(magicChar);
					}
				}

				// Totals of 1–3 still show one bar, so a nearly empty pool is not drawn as empty.
				if (playerMagicTotal > 0 && playerMagicTotal < 4) {
					blueBarsTotal.Clear ();
					blueBarsTotal.Append (magicChar);
				}

				if (playerMagicTotal <= 0) {
					blueBarsTotal.Clear ();
				}

				for (int i = 0; i < magicBarsMax; i++) {
					blueBarsMax.Append(magicChar);
				}
			} else {
				if (playerMagicTotal >= 4) {
					for (int i = 0; i < magicBarsTotal; i++) {
						blueBarsTotal.Append(magicCharOccupied);
					}

					for (int i = 0; i < magicBarsMax - magicBarsTotal; i++) {
						blueBarsTotal.Append(magicCharSlot);
					}
				}

				if (playerMagicTotal > 0 && playerMagicTotal < 4) {
					for (int i = 0; i < magicBarsMax - magicBarsTotal; i++) {
						blueBarsTotal.Append(magicCharSlot);
					}
				}

				if (playerMagicTotal <= 0) {
					for (int i = 0; i < magicBarsMax; i++) {
						blueBarsTotal.Append(magicCharSlot);
					}
				}
			}
			magicCount.text = blueBarsTotal.ToString ();
		}

		maxMagicCount.text = blueBarsMax.ToString ();
	}

	/// <summary>
	/// Mirrors UpdateMagicBar for life, with the same 400 cap, 4-points-per-bar rule, numeric
	/// "Health" text and color-blind padding.
	/// </summary>
	public void UpdateLifeBar(){

		topHudVisibilityTimer = 4;

		barsTotal.Clear ();
		barsMax.Clear ();

		if (playerMaxLife > 400) {
			playerMaxLife = 400;
		}

		if (playerLifeTotal > 400) {
			playerLifeTotal = 400;
		}

		if (numericHUD) {

			if (playerLifeTotal < 0) {
				playerLifeTotal = 0;
			}

			numericHudString.Clear ();
			numericHudString.Append ("Health   ");
			numericHudString.Append (playerLifeTotal.ToString());
			numericHudString.Append (" / ");
			numericHudString.Append (playerMaxLife.ToString());

			lifeCount.text = numericHudString.ToString ();

		} else {

			lifeBarsTotal = playerLifeTotal / 4;
			lifeBarsMax = playerMaxLife / 4;

			if (!colorBlind) {
				if (playerLifeTotal >= 4) {
					for (int i = 0; i < lifeBarsTotal; i++) {
						barsTotal.Append (lifeChar);
					}
				}

				if (playerLifeTotal > 0 && playerLifeTotal < 4) {
					barsTotal.Clear ();
					barsTotal.Append (lifeChar);
				}

				if (playerLifeTotal <= 0) {
					barsTotal.Clear ();
				}

				for (int i = 0; i < lifeBarsMax; i++) {
					barsMax.Append (lifeChar);
				}
			} else {

				if (playerLifeTotal >= 4) {
					for (int i = 0; i < lifeBarsTotal; i++) {
						barsTotal.Append (lifeCharOccupied);
					}

					for (int i = 0; i < lifeBarsMax - lifeBarsTotal; i++) {
						barsTotal.Append (lifeCharSlot);
					}
				}

				if (playerLifeTotal > 0 && playerLifeTotal < 4) {
					for (int i = 0; i < lifeBarsMax - lifeBarsTotal; i++) {
						barsTotal.Append (lifeCharSlot);
					}
				}

				if (playerLifeTotal <= 0) {
					for (int i = 0; i < lifeBarsMax; i++) {
						barsTotal.Append (lifeCharSlot);
					}
				}
			}
			lifeCount.text = barsTotal.ToString ();
		}

		maxLifeCount.text = barsMax.ToString ();
	}

	/// <summary>
	/// Adds the amount with no clamp, so negative amounts can take the total below zero.
	/// </summary>
	void UpdateEnergy(int amount){

		topHudVisibilityTimer = 4;
		energyTotal += amount;
		energyCount.text = energyTotal.ToString ();
	}

	/// <summary>
	/// Each value is the lowest damage scale for that size name. GetSizeScale rounds a scale down
	/// to one of these values.
	/// </summary>
	enum SizeScale{
		Titan = 20,
		Gigantic = 15,
		Huge = 10,
		Large = 5,
		Decimetric = 0
	}

	/// <summary>
	/// With no argument, or 0, this uses horizonDamageScale. For example, 12 falls in 10–14 and
	/// gives Huge. An explicit argument below 5 is cast as-is to a value with no named member.
	/// Callers append the result to HUD text, where it shows as the member name.
	/// </summary>
	SizeScale GetSizeScale(float size = 0){

		if (size == 0) {
			size = horizonDamageScale;
		} else {
			sizeValue = (int)size;
		}

		if (size >= 5 && size < 10) {
			sizeValue = 5;
		}

		if (size >= 10 && size < 15) {
			sizeValue = 10;
		}
			
		if (size >= 15 && size < 20) {
			sizeValue = 15;
		}

		if (size >= 20) {
			sizeValue = 20;
		}

		return (SizeScale)sizeValue;
	}

	void UpdateLevel(){

		topHudVisibilityTimer = 4;

		// Damage scale = 1 + 4 while the event horizon is active + hitComboAmount / 25 +
		// multiplier + modifier. Active horizon, 60 hits, multiplier 1 and modifier 0 give 1 + 4 +
		// 2 + 1 + 0 = 8, which is Large.
		eventHorizonDamage = eventHorizonActive ? 4 : 0;
		comboCountRate = hitComboAmount / 25;
		horizonDamageScale = 1 + eventHorizonDamage + comboCountRate + MonocerosMultiplier + damageScaleModifier;

		// A build-up of 10 is the resting state and shows the white level/XP line. The Challenge
		// scene always shows keys out of 50. Other scenes show keys out of 4 only when at least
		// one is held.
		if (MonocerosBuildUp == 10) {
			horizonLevelHudText.color = Color.white;

			if (SceneManager.GetActiveScene ().name == "Challenge") {
				horizonLevelHudString.Clear ();
				horizonLevelHudString.Append ("Lv. " + HorizonLevel + "  |  " + toNextLevel + " XP | " + monocerosKeys + " / 50");

				if (horizonDamageScale > 4) {
					horizonLevelHudString.Append (" | " + GetSizeScale ());
				}

				horizonLevelHudText.text = horizonLevelHudString.ToString ();

			} else {
				horizonLevelHudString.Clear ();
				horizonLevelHudString.Append ("Lv. " + HorizonLevel + "  |  " + toNextLevel + " XP");

				if (monocerosKeys > 0) {
					horizonLevelHudString.Append (" | " + monocerosKeys + " / 4");
				}

				if (horizonDamageScale > 4) {
					horizonLevelHudString.Append (" | " + GetSizeScale ());
				}

				horizonLevelHudText.text = horizonLevelHudString.ToString ();
			}
				
		} else {

			horizonLevelHudText.color = Color.yellow;

			// A multiplier of 1 means rage is still charging, and the yellow line shows build-up /
			// 10 as whole numbers, so 35 shows 3. The projected scale removes the current
			// multiplier of 1 and adds that charged one.
			if (MonocerosMultiplier == 1) {
				horizonLevelHudString.Clear ();
				horizonLevelHudString.Append ("Damage Multiplier: " + MonocerosBuildUp / 10);

				if (horizonDamageScale - 1 + MonocerosBuildUp / 10 >= 5) {
					horizonLevelHudString.Append (" | " + GetSizeScale (horizonDamageScale - 1 + MonocerosBuildUp / 10));
				}

				horizonLevelHudText.text = horizonLevelHudString.ToString ();

			} else {
				horizonLevelHudString.Clear ();
				// With a multiplier active, time left is (build-up − 11) / 5 in whole steps, so 36
				// shows 5.
				horizonLevelHudString.Append ("x" + MonocerosMultiplier + "  |  Time Left: " + (MonocerosBuildUp - 11) / 5);

				if (horizonDamageScale > 4) {
					horizonLevelHudString.Append(" | " + GetSizeScale());
				}

				horizonLevelHudText.text = horizonLevelHudString.ToString ();
			}
		}


	}

	void UpdateEnemyLevel(){
		// Sums the four Ruin flags and maps 1–4 cleared ruins to level 5, 20, 35 or 50. A sum of
		// 0, or any other value, keeps the current enemyLevel.
		switch (PlayerPrefs.GetInt ("Ruin1") + PlayerPrefs.GetInt ("Ruin2") + PlayerPrefs.GetInt ("Ruin3") + PlayerPrefs.GetInt ("Ruin4")) {
		case 1:
			enemyLevel = 5;
			break;

		case 2:
			enemyLevel = 20;
			break;

		case 3:
			enemyLevel = 35;
			break;

		case 4:
			enemyLevel = 50;
			break;

		default:
			break;
		}

		// Scales enemies to the player as HorizonLevel + 2 per spell. For example, level 30 with 3
		// spells and two ruins gives 20 < 30, so 36.
		if ((PlayerPrefs.GetInt ("LastMiniGame") > 0 && HorizonLevel > 42) || SceneManager.GetActiveScene().name == "Challenge" || enemyLevel < HorizonLevel) {
			enemyLevel = HorizonLevel + (2 * numberOfSpells);
		}

		// After the last mini-game, players at level 42 or below face level 50. A Difficulty
		// setting above 1 then acts as a floor.
		if (PlayerPrefs.GetInt ("LastMiniGame") > 0 && HorizonLevel <= 42) {
			enemyLevel = 50;
		}

		if (PlayerPrefs.GetInt ("Difficulty") > 1 && enemyLevel < PlayerPrefs.GetInt ("Difficulty")) {
			enemyLevel = PlayerPrefs.GetInt ("Difficulty");
		}
	}

	/// <summary>
	/// Each upgrade announcement sets context before spawning Context, so the text is in place when
	/// the copy is created. It also sets Time.timeScale to 0, which freezes game time.
	/// </summary>
	public void UpgradeMassEjection(){
		
		PlayWithRandomPitch (NewSpell, 2f);
		context = "Mass Ejection Infusion Achieved!\nAccretion Disk Was Infused to Project Slashes!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeChargedBeam(){

		PlayWithRandomPitch (NewSpell, 2f);
		context = "Charged Beam Infusion Achieved!\nParticle Beam Was Infused to Charge the Projectile!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeWormhole(){
		
		PlayWithRandomPitch (NewSpell, 2f);
		context = "Wormhole Infusion Achieved!\nAsterism Was Infused to Warp Objects!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeAirDash(){

		PlayWithRandomPitch (NewSpell, 2f);
		context = "Air Dash Achieved!\nThis Spell Allows to Dash on Air!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeMonocerosRage(){
		PlayWithRandomPitch (NewSpell, 2f);
		context = "Monoceros Rage Infusion Achieved!\nThis Infusion Convert Energy Into A Damage Multiplier!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeMonocerosSummon(){
		PlayWithRandomPitch (NewSpell, 2f);
		context = "Monoceros Summon Infusion Achieved!\nThis Infusion Casts Homing Magic Missiles!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeStarBlast(){
		PlayWithRandomPitch (NewSpell, 2f);
		context = "Star Blast Infusion Achieved!\nThis Infusion Generates a Sudden Magic Blast!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	/// <summary>
	/// Only plays a sound and redraws the bar. No life values change here.
	/// </summary>
	public void UpgradeHealth(){
		PlayWithRandomPitch (NewItemSound, .5f);

		UpdateLifeBar ();
	}

	public void UpgradeMagic(){
		PlayWithRandomPitch (NewItemSound, .5f);

		UpdateMagicBar ();
	}

	public void UpgradeDamage(){
		PlayWithRandomPitch (NewItemSound, .5f);
	}

	public void UpgradeOrbit(){
		PlayWithRandomPitch (NewItemSound, .5f);
		context = "More Comets Can Orbit Horizon!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeTurret(){
		PlayWithRandomPitch (NewItemSound, .5f);
		context = "A Comet Will Cast Particle Beam!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeComboTimeout(){
		PlayWithRandomPitch (artifactSound, 2f);
		context = "Combos and Counters Will Last Longer!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeMagicCosts(){
		PlayWithRandomPitch (artifactSound, 2f);
		context = "Horizon Was Infused To Reduce All Magic Costs!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeDeflect(){
		PlayWithRandomPitch (artifactSound, 2f);
		context = "Shards Will Be Deflected From Farther Away!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	public void UpgradeAsterism(){

		PlayWithRandomPitch (NewItemSound, .5f);
		context = "Asterism Spell Level Up!\nHorizon Can Warp Towards More Targets In Sequence!";

		slowMotionTimer = .2f;
		Time.timeScale = 0;

		Instantiate (Context);
	}

	/// <summary>
	/// While TellingStory is set, further calls do nothing. The first call turns the roulette off
	/// and saves the part number to PlayerPrefs before spawning Context2.
	/// </summary>
	public void StoryPart(int part){
		
		if (!TellingStory) {
			RouletteOff (false);
			PlayerPrefs.SetInt("StoryPart", part);
			TellingStory = true;
			Instantiate (Context2);
		}
	}

}
