/*
 * Builds an obstacle course ahead of the player in timed steps once the player starts it, by
 * stamping prefabs at a moving generator point until a set number of turns is used up. Update
 * latches the Dash+Meteor press, and FixedUpdate hands that press to OnTriggerStay and runs the
 * timers. Each generation tick in Update rolls a value and remaps it through unlock, pairing and
 * height rules, then calls PlaceObstacle, which stacks copies and advances the point through
 * SetDirection. After enough obstacles it places a turn piece and rotates. When the turns run out
 * it places a cliff joint, publishes its end point and may hand off to a temple caller before
 * destroying itself.
 */
using UnityEngine;

public class ObstaclePathScript5b : MonoBehaviour {

	private AudioSource audioSource;

	public bool Ruin2;
	public bool Ruin3;
	public bool Ruin4;
	bool playerStarted = false;
	/// <summary>
	/// meteorPressed is set in Update and moved into meteorPressedInStep at each FixedUpdate, so a
	/// press counts for one physics step only.
	/// </summary>
	bool meteorPressed, meteorPressedInStep;
	private bool end;

	/// <summary>
	/// Counts generation ticks; pillars are placed only on ticks where this is a multiple of 20.
	/// </summary>
	private int pillarCount = 0;
	public bool underPillars = false;

	public bool hideObject = false;
	private bool InfinitePath = false;

	public bool left = false;

	public bool right = false;

	public bool forward = true;
	private bool goForward = true;

	public bool isGreen = false;

	int pathTotal;
	float pathWalked = 0f;
	public int minRange = 1500;
	public int maxRange = 3000;
	private bool goLeft = false;
	private bool goRight = false;

	/// <summary>
	/// Each flag records that the last placed prefab was the named zig-zag piece; PlaceObstacle
	/// sets all six together, so at most one is true.
	/// </summary>
	private bool zig1a;
	private bool zig1b;
	private bool zig2a;
	private bool zig2b;
	private bool zig3a;
	private bool zig3b;
	/// <summary>
	/// Set by PlaceObstacle when its last copy was the enemy totem, which includes Area1 and Area2,
	/// whose top copy is swapped for the totem.
	/// </summary>
	private bool enemyGenerated;


	int ObstacleLength = 12;
	int ObstacleHeight1 = 36;
	int ObstacleHeight2 = 60;
	float wallJumpType;
	int JumpDistance = 60;

	float directionDistance = 120f;

	float genTimer;

	float soundTimer;

	/// <summary>
	/// World-space offset from transform.position to the next piece; it does not rotate with the
	/// object, so forward steps change z and sideways steps change x.
	/// </summary>
	Vector3 GeneratorPosition;
	/// <summary>
	/// Written once by a clone named obstaclesPath5(Clone) when its turns run out, holding its end
	/// point and facing.
	/// </summary>
	public static Vector3 LastGeneratorPosition;
    public static Vector3 LastForward;

    float generalDirection;

	int destructableOffset = 0;
	int totemOffset = 0;

	Vector3 offsetVector;
	Vector3 boxOffsetVector;

	/// <summary>
	/// Current pick, compared against fixed bands that each map to one prefab; several rules
	/// rewrite it before placement.
	/// </summary>
	float obstacle = 5f;

	/// <summary>
	/// Turn pieces still to place; generation runs only while this is above zero.
	/// </summary>
	int turnsLimit = 12;

	float boxHeight = 6f;
	float boxSide;
	/// <summary>
	/// Counts placements that did not advance the point, plus descents that did; while above zero,
	/// the next descent or energy-wall pick becomes Area2 (87).
	/// </summary>
	int obstacleDownGenerated;
	float boxesOffset;
	/// <summary>
	/// Advancing placements since the last turn; a turn is made once this exceeds
	/// obstaclesToGenerate.
	/// </summary>
	int obstaclesGenerated;
	int obstaclesToGenerate;

	bool TempleCallerSpawned = false;

	bool LastPositionInformed = false;
	bool cliffJointPositioned = false;

	Vector3 lastPillarPosition;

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
	Vector3 whiteCubeOffset;
	private Vector3 energyStillOffset = new Vector3(0F, 8F, 0F);

	/// <summary>
	/// Height of the path above its start. Descents are placed only when this exceeds their drop,
	/// so it never goes below zero.
	/// </summary>
	private float pathLevel;

	private float PlataformDistance;

	public AudioClip objectsMoving;

	void Awake (){
		audioSource = GetComponent<AudioSource>();

		whiteCubeOffset = new Vector3(0f, 30f, 0f);

		if(ObjectToHide != null){ObjectToHide.SetActive(true);}
		offsetVector = new Vector3(0f, 0f, destructableOffset + totemOffset);
		boxOffsetVector = new Vector3(boxSide, boxHeight, destructableOffset + boxesOffset);

		pathTotal = Random.Range(minRange, maxRange);
		playerStarted = false;
		pathWalked = 0f;
		GeneratorPosition = new Vector3(0f, 0f, 0f);

		// Int Random.Range excludes its upper bound, so turnsLimit is 3 or 4 and
		// obstaclesToGenerate is 5 to 19.
		turnsLimit = Random.Range(3, 5);
		if(Ruin2 || Ruin3 || Ruin4){turnsLimit = Random.Range(3, 5);}

		obstaclesToGenerate = Random.Range(5, 20);

		// An unfinished ruin, whose PlayerPrefs key is still 0, may open with a turn piece: for
		// left, the object yaws 180° to place the right-turn piece and then 90° more, ending up
		// facing 90° to its left; right mirrors this.
		if(Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0 || Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0 || Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0){

			if(left){
				transform.Rotate(0f, 180f, 0f);
				TurnRightObject.transform.position = transform.position + GeneratorPosition;
				TurnRightObject.transform.forward = transform.forward;
				Instantiate(TurnRightObject);
				transform.Rotate(0f, 90f, 0f);
				GeneratorPosition.z += 93f;
				GeneratorPosition.x -= 147.1f;
			}
			if(right){
				transform.Rotate(0f, -180f, 0f);
				TurnLeftObject.transform.position = transform.position + GeneratorPosition;
				TurnLeftObject.transform.forward = transform.forward;
				Instantiate(TurnLeftObject);
				transform.Rotate(0f, -90f, 0f);
				GeneratorPosition.z += 93f;
				GeneratorPosition.x += 147.1f;
			}

		EndObject.SetActive(false);
		}

		// A finished ruin gets no turns, so nothing is generated and the end object shows at once;
		// marking the temple caller as spawned keeps the end step from placing one.
		if(Ruin2 && PlayerPrefs.GetInt("Ruin2") > 0 || Ruin3 && PlayerPrefs.GetInt("Ruin3") > 0 || Ruin4 && PlayerPrefs.GetInt("Ruin4") > 0){
			ObjectToHide.SetActive(true);
			turnsLimit = 0;
			EndObject.SetActive(true);
			TempleCallerSpawned = true;
		}

		if(turnsLimit > 0 && DrawAttentionObject != null){DrawAttentionObject.SetActive(true);}
	}

	void Update () {
		// The Dash+Meteor press is latched here and handed to the next physics step.
		if(Input.GetButton("Dash") && Input.GetButtonDown("Meteor")){meteorPressed = true;}
		if(turnsLimit > 0 && playerStarted){
			if(!cliffJointPositioned || obstaclesGenerated > obstaclesToGenerate){
				Character3.AshesTakeOff = true;
			}
		}


		// Re-checked every frame, so a ruin key turning positive mid-run stops generation and
		// shows the end object.
		if(Ruin2 && PlayerPrefs.GetInt("Ruin2") > 0 || Ruin3 && PlayerPrefs.GetInt("Ruin3") > 0 || Ruin4 && PlayerPrefs.GetInt("Ruin4") > 0){
			ObjectToHide.SetActive(true);
			turnsLimit = 0;
			EndObject.SetActive(true);
			TempleCallerSpawned = true;
		}

		// One generation tick. genTimer is refilled to 0.1 here and counted down in FixedUpdate,
		// so with a 0.02 s fixed step a tick comes about every five physics steps.
		if (genTimer <= 0f && playerStarted && turnsLimit > 0) {
			if(Ruin2){PlayerPrefs.SetInt("RuinTrial", 2);}
			if(Ruin3){PlayerPrefs.SetInt("RuinTrial", 3);}
			if(Ruin4){PlayerPrefs.SetInt("RuinTrial", 4);}

			// Records the running trial: 2 to 4 for ruins, or 5 for a non-ruin path that has an
			// end object, unless it is the obstaclesPath5 clone.
			if(!Ruin2 && !Ruin3 && !Ruin4 && EndObject != null && name != "obstaclesPath5(Clone)"){PlayerPrefs.SetInt("RuinTrial", 5);}

			if(ObjectToHide != null && ObjectToHide.activeInHierarchy){
				ObjectToHide.SetActive(false);
			}

			genTimer = 0.1f;
			if(InfinitePath){
				pathTotal += ObstacleLength;
			}

			// A turn is due. Going left, the roll is 90–179, so the path can only turn right back
			// to forward or keep left. Going right, the roll is 0–89, so it can only turn left
			// back to forward or keep right.
			if(obstaclesGenerated > obstaclesToGenerate){
				
				if (goForward){generalDirection = Random.Range(0, 180);}
				if (goLeft){generalDirection = Random.Range(90, 180);}
				if (goRight){generalDirection = Random.Range(0, 90);}
				
				// Example: heading forward with a roll of 40, it places the left-turn piece, yaws
				// −90°, and moves the point +147.1 in z and −93 in x.
				if(generalDirection < 60){
					TurnLeftObject.transform.position = transform.position + GeneratorPosition;
					TurnLeftObject.transform.forward = transform.forward;
					Instantiate(TurnLeftObject);
					transform.Rotate (0f, -90f, 0f);
					if(goForward){
						GeneratorPosition.z += 147.1f;
						GeneratorPosition.x -= 93f;
						goLeft = true;
						goRight = false;
						goForward = false;
					}
					if(goRight){
						GeneratorPosition.z += 93f;
						GeneratorPosition.x += 147.1f;
						goLeft = false;
						goRight = false;
						goForward = true;
					}
				}
				if(generalDirection >= 60 && generalDirection < 120 && !goLeft && !goRight){
					goLeft = false;
					goRight = false;
					goForward = true;
				}
				if(generalDirection >= 120){
					TurnRightObject.transform.position = transform.position + GeneratorPosition;
					TurnRightObject.transform.forward = transform.forward;
					Instantiate(TurnRightObject);
					transform.Rotate (0f, 90f, 0f);
					destructableOffset = 0;
					totemOffset = 0;
					boxesOffset = 0f;
					if(goForward){
						GeneratorPosition.z += 147.1f;
						GeneratorPosition.x += 93f;
						goLeft = false;
						goRight = true;
						goForward = false;
					}
					if(goLeft){
						GeneratorPosition.z += 93f;
						GeneratorPosition.x -= 147.1f;
						goLeft = false;
						goRight = false;
						goForward = true;
					}
				}

				directionDistance = Random.Range(60, 350);
				directionDistance += pathWalked;
				// Each later stretch is 8 to 29 obstacles long.
				obstaclesToGenerate = Random.Range(8, 30);
				obstaclesGenerated = 0;

				if(!InfinitePath){turnsLimit--;}
			}
			

			// Forward and right read progress straight from the point; going left, SetDirection
			// subtracts each step from pathWalked instead.
			if(goForward){pathWalked = GeneratorPosition.z;}
			if(goRight){pathWalked = GeneratorPosition.x;}

			// Skipped when the point has not moved since the last pillar.
			if(underPillars && UnderPillars!=null && pillarCount % 20 == 0){
				UnderPillars.transform.position = transform.position + GeneratorPosition;
				UnderPillars.transform.forward = transform.forward;
				if(UnderPillars.transform.position != lastPillarPosition){
					Instantiate(UnderPillars);
					lastPillarPosition = UnderPillars.transform.position;
				}
			}
			pillarCount++;

			if(EnergyStill != null){
				EnergyStill.transform.position = transform.position + GeneratorPosition + energyStillOffset;
				Instantiate(EnergyStill);
			}

			// Each tick closes 3×deltaTime of the gap between the white cube and a spot 30 units
			// above the build point.
			whiteCube.transform.position = Vector3.Lerp(whiteCube.transform.position, transform.position + GeneratorPosition + whiteCubeOffset, 3f * Time.deltaTime);

			// Int range, so 0–299.
			obstacle = Random.Range(0, 300);
			
			// A destructable or totem pick (25–47, 170–199) is rerolled into 48–168 while either
			// offset is non-zero; any other pick clears both offsets.
			if(obstacle >= 25f && obstacle < 48f || obstacle >= 170f && obstacle < 200f){
				if(destructableOffset != 0 || totemOffset != 0){
					obstacle = Random.Range(48, 169);
					destructableOffset = 0;
					totemOffset = 0;
				}
			}else{
				destructableOffset = 0;
				totemOffset = 0;
			}

			// After a non-advancing placement or a descent, a descent or energy-wall pick is
			// replaced by Area2 and the counter is reset.
			if(obstacleDownGenerated > 0){
			if (obstacle >= 79f && obstacle < 81f && pathLevel > ObstacleHeight1 ||
				obstacle >= 81f && obstacle < 83f && pathLevel > ObstacleHeight2 ||
				obstacle >= 125f && obstacle < 130f && pathLevel > ObstacleHeight1 ||
				obstacle >= 130f && obstacle < 135f && pathLevel > ObstacleHeight2 ||
				obstacle >= 160f && obstacle < 170f){
				obstacle = 87f;
				obstacleDownGenerated = 0;
			}}

			// A feature whose PlayerPrefs key is 0 has its band swapped for a basic obstacle; the
			// EventHorizon check covers 88–89 and 115–139.
			if(obstacle >= 140f && obstacle < 160f && PlayerPrefs.GetInt("ParticleBeam") == 0){SubstituteObstacle();}

			if(obstacle >= 160f && obstacle < 170f && PlayerPrefs.GetInt("Singularity") == 0){SubstituteObstacle();}

			if(obstacle >= 115f || obstacle >= 88f && obstacle < 90f){
				if(obstacle < 140f && PlayerPrefs.GetInt("EventHorizon") == 0){SubstituteObstacle();}
			}

			// Zig-zag pieces alternate: after an "a" piece, an "a" pick becomes its matching "b",
			// and the reverse holds after a "b" piece. Example: with ZigZagHole1 last, a pick of
			// 107 becomes 110, which places ZigZagHole2.
			if(zig1a || zig2a || zig3a){
				if(obstacle >= 95f && obstacle < 100f){
					obstacle = 100f;
				}
			}

			if(zig1b || zig2b || zig3b){
				if(obstacle >= 100f && obstacle < 105f){
					obstacle = 95f;
				}
			}

			if(zig1a || zig2a || zig3a){
				if(obstacle >= 105f && obstacle < 110f){
					obstacle = 110f;
				}
			}

			if(zig1b || zig2b || zig3b){
				if(obstacle >= 110f && obstacle < 115f){
					obstacle = 105f;
				}
			}

			if(zig1a || zig2a || zig3a){
				if(obstacle >= 115f && obstacle < 120f){
					obstacle = 120f;
				}
			}

			if(zig1b || zig2b || zig3b){
				if(obstacle >= 120f && obstacle < 125f){
					obstacle = 115f;
				}
			}

			// && binds tighter than ||, so every pick in 35–78 becomes the platform at 5, while
			// picks of 175 and above become it only right after a totem.
			if(obstacle >= 35f && obstacle < 79f || obstacle >= 175f && obstacle < 350f && enemyGenerated){
				obstacle = 5f;
				enemyGenerated = false;
			}else{
				enemyGenerated = false;
			}

			// Moves the point 96 (60 + 48 − 12) before placing the hole platform, then the
			// placement adds 12.
			if(obstacle < 5f){
				SetDirection (false, JumpDistance + 48 - ObstacleLength);
				PlaceObstacle(true, 0f, HolePlataform, ObstacleLength);
			}
			
			if(obstacle >= 5f && obstacle < 10f){
				PlaceObstacle(true, 0f, Plataform, ObstacleLength + 24);
			}
			
			if(obstacle >= 10f && obstacle < 15f){
				PlaceObstacle(false, 0f, HardBlock, JumpDistance + 60);
			}
			
			if(obstacle >= 15f && obstacle < 20f){
				// offset1 is 0, so the point does not move, and the placement counts in
				// obstacleDownGenerated.
				PlaceObstacle(false, 0f, DestructableBlock, 0f, 0f, offsetVector, 12);
			}
			
			if(obstacle >= 20f && obstacle < 25f){
				// Int range 0–8 split into thirds: sideways advances 132; up1 climbs 36 and
				// advances 54; up2 climbs 60 and advances 54.
				wallJumpType = Random.Range(0,9);
				if(wallJumpType < 3f){
					PlaceObstacle(false, 0f, wallJumpSideways, ObstacleHeight2 + ObstacleLength + ObstacleLength + 48);
				}
				if(wallJumpType >= 3f && wallJumpType < 6f){
					PlaceObstacle(false, ObstacleHeight1, wallJumpUp1, ObstacleHeight2 - 6);
				}
				if(wallJumpType >= 6f){
					PlaceObstacle(false, ObstacleHeight2, wallJumpUp2, ObstacleHeight1 + 6 + ObstacleLength);
				}
			}
			
			if(obstacle >= 25f && obstacle < 35f){
				PlaceObstacle(false, 0f, DestructableBlock, 0f, 0f, offsetVector, 12);
			}
			
			if(obstacle >= 35f && obstacle < 79f && !enemyGenerated){
				PlaceObstacle(false, 0f, EnemyTotem, 0f, 0f, offsetVector, 38);
			}
			
			// Descents lower the point by their height and advance 132 or 144.
			if(obstacle >= 79f && obstacle < 81f && pathLevel > ObstacleHeight1){
				PlaceObstacle(false, -ObstacleHeight1,ObstacleDown1,132f);
			}
			
			if(obstacle >= 81f && obstacle < 83f && pathLevel > ObstacleHeight2){
				PlaceObstacle(false, -ObstacleHeight2,ObstacleDown2,144f);
			}
			
			if(obstacle >= 83f && obstacle < 86f){
				// Advances 60 × 5 + 8 = 308.
				PlaceObstacle(false, 0f, Area1,ObstacleHeight2 * 5 + 8);
			}
			
			if(obstacle >= 86f && obstacle < 88f){
				PlaceObstacle(false, 0f, Area2,208f);
			}
			
			if(obstacle >= 88f && obstacle < 90f){
				PlaceObstacle(false, 72f,WallJumpPhasing,72f);
			}
			
			if(obstacle >= 90f && obstacle < 95f){
				PlaceObstacle(false, ObstacleHeight2 + 24,WallJumpPlatform,72f);
			}
			
			if(obstacle >= 95f && obstacle < 100f){
				PlaceObstacle(false, 0f, ZigZag1, 102f);
			}
			
			if(obstacle >= 100f && obstacle < 105f){
				PlaceObstacle(false, 0f, ZigZag2, 102f);
			}
			
			if(obstacle >= 105f && obstacle < 110f){
				PlaceObstacle(false, 0f, ZigZagHole1, 102f);
			}
			
			if(obstacle >= 110f && obstacle < 115f){
				PlaceObstacle(false, 0f, ZigZagHole2, 102f);
			}
			
			if(obstacle >= 115f && obstacle < 120f){
				PlaceObstacle(false, 0f, ZigZagPhasing1, 102f);
			}
			
			if(obstacle >= 120f && obstacle < 125f){
				PlaceObstacle(false, 0f, ZigZagPhasing2, 102f);
			}

			if(obstacle >= 125f && obstacle < 130f && pathLevel > ObstacleHeight1){
				PlaceObstacle(false, -ObstacleHeight1,ObstacleDown1EH,132f);
			}
			
			if(obstacle >= 130f && obstacle < 135f && pathLevel > ObstacleHeight2){
				PlaceObstacle(false, -ObstacleHeight2,ObstacleDown2EH,144f);
			}

			if(obstacle >= 135f && obstacle < 140f){
				
				// Moves 102, then the placement adds 12, for 114 in all.
				SetDirection (false, 114 - ObstacleLength);
				PlaceObstacle(true, 0f, HolePlataformEH, ObstacleLength);
			}

			if(obstacle >= 140f && obstacle < 160f){
					// A target is followed by a platform in the same tick, advancing 138 and then
					// 36.
					PlaceObstacle(false, 0f, TargetObstacle, 138f);
					PlaceObstacle(true, 0f, Plataform, ObstacleLength + 24);
			}

			if(obstacle >= 160f && obstacle < 170f){
				PlaceObstacle(false, 0f, EnergyWall, 0f, boxHeight * 2);
			}

			if(obstacle >= 170f && obstacle < 175f){
				PlaceObstacle(false, 0f, DestructableBlock, 0f, boxHeight * 2);
			}

			if(obstacle >= 175f && obstacle < 350f && !enemyGenerated){
				PlaceObstacle(false, 0f, EnemyTotem, 0f, 38f);
			}
		}

		// Runs once when the turns run out. The point must have left zero, so a finished ruin,
		// whose turns were zeroed before any generation, gets no cliff joint. The point then jumps
		// 252.1 forward or 198 sideways.
		if(turnsLimit <= 0 && !cliffJointPositioned && CliffJoint!=null && playerStarted && GeneratorPosition != new Vector3(0f, 0f, 0f)){
			cliffJointPositioned = true;
			ObstaclePathScript5.LastForward = transform.forward;
			CliffJoint.transform.position = transform.position + GeneratorPosition;
			CliffJoint.transform.forward = transform.forward;
			Instantiate(CliffJoint);
			if(goForward){
				GeneratorPosition.z += 252.1f;
			}
			if(goLeft){
				GeneratorPosition.x -= 198f;
				pathWalked -= 198f;
			}
			if(goRight){
				GeneratorPosition.x += 198f;
			}
		}

		// Repeats every 0.5 s of physics time until the cliff joint is placed, for unfinished
		// ruins and non-ruin paths.
		if(!cliffJointPositioned && playerStarted && soundTimer <= 0f){
			if(Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0 || Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0 || Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0 || !Ruin2 && !Ruin3 && !Ruin4){
				soundTimer = 0.5f;
				audioSource.PlayOneShot(objectsMoving, 0.5f);
			}
			
		}

		if(name == "obstaclesPath5(Clone)" && turnsLimit <= 0 && !LastPositionInformed){
			LastPositionInformed = true;
			LastGeneratorPosition = transform.position + GeneratorPosition;
            LastForward = transform.forward;
		}

		if(turnsLimit <= 0 && whiteCube != null){whiteCube.SetActive(false);}

		// Places the temple caller at the end point once a trial ends with at most three temples;
		// the object destroys itself even when no TempleCaller is assigned.
		if(turnsLimit <= 0 && !end && PlayerPrefs.GetInt("RuinTrial") > 0 && 
		PlayerPrefs.GetInt("Temples") <= 3 && !TempleCallerSpawned){
			if(TempleCaller != null){
				end = true;
				TempleCallerSpawned = true;
				TempleCaller.transform.position = transform.position + GeneratorPosition;
				TempleCaller.transform.forward = transform.forward;
				Instantiate(TempleCaller);
			}
			Destroy(this.gameObject);
		}
	}

	void FixedUpdate ()
	{
		// Hands the latched press to this step's OnTriggerStay calls and clears the latch.
		meteorPressedInStep = meteorPressed;
		meteorPressed = false;
		// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so both timers count physics
		// time.
		if(soundTimer > 0f){
			soundTimer -= Time.deltaTime;
		}
	
		if(genTimer > 0f)
		{
			genTimer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Starts only while the player is inside and has pressed Meteor while holding Dash since the
	/// last physics step.
	/// The effects fire once, before playerStarted is set.
	/// </summary>
	void OnTriggerStay (Collider col){
		if(col.tag == "Player" && meteorPressedInStep){
			if(!playerStarted && whiteCubeEffect != null && whiteCubeEffect2 != null && whiteCube != null){
				// Effects appear only for unfinished ruins or non-ruin paths, and the second one
				// only when CanCreateExtraLife is 0 or less.
				if(Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0 || Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0 || Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0 || !Ruin2 && !Ruin3 && !Ruin4){
					whiteCubeEffect.transform.position = whiteCube.transform.position;
					Instantiate(whiteCubeEffect);
					if(PlayerPrefs.GetInt("CanCreateExtraLife") <= 0){
						whiteCubeEffect2.transform.position = transform.position + GeneratorPosition + new Vector3(0f,5f,0f);
						Instantiate(whiteCubeEffect2);
					}
				}

			}
			playerStarted = true;
			if(DrawAttentionObject != null){DrawAttentionObject.SetActive(false);}
		}
	}

	/// <summary>
	/// Stamps the prefab three times, 86 units apart vertically, then restores the point's height;
	/// the prefab's own transform is moved before each Instantiate so that each copy spawns there.
	/// A non-zero offset1 advances the point and counts toward the next turn, and a non-zero
	/// pathLevelValue then raises or lowers the point. Example: wallJumpUp1 called with (36, 54)
	/// advances 54, then climbs 36.
	/// </summary>
	void PlaceObstacle(bool genZ = false, float pathLevelValue = 0f, GameObject obstacle = null, float offset1 = 0f, float offset2 = 0f, Vector3 offsetVector = default, int destructableOffsetValue = 0){
		obstacle.transform.position = transform.position + GeneratorPosition + offsetVector;
		obstacle.transform.forward = transform.forward;
		Instantiate(obstacle);
		GeneratorPosition.y += 86f;
		obstacle.transform.position = transform.position + GeneratorPosition + offsetVector;
		obstacle.transform.forward = transform.forward;
		Instantiate(obstacle);
		GeneratorPosition.y += 86f;
		// The top copy of Area1 or Area2 is an enemy totem, so the flags below see EnemyTotem.
		if(obstacle.name == "Area1" || obstacle.name == "Area2"){obstacle = EnemyTotem;}
		obstacle.transform.position = transform.position + GeneratorPosition + offsetVector;
		obstacle.transform.forward = transform.forward;
		Instantiate(obstacle);
		GeneratorPosition.y -= 172f;
		if(genZ){PlataformDistance = GeneratorPosition.z;}

		zig1a = obstacle.name == "ZigZag1" ? true : false;
		zig1b = obstacle.name == "ZigZag2" ? true : false;
		zig2a = obstacle.name == "ZigZagHole1" ? true : false;
		zig2b = obstacle.name == "ZigZagHole2" ? true : false;
		zig3a = obstacle.name == "ZigZagPhasing1" ? true : false;
		zig3b = obstacle.name == "ZigZagPhasing2" ? true : false;

		enemyGenerated = obstacle.name == "EnemyTotem" ? true : false;

		if(offset1 != 0f){
			SetDirection (true, offset1, offset2);
			obstaclesGenerated++;
		}else{
			if(enemyGenerated){
				destructableOffset += destructableOffsetValue;
				totemOffset += destructableOffsetValue;
			}
			obstacleDownGenerated++;
		}
		if(pathLevelValue != 0f){
			GeneratorPosition.y += pathLevelValue;
			pathLevel += pathLevelValue;
			// A descent that also advances is counted here too, so the next descent pick is turned
			// into Area2.
			if(pathLevelValue < 0f && offset1 != 0f){
				obstacleDownGenerated++;
			}
		}
	}

	/// <summary>
	/// Moves the point offset1 along the heading (+z forward, −x left, +x right); offset2 is added
	/// only when extraOffset and isGreen are both set.
	/// </summary>
	void SetDirection(bool extraOffset = false, float offset1 = 0f, float offset2 = 0f){
		if(goForward){
			GeneratorPosition.z += offset1;
			if(isGreen && extraOffset){
				GeneratorPosition.z += offset2;
			}
		}
		if(goLeft){
			GeneratorPosition.x -= offset1;
			pathWalked -= offset1;
			if(isGreen && extraOffset){
				GeneratorPosition.x -= offset2;
				pathWalked -= offset2;
			}
		}
		if(goRight){
			GeneratorPosition.x += offset1;
			if(isGreen && extraOffset){
				GeneratorPosition.x += offset2;
			}
		}
	}

	/// <summary>
	/// The int roll 0–18 picks a band: 0–2 hole platform, 3–10 one of four zig-zag pieces, 11–12
	/// hard block, 17–18 wall jump. A descent (13–16) is used only if the path is high enough;
	/// otherwise the method calls itself again. Only obstacle changes, and Update's later band
	/// checks act on it.
	/// </summary>
	public void SubstituteObstacle(){
		int subObstacle = Random.Range(0,19);
		if(subObstacle < 3){obstacle = 4f;}
		if(subObstacle >= 3 && subObstacle < 5){obstacle = 95f;}
		if(subObstacle >= 5 && subObstacle < 7){obstacle = 100f;}
		if(subObstacle >= 7 && subObstacle < 9){obstacle = 105f;}
		if(subObstacle >= 9 && subObstacle < 11){obstacle = 110f;}
		if(subObstacle >= 11 && subObstacle < 13){obstacle = 10f;}
		if(subObstacle >= 13 && subObstacle < 15){if(pathLevel > ObstacleHeight1){obstacle = 79f;}else{SubstituteObstacle();}}
		if(subObstacle >= 15 && subObstacle < 17){if(pathLevel > ObstacleHeight2){obstacle = 81f;}else{SubstituteObstacle();}}
		if(subObstacle >= 17 && subObstacle < 19){obstacle = 20f;}
	}
}
