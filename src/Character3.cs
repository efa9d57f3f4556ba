/*
 * Holds the state of a Unity MonoBehaviour as fields only, split three ways by how each gets its
 * value. Public instance fields of Unity-serializable types, such as GameObject, Transform,
 * AudioClip, Material, Toggle and List<GameObject>, are saved with the scene or prefab and filled
 * in the Inspector. Their values therefore come from the editor rather than from code. Public
 * static fields are not serialized: one copy is shared by every Character3 instance, and any
 * script can read or write it as Character3.fieldName. Private fields are hidden from the
 * Inspector and start at C# defaults (false, zero, Vector3.zero or null) until code assigns them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Character3 : MonoBehaviour
{
	/// <summary>
	/// Static, so this count is one value shared by all Character3 instances. The initializer runs
	/// once, when the type is first used, and reloading a scene does not by itself set the count
	/// back to 0.
	/// </summary>
	public static int enemyCount = 0;
	/// <summary>
	/// These static Vector3 fields have no initializer, so they hold Vector3.zero until code writes
	/// them. A reader that runs first gets the world origin (0, 0, 0) rather than an error, which
	/// can't be told apart from a real position at the origin.
	/// </summary>
	public static Vector3 targetPosition;
	public static Vector3 startPosition;
	public static Vector3 PlayerAim;
	public static Vector3 safeDashSpot;
	public static Vector3 ExitPosition;
	public static Vector3 LastCliffPosition;
	public static Vector3 pitPosition;
	/// <summary>
	/// Public and serialized, so the value saved on the scene or prefab in the Inspector replaces
	/// this false initializer when Unity loads the component. The initializer only matters for a
	/// newly added or reset component.
	/// </summary>
	public bool accretionDisk = false;
	public bool particleBeam = false;
	/// <summary>
	/// Static, so unlike the two instance flags above it is not serialized and not shown in the
	/// Inspector. One value is shared by every instance and by any script that reads
	/// Character3.miniGame.
	/// </summary>
	public static bool miniGame = false;
	/// <summary>
	/// These static strings are set explicitly rather than left at the reference-type default, so
	/// code that reads them before any assignment gets a string object instead of a null reference.
	/// </summary>
	public static string context = "";
	public static string context2 = "";
	public static string enemyName = "";
	public static Vector3 playerPosition;
	public static Vector3 playerVelocity;
	/// <summary>
	/// Static GameObject references start null and are shared by all scripts. If the object held
	/// here is destroyed, it compares equal to null under Unity's overloaded == operator, even
	/// though the C# reference is still held.
	/// </summary>
	public static GameObject playerEnemyBarrierReference;
	public static GameObject IncomingShardWarning;
	public static Vector3 ashesComeDownSpot;
	public static GameObject EnemyDodged;
	public static GameObject ItemPlayerCarry;
	public static Vector3 magicMissileTarget;
	/// <summary>
	/// Static with a start value of 18.0f. A write from any script changes it for every instance,
	/// and the new value persists until it is written again, because the initializer runs only once
	/// per type load.
	/// </summary>
	public static float playerRunSpeed = 18.0f;
	/// <summary>
	/// Private fields are not serialized by Unity, so unlike the public bools above, this false
	/// start value can't be overridden in the Inspector and every instance begins with it.
	/// </summary>
	private bool win = false;
	private bool noBeamAllowedMessage = false;
	/// <summary>
	/// Transform and GameObject fields from here on are public and serialized, so they are assigned
	/// by dragging objects in the Inspector. Any field left unassigned is null at runtime.
	/// </summary>
	public Transform MainCamera;
	public Transform cameraTransform;
	public GameObject centerpoint;
	public GameObject spellPoint;
	public GameObject Beam1;
	public GameObject BeamCharged1;
	public GameObject BeamCharged2;
	public GameObject ShiftBeam1;
	public GameObject ShiftBeam2;
	public GameObject AccretionDisk1;
	public GameObject AccretionDisk1b;
	public GameObject AccretionDisk1c;
	public GameObject AccretionDisk2;
	public GameObject AccretionDisk2b;
	public GameObject AccretionDisk2c;
	public GameObject AscensionAttack;
	public GameObject AscensionAttack2;
	public GameObject AscensionAttack3;
	public GameObject AirAscension;
	public GameObject MagicBlast;
	public GameObject singularityObject;
	public GameObject singularityObject2;
	public GameObject singularityObject3;
	public GameObject singularityDissolve1;
	public GameObject singularityDissolve2;
	public GameObject singularityDissolve3;
	public GameObject singularitySpot;
	public GameObject aimPoint;
	public GameObject VisibleAim;
	public GameObject energyTextObject;
	public GameObject lifeTotalTextObject;
	public GameObject maxLifeTextObject;
	public GameObject LifeBarBackgroundObject;
	public GameObject LifeBarObject;
	public GameObject extraLifeTextObject;
	public GameObject MagicBarBackgroundObject;
	public GameObject MagicBarObject;
	public GameObject HorizonLevelObject;
	public GameObject MoonPattern;
	public GameObject Moon1;
	public GameObject Moon2;
	public GameObject Moon3;
	public GameObject Moon1Red;
	public GameObject Moon2Red;
	public GameObject Moon3Red;
	public GameObject Moon1Green;
	public GameObject Moon2Green;
	public GameObject Moon3Green;
	public GameObject MoonUnstable;
	public GameObject HelpArtifact;
	public GameObject ArmbandSpot;
	public GameObject LandingParticles;
	public GameObject StepDust;
	public GameObject BeamDust;
	public GameObject CometShower;
	public GameObject CometShower2;
	public GameObject CometShower3;
	public GameObject CastingEffect1;
	public GameObject ChargingEffect;
	public GameObject ChargingEffect2;
	public GameObject ChargingEffect4;
	/// <summary>
	/// AudioClip fields are serialized asset references set in the Inspector. Each holds a clip,
	/// not a player, so playing one needs an AudioSource such as the audioSource field declared
	/// further down.
	/// </summary>
	public AudioClip artifactSound;
	public AudioClip BeamSound;
	public AudioClip ChargedBeamSound;
	public AudioClip ChargingSound;
	public AudioClip displacedCometSound;
	public AudioClip StepSound1;
	public AudioClip StepSound2;
	public AudioClip StepSound3;
	public AudioClip StepSound4;
	public AudioClip HitSound;
	public AudioClip JumpSound;
	public AudioClip WallJumpSound;
	public AudioClip TeleportSound;
	public AudioClip iceSound;
	public AudioClip EnergySound;
	public AudioClip LifeSound;
	public AudioClip HorseshoeSound;
	public AudioClip NewSpell;
	public AudioClip checkPointSound;
	public AudioClip EventHorizonSound;
	public AudioClip Crumbling;
	public AudioClip monocerosKeySound;
	public AudioClip dechargedSound;
	public AudioClip dashSound;
	public AudioClip defeatedSound;
	public AudioClip noMagic;
	public AudioClip buck1Sound;
	public AudioClip buck2Sound;
	public AudioClip buck3Sound;
	public AudioClip hoofingGroundSound;
	public AudioClip newBeam2;
	public AudioClip massejection;
	public AudioClip wormholeSound;
	public AudioClip LevelUpSound;
	public AudioClip NewItemSound;
	/// <summary>
	/// The type is written fully qualified even though UnityEngine.UI is imported above; both forms
	/// name the same Toggle class. These are serialized references to UI toggle components in the
	/// scene.
	/// </summary>
	public UnityEngine.UI.Toggle BeamShoulderToggle;
	public UnityEngine.UI.Toggle RouletteEnabledToggleButton;
	public UnityEngine.UI.Toggle shakeCameraToggle;
	public UnityEngine.UI.Toggle StarClusterToggle;
	public UnityEngine.UI.Toggle EnergyBoundToggle;
	public UnityEngine.UI.Toggle InstantDisplaceToggle;
	public UnityEngine.UI.Toggle HyperMassiveToggle;
	public UnityEngine.UI.Toggle NumericHUDToggle;
	public UnityEngine.UI.Toggle StrafingToggleButton;
	/// <summary>
	/// The Joystick fields are public, so any script holding this component can read or assign
	/// them.
	/// </summary>
	public Joystick DirectionalJoystick;
	public Joystick JumpJoystick;
	public Joystick AccretionJoystick;
	public Joystick BeamJoystick;
	public Joystick EventHorizonJoystick;
	public Joystick SingularityJoystick;
	public Joystick RainJoystick;
	public GameObject AirDashTornado;
	public GameObject SpinTornado;
	public GameObject MonocerosSummon;
	public GameObject MonocerosSmashCollider;
	public GameObject MiniBlast;
	public GameObject EnergyObject;
	public GameObject chestShards;
	public GameObject RightHoof;
	public GameObject LevelUpMessage;
	public GameObject LevelUpAttention;
	public GameObject ArrowGuideToEnemy;
	public GameObject NoDamageTookMessage;
	public Material SunDaySkybox;
	public Material BlackholeSkybox;
	public GameObject SafePlatform;
	public GameObject HorizonChamber;
	public GameObject ChallengeWinScreen;
	public GameObject Context2;
	public GameObject Context;
	public GameObject LevelUpEffect;
	public GameObject VulpeculaSpawner;
	public GameObject ScutumSpawner;
	public GameObject OrionSpawner;
	public GameObject BarrelSpin;
	public GameObject BarrelSpinPrefab;
	public GameObject Itemfier;
	public GameObject StarFall;
	public GameObject coat;
	public GameObject maneOriginal;
	public GameObject maneStripeOriginal;
	public GameObject maneSG;
	public Material tailMaterialOriginal;
	public Material tailMaterialSG;
	public Material coatMaterialOriginal;
	public Material coatMaterialSG;
	public Material coatMaterialGalaxy;
	public Material coatMaterialEH;
	/// <summary>
	/// Private GameObject fields start null and are not shown in the Inspector, so code must assign
	/// each one before use. Reading a member such as transform on one that is still null throws a
	/// NullReferenceException.
	/// </summary>
	GameObject iceToDefrost;
	GameObject unstableGroundObject;
	GameObject lastEnemyBarrier;
	GameObject objectToHideFromCamera;
	GameObject autotarget;
	GameObject priorityTarget;
	/// <summary>
	/// Unlike its private neighbours, this GameObject is static. A single object reference is
	/// shared across all instances, and other scripts can read it without a Character3 reference.
	/// </summary>
	public static GameObject currentTargetObject;
	public static GameObject SnapAshesToObject;
	GameObject chestToBuck;
	GameObject ArrowTowardsEnemy;
	GameObject newAsterismTrail;
	GameObject lastSafeObject;
	GameObject lastCheckPoint;
	GameObject enemyFaced;
	GameObject leadOrAscension;
	GameObject CurrentComet;
	GameObject DodgeShadowsObject;
	GameObject UnstableComet;
	GameObject EnemyMounted;
	GameObject EnemyHead;
	GameObject CharacterArmature;
	Transform lastEnemy;
	/// <summary>
	/// Value-type fields such as these floats and bools start at 0f and false for each new
	/// instance, with no initializer needed.
	/// </summary>
	float verticalVelocity;
	bool grounded;
	bool moving;
	bool hit1;
	bool hit2;
	bool launched;
	bool airControl;
	bool ascension;
	/// <summary>
	/// Public GameObject fields resume here after the private group. Where a field sits in the list
	/// does not change how Unity serializes it, only the order in which it appears in the
	/// Inspector.
	/// </summary>
	public GameObject Portal;
	public GameObject AshesCharacter;
	public GameObject PhoenixSpot;
	public GameObject AshesSpot;
	public GameObject RedPulseEffect;
	public GameObject LightningEffect;
	public GameObject LightningStorm;
	public GameObject ShardErruption;
	public GameObject SafeDashTestLeft;
	public GameObject SafeDashTestRight;
	public GameObject ExtraLifeEffect;
	public GameObject wallBreakerInterractionReminder;
	public GameObject DodgeShadows;
	public GameObject EyeCatcherToContinue;
	public GameObject toCatRaycaster;
	public GameObject TargetObject;
	public GameObject NoMagicLeftEffect;
	public GameObject BeamMissile;
	public GameObject MonocerosSlash;
	public GameObject MonocerosSlash2;
	public GameObject MonocerosSlash3;
	public GameObject PushSlash;
	bool attacking;
	bool jump;
	bool canJump;
	bool difGravity;
	bool wallJump;
	/// <summary>
	/// Int counters such as these start at 0. In C#'s default unchecked context they wrap silently
	/// to a negative value if incremented past 2147483647.
	/// </summary>
	int previousEnergyAmount;
	int defrostScore;
	bool step1;
	int iteration;
	bool step3;
	bool step4;
	bool iceBreakEffect;
	int totalSteps;
	bool airSlash;
	bool enemyFling;
	bool chargedShot;
	int jumpCount;
	bool chargeEffect;
	bool displacedComet;
	bool eventHorizon;
	bool eventHorizonActive;
	bool eventHorizonNotActive;
	float beamAttackDelay;
	float aboutToFallTimer;
	float chargedBeamTimer;
	float bluntAttackDelay;
	float eventHorizonTimer;
	float onAirTimer;
	float slowMotionTimer;
	float helpScreenTimer;
	float castingEffectTimer;
	public GameObject helpWalkScreen;
	public GameObject helpJumpScreen;
	public GameObject helpWallJumpScreen;
	public GameObject helpMiniGameScreen;
	public GameObject helpRuinsScreen;
	public GameObject helpFrenzyScreen;
	public GameObject helpPathToBeam;
	public GameObject helpPathToSingularity;
	public GameObject helpPathToEH;
	public GameObject specialAttackScreen;
	public GameObject armbandScreen;
	public GameObject ExitMiniGameReminder;
	public GameObject OptionsScreen;
	public GameObject bookOfKnowledgeScreen;
	public GameObject starClusterScreen;
	public GameObject energyBoundScreen;
	public GameObject hyperMassiveScreen;
	public GameObject redEnemyPainelScreen;
	public GameObject blueEnemyPainelScreen;
	public GameObject greenEnemyPainelScreen;
	public GameObject moonArtifactScreen;
	public GameObject RouletteScreen;
	public GameObject RouletteScreen2;
	public GameObject monocerosPuzzleScreen;
	public GameObject tradeScreen;
	public GameObject winScreen;
	public GameObject OnScreenControler;
	public GameObject music1;
	public GameObject music2;
	public GameObject horn;
	public GameObject megaHorn;
	public GameObject Infusion;
	public GameObject DefrostAid;
	public GameObject IceObject;
	public GameObject IceBreak;
	bool barrelSpin;
	float ascensionTimer;
	float stayOnAirTimer;
	float planarMovement;
	float jumpTimer;
	float cameraToPlayerDistance;
	/// <summary>
	/// Static int shared by all instances and starting at 0, so a reader that runs before any write
	/// sees 0.
	/// </summary>
	public static int currentEnemyHealth;
	int damageScaleModifier;
	float FrenzyTimer;
	float FrenzyOffTimer;
	float actualSpeed;
	float ascensionEffectTimer;
	bool Frenzy;
	bool Dash;
	float beamRecoilAnimDelay;
	bool lockBeam;
	bool lockDash;
	bool positionSet;
	float preventWalkTimer;
	bool someInput;
	bool defrostAid;
	float moonBreakerRedTimer;
	public GameObject MoonBreakerRed;
	public GameObject MoonBreakerGreen;
	public GameObject StarBlast;
	public GameObject armbandArtifact;
	public GameObject Sphere;
	public GameObject AsterismTrail;
	public GameObject speedEffect;
	bool AsterismTriggered;
	bool AsterismTrailDone;
	float AsterismTimer;
	int AsterismStrikes;
	public GameObject unstableGroundDust;
	public GameObject monocerosKeyDissolveEffect;
	public GameObject TargetEffect;
	public GameObject checkpointEffect;
	public GameObject checkpointEffect2;
	bool singularityDissolveEffect;
	int extraLifeBonus;
	public GameObject EventHorizonBlast;
	public GameObject EventHorizonAura;
	public GameObject directionalLight;
	public GameObject directionalLight2;
	public GameObject eventHorizonTexture;
	public GameObject hitComboScreen;
	public GameObject counterComboScreen;
	public GameObject accretionDiskScreen;
	public GameObject particleBeamScreen;
	bool asterismUsed;
	float AsterismRechargeTimer;
	bool ashesSurged;
	bool stalightDone;
	int energyChestValue;
	float QuickStepTimer;
	bool QuickStep;
	bool SetDir;
	int eventHorizonDamage;
	bool ready;
	float noDamageTimer;
	bool DefeatedSound;
	bool dodge;
	float lastTapTime;
	int comboCountRate;
	bool respawnRoutine0;
	bool respawnRoutine1;
	bool respawnRoutine2;
	bool PlayerDefeatedCalled;
	float interactTimer;
	bool meteorPressed;
	float enemyRespawnInteractTimer;
	bool tookDamage;
	bool canTriggerNoDamageMessage;
	float autoTargetTimer;
	float respawnDelay;
	float noMagicEffect;
	float energySoundTimer;
	bool colorBlind;
	bool numericHUD;
	bool strafingToggle;
	float strafingOffTimer;
	bool chest;
	bool totemCheck;
	bool challengeWon;
	bool shiftComboRunning;
	int lastStoredCombo;
	bool readyToWallJump;
	float dotProduct;
	bool MonocerosCharging;
	float enemyPlanarDistance;
	float lastJumpPressed;
	float shiftComboTimer;
	int lastXP;
	float summonTimer;
	float MonocerosTimer;
	float lightningEffectTimer;
	bool cliffStoryTriggerRed;
	bool cliffStoryTriggerBlue;
	bool cliffStoryTriggerLast;
	/// <summary>
	/// EnemyScript and BossScript references start null and, being private without SerializeField,
	/// are not serialized. Code has to set them before any call through them.
	/// </summary>
	EnemyScript enemyScript;
	BossScript bossScript;
	float lightValue;
	float changeTargetDelay;
	float rushStrikeTimer;
	float dashStrikeTimer;
	float ascensionFlingTimer;
	float dodgeDelayTimer;
	float infusionTimer;
	Vector3 targetHeight;
	Vector3 moveVector;
	Vector3 facingVector;
	Vector3 lastFacingVector;
	Vector3 gravityDir;
	Vector3 wallKickDir;
	Vector3 aimDirection;
	Vector3 shadowAimDir;
	int lastMonocerosKeyValue;
	Vector3 ShadowAimPosition;
	Vector3 ShadowAimDisplace;
	Vector3 ShadowAimNormal;
	Vector3 cameraAimDir;
	Vector3 cameraCullingAimDir;
	Vector3 lastGroundedPosition;
	Vector3 lastGroundedPosition2;
	Vector3 lastGroundedPosition3;
	Vector3 inputVector;
	Vector3 castingEffectOffset;
	Vector3 storedNeckForward;
	Vector3 MainCameraHorizontalReference;
	Vector3 toCenter;
	public GameObject ShadowPose;
	public GameObject ShadowRun;
	public GameObject ShadowAir;
	public GameObject ShadowLeap;
	public GameObject ShadowAimObject;
	public GameObject ShadowAimObject2;
	public GameObject Neck;
	public GameObject Head;
	public GameObject EyesCover;
	public GameObject BrightEyes;
	public GameObject ArmbandArtifactPrefab;
	public GameObject armbandGlow;
	Vector3 checkpointEffectOffset;
	Vector3 offDirection;
	Vector3 forwardVector;
	Vector3 lastMove;
	Vector3 FrostDirection;
	Vector3 lastPosition;
	Vector3 checkPointPosition;
	/// <summary>
	/// default(Quaternion) is (0, 0, 0, 0), not Quaternion.identity (0, 0, 0, 1). This field is
	/// therefore not a valid rotation until code assigns it.
	/// </summary>
	Quaternion mouseRotation;
	Vector3 lastCameraForward;
	Vector3 lastDirectionTapped;
	/// <summary>
	/// These component references are private and unserialized and start null. Code must obtain
	/// them, for example with GetComponent, before any call through them.
	/// </summary>
	CharacterController controller;
	Animator anim;
	AudioSource audioSource;
	UnstableGround2 unstableGround;
	SafeDashCheck safeDashRight;
	SafeDashCheck safeDashLeft;
	ChestScript chestScript;
	EnergyTrade2 energyTrade2;
	Equip equipBeingCarried;
	Equip equipMountedOnEnemy;
	StarScript enemyStar;
	Vehicle enemyVehicle;
	/// <summary>
	/// A public List&lt;GameObject&gt; is serialized, so Unity creates the list and fills it from
	/// the Inspector entries when the component loads. At that point it is not null, even when it
	/// has no entries.
	/// </summary>
	public List<GameObject> newEnemyList;
	/// <summary>
	/// The Text fields are private, so unlike the public GameObject fields above they are not set
	/// in the Inspector and stay null until code assigns them.
	/// </summary>
	Text energyCount;
	Text lifeCount;
	Text maxLifeCount;
	Text extraLifesCount;
	Text magicCount;
	Text maxMagicCount;
	Text horizonLevelHudText;
	/// <summary>
	/// The explicit false initializers on these private bools match the default value and change
	/// nothing.
	/// </summary>
	bool found = false;
	bool lastBoss = false;
	/// <summary>
	/// The Renderer and Material references here are private and start null until code assigns
	/// them.
	/// </summary>
	Renderer visibleAimRenderer;
	Vector3 input;
	Vector3 HeadAngle;
	Vector3 NeckAngle;
	Vector3 HornAngle;
	Material singularityDissolveMaterial1;
	Material singularityDissolveMaterial2;
	Material singularityDissolveMaterial3;
	public static Vector3 buckChestSpot;
	Vector3 buckDirection;
	Vector3 lastHitPoint;
	Vector3 lastHitPoint2;
	Vector3 enemyPlanarPosition;
	Vector3 wallNormal;
	bool lockMassEjection;
	bool haveShield;
	bool canFly;
	bool armband;
	bool pegasusFeather;
	bool bookOfKnowledge;
	bool starCluster;
	/// <summary>
	/// The array itself starts null, not empty, so reading its Length before code assigns an array
	/// throws.
	/// </summary>
	GameObject[] moonList;
	bool energyBound;
	bool hyperMassive;
	bool singularity;
	bool miniGameEffect;
	bool music2Set;
	bool RouletteEnabled;
	bool shakeCameraEnabled;
	/// <summary>
	/// Like the other private bools, this flag starts false for each new instance and belongs to
	/// that instance alone, unlike the static miniGame flag.
	/// </summary>
	bool eventHorizonButtonHold;
}
