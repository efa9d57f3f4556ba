/*
 * Holds the player's shared static state and three routines: saving at a checkpoint, handling a
 * defeat, and the Starlight power-up. Other scripts, such as the chest and enemy-sphere scripts,
 * read and write the public statics as global game state. CheckPointSave adds pending gains to
 * PlayerPrefs and zeroes them so each is counted once, never lowers a saved ability or base stat,
 * and takes shop purchases from the saved pools. PlayerDefeated spends an extra life or sets life
 * to 0, and marks active extras for later retrieval. Starlight moves the player near the last
 * grounded spot, refills life and switches on its look and abilities.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;


public partial class Character3: MonoBehaviour {
		
	public static bool 	Ruin1Decoder 		= false,
						Ruin2Decoder 		= false, 
						Ruin3Decoder 		= false,
						Ruin4Decoder 		= false,
						LastRuinDecoder 	= false,
						Frost				= false,
						moonShot1 			= false,
						moonShot2 			= false,
						moonShot3			= false,
						destroyMoon			= false,
						MoonGotDestroyed	= false,
						showPuzzle 			= false,
						enemyOnAirIsClose 	= false,
						extrasRetrivalAvailable	= false,
						strafing			= false,
						Pit					= false,
						hasCorruptedComet   = false,
						inChallengeMap      = false;

	public static float preemptive 	= 0f;

	public static int	numberOfMoons	= 0;

	/// <summary>
	/// Current and maximum life and magic; Starlight raises current life to the maximum, and
	/// CheckPointSave saves the maximum minus the extra points as the base value.
	/// </summary>
	public static int 	playerLifeTotal		= 50;
	public static int 	playerMaxLife  		= 50;
	public static int 	playerMagicTotal 	= 50;
	public static int 	playerMaxMagic 		= 50;
	public static int	totalOfGiants		= 0,
						horizonDamageScale	= 1;

	public static float	defrostTimer 					= 2f,
						refrostTimer					= 0f,
						enemyOnAirTimer					= 0f,
						topHudVisibilityTimer			= 4f;

	public static int hitComboAmount = 0 ;
	public static int counterComboAmount = 0;
	public static int energySaved = 0;

	public static int 	experiencePoints     	= 0;
	public static int 	comboMultiplier     	= 1;
	public static int 	toNextLevel  			= 30;
	public static bool 	checkOnAshes = false;
	public static bool accretionGot = false, particleGot = false,
		eventHorizonGot = false, singularityGot = false;
	public static float singularityTimer = 0;
	public static float enemyBarrierTimer = 0;
	public static float AsterismAvailabilityTimer = 0;
	public static int asterismLevel = 0,
					  chainingLevel = 0;
	public static float comboTimer = 0;

	public static float enemiesShouldAttackTimer = 0;
	public static float extraComboScreenTimer = 0;

	public static int checkCount = 0;

	// Generic Acquisitions
	public static int monocerosKeys = 0;

	/// <summary>
	/// Gains held until the next checkpoint: CheckPointSave adds storedDamage, storedOrbitValue and
	/// turretsValue to their saved totals and zeroes them, so each is added to the save once.
	/// </summary>
	public static int storedDamage = 0,
		storedOrbitValue = 0,
		turretsValue	= 0,
		magicCostReduction = 0,
		deflectAllProjectiles = 0;

	public static List<GameObject> 	enemyList   			= new List<GameObject>();
	/// <summary>
	/// CheckEnemiesOnSphere fills this with each distinct Breakable object its sphere touches.
	/// </summary>
	public static List<GameObject> 	CloseEnemyList   		= new List<GameObject>();
	public static List<GameObject> 	EnemiesWithKey  		= new List<GameObject>();
	/// <summary>
	/// Saved extra amounts by index for chest retrieval: 0 life, 1 magic, 2 energy, 3 damage, 4
	/// asterism, 6 turret comets; ChestExtraEffectScript reads these and skips index 5.
	/// </summary>
	public static List<int>        	extraEffectsToRetrieve  = new List<int>();
	public static List<GameObject> 	EnergyDashList  		= new List<GameObject>();
	
	public static List<GameObject> 	ChallengeEnemyList		= new List<GameObject>();

	/// <summary>
	/// Bonuses from chest extras; if any is above zero at a defeat, extras become retrievable, and
	/// a retrieval returns only the part of a saved amount above the active value.
	/// </summary>
	public static int 	extraDamage ,
						extraLifePoints,
						extraMagicPoints,
						lessEnemyLife;

	/// <summary>
	/// extraLife counts remaining lives; PlayerDefeated spends one per defeat and saves the new
	/// count, and at zero it sets the player's life to 0 instead.
	/// </summary>
	public static int 	extraLife 						= 4,
						orbitingMoons 					= 1,
						shootingMoons 					= 0,
						HorizonLevel         			= 0,
						HorizonSpellLevel    			= 5;

	/// <summary>
	/// starlight is set true by the Cheat key sequence.
	/// </summary>
	public static bool 	checkpoint   	= false,
						ruin1Saved   	= false, 
						ruin2Saved 		= false, 
						ruin3Saved 		= false, 
						ruin4Saved 		= false, 
						notGrounded,
						eventHorizonValue = false,
						spellFail 		= false,
						extraMiniGame   = false,
						ShakeCamera   	= false,
						ShoulderCamera 	= false,
						ascensionHit  	= true,
						instinct   		= false,
						shakeHitPainel   = false,
						shakeCounterPainel = false,
						isDoingAsterism = false,
						monocerosPuzzleShown = false,
						starlight 		= false;


	public static int numberOfEffects   = 0,
					 numberOfSpells     = 0,
					 enemyLevel         = 0,
					 MonocerosMultiplier = 1;

	public static bool 	makeAJump    	= false,
						AshesTakeOff    = false,
						TellingStory    = false,
						ashesComeDown 	= false,

						massEjectionGot 	= false,
						chargedBeamGot  	= false,
						wormholeGot     	= false,
						airDashGot  		= false,
						monocerosRageGot 	= false,
						monocerosSummonGot  = false,
						starBlastGot        = false,
						bringMegalithsUp    = false,
						starGotDestroyed    = false;

	public static int energyTotal			= 0,
					 frostCircleCount     	= 0,
					 moonColor    			= 0,
					 AsterismCount			= 0;

	public static bool hot					= false;
	public static int extraEnergy			= 0,
					  extraAsterism			= 0;

	public static float armbandTimer    	= 0,
						singularityLimit 	= 0,
						starblastTimer		= 0;

	private int   				jumpLimit       = 1;
	private int   				lifeBarsTotal       = 25,
								lifeBarsMax      = 25,
								magicBarsTotal  = 25,
								magicBarsMax = 25;
	private int experiencePointsBarrier = 30;
	private int defaultHealthTotal = 50;
    private int defaultMagicTotal = 50;
	private int MonocerosBuildUp      = 10;
	private int sizeValue = 1;

	private float                   jumpForce      		= 50.0f;
	private float					gravity        		= 98.1f;
	private float					runSpeed       		= 50.0f; // Character's velocity
	
	private StringBuilder	barsTotal	 	= new StringBuilder(400),
							barsMax	 		= new StringBuilder(400),				
							numericHudString= new StringBuilder(10),
							blueBarsTotal	= new StringBuilder(400),
							blueBarsMax	 	= new StringBuilder(400),
							numericHudMagicString = new StringBuilder(10),
							horizonLevelHudString = new StringBuilder(55),
							message			= new StringBuilder(100);
	
	private string 	lifeChar 			= "|",
					magicChar 			= "|",
					lifeCharOccupied	= "0",
					magicCharOccupied	= "0",
					lifeCharSlot 		= "x",
					magicCharSlot 		= "x";
	
	private float 	frostCircleTimer 	                        = 2f,
					wallJumpTimer   	                        = 0.6f,
					defaultWallJumpTime	                        = 0.6f,
					stepTimer			                        = 0.25f,
					canJumpDelay		                        = 0.2f,
					chargedTime			                        = 0.5f;

	private float 	smoothFactor		                        = 8.0f,
					EyeBlinkTimer		                        = 4.0f,
					tapTimeLimit 		                        = 0.2f,
					magicRegenTimer		                        = 0.1f,
					defaultJumpImpulseTimer                     = 0.4f;

	private float 	strafingDistanceLimit 	                    = 100.0f;

	private bool    canAscension      		= true,
					canJumpAscension      	= true,
					canControl				= true,
					step2 					= true,
					canAirDash				= true,
					beamShoulderCamera 		= true;

	private Vector3 redPulseDisplace 		= new Vector3(0,0,-4),
					toSide 					= new Vector3(5,0,0),
					centerPathCheckpointPosition = new Vector3(1339.4f, 17.7f, 796);

	public List<float> listOfEnemyDotProducts      = new List<float>();
	private List<float> listOfEnemyDistances   = new List<float>();

	/// <summary>
	/// Shows the checkpoint message and effects, then writes progress to PlayerPrefs; the pending
	/// gains and purchase counts are reset in memory as they are saved.
	/// </summary>
	private void CheckPointSave() {
		context = "\nCheckpoint\nProgress Saved";
		Instantiate(LevelUpMessage);
			Instantiate(LevelUpAttention, Camera.main.transform);
			checkpoint = true;
			// Respawn points move to startPosition, so later respawns and the descent spot use
			// this checkpoint's start.
			lastGroundedPosition 				= startPosition;
			lastGroundedPosition2				= startPosition;
			ashesComeDownSpot					= lastGroundedPosition2;
		energySaved							= energyTotal;
		PlayerPrefs.SetInt("Checkpoint", 1);
		PlayerPrefs.SetInt("EnergyTotal", energyTotal);
		PlayerPrefs.SetInt("Music", music2Set ? 1 : 0);
		// Asterism is written only when positive; a negative level is then clamped to 0 in memory,
		// and the saved value is left as it was.
		if (asterismLevel > 0)
        {
            PlayerPrefs.SetInt("Asterism", asterismLevel);
        }
            if (asterismLevel < 0) {
                asterismLevel = 0;
            }
		PlayerPrefs.SetInt("Chaining", chainingLevel);
		PlayerPrefs.SetInt("HorizonSpellLevel", HorizonSpellLevel);
		// Each ability writes 2 when owned and otherwise writes back its current saved value, so
		// this method never clears a saved ability.
		PlayerPrefs.SetInt("MassEjection", massEjectionGot ? 2 : PlayerPrefs.GetInt("MassEjection"));
		PlayerPrefs.SetInt("ShiftBeam", chargedBeamGot ? 2 : PlayerPrefs.GetInt("ShiftBeam"));
		PlayerPrefs.SetInt("Wormhole", wormholeGot ? 2 : PlayerPrefs.GetInt("Wormhole"));
		PlayerPrefs.SetInt("AirDash", airDashGot ? 2 : PlayerPrefs.GetInt("AirDash"));
		PlayerPrefs.SetInt("MonocerosRage", monocerosRageGot ? 2 : PlayerPrefs.GetInt("MonocerosRage"));
		PlayerPrefs.SetInt("MonocerosSummon", monocerosSummonGot ? 2 : PlayerPrefs.GetInt("MonocerosSummon"));
		PlayerPrefs.SetInt("StarBlast", starBlastGot ? 2 : PlayerPrefs.GetInt("StarBlast"));

		// The code saves by deducting extraLifePoints and extraMagicPoints
		int life = playerMaxLife - extraLifePoints;
		// Base life is a high-water mark: max 70 with 15 from extras gives 55, which is stored
		// only if the saved value is below 55; a missing key reads as 0.
		if (PlayerPrefs.GetInt("DefaultHealthTotal") < life)
		{
			PlayerPrefs.SetInt("DefaultHealthTotal", life);
		}

		int magic = playerMaxMagic - extraMagicPoints;
		if(PlayerPrefs.GetInt("DefaultMagicTotal") < magic)
		{
			PlayerPrefs.SetInt("DefaultMagicTotal", magic);
		}
		
		// Pending damage is added to the saved total and then zeroed, so a second call doesn't add
		// it again.
		PlayerPrefs.SetInt("Damage", PlayerPrefs.GetInt("Damage") + storedDamage);
		storedDamage = 0;

		PlayerPrefs.SetInt("OrbitingMoons", PlayerPrefs.GetInt("OrbitingMoons") + storedOrbitValue);
		storedOrbitValue = 0;
		PlayerPrefs.SetInt("ShootingMoons", PlayerPrefs.GetInt("ShootingMoons") + turretsValue);
		turretsValue = 0;
		if(extraComboScreenTimer > PlayerPrefs.GetInt("ExtraComboTimer")) {
			PlayerPrefs.SetFloat("ExtraComboTimer", PlayerPrefs.GetInt("ExtraComboTimer") + extraComboScreenTimer);
		}
		// Magic cost reduction is added into the save only when it is larger than the saved value,
		// e.g. saved 2 and current 3 stores 5.
		if(magicCostReduction > PlayerPrefs.GetInt("MagicCostReduction")) {
			PlayerPrefs.SetInt("MagicCostReduction", PlayerPrefs.GetInt("MagicCostReduction") + magicCostReduction);
		}
		
		if(deflectAllProjectiles > 1) {
			PlayerPrefs.SetInt("DeflectShard", 2);
		}

		// Purchases made since the last checkpoint are taken from each saved available pool. The
		// purchase counts are then reset so the next checkpoint doesn't subtract them again.
		if(energyTrade2.valuesSet) {
			PlayerPrefs.SetInt("HealthAvailable", PlayerPrefs.GetInt("HealthAvailable") - energyTrade2.healthPointsPurchased);
        	PlayerPrefs.SetInt("MagicAvailable", PlayerPrefs.GetInt("MagicAvailable") - energyTrade2.magicPointsPurchased);
        	PlayerPrefs.SetInt("DamageAvailable", PlayerPrefs.GetInt("DamageAvailable") - energyTrade2.damagePointsPurchased);
        	PlayerPrefs.SetInt("AsterismAvailable", PlayerPrefs.GetInt("AsterismAvailable") - energyTrade2.asterismLevelsPurchased);
        	PlayerPrefs.SetInt("DeflectAvailable", PlayerPrefs.GetInt("DeflectAvailable") - energyTrade2.deflectPurchased);
        	PlayerPrefs.SetInt("ReductionAvailable", PlayerPrefs.GetInt("ReductionAvailable") - energyTrade2.magicCostReductionPurchased);
        	PlayerPrefs.SetInt("ComboTimeoutAvailable", PlayerPrefs.GetInt("ComboTimeoutAvailable") - energyTrade2.comboTimeoutPurchased);
        	PlayerPrefs.SetInt("TurretAvailable", PlayerPrefs.GetInt("TurretAvailable") - energyTrade2.turretCometsPurchased);
        	PlayerPrefs.SetInt("OrbitAvailable", PlayerPrefs.GetInt("OrbitAvailable") - energyTrade2.orbitsPurchased);
			energyTrade2.ResetPurchasedValuesOnCheckPoint();
		}

			// The prefab's position is set before Instantiate so the copy spawns at the player.
			checkpointEffect.transform.position = transform.position;
			Instantiate(checkpointEffect);
		    audioSource.PlayOneShot(checkPointSound, 1);
		checkCount = 0;
	}

	/// <summary>
	/// The body runs only while PlayerDefeatedCalled is false and sets that flag itself;
	/// respawnRoutine0 keeps a running respawn from spending another life.
	/// </summary>
	private void PlayerDefeated() {
		if (!PlayerDefeatedCalled) {
			RouletteOff(false);
			// Strike and fling timers are zeroed and a short slow motion is set, so no attack
			// carries over into the defeat.
			dashStrikeTimer     		= 0;
        	rushStrikeTimer     		= 0;
        	ascensionFlingTimer 		= 0;
			slowMotionTimer				= 0.2f;
			if (MonocerosCharging)
				CancelMonocerosRage();
			// The get-up animation plays only when the player is grounded or in one of the two hit
			// states.
			if (grounded || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2"))
				anim.Play("Armature|getup1");
			shiftComboRunning			= false;
			AsterismTriggered			= false;
			isDoingAsterism				= false;
			PlayerDefeatedCalled = true;
			if (!DefeatedSound) {
				DefeatedSound = true;
				audioSource.PlayOneShot(defeatedSound, 1);
			}
			// Any active extra makes retrieval available, so a later chest can give the extras
			// back.
			if(extraLifePoints > 0 || extraMagicPoints > 0 || extraEnergy > 0 || extraDamage > 0 || extraAsterism > 0 || lessEnemyLife > 0 || hot)
			{
				if(!extrasRetrivalAvailable) {
					extrasRetrivalAvailable = true;
				}
			}

			// With no lives left and no respawn running, life goes to 0 and extras are reset.
			// Otherwise one life is spent: 4 becomes 3, the HUD shows it, ExtraLife saves it and a
			// respawn is flagged.
			if (extraLife <= 0 && !respawnRoutine0) {
				playerLifeTotal = 0;
				ResetExtras();
			} else {
				if(!respawnRoutine0) {
					extraLife--;
					if (extraLife < 0) {
						extraLife = 0;
					}
					extraLifesCount.text = extraLife + "";
					PlayerPrefs.SetInt("ExtraLife", extraLife);
					respawnRoutine0 = true;
				}
			}
		}
	}

	/// <summary>
	/// The CharacterController is off while the player is moved directly, and it is turned back on
	/// at the end.
	/// </summary>
	private void Starlight()
	{
		controller.enabled = false;
		// The portal and the player both go to the last grounded spot raised by toCenter times 5.
		Portal.transform.position = lastGroundedPosition2 + toCenter * 5;
		Instantiate(Portal);

		// Velocity is cleared so no fall or motion carries over after the move.
		verticalVelocity = 0f;
       	moveVector       = Vector3.zero;
        InstantDisplace(lastGroundedPosition2 + toCenter * 5);
		audioSource.PlayOneShot(LifeSound, 0.6f);
		if (playerLifeTotal < playerMaxLife)
			playerLifeTotal = playerMaxLife;
		UpdateLifeBar();
		maneOriginal.SetActive(false);
		maneStripeOriginal.SetActive(false);
		maneSG.SetActive(true);
		centerpoint.GetComponent<Renderer>().material = tailMaterialSG;
		coat.GetComponent<Renderer>().material = coatMaterialSG;
		anim.Play("Armature|lauched");
		accretionDisk = true; particleBeam = true; eventHorizon = true; singularity = true;
		extraAsterism = 8; HorizonSpellLevel = 100;
		controller.enabled = true;
	}
}
