/*
 * Restores the player's saved progress and settings from PlayerPrefs when the component starts,
 * then resets per-run combat, movement and effect state. Base health and magic are floored at 50
 * and combined with extra points into full life and magic bars. Settings toggles mirror stored
 * flags, a saved checkpoint restores position, unlocks and music, and extra lives, experience and
 * ability flags are derived last. Order matters: several keys are written early and read back
 * later in the same method, and the checkpoint block overwrites flags assigned before it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;

public partial class Character3 : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Pads with seven zeros whenever there are fewer than seven entries, so a list holding 3
		// ends with 10 entries, not 7.
		if (extraEffectsToRetrieve.Count < 7) {
			extraEffectsToRetrieve.Add (0);
			extraEffectsToRetrieve.Add (0);
			extraEffectsToRetrieve.Add (0);
			extraEffectsToRetrieve.Add (0);
			extraEffectsToRetrieve.Add (0);
			extraEffectsToRetrieve.Add (0);
			extraEffectsToRetrieve.Add (0);
		}
			
		// Sums the four stored values, so with each stored as 0 or 1 it counts the unlocked
		// spells; AccretionDisk 1 and ParticleBeam 1 give 2.
		numberOfSpells = PlayerPrefs.GetInt ("AccretionDisk") + PlayerPrefs.GetInt ("ParticleBeam") + PlayerPrefs.GetInt ("EventHorizon") + PlayerPrefs.GetInt ("Singularity");
		// A missing key reads as 0, so a first run stores 50; the floor is written back so the
		// reads below and later sessions see it.
		if (PlayerPrefs.GetInt ("DefaultHealthTotal") < 50) {
			PlayerPrefs.SetInt ("DefaultHealthTotal", 50);
		}

		if (PlayerPrefs.GetInt ("DefaultMagicTotal") < 50) {
			PlayerPrefs.SetInt ("DefaultMagicTotal", 50);
		}

		defaultHealthTotal = PlayerPrefs.GetInt ("DefaultHealthTotal");
		defaultMagicTotal = PlayerPrefs.GetInt ("DefaultMagicTotal");

		// Current and maximum start equal, so life, and magic below, begin full.
		playerLifeTotal = defaultHealthTotal + extraLifePoints;
		playerMaxLife = defaultHealthTotal + extraLifePoints;
		// The Text components are fetched before UpdateLifeBar is called.
		lifeCount = LifeBarObject.GetComponent<Text>();
		maxLifeCount = LifeBarBackgroundObject.GetComponent<Text>();
		UpdateLifeBar ();

		playerMagicTotal = defaultMagicTotal + extraMagicPoints;
		playerMaxMagic = defaultMagicTotal + extraMagicPoints;
		magicCount = MagicBarObject.GetComponent<Text>();
		maxMagicCount = MagicBarBackgroundObject.GetComponent<Text>();
		// Records the current time as the starting point for magic regeneration timing.
		magicRegenTimer = Time.time;
		UpdateMagicBar ();

		// The toggle takes the stored flag, and the write-back turns any positive value into 1 and
		// a missing key into 0.
		if (shakeCameraToggle != null) {
			if (PlayerPrefs.GetInt ("ShakeCameraEnabled") > 0) {
				shakeCameraToggle.isOn = true;
			} else {
				shakeCameraToggle.isOn = false;
			}

			if (shakeCameraToggle.isOn == true) {
				PlayerPrefs.SetInt ("ShakeCameraEnabled", 1);
			} 
			else {
				PlayerPrefs.SetInt ("ShakeCameraEnabled", 0);
			}
		}

		// The Roulette and BeamShoulder toggles are only read from prefs here; RouletteEnabled and
		// beamShoulderCamera are set to false further down whatever the toggle shows.
		if (RouletteEnabledToggleButton != null) {
			if (PlayerPrefs.GetInt ("RouletteEnabled") > 0) {
				RouletteEnabledToggleButton.isOn = true;
			} else {
				RouletteEnabledToggleButton.isOn = false;
			}
		}

		if (BeamShoulderToggle != null) {
			if (PlayerPrefs.GetInt ("BeamShoulderEnabled") > 0) {
				BeamShoulderToggle.isOn = true;
			} else {
				BeamShoulderToggle.isOn = false;
			}
		}

		if (NumericHUDToggle != null) {
			if (PlayerPrefs.GetInt ("NumericHUD") > 0) {
				NumericHUDToggle.isOn = true;
			} else {
				NumericHUDToggle.isOn = false;
			}

			if (NumericHUDToggle.isOn == true) {
				PlayerPrefs.SetInt ("NumericHUD", 1);
			} else {
				PlayerPrefs.SetInt ("NumericHUD", 0);
			}
		}

		if (StrafingToggleButton != null) {
			if (PlayerPrefs.GetInt ("Strafing") > 0) {
				StrafingToggleButton.isOn = true;
			} else {
				StrafingToggleButton.isOn = false;
			}

			if (StrafingToggleButton.isOn == true) {
				PlayerPrefs.SetInt ("Strafing", 1);
			} else {
				PlayerPrefs.SetInt ("Strafing", 0);
			}
		}

		// Reads "EnergyBoundEnabled"; the checkpoint block below reads "EnergyBound" instead.
		if (PlayerPrefs.GetInt ("EnergyBoundEnabled") > 0) {
			energyBound = true;
		} else {
			energyBound = false;
		}

		if (shakeCameraToggle != null) {
			shakeCameraEnabled = shakeCameraToggle.isOn;
		}

		if (RouletteEnabledToggleButton != null) {
			RouletteEnabled = false;
		}

		if (BeamShoulderToggle != null) {
			beamShoulderCamera = false;
		}

		if (NumericHUDToggle != null) {
			numericHUD = NumericHUDToggle.isOn;
		}

		if (StrafingToggleButton != null) {
			strafingToggle = StrafingToggleButton.isOn;
		}

		armbandTimer = 0.0f;

		// StarCluster is only ever switched on here, never off.
		if (StarClusterToggle != null && PlayerPrefs.GetInt ("StarCluster") > 0) {
			StarClusterToggle.isOn = true;
		}

		if (PlayerPrefs.GetInt ("StarCluster") > 0) {
			starCluster = true;
		}

		if (EnergyBoundToggle != null && PlayerPrefs.GetInt ("EnergyBound") > 0) {
			EnergyBoundToggle.isOn = energyBound;
		}
	

		if (PlayerPrefs.GetInt ("BookOfKnowledge") > 0) {
			bookOfKnowledge = true;
		} else {
			bookOfKnowledge = false;
		}
			
		// hyperMassive still holds its prior value here; the checkpoint block assigns it later.
		if (HyperMassiveToggle != null && PlayerPrefs.GetInt ("Massive") > 0) {
			HyperMassiveToggle.isOn = hyperMassive;
		}

		extraLifesCount = extraLifeTextObject.GetComponent<Text>();
		// Without AccretionDisk the extras are reset and the Ashes spot is hidden.
		if (PlayerPrefs.GetInt ("AccretionDisk") == 0) {
			ResetExtras ();
			AshesSpot.SetActive(false);
		}

		// A missing or non-positive count becomes 5 and is stored.
		if (PlayerPrefs.GetInt ("ExtraLife") <= 0) {
			extraLife = 5;
			PlayerPrefs.SetInt ("ExtraLife", 5);
		}

		// Consumes the static new-game flag so the reset and the count of 4 happen only once.
		if (PauseGameScript.NewGameButtonPressed == true) {
			PauseGameScript.NewGameButtonPressed = false;
			ResetExtras ();
			extraLife = 4;
		}
			
		// Outside the "Ergosphere" scene a stored count below 4 is raised to 4 in the field only.
		if (SceneManager.GetActiveScene().name != "Ergosphere" && PlayerPrefs.GetInt ("ExtraLife") < 4) {
			extraLife = 4;
		}


		// These specific story stages are reset to stage 0.
		if (PlayerPrefs.GetInt ("StoryPart") == 5 || PlayerPrefs.GetInt ("StoryPart") == 7 || PlayerPrefs.GetInt ("StoryPart") == 9 || PlayerPrefs.GetInt ("StoryPart") == 11 || PlayerPrefs.GetInt ("StoryPart") == 17 || PlayerPrefs.GetInt ("StoryPart") == 29) {
			PlayerPrefs.SetInt ("StoryPart", 0);
		}
	
		// Only a stored count above 4 replaces the field; stored 7 gives 7 even after a new game
		// set 4, while stored 3 keeps the 4 chosen above.
		if (PlayerPrefs.GetInt ("ExtraLife") > 4) {
			extraLife = PlayerPrefs.GetInt ("ExtraLife");
		}
		extraLifesCount.text = extraLife.ToString();
		safeDashRight = SafeDashTestRight.GetComponent<SafeDashCheck>();
		safeDashLeft = SafeDashTestLeft.GetComponent<SafeDashCheck>();
		AshesTakeOff = false;
		starlight = false;
		maneSG.SetActive (false);
		isDoingAsterism = false;
		asterismLevel = PlayerPrefs.GetInt ("Asterism");
		chainingLevel = PlayerPrefs.GetInt ("Chaining");
		iteration = 0;
		numberOfMoons = 0;
		moonShot1 = false;
		moonShot2 = false;
		moonShot3 = false;
		MoonGotDestroyed = false;
		canControl = true;
		miniGame = false;
		miniGameEffect = false;
		AsterismStrikes = asterismLevel + extraAsterism;

		ruin1Saved = false;
		ruin2Saved = false;
		ruin3Saved = false;
		ruin4Saved = false;
		toCenter = new Vector3 (0.0f, 5.0f, 0.0f);
		checkpointEffectOffset = new Vector3 (0.0f, 15.0f, 0.0f);
		eventHorizonActive = false;
		eventHorizonValue = eventHorizonActive;
		eventHorizonNotActive = true;
		// With a checkpoint saved, position, energy, unlocks, ruins and music come from prefs and
		// override the values set above.
		checkpoint = PlayerPrefs.GetInt("Checkpoint") != 0;
		if (checkpoint) {
			positionSet = false;
			startPosition = new Vector3(PlayerPrefs.GetFloat("StartPositionX"), PlayerPrefs.GetFloat("StartPositionY"),PlayerPrefs.GetFloat("StartPositionZ"));
			lastPosition = startPosition;
			checkPointPosition = lastPosition;
			energyTotal = PlayerPrefs.GetInt("EnergyTotal");
			accretionDisk = PlayerPrefs.GetInt("AccretionDisk") != 0;
			particleBeam = PlayerPrefs.GetInt("ParticleBeam") != 0;
			eventHorizon = PlayerPrefs.GetInt("EventHorizon") != 0;
			singularity = PlayerPrefs.GetInt("Singularity") != 0;
			armband = PlayerPrefs.GetInt("Armband") != 0;
			bookOfKnowledge = PlayerPrefs.GetInt("BookOfKnowledge") != 0;
			starCluster = PlayerPrefs.GetInt("StarCluster") != 0;
			energyBound = PlayerPrefs.GetInt("EnergyBound") != 0;
			hyperMassive = PlayerPrefs.GetInt("Massive") != 0;
			ruin1Saved = PlayerPrefs.GetInt("Ruin1") != 0;
			ruin2Saved = PlayerPrefs.GetInt("Ruin2") != 0;
			ruin3Saved = PlayerPrefs.GetInt("Ruin3") != 0;
			ruin4Saved = PlayerPrefs.GetInt("Ruin4") != 0;
			music2Set = PlayerPrefs.GetInt("Music") != 0;
			if (music2Set == true) {
				music1.SetActive(false);
				music2.SetActive(true);
			}

		}

		// Spawns the armband and attaches it to ArmbandSpot with its rotation and position.
		if (PlayerPrefs.GetInt ("Armband") > 0 && armbandArtifact == null) {
			if (armbandArtifact == null) {
				armbandArtifact = Instantiate (ArmbandArtifactPrefab);
			}
			if (armbandArtifact != null) {
				armbandArtifact.SetActive (true);
				armbandArtifact.transform.SetParent (ArmbandSpot.transform);
				armbandArtifact.transform.rotation = ArmbandSpot.transform.rotation;
				armbandArtifact.transform.position = ArmbandSpot.transform.position;
			}
		}
		// positionSet keeps this from repeating, and a zero start position is skipped; the camera
		// is placed 10 units above.
		if (checkpoint == true && startPosition != Vector3.zero && positionSet == false) {
			positionSet = true;
			if (SceneManager.GetActiveScene ().name != "ErgosphereAfterIntro") {
				transform.position = startPosition;
			}
			cameraTransform.position = startPosition + new Vector3 (0.0f, 10.0f, 0.0f);
			energyTotal = PlayerPrefs.GetInt("EnergyTotal");
			energySaved = energyTotal;
			// The checkpoint effect goes 15 units above the player's current position before it is
			// instantiated.
			checkpointEffect2.transform.position = transform.position + checkpointEffectOffset;
			Instantiate (checkpointEffect2);

		}
		//is the total checkcount greater than 4 and has the player discovered moons?
		//if so, reset moons count and summon player to get them back
		if (checkCount > 4 && PlayerPrefs.GetInt("Moon") > 0) {
			numberOfMoons = 0;
			HelpArtifact.transform.position = transform.position;
			Instantiate (HelpArtifact);
		}
		// Clears frost and combo state so each load starts with a multiplier of 1 and no combo.
		Frost = false;
		FrostDirection = Vector3.zero;
		defrostTimer = 2.0f;
		refrostTimer = 0.0f;
		defrostAid = false;
		defrostScore = 0;
		hitComboAmount = 0;
		counterComboAmount = 0;
		comboTimer = 0.0f;
		comboMultiplier = 1;
		controller = GetComponent<CharacterController>();
		anim = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
		energyCount = energyTextObject.GetComponent<Text>();
		energyCount.text = energyTotal.ToString();
		enemyCount = 0;
		ShoulderCamera = false;
		inputVector = Vector3.zero;
		castingEffectOffset = new Vector3(0.0f,-0.533f,-0.143f);

		playerPosition = transform.position + toCenter;

		// Without a checkpoint these use whatever startPosition already held.
		lastGroundedPosition = startPosition;
		lastGroundedPosition2 = startPosition;
		ashesComeDownSpot = lastGroundedPosition2;

		if (controller) {
			playerVelocity = controller.velocity;
		} else {
			controller = GetComponent<CharacterController>();
		}
		controller.enabled = true;

		if (Neck != null) {
			storedNeckForward = Neck.transform.forward;
		}
		// Zeroing y keeps only the horizontal part of the camera's forward direction; it is not
		// normalized.
		if (MainCamera != null) {
			MainCameraHorizontalReference = MainCamera.forward;
			MainCameraHorizontalReference.y = 0.0f;
		}

		// Having AccretionDisk, outside the intro scene, switches to the second music, stores
		// Music 1 so a checkpoint reload restores it, and spawns Ashes above the camera.
		if (PlayerPrefs.GetInt ("AccretionDisk") != 0) {
			if (SceneManager.GetActiveScene ().name != "ErgosphereAfterIntro") {
				PlayerPrefs.SetInt ("Music", 1);
				music1.SetActive (false);
				music2.SetActive (true);
				music2Set = true;
				AshesCharacter.transform.position = MainCamera.transform.position + toCenter;
				Instantiate (AshesCharacter);
				AshesSpot.SetActive (true);
			}
		} 

		ShadowAimDisplace = new Vector3 (0.0f, 0.3f, planarMovement);

		horn.SetActive (false);
		megaHorn.SetActive (false);
		visibleAimRenderer = VisibleAim.GetComponent<Renderer>();
		singularityDissolveMaterial1 = singularityObject.GetComponent<Renderer>().material;
		singularityDissolveMaterial2 = singularityObject2.GetComponent<Renderer>().material;
		singularityDissolveMaterial3 = singularityObject3.GetComponent<Renderer>().material;

		HeadAngle = new Vector3 (47.0f, 0.0f, 0.0f);
		NeckAngle = new Vector3 (-60.0f, 0.0f, 0.0f);
		HornAngle = new Vector3 (90.0f, 0.0f, 0.0f);

		EyeBlinkTimer = UnityEngine.Random.Range(4.0f, 10.0f);
		// Resets time to normal speed in case the scene was entered while slowed or paused.
		Time.timeScale = 1.0f; 

		HorizonLevel = PlayerPrefs.GetInt ("HorizonLevel");
		// The spell level is floored at 5 and written back before being read.
		if (PlayerPrefs.GetInt ("HorizonSpellLevel") < 5) {
			PlayerPrefs.SetInt ("HorizonSpellLevel", 5);
		}
		HorizonSpellLevel = PlayerPrefs.GetInt ("HorizonSpellLevel");

		experiencePoints = PlayerPrefs.GetInt ("ExperiencePoints");
		// Past level 8 the first Asterism level is granted once; AsterismStrikes was computed
		// earlier and does not include it.
		if (HorizonLevel > 8 && PlayerPrefs.GetInt ("Asterism") == 0) {
			PlayerPrefs.SetInt ("Asterism", PlayerPrefs.GetInt ("Asterism") + 1);
			asterismLevel = PlayerPrefs.GetInt ("Asterism");
		}
		// Only a stored barrier above 30 replaces the field's current value.
		if (PlayerPrefs.GetInt ("ExperiencePointsBarrier") > 30) {
			experiencePointsBarrier = PlayerPrefs.GetInt ("ExperiencePointsBarrier");
		}
		// A gap over 100000 is shown divided by 10: barrier 250000 and 50000 points give 20000,
		// barrier 100 and 40 points give 60, and no points give 30.
		if (experiencePoints > 0) {
			if (experiencePointsBarrier - experiencePoints > 100000) {
				toNextLevel = (int)(experiencePointsBarrier - experiencePoints)/10;
			}
			else {
				toNextLevel = experiencePointsBarrier - experiencePoints;
			}
		}
		else {
			toNextLevel = 30;
		}

		// The level text is fetched before UpdateLevel and UpdateEnemyLevel are called.
		horizonLevelHudText = HorizonLevelObject.GetComponent<Text>();
		UpdateLevel ();
		UpdateEnemyLevel ();
		extraComboScreenTimer = PlayerPrefs.GetFloat ("ExtraComboTimer");

		// Moon counts, damage and cost reduction below are only overwritten by positive stored
		// values.
		if (PlayerPrefs.GetInt ("OrbitingMoons") > 0) {
			orbitingMoons = PlayerPrefs.GetInt ("OrbitingMoons");
		}

		if (PlayerPrefs.GetInt ("ShootingMoons") > 0) {
			shootingMoons = PlayerPrefs.GetInt ("ShootingMoons");
		}
		Pit = false;
		// The intro scene always places the player at this fixed spot, which is why the checkpoint
		// block skipped moving the player there.
		if (SceneManager.GetActiveScene ().name == "ErgosphereAfterIntro") {
			transform.position = new Vector3 (5201.4f, 5817.4f, -5547.9f);
		}

		if (PlayerPrefs.GetInt ("Damage") > 0) {
			extraDamage = PlayerPrefs.GetInt ("Damage");
		}

		if (PlayerPrefs.GetInt ("MagicCostReduction") > 0) {
			magicCostReduction = PlayerPrefs.GetInt ("MagicCostReduction");
		}

		// Projectile deflection turns on once the stored shard count exceeds 1.
		if (PlayerPrefs.GetInt ("DeflectShard") > 1) {
			deflectAllProjectiles = 1;
		}

		// Each ability counts as obtained once its stored level exceeds 2, e.g. a stored 3.
		massEjectionGot = PlayerPrefs.GetInt ("MassEjection") > 2 ? true : false;
		chargedBeamGot = PlayerPrefs.GetInt ("ShiftBeam") > 2 ? true : false;
		wormholeGot = PlayerPrefs.GetInt ("Wormhole") > 2 ? true : false;
		airDashGot = PlayerPrefs.GetInt ("AirDash") > 2 ? true : false;
		monocerosRageGot = PlayerPrefs.GetInt ("MonocerosRage") > 2 ? true : false;
		monocerosSummonGot = PlayerPrefs.GetInt ("MonocerosSummon") > 2 ? true : false;
		starBlastGot = PlayerPrefs.GetInt ("StarBlast") > 2 ? true : false;
		energyTrade2 = tradeScreen.GetComponent<EnergyTrade2> ();
	}
}
