/*
 * Builds a path of ruin tiles from this object toward MainTarget once it is started, either when
 * the Infusable object becomes active or when the player holds Dash and presses Meteor inside this
 * object's trigger. StartPath sets the startPath flag that every later step checks. Update then
 * slides both pillars to their second points and spawns one tile per frame. Each tile advances and
 * turns this transform, which serves as the moving head of the path. FixedUpdate runs the timers
 * that let the checkpoint follow the head and that reveal the megaliths. The static addTiles and
 * numberOfPoints are shared with other code.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuinPath2: MonoBehaviour
{
    private GameObject Obstacle;
    public float totalDistanceToMake;
    private float distanceMade;
	private int randomObstacle;
	private float height;
	private bool startPath;
	private bool playerInTrigger;
	public GameObject Checkpoint;
	private bool done;
	private float offset;
	private Vector3 randomPoint;
	private Vector3 lastPoint;
	private Vector3 targetPoint;
	private Vector3 vectorValue;
    public GameObject MainTarget;
	public static bool addTiles = false;
	public static int numberOfPoints = 1;
	private Vector3 originalForward;
	public GameObject megalithsToReveal;
	public GameObject Infusable;
	public GameObject LeftPillar;
	public GameObject RightPillar;
	public GameObject leftpoint1;
	public GameObject leftpoint2;
	public GameObject rightpoint1;
	public GameObject rightpoint2;
	public List<GameObject> RuinObstacle = new List<GameObject>();
	/// <summary>
	/// Per obstacle index, x is the height the head rises after that tile and y is the forward
	/// distance it covers; there must be an entry for every index GenerateObstacle can return.
	/// </summary>
	public List<Vector3> RuinHeigDistProb = new List<Vector3>();
	private Vector3 positionCorrection = Vector3.zero;
	private float timer = 1f;
	private float delay = 6f;
	public GameObject StepDust;
	private float dustTimer = 0f;
	/// <summary>
	/// The starting height; dust puffs are placed at this y so they sit at the base rather than at
	/// the moving pillar.
	/// </summary>
	private float dustHeightCorrection;
	public Material pillarGlowMaterial;

	private void Awake()
	{
		dustHeightCorrection = transform.position.y;
		lastPoint = MainTarget.transform.position;
		targetPoint = lastPoint;
		// Snaps the target height by a remainder of the height gap. C# % keeps the dividend's
		// sign, so here offset is negative and the target rises: head y 0 and target y 130 give
		// -130 % 60 = -10 and a target y of 140.
		if (targetPoint.y > transform.position.y)
		{
			offset = (transform.position.y - targetPoint.y) % 60f;
			targetPoint = new Vector3(targetPoint.x, targetPoint.y - offset, targetPoint.z);
		}
		// With the target below, offset is positive and the target drops further: head y 100 and
		// target y 10 give 90 % 36 = 18 and a target y of -8.
		if (targetPoint.y < transform.position.y)
		{
			offset = (transform.position.y - targetPoint.y) % 36f;
			targetPoint = new Vector3(targetPoint.x, targetPoint.y - offset, targetPoint.z);
		}
		// The direction is flattened to the head's own height, so the path starts level and later
		// turns are yaw only; originalForward keeps this facing for CorrectDistance to fall back
		// on.
		vectorValue = (new Vector3(targetPoint.x, transform.position.y, targetPoint.z) - transform.position).normalized;
		transform.forward = vectorValue;
		originalForward = transform.forward;

		height = transform.position.y;
		// The budget is the straight 3D distance to the unsnapped MainTarget plus 500;
		// CorrectDistance adds each tile's forward step until the budget is reached.
		totalDistanceToMake = Vector3.Distance(transform.position, lastPoint) + 500f;
		this.Infusable.SetActive(false);
    }

	private void Update()
	{
		if (this.Infusable != null && this.Infusable.activeInHierarchy && !startPath)
		{
			StartPath();
		}

		// Holding Dash and pressing Meteor inside the trigger starts the path; the press is read
		// here, every frame.
		if (playerInTrigger && Input.GetButton("Dash") && Input.GetButtonDown("Meteor") && !startPath)
		{
			StartPath();
		}

		// After the start the pillars glide at 5 units per second and stop within 1 unit of their
		// second points; before it they are pinned to their first points every frame.
		if (RightPillar != null && LeftPillar != null)
		{
			if (startPath)
			{
				//left pillar low
				if (LeftPillar.transform.position != leftpoint2.transform.position && Vector3.Distance(LeftPillar.transform.position, leftpoint2.transform.position) > 1f)
				{
					LeftPillar.transform.position = Vector3.MoveTowards(LeftPillar.transform.position, leftpoint2.transform.position, 5f * Time.deltaTime);
					//add the dust effect
					if (dustTimer <= 0f)
					{
						if (StepDust != null)
						{
							// A pair of puffs is spawned at most every 0.25 s, counted down in
							// FixedUpdate, and only while the left pillar is still moving.
							dustTimer = 0.25f;
							Vector3 dustPosition = LeftPillar.transform.position;
							dustPosition.y = dustHeightCorrection;
							StepDust.transform.position = dustPosition;
							// Instantiate copies the prefab with the position just written to it,
							// so one prefab serves for both puffs.
							Instantiate(StepDust);
							dustPosition = RightPillar.transform.position;
							dustPosition.y = dustHeightCorrection;
							StepDust.transform.position = dustPosition;
							Instantiate(StepDust);
						}
					}
				}
				//right pillar high
				if (RightPillar.transform.position != rightpoint2.transform.position && Vector3.Distance(RightPillar.transform.position, rightpoint2.transform.position) > 1f)
				{
					RightPillar.transform.position = Vector3.MoveTowards(RightPillar.transform.position, rightpoint2.transform.position, 5f * Time.deltaTime);
				}
			}
			else
			{
				//keep the pillars at their start points
				if (LeftPillar.transform.position != leftpoint1.transform.position)
				{
					LeftPillar.transform.position = leftpoint1.transform.position;
				}
				if (RightPillar.transform.position != rightpoint1.transform.position)
				{
					RightPillar.transform.position = rightpoint1.transform.position;
				}
			}
		}

		// One tile is placed per frame until the budget is spent. If the chosen prefab slot is
		// null the head does not move and distanceMade stays the same, so the next frame rolls
		// again.
		if (startPath && distanceMade < totalDistanceToMake)
		{
			GenerateObstacle();

			if (Obstacle != null)
			{
				CorrectDistance();
			}
		}

		if (startPath && distanceMade >= totalDistanceToMake && !done && numberOfPoints <= 2)
		{
			//store the last position of the first path
			MainTarget.transform.position = transform.position;
			// Once the budget is spent on an early path, MainTarget is moved to the head's final
			// position and the static addTiles flag is set.
			addTiles = true;
		}
		if (timer <= 0f & startPath)
		{
			// One second after the start, the checkpoint follows the head every frame.
			Checkpoint.transform.position = transform.position;
		}
        // For later paths (numberOfPoints above 2), once the head is within 60 of the snapped
        // target, the checkpoint takes its position and facing and MainTarget is pulled to it.
        if (startPath && Vector3.Distance(transform.position, targetPoint) < 60f && !done && numberOfPoints > 2)
        {
			Checkpoint.transform.position = transform.position;
			Checkpoint.transform.forward = transform.forward;
			if(MainTarget != null)
            {
				MainTarget.transform.position = transform.position;
			}
		}
	}

	private void FixedUpdate()
	{
		//count the timer until can spawn the next tile
		if (timer > 0f && startPath)
		{
			// These counters run in FixedUpdate, where Time.deltaTime is the fixed step, and they
			// only run after the path has started.
			timer -= Time.deltaTime;
		}

		if(dustTimer > 0f && startPath)
		{
			dustTimer -= Time.deltaTime;
		}

        if (delay > 0f && startPath)
		{
			delay -= Time.deltaTime;
		}

		// Six seconds after the start, or at any time while Character3.enemyBarrierTimer is
		// positive, the megaliths object is activated; the call repeats every step after that.
		if (Character3.enemyBarrierTimer > 0f || (delay <= 0f && startPath))
		{
			MakeRandomMegalithsAppearOnCliff(megalithsToReveal);
		}

		

	}

	private void GenerateObstacle()
	{
		//check the maximun to exclude unwanted obstacle types
		randomObstacle = UnityEngine.Random.Range(0, RuinObstacle.Count);

		//check the height diff
		if (transform.position.y - targetPoint.y < 10f)
		{
			//if so < 10f, restrict the use of obstacle type 1 and 3
			if(randomObstacle == 1 || randomObstacle == 3)
			{
				//replace by obstacle type 2
				randomObstacle = 2; 
			}
		}

		// The rule above replaces 1 and 3 with 2 when the head is less than 10 above the target.
		// This rule turns 1 into 3 until the head has climbed 40 over its start: at 30 above the
		// start and 50 above the target, a roll of 1 becomes 3. Because the replacements use
		// indices 2 and 3, RuinObstacle needs at least four entries.
		if (transform.position.y <= height || (transform.position.y - height) < 40f)
		{
			//until the path has climbed 40f, restrict the use of obstacle type 1
			if (randomObstacle == 1)
			{
				randomObstacle = 3; //replace by obstacle type 3
			}
		}

		// The prefab's position and facing are set to the head before copying, so each tile
		// appears where the head is now.
		Obstacle = RuinObstacle[randomObstacle];
		if (Obstacle != null)
		{
			Obstacle.transform.position = transform.position;
			Obstacle.transform.forward = transform.forward;
			Instantiate(Obstacle); //ruin spawned
		}
	}

	private void CorrectDistance()
	{
		//move the tile position
		positionCorrection = new Vector3(transform.forward.x * RuinHeigDistProb[randomObstacle].y, RuinHeigDistProb[randomObstacle].x, transform.forward.z * RuinHeigDistProb[randomObstacle].y);
		// Moves the head y units along its flat facing and x units up, using the roll left by
		// GenerateObstacle, so the two methods must run in this order.
		transform.position += positionCorrection;

		//turn the next tile forward to the main target
		if (Vector3.Dot(transform.forward, (MainTarget.transform.position - transform.position).normalized) <= 0.6f)
		{
            // When the facing is about 53 degrees or more off the 3D direction to MainTarget (dot
            // at most 0.6), it resets to the initial facing instead of turning.
            transform.forward = originalForward;
        }
        else
        {
			//adjust the rotation to upwards/downards
			if(randomObstacle%2 == 0)
            {
				// Integer division sets the yaw step. Index 0 gives -60 and index 2 gives -20,
				// while the odd branch gives 30 for index 1 and 15 for index 3. The turns
				// accumulate tile by tile.
				transform.localRotation *= Quaternion.Euler(0f, (60/-(randomObstacle+1)), 0);
            }
			else
            {
				transform.localRotation *= Quaternion.Euler(0f, (60/(randomObstacle+1)), 0);
            }
			
		}

		distanceMade += RuinHeigDistProb[randomObstacle].y;
    }

	private void StartPath()
	{
		startPath = true;
		timer = 1f;

		if(LeftPillar != null && RightPillar != null)
		{
			// Renderer.materials returns an array that has to be assigned back. Slot 1 is replaced
			// with the glow material, so each pillar needs at least two materials.
			Material[] materials = LeftPillar.GetComponent<Renderer>().materials;
			materials[1] = pillarGlowMaterial;
			LeftPillar.GetComponent<Renderer>().materials = materials;

            Material[] materials1 = RightPillar.GetComponent<Renderer>().materials;
            materials1[1] = pillarGlowMaterial;
            RightPillar.GetComponent<Renderer>().materials = materials1;
        }
	}

	public void MakeRandomMegalithsAppearOnCliff(GameObject objectToReveal)
	{
		objectToReveal.SetActive(true);
	}

	private void OnTriggerStay(Collider col)
	{
		// Marks the player as inside; the button check runs in Update.
		if (col.tag == "Player") {
			// Set on every physics step while the player overlaps the trigger, and cleared on
			// exit.
			playerInTrigger = true;
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.tag == "Player") {
			playerInTrigger = false;
		}
	}
}
