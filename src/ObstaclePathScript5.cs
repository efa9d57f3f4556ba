/*
 * Builds a randomized obstacle course ahead of the player, one piece per timed step. Once
 * StartPath has run, each Update whose genTimer has expired rolls a number, clones the matching
 * template at the cursor GeneratorPosition, and moves that cursor along the current heading. After
 * a random quota of pieces, and once the cursor is past z 1000, it places a turn piece, rotates
 * this object, switches heading and decrements turnsLimit. When turnsLimit reaches zero it places
 * a CliffJoint once, can record the end position in static fields, and may spawn a TempleCaller
 * before destroying itself. PlayerPrefs decide whether a ruin path counts as completed and which
 * advanced obstacles may appear.
 */
using UnityEngine;

public class ObstaclePathScript5 : MonoBehaviour {

	public bool Ruin2;
	public bool Ruin3;
	public bool Ruin4;
	private bool playerStarted;
	public bool forward = true;
	/// <summary>
	/// Heading flags, read together with goLeft and goRight below. The turn logic in Update keeps
	/// exactly one of the three true. Every obstacle branch advances the cursor along world +z, -x
	/// or +x according to that flag.
	/// </summary>
	private bool goForward = true;
	private bool end;
	public bool underPillars;

	public int minRange=1500;
	public int maxRange= 3000;
	/// <summary>
	/// Sizes in world units that the obstacle branches add into cursor advances. For example, a
	/// hole platform moves the cursor 60 + 48 - 12 = 96 before the piece is placed and 12 after it.
	/// </summary>
	private int ObstacleLength = 12;
	private int ObstacleHeight1 = 36;
	private int ObstacleHeight2 = 60;
	private int JumpDistance = 60;

	public bool hideObject;
	private bool InfinitePath;
	public bool left;
	public bool right;

	public bool isGreen;

	private bool goLeft;
	private bool goRight;
	private bool TempleCallerSpawned;
	private bool LastPositionInformed;

	private bool cliffJointPositioned;

	/// <summary>
	/// Set by the six zigzag branches, at most one at a time, to remember which zigzag piece came
	/// last. Update uses them to swap the next zigzag roll for the partner piece. They stay set
	/// through other obstacles until another zigzag is placed.
	/// </summary>
	private bool zig1a;
	private bool zig1b;
	private bool zig2a;
	private bool zig2b;
	private bool zig3a;
	private bool zig3b;

	/// <summary>
	/// True right after a totem is placed. On the next step, a roll in the upper totem range
	/// becomes a plain platform instead, which keeps two of those totems from following each other.
	/// </summary>
	private bool enemyGenerated;

	/// <summary>
	/// Offset from this object's position where the next piece goes. It is added without rotation,
	/// so its axes are world axes. Turns and obstacles push it forward; wall jumps and drops change
	/// its height.
	/// </summary>
	private Vector3 GeneratorPosition;
	/// <summary>
	/// Shared by every instance. They are written only by a clone named obstaclesPath5(Clone) when
	/// its turns run out, and LastForward is also written when a CliffJoint is placed.
	/// </summary>
	public static Vector3 LastGeneratorPosition;
	public static Vector3 LastForward;

	private int pillarCount;
	private int pathTotal;
	/// <summary>
	/// Grow by 12 for each destructible block or energy wall and by 38 for each totem. A roll
	/// outside the stacking ranges, a forced re-roll or a right turn sets them back to zero.
	/// </summary>
	private int destructableOffset;
	private int totemOffset;
	private int turnsLimit;
	/// <summary>
	/// Counts totems and drops placed since it was last cleared. While it is above zero, the next
	/// drop or energy-wall roll is replaced with Area2 (roll 87), and the counter is cleared.
	/// </summary>
	private int obstacleDownGenerated;

	private float directionDistance=120;
	private float obstacle=5;
	private float boxHeight=6;
	private float boxesOffset;
	private int obstaclesGenerated;
	private int obstaclesToGenerate;
	private float pathWalked;
	private float PlataformDistance;
	private float wallJumpType;
	/// <summary>
	/// Count-down timers decremented in FixedUpdate. genTimer paces generation at one step per 0.1
	/// s, and soundTimer paces the clip at one per 0.5 s.
	/// </summary>
	private float genTimer;
	private float soundTimer;

	private float generalDirection;
	private float boxSide;
	/// <summary>
	/// Height climbed relative to the start. Only wall jumps raise it. A 36 or 60 drop needs it
	/// above 36 or 60, so it never goes below zero.
	/// </summary>
	private float pathLevel;
	private Vector3 offsetVector;
	private Vector3 lastPillarPosition;
	private Vector3 energyStillOffset=new Vector3(0,8,0);
	private Vector3 boxOffsetVector;

	private Vector3 whiteCubeOffset;

	public GameObject DrawAttentionObject;

	public GameObject Plataform;
	public GameObject HolePlataform;
	public GameObject TurnLeftObject;
	public GameObject TurnRightObject;
	public GameObject HardBlock;
	public GameObject DestructableBlock;
	public GameObject wallJumpSideways;
	public GameObject wallJumpUp1;
	public GameObject wallJumpUp2;
	public GameObject EnemyTotem;
	public GameObject Boxes;
	public GameObject ObstacleDown1;
	public GameObject ObstacleDown2;
	public GameObject Area1;
	public GameObject Area2;
	public GameObject EndObject;
	public GameObject ObjectToHide;

	public GameObject TargetObstacle;
	public GameObject WallJumpPhasing;
	public GameObject WallJumpPlatform;
	public GameObject ZigZag1;
	public GameObject ZigZag2;
	public GameObject ZigZagHole1;
	public GameObject ZigZagHole2;
	public GameObject ZigZagPhasing1;
	public GameObject ZigZagPhasing2;
	public GameObject ObstacleDown1EH;
	public GameObject ObstacleDown2EH;
	public GameObject HolePlataformEH;

	public GameObject CliffJoint;
	public GameObject EnergyWall;

	public GameObject TempleCaller;
	public GameObject UnderPillars;
	public GameObject whiteCube;
	public GameObject whiteCubeEffect;
	public GameObject whiteCubeEffect2;
	public GameObject EnergyStill;

	public GameObject Infusable;

	public AudioClip objectsMoving;

	private AudioSource audioSource;

	/// <summary>
	/// Rolls the per-path randomness and handles ruin paths. An unfinished ruin starts with a turn
	/// piece and hides EndObject. A completed ruin sets turnsLimit to zero, so no obstacles are
	/// generated.
	/// </summary>
	void Awake () {
		audioSource = GetComponent <AudioSource> ();

		whiteCubeOffset = new Vector3 (0, 30, 0);
		if (ObjectToHide != null) {
			ObjectToHide.SetActive (true);
		}
		// Both offset vectors are built only here, while the offset counters are still zero, and
		// are not rebuilt elsewhere in this class.
		offsetVector = new Vector3 (0, 0, destructableOffset + totemOffset);
		boxOffsetVector = new Vector3(boxSide, boxHeight, destructableOffset+boxesOffset);
		pathTotal = Random.Range (minRange, maxRange);
		playerStarted = false;
		pathWalked = 0;
		GeneratorPosition = new Vector3 (0, 0, 0);
		// Random.Range with int bounds excludes the upper bound, so this gives 3 or 4 turns, and
		// the first obstacle quota below is 5 to 19.
		turnsLimit = Random.Range (3, 5);
		if (Ruin2 || Ruin3 || Ruin4) {
			turnsLimit = Random.Range (3, 5);
		}
		obstaclesToGenerate = Random.Range (5, 20);
    
		// A ruin whose PlayerPrefs key is still 0 counts as unfinished.
		if ((Ruin2 && PlayerPrefs.GetInt ("Ruin2") == 0) || (Ruin3 && PlayerPrefs.GetInt ("Ruin3") == 0) || (Ruin4 && PlayerPrefs.GetInt ("Ruin4") == 0)) {
			if (left) {

				// Each template is posed before Instantiate, so the clone is created at that
				// position and facing. With left set, the object ends up turned 270 degrees and
				// the cursor moves 93 on z and 147.1 on -x.
				transform.Rotate (0, 180, 0);
				TurnRightObject.transform.position = transform.position + GeneratorPosition;
				TurnRightObject.transform.forward = transform.forward;
				Instantiate (TurnRightObject);
				transform.Rotate (0, 90, 0);

				GeneratorPosition.z += 93;
				GeneratorPosition.x -= 147.1f;
			}
			if (right) {

				transform.Rotate (0, -180, 0);
				TurnLeftObject.transform.position = transform.position + GeneratorPosition;
				TurnLeftObject.transform.forward = transform.forward;
				Instantiate (TurnLeftObject);
				transform.Rotate (0, -90, 0);

				GeneratorPosition.z += 93;
				GeneratorPosition.x += 147.1f;
			}
			EndObject.SetActive (false);
		}

		// A ruin with a nonzero key is already completed: generation is skipped, EndObject is
		// shown, and TempleCallerSpawned blocks the temple spawn at the end of Update.
		if ((Ruin2 && PlayerPrefs.GetInt ("Ruin2") > 0) || (Ruin3 && PlayerPrefs.GetInt ("Ruin3") > 0) || (Ruin4 && PlayerPrefs.GetInt ("Ruin4") > 0)) {
			ObjectToHide.SetActive (true);
			turnsLimit = 0;
			EndObject.SetActive (true);

			TempleCallerSpawned = true;
		}

		// The attention object is shown only while turns remain; StartPath hides it again.
		if (turnsLimit > 0 && DrawAttentionObject != null) {
			DrawAttentionObject.SetActive (true);
		}

	}
	
	/// <summary>
	/// Runs every frame. The genTimer block does one generation step, and the checks after it
	/// handle the end of the path in order: cliff joint, sound, static end position, white cube,
	/// temple caller.
	/// </summary>
	void Update () {
		// StartPath acts only the first time, so an Infusable that stays active triggers it just
		// once.
		if (Infusable != null && Infusable.activeInHierarchy) {
			StartPath ();
		}
		// cliffJointPositioned turns true only after turnsLimit reaches zero, so while turns
		// remain after the start, Character3.AshesTakeOff is set on every frame.
		if (turnsLimit > 0 && playerStarted) {
			if (cliffJointPositioned == false || obstaclesGenerated > obstaclesToGenerate) {
				Character3.AshesTakeOff = true;
			}
		}
		// Repeated every frame, so a ruin marked completed while this object runs also stops
		// generating.
		if ((Ruin2 && PlayerPrefs.GetInt ("Ruin2") > 0) || (Ruin3 && PlayerPrefs.GetInt ("Ruin3") > 0) || (Ruin4 && PlayerPrefs.GetInt ("Ruin4") > 0)) {
			ObjectToHide.SetActive (true);
			turnsLimit = 0;
			EndObject.SetActive (true);

			TempleCallerSpawned = true;
		}

		if (genTimer <= 0 && playerStarted && turnsLimit > 0) {

			// RuinTrial records which trial is being played: 2 to 4 for ruins, 5 for a plain path
			// that has an EndObject and is not the named clone.
			if (Ruin2) {
				PlayerPrefs.SetInt ("RuinTrial", 2);
			}
			if (Ruin3) {
				PlayerPrefs.SetInt ("RuinTrial", 3);
			}
			if (Ruin4) {
				PlayerPrefs.SetInt ("RuinTrial", 4);
			}

			if (Ruin2 == false && Ruin3 == false && Ruin4 == false && EndObject != null && name != "obstaclesPath5(Clone)") {
				PlayerPrefs.SetInt ("RuinTrial", 5);
			}

			// Reset before the step and counted down in FixedUpdate, so steps happen at most once
			// per frame and roughly every 0.1 s.
			genTimer = 0.1f;

			if (InfinitePath) {
				pathTotal += ObstacleLength;
			}

			// A turn happens only after the quota is exceeded and the cursor's z is past 1000.
			if (obstaclesGenerated > obstaclesToGenerate && GeneratorPosition.z > 1000) {

				// The roll range depends on the heading: forward 0..179, left 90..179, right
				// 0..89. Below 60 is a left turn and 120 or more is a right turn, so a sideways
				// path can only turn back toward forward.
				if (goForward) {
					generalDirection = Random.Range (0, 180);
				}
				if (goLeft) {
					generalDirection = Random.Range (90, 180);
				}
				if (goRight) {
					generalDirection = Random.Range (0, 90);
				}

				// A left turn from forward moves the cursor 147.1 on z and 93 on -x and switches
				// to goLeft. A left turn from goRight moves it 93 on z and 147.1 on +x and
				// switches back to goForward.
				if (generalDirection < 60) {

					TurnLeftObject.transform.position = transform.position + GeneratorPosition;
					TurnLeftObject.transform.forward = transform.forward;
					Instantiate (TurnLeftObject);
					transform.Rotate (0, -90, 0);
					if (goForward) {
						GeneratorPosition.z += 147.1f;
						GeneratorPosition.x -= 93;
						goLeft = true;
						goRight = false;
						goForward = false;
					}
					if (goRight) {
						GeneratorPosition.z += 93;
						GeneratorPosition.x += 147.1f;
						goLeft = false;
						goRight = false;
						goForward = true;
					}
				}
				// Only a forward heading treats 60..119 as going straight. A sideways heading
				// rolling 90..119 (left) or 60..89 (right) places no turn piece, but the quota
				// reset and turnsLimit decrement below still apply.
				if (generalDirection >= 60 && generalDirection < 120 && goLeft == false && goRight == false) {
					goLeft = false;
					goRight = false;
					goForward = true;
				}

				// Example: heading forward with a roll of 130, the right-turn piece is cloned at
				// the cursor, the object turns +90, and the cursor moves 147.1 on z and 93 on x
				// before the heading becomes goRight. Right turns also clear the stacking offsets.
				if (generalDirection >= 120) {
					TurnRightObject.transform.position = transform.position + GeneratorPosition;
					TurnRightObject.transform.forward = transform.forward;
					Instantiate (TurnRightObject);
					transform.Rotate (0, 90, 0);
					destructableOffset = 0;
					totemOffset = 0;
					boxesOffset = 0;
					if (goForward) {
						GeneratorPosition.z += 147.1f;
						GeneratorPosition.x += 93;
						goLeft = false;
						goRight = true;
						goForward = false;
					}
					if (goLeft) {
						GeneratorPosition.z += 93;
						GeneratorPosition.x -= 147.1f;
						goLeft = false;
						goRight = false;
						goForward = true;
					}
				}

				directionDistance = Random.Range (60, 350);
				directionDistance += pathWalked;

				// The quota after each turn is 8 to 29 pieces.
				obstaclesToGenerate = Random.Range (8, 30);
				obstaclesGenerated = 0;

				if (InfinitePath == false) {
					turnsLimit -= 1;
				}
			}

			// Forward and right headings copy the cursor coordinate into pathWalked. A left
			// heading instead lowers it in each obstacle branch by the distance moved.
			if (goForward) {
				pathWalked = GeneratorPosition.z;
			}
			if (goRight) {
				pathWalked = GeneratorPosition.x;
			}
			// Pillars are tried on every 20th step and skipped when the cursor has not moved since
			// the last one, for example after stacked pieces that do not advance it.
			if (underPillars && UnderPillars != null && pillarCount % 20 == 0) {
				UnderPillars.transform.position = transform.position + GeneratorPosition;
				UnderPillars.transform.forward = transform.forward;
				if (UnderPillars.transform.position != lastPillarPosition) {
					Instantiate (UnderPillars);
					lastPillarPosition = UnderPillars.transform.position;
				}
			}
			pillarCount++;

			// One EnergyStill is cloned 8 units above the cursor on every step.
			if (EnergyStill != null) {
				EnergyStill.transform.position = transform.position + GeneratorPosition + energyStillOffset;
				Instantiate (EnergyStill);
			}

			// Eases the white cube toward 30 units above the cursor, covering a fraction 3 *
			// Time.deltaTime of the remaining gap each step.
			whiteCube.transform.position = Vector3.Lerp (whiteCube.transform.position, transform.position + GeneratorPosition + whiteCubeOffset, 3 * Time.deltaTime);

			// The roll is 0..299. Pieces by range: 0-4 hole platform, 5-9 platform, 10-14 hard
			// block, 15-19, 25-34 and 170-174 destructible block, 20-24 wall jump, 35-78 and 175+
			// totem, 79-82 drops, 83-87 areas, 88-94 climbing wall jumps, 95-124 zigzags, 125-139
			// EH pieces, 140-159 target, 160-169 energy wall.
			obstacle = Random.Range (0, 300);
			// When a destructible or totem roll comes while an offset is pending, it is re-rolled
			// into 48..168 and the offsets are cleared. Any other roll clears them too, so
			// stacking offsets only build up across consecutive stacking rolls.
			if ((obstacle >= 25 && obstacle < 48) || (obstacle >= 170 && obstacle < 200)) {
				if (destructableOffset > 0 || totemOffset > 0) {
					obstacle = Random.Range (48, 169);
					destructableOffset = 0;
					totemOffset = 0;
				}
			} else {
				destructableOffset = 0;
				totemOffset = 0;
			}

			// Example: after a totem, a roll of 165 (energy wall) becomes 87 (Area2), and the
			// counter is cleared.
			if (obstacleDownGenerated > 0) {
				if ((obstacle >= 79 && obstacle < 81 && pathLevel > 36) || (obstacle >= 81 && obstacle < 83 && pathLevel > 60) || (obstacle >= 125 && obstacle < 130 && pathLevel > 36) || (obstacle >= 130 && obstacle < 135 && pathLevel > 60) || (obstacle >= 160 && obstacle < 170)) {
					obstacle = 87;
					obstacleDownGenerated = 0;
				}
			}

			// Pieces whose PlayerPrefs unlock key is still 0 are swapped through
			// SubstituteObstacle: ParticleBeam guards 140-159, Singularity guards 160-169, and
			// EventHorizon guards 88-89 and 115-139. None of the substitute values falls in a
			// later guarded range, so at most one swap happens per step.
			if (obstacle >= 140 && obstacle < 160 && PlayerPrefs.GetInt ("ParticleBeam") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 160 && obstacle < 170 && PlayerPrefs.GetInt ("Singularity") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 135 && obstacle < 140 && PlayerPrefs.GetInt ("EventHorizon") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 130 && obstacle < 135 && obstacle < 140 && PlayerPrefs.GetInt ("EventHorizon") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 125 && obstacle < 130 && obstacle < 140 && PlayerPrefs.GetInt ("EventHorizon") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 120 && obstacle < 125 && obstacle < 140 && PlayerPrefs.GetInt ("EventHorizon") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 115 && obstacle < 120 && obstacle < 140 && PlayerPrefs.GetInt ("EventHorizon") == 0) {
				SubstituteObstacle ();
			}
			if (obstacle >= 88 && obstacle < 90 && obstacle < 140 && PlayerPrefs.GetInt ("EventHorizon") == 0) {
				SubstituteObstacle ();
			}

			// After a first-of-pair zigzag (an a flag), a roll for any first piece becomes the
			// second piece of its own kind. For example, after ZigZag1 a roll of 107 becomes 110
			// and places ZigZagHole2. After a second piece (a b flag), the reverse applies.
			if (zig1a || zig2a || zig3a) {
				if (obstacle >= 95 && obstacle < 100) {
					obstacle = 100;
				}
			}
			if (zig1b || zig2b || zig3b) {
				if (obstacle >= 100 && obstacle < 105) {
					obstacle = 95;
				}
			}
			if (zig1a || zig2a || zig3a) {
				if (obstacle >= 105 && obstacle < 110) {
					obstacle = 110;
				}
			}
			if (zig1b || zig2b || zig3b) {
				if (obstacle >= 110 && obstacle < 115) {
					obstacle = 105;
				}
			}
			if (zig1a || zig2a || zig3a) {
				if (obstacle >= 115 && obstacle < 120) {
					obstacle = 120;
				}
			}
			if (zig1b || zig2b || zig3b) {
				if (obstacle >= 120 && obstacle < 125) {
					obstacle = 115;
				}
			}

			// Rolls 35-78 always become a plain platform. Rolls of 175+ become a platform only if
			// the previous step placed a totem. Either way the flag is cleared, so the totem
			// branch below can run on the same step.
			if ((obstacle >= 35 && obstacle < 79) || (obstacle >= 175 && obstacle < 350 && enemyGenerated)) {
				obstacle = 5;
				enemyGenerated = false;
			} else {
				enemyGenerated = false;
			}

			// From here at most one branch runs, because no branch changes obstacle and the ranges
			// do not overlap. A drop roll whose height condition fails places nothing. Here the
			// cursor moves 96, the hole platform is placed, and the cursor moves 12 more, for 108
			// in total.
			if (obstacle < 5) {

				if (goForward) {
					GeneratorPosition.z += JumpDistance + 48 - ObstacleLength;
				}
				if (goLeft) {
					GeneratorPosition.x -= JumpDistance + 48 - ObstacleLength;
					pathWalked -= JumpDistance + 48 - ObstacleLength;
				}
				if (goRight) {
					GeneratorPosition.x += JumpDistance + 48 - ObstacleLength;
				}

				HolePlataform.transform.position = transform.position + GeneratorPosition;
				HolePlataform.transform.forward = transform.forward;
				Instantiate (HolePlataform);
				// Records the cursor's z even when the heading is sideways.
				PlataformDistance = GeneratorPosition.z;

				if (goForward) {
					GeneratorPosition.z += ObstacleLength;
				}
				if (goLeft) {
					GeneratorPosition.x -= ObstacleLength;
					pathWalked -= ObstacleLength;
				}
				if (goRight) {
					GeneratorPosition.x += ObstacleLength;
				}
				obstaclesGenerated++;
			}

			if (obstacle >= 5 && obstacle < 10) {
				Plataform.transform.position = transform.position + GeneratorPosition;
				Plataform.transform.forward = transform.forward;
				Instantiate (Plataform);
				PlataformDistance = GeneratorPosition.z;

				if (goForward) {
					// A plain platform advances the cursor 12 + 24 = 36.
					GeneratorPosition.z += ObstacleLength + 24;
				}
				if (goLeft) {
					GeneratorPosition.x -= ObstacleLength + 24;
					pathWalked -= ObstacleLength + 24;
				}
				if (goRight) {
					GeneratorPosition.x += ObstacleLength + 24;
				}
				obstaclesGenerated++;

			}

			if (obstacle >= 10 && obstacle < 15) {
				HardBlock.transform.position = transform.position + GeneratorPosition;
				HardBlock.transform.forward = transform.forward;
				Instantiate (HardBlock);

				if (goForward) {
					// A hard block advances the cursor 60 + 60 = 120.
					GeneratorPosition.z += JumpDistance + 60;
				}
				if (goLeft) {
					GeneratorPosition.x -= JumpDistance + 60;
					pathWalked -= JumpDistance + 60;
				}
				if (goRight) {
					GeneratorPosition.x += JumpDistance + 60;
				}
				obstaclesGenerated++;
			}

			// Destructible blocks, energy walls and totems do not move the cursor, so they stack
			// at the same spot as the next piece.
			if (obstacle >= 15 && obstacle < 20) {
				DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
				DestructableBlock.transform.forward = transform.forward;
				Instantiate (DestructableBlock);
				destructableOffset += 12;
				obstaclesGenerated++;
			}

			if (obstacle >= 20 && obstacle < 25) {

				// The subtype is 0..8. 0-2 is sideways and advances 60 + 12 + 12 + 48 = 132. 3-5
				// climbs 36 and advances 54. 6-8 climbs 60 and advances 36 + 6 + 12 = 54.
				wallJumpType = Random.Range (0, 9);
				if (wallJumpType < 3) {
					wallJumpSideways.transform.position = transform.position + GeneratorPosition;
					wallJumpSideways.transform.forward = transform.forward;
					Instantiate (wallJumpSideways);

					if (goForward) {
						GeneratorPosition.z += ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
					}
					if (goLeft) {
						GeneratorPosition.x -= ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
						pathWalked -= ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
					}
					if (goRight) {
						GeneratorPosition.x += ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
					}
					obstaclesGenerated++;
				}

				if (wallJumpType >= 3 && wallJumpType < 6) {
					wallJumpUp1.transform.position = transform.position + GeneratorPosition;
					wallJumpUp1.transform.forward = transform.forward;
					Instantiate (wallJumpUp1);
					GeneratorPosition.y += ObstacleHeight1;
					pathLevel += ObstacleHeight1;
					if (goForward) {
						GeneratorPosition.z += ObstacleHeight2 - 6;
					}
					if (goLeft) {
						GeneratorPosition.x -= ObstacleHeight2 - 6;
						pathWalked -= ObstacleHeight2 - 6;
					}
					if (goRight) {
						GeneratorPosition.x += ObstacleHeight2 - 6;
					}
					obstaclesGenerated++;
				}

				if (wallJumpType >= 6) {
					wallJumpUp2.transform.position = transform.position + GeneratorPosition;
					wallJumpUp2.transform.forward = transform.forward;
					Instantiate (wallJumpUp2);
					GeneratorPosition.y += ObstacleHeight2;
					pathLevel += ObstacleHeight2;
					if (goForward) {
						GeneratorPosition.z += ObstacleHeight1 + 6 + ObstacleLength;
					}
					if (goLeft) {
						GeneratorPosition.x -= ObstacleHeight1 + 6 + ObstacleLength;
						pathWalked -= ObstacleHeight1 + 6 + ObstacleLength;
					}
					if (goRight) {
						GeneratorPosition.x += ObstacleHeight1 + 6 + ObstacleLength;
					}
					obstaclesGenerated++;
				}
			}

			if (obstacle >= 25 && obstacle < 35) {
				DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
				DestructableBlock.transform.forward = transform.forward;
				Instantiate (DestructableBlock);
				destructableOffset += 12;
				obstaclesGenerated++;
			}

			if (obstacle >= 35 && obstacle < 79 && enemyGenerated == false) {
				EnemyTotem.transform.position = transform.position + GeneratorPosition + offsetVector;
				EnemyTotem.transform.forward = transform.forward;
				Instantiate (EnemyTotem);
				destructableOffset += 38;
				totemOffset += 38;
				obstacleDownGenerated++;
				enemyGenerated = true;
			}

			// Drops lower both the cursor and pathLevel: 36 with a 132 advance here, or 60 with a
			// 144 advance in the next branch.
			if (obstacle >= 79 && obstacle < 81 && pathLevel > 36) {
				ObstacleDown1.transform.position = transform.position + GeneratorPosition;
				ObstacleDown1.transform.forward = transform.forward;
				Instantiate (ObstacleDown1);
				GeneratorPosition.y -= 36;
				pathLevel -= 36;
				if (goForward) {
					GeneratorPosition.z += 132;
				}
				if (goLeft) {
					GeneratorPosition.x -= 132;
					pathWalked -= 132;
				}
				if (goRight) {
					GeneratorPosition.x += 132;
				}
				obstaclesGenerated++;
				obstacleDownGenerated++;
			}

			if (obstacle >= 81 && obstacle < 83 && pathLevel > 60) {
				ObstacleDown2.transform.position = transform.position + GeneratorPosition;
				ObstacleDown2.transform.forward = transform.forward;
				Instantiate (ObstacleDown2);
				// Lowers the cursor and pathLevel by 60.
				GeneratorPosition.y -= 60;
				pathLevel -= 60;
				if (goForward) {
					GeneratorPosition.z += 144;
				}
				if (goLeft) {
					GeneratorPosition.x -= 144;
					pathWalked -= 144;
				}
				if (goRight) {
					GeneratorPosition.x += 144;
				}
				obstaclesGenerated++;
				obstacleDownGenerated++;
			}

			if (obstacle >= 83 && obstacle < 86) {

				Area1.transform.position = transform.position + GeneratorPosition;
				Area1.transform.forward = transform.forward;
				Instantiate (Area1);

				if (goForward) {
					GeneratorPosition.z += 308;
				}
				if (goLeft) {
					GeneratorPosition.x -= 308;
					pathWalked -= 308;
				}
				if (goRight) {
					GeneratorPosition.x += 308;
				}
				obstaclesGenerated++;
			}

			// Area2 advances 208, or 308 with isGreen, which matches Area1.
			if (obstacle >= 86 && obstacle < 88) {
				Area2.transform.position = transform.position + GeneratorPosition;
				Area2.transform.forward = transform.forward;
				Instantiate (Area2);

				if (goForward) {
					GeneratorPosition.z += 208;
					if (isGreen) {
						GeneratorPosition.z += 100;
					}
				}
				if (goLeft) {
					GeneratorPosition.x -= 208;
					pathWalked -= 208;
					if (isGreen) {
						GeneratorPosition.x -= 100;
						pathWalked -= 100;
					}
				}
				if (goRight) {
					GeneratorPosition.x += 208;
					if (isGreen) {
						GeneratorPosition.x += 100;
					}
				}
				obstaclesGenerated++;
			}
			if (obstacle >= 88 && obstacle < 90) {
				WallJumpPhasing.transform.position = transform.position + GeneratorPosition;
				WallJumpPhasing.transform.forward = transform.forward;
				Instantiate (WallJumpPhasing);
				// A phasing wall jump climbs 72 and advances 72; the platform variant below climbs
				// 84.
				GeneratorPosition.y += 72;
				pathLevel += 72;
				if (goForward) {
					GeneratorPosition.z += 72;
				}
				if (goLeft) {
					GeneratorPosition.x -= 72;
					pathWalked -= 72;
				}
				if (goRight) {
					GeneratorPosition.x += 72;
				}
				obstaclesGenerated++;
			}
			if (obstacle >= 90 && obstacle < 95) {
				WallJumpPlatform.transform.position = transform.position + GeneratorPosition;
				WallJumpPlatform.transform.forward = transform.forward;
				Instantiate (WallJumpPlatform);
				GeneratorPosition.y += 84;
				pathLevel += 84;

				if (goForward) {
					GeneratorPosition.z += 72;
				}
				if (goLeft) {
					GeneratorPosition.x -= 72;
					pathWalked -= 72;
				}
				if (goRight) {
					GeneratorPosition.x += 72;
				}

				obstaclesGenerated++;
			}
			// Every zigzag piece advances 102 and sets only its own flag, clearing the other five.
			if (obstacle >= 95 && obstacle < 100) {
				ZigZag1.transform.position = transform.position + GeneratorPosition;
				ZigZag1.transform.forward = transform.forward;
				Instantiate (ZigZag1);
				if (goForward) {
					GeneratorPosition.z += 102;
				}
				if (goLeft) {
					GeneratorPosition.x -= 102;
					pathWalked -= 102;
				}
				if (goRight) {
					GeneratorPosition.x += 102;
				}
				obstaclesGenerated++;
				zig1b = false;
				zig2a = false;
				zig2b = false;
				zig3a = false;
				zig3b = false;
				zig1a = true;
			}
			if (obstacle >= 100 && obstacle < 105) {
				ZigZag2.transform.position = transform.position + GeneratorPosition;
				ZigZag2.transform.forward = transform.forward;
				Instantiate (ZigZag2);
				if (goForward) {
					GeneratorPosition.z += 102;
				}
				if (goLeft) {
					GeneratorPosition.x -= 102;
					pathWalked -= 102;
				}
				if (goRight) {
					GeneratorPosition.x += 102;
				}
				obstaclesGenerated++;
				zig1a = false;
				zig2a = false;
				zig2b = false;
				zig3a = false;
				zig3b = false;
				zig1b = true;
			}
			if (obstacle >= 105 && obstacle < 110) {
				ZigZagHole1.transform.position = transform.position + GeneratorPosition;
				ZigZagHole1.transform.forward = transform.forward;
				Instantiate (ZigZagHole1);
				if (goForward) {
					GeneratorPosition.z += 102;
				}
				if (goLeft) {
					GeneratorPosition.x -= 102;
					pathWalked -= 102;
				}
				if (goRight) {
					GeneratorPosition.x += 102;
				}
				obstaclesGenerated++;
				zig1a = false;
				zig1b = false;
				zig2b = false;
				zig3a = false;
				zig3b = false;
				zig2a = true;
			}
			if (obstacle >= 110 && obstacle < 115) {
				ZigZagHole2.transform.position = transform.position + GeneratorPosition;
				ZigZagHole2.transform.forward = transform.forward;
				Instantiate (ZigZagHole2);
				if (goForward) {
					GeneratorPosition.z += 102;
				}
				if (goLeft) {
					GeneratorPosition.x -= 102;
					pathWalked -= 102;
				}
				if (goRight) {
					GeneratorPosition.x += 102;
				}
				obstaclesGenerated++;
				zig1a = false;
				zig1b = false;
				zig2a = false;
				zig3a = false;
				zig3b = false;
				zig2b = true;
			}
			if (obstacle >= 115 && obstacle < 120) {
				ZigZagPhasing1.transform.position = transform.position + GeneratorPosition;
				ZigZagPhasing1.transform.forward = transform.forward;
				Instantiate (ZigZagPhasing1);
				if (goForward) {
					GeneratorPosition.z += 102;
				}
				if (goLeft) {
					GeneratorPosition.x -= 102;
					pathWalked -= 102;
				}
				if (goRight) {
					GeneratorPosition.x += 102;
				}
				obstaclesGenerated++;
				zig1a = false;
				zig1b = false;
				zig2a = false;
				zig2b = false;
				zig3b = false;
				zig3a = true;
			}
			if (obstacle >= 120 && obstacle < 125) {
				ZigZagPhasing2.transform.position = transform.position + GeneratorPosition;
				ZigZagPhasing2.transform.forward = transform.forward;
				Instantiate (ZigZagPhasing2);
				if (goForward) {
					GeneratorPosition.z += 102;
				}
				if (goLeft) {
					GeneratorPosition.x -= 102;
					pathWalked -= 102;
				}
				if (goRight) {
					GeneratorPosition.x += 102;
				}
				obstaclesGenerated++;
				zig1a = false;
				zig1b = false;
				zig2a = false;
				zig2b = false;
				zig3a = false;
				zig3b = true;
			}

			// These EH drops use the same heights and advances as ObstacleDown1 and ObstacleDown2.
			if (obstacle >= 125 && obstacle < 130 && pathLevel > 36) {
				ObstacleDown1EH.transform.position = transform.position + GeneratorPosition;
				ObstacleDown1EH.transform.forward = transform.forward;
				Instantiate (ObstacleDown1EH);
				GeneratorPosition.y -= 36;
				pathLevel -= 36;
				if (goForward) {
					GeneratorPosition.z += 132;
				}
				if (goLeft) {
					GeneratorPosition.x -= 132;
					pathWalked -= 132;
				}
				if (goRight) {
					GeneratorPosition.x += 132;
				}
				obstaclesGenerated++;
				obstacleDownGenerated++;
			}

			if (obstacle >= 130 && obstacle < 135 && pathLevel > 60) {
				ObstacleDown2EH.transform.position = transform.position + GeneratorPosition;
				ObstacleDown2EH.transform.forward = transform.forward;
				Instantiate (ObstacleDown2EH);
				GeneratorPosition.y -= 60;
				pathLevel -= 60;
				if (goForward) {
					GeneratorPosition.z += 144;
				}
				if (goLeft) {
					GeneratorPosition.x -= 144;
					pathWalked -= 144;
				}
				if (goRight) {
					GeneratorPosition.x += 144;
				}
				obstaclesGenerated++;
				obstacleDownGenerated++;
			}

			// The hole platform EH variant moves the cursor 102 before and 12 after the piece, 114
			// in total.
			if (obstacle >= 135 && obstacle < 140) {
				if (goForward) {
					GeneratorPosition.z += 114 - ObstacleLength;
				}
				if (goLeft) {
					GeneratorPosition.x -= 114 - ObstacleLength;
					pathWalked -= 114 - ObstacleLength;
				}
				if (goRight) {
					GeneratorPosition.x += 114 - ObstacleLength;
				}

				HolePlataformEH.transform.position = transform.position + GeneratorPosition;
				HolePlataformEH.transform.forward = transform.forward;
				Instantiate (HolePlataformEH);
				PlataformDistance = GeneratorPosition.z;

				if (goForward) {
					GeneratorPosition.z += ObstacleLength;
				}
				if (goLeft) {
					GeneratorPosition.x -= ObstacleLength;
					pathWalked -= ObstacleLength;
				}
				if (goRight) {
					GeneratorPosition.x += ObstacleLength;
				}
				obstaclesGenerated++;
			}

			// Places the target, advances 138, then adds a plain platform and advances 36,
			// counting two pieces toward the quota.
			if (obstacle >= 140 && obstacle < 160) {
				TargetObstacle.transform.position = transform.position + GeneratorPosition;
				TargetObstacle.transform.forward = transform.forward;
				Instantiate (TargetObstacle);
				if (goForward) {
					GeneratorPosition.z += 138;
				}
				if (goLeft) {
					GeneratorPosition.x -= 138;
					pathWalked -= 138;
				}
				if (goRight) {
					GeneratorPosition.x += 138;
				}
				obstaclesGenerated++;

				Plataform.transform.position = transform.position + GeneratorPosition;
				Plataform.transform.forward = transform.forward;
				Instantiate (Plataform);
				PlataformDistance = GeneratorPosition.z;

				if (goForward) {
					GeneratorPosition.z += ObstacleLength + 24;
				}
				if (goLeft) {
					GeneratorPosition.x -= ObstacleLength + 24;
					pathWalked -= ObstacleLength + 24;
				}
				if (goRight) {
					GeneratorPosition.x += ObstacleLength + 24;
				}
				obstaclesGenerated++;
			}
			if (obstacle >= 160 && obstacle < 170) {
				EnergyWall.transform.position = transform.position + GeneratorPosition + offsetVector;
				EnergyWall.transform.forward = transform.forward;
				Instantiate (EnergyWall);
				destructableOffset += 12;
				obstaclesGenerated++;
			}

			if (obstacle >= 170 && obstacle < 175) {
				DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
				DestructableBlock.transform.forward = transform.forward;
				Instantiate (DestructableBlock);
				destructableOffset += 12;
				obstaclesGenerated++;
			}

			if (obstacle >= 175 && obstacle < 350 && enemyGenerated == false) {
				EnemyTotem.transform.position = transform.position + GeneratorPosition + offsetVector;
				EnemyTotem.transform.forward = transform.forward;
				Instantiate (EnemyTotem);
				destructableOffset += 38;
				totemOffset += 38;
				obstacleDownGenerated++;
				enemyGenerated = true;
			}
		}
		// Runs once after the turns run out. It needs a cursor that has moved, so a completed
		// ruin, whose cursor stays at zero, never gets a cliff joint. The cursor then moves 252.1
		// on z or 198 sideways.
		if (turnsLimit <= 0 && cliffJointPositioned == false && CliffJoint != null && playerStarted && GeneratorPosition != Vector3.zero) {
			
			cliffJointPositioned = true;
			LastForward = transform.forward;
			CliffJoint.transform.position = transform.position + GeneratorPosition;
			CliffJoint.transform.forward = transform.forward;
			Instantiate (CliffJoint);
			if (goForward) {
				GeneratorPosition.z += 150+102.1f;
			}
			if (goLeft) {
				GeneratorPosition.x -= 198;
				pathWalked -= 198;
			}
			if (goRight) {
				GeneratorPosition.x += 198;
			}
		}

		// The clip plays at half volume every 0.5 s until the cliff joint is placed, on unfinished
		// ruins and on paths with no ruin flag.
		if (cliffJointPositioned == false && playerStarted && soundTimer <= 0) {
			if ((Ruin2 && PlayerPrefs.GetInt ("Ruin2") == 0) || (Ruin3 && PlayerPrefs.GetInt ("Ruin3") == 0) || (Ruin4 && PlayerPrefs.GetInt ("Ruin4") == 0) || (!Ruin2 && !Ruin3 && !Ruin4)) {
				soundTimer = 0.5f;
				audioSource.PlayOneShot (objectsMoving, 0.5f);
			}
		}

		// Recorded once by the clone with this exact name, so other instances can read where it
		// ended and which way it faced.
		if (name == "obstaclesPath5(Clone)" && turnsLimit <= 0 && LastPositionInformed == false) {
			LastPositionInformed = true;
			LastGeneratorPosition = transform.position + GeneratorPosition;
			LastForward = transform.forward;
		}

		if (turnsLimit <= 0 && whiteCube != null) {
			whiteCube.SetActive (false);
		}

		// Spawns the TempleCaller at the cursor when a trial is recorded and Temples is at most 3.
		// Destroy runs even when no TempleCaller is assigned, so this object removes itself
		// whenever the other conditions hold.
		if (turnsLimit <= 0 && end == false && PlayerPrefs.GetInt ("RuinTrial") > 0 && PlayerPrefs.GetInt ("Temples") <= 3 && TempleCallerSpawned == false) {
			if (TempleCaller != null) {
				end = true;
				TempleCallerSpawned = true;
				TempleCaller.transform.position = transform.position + GeneratorPosition;
				TempleCaller.transform.forward = transform.forward;
				Instantiate (TempleCaller);
			}
			Destroy (gameObject);
		}

	}

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so both timers count down in
	/// game time regardless of frame rate.
	/// </summary>
	void FixedUpdate () {
		if (soundTimer > 0) {
			soundTimer -= Time.deltaTime;
		}
		if (genTimer > 0) {
			genTimer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Marks the path as started the first time it is called; later calls do nothing.
	/// </summary>
	void StartPath(){
		if (playerStarted == false) {
			
			// Because of the grouping, a path with no ruin flag enters this block without the null
			// checks on the effect objects and whiteCube, so those must be assigned for such
			// paths.
			if((playerStarted==false&&whiteCubeEffect!=null&&whiteCubeEffect2!=null && whiteCube!=null&&((Ruin2 && PlayerPrefs.GetInt ("Ruin2") == 0) || (Ruin3 && PlayerPrefs.GetInt ("Ruin3") == 0) || (Ruin4 && PlayerPrefs.GetInt ("Ruin4") == 0))) || (!Ruin2 && !Ruin3 && !Ruin4)) {

				whiteCubeEffect.transform.position = whiteCube.transform.position;
				Instantiate (whiteCubeEffect);

				// The second effect, just above the cursor, appears only while CanCreateExtraLife
				// is zero or less.
				if (PlayerPrefs.GetInt ("CanCreateExtraLife") <= 0) {
					whiteCubeEffect2.transform.position = transform.position + GeneratorPosition + new Vector3 (0, 5, 0);
					Instantiate (whiteCubeEffect2);
				}
			}
		
			playerStarted = true;
			if (DrawAttentionObject != null) {
				DrawAttentionObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Draws 0..18 and maps it to a basic piece. 0-2 is a hole platform (4). 3-10 picks one of four
	/// zigzags. 11-12 is a hard block. 13-14 and 15-16 are drops. 17-18 is a wall jump (20). A drop
	/// that pathLevel can't allow calls this method again; for example, with pathLevel 40 a draw of
	/// 15 retries. Retries continue until a draw is accepted.
	/// </summary>
	public void SubstituteObstacle(){
		int test = Random.Range (0, 19);
		if(test<3){
			obstacle = 4;
		}
		if(test>=3 && test<5){
			obstacle = 95;
		}
		if(test>=5 && test<7){
			obstacle = 100;
		}
		if(test>=7 && test<9){
			obstacle = 105;
		}
		if(test>=9 && test<11){
			obstacle = 110;
		}
		if(test>=11 && test<13){
			obstacle = 10;
		}
		if(test>=13 && test<15){
			if (pathLevel > 36) {
				obstacle = 79;
			} else {
				SubstituteObstacle ();
			}
		}
		if(test>=15 && test<17){
			if (pathLevel > 60) {
				obstacle = 81;
			} else {
				SubstituteObstacle ();
			}
		}
		if(test>=17 && test<19){
			obstacle = 20;
		}
	}
}
