/*
 * Lays down a path of cloned obstacle pieces that leads from this object toward the object tagged
 * "Plate". The path starts when Infusable becomes active, or when the player is inside the trigger
 * and presses Meteor while holding Dash. The transform then acts as a cursor. Each frame one
 * random piece is cloned at the cursor, and CorrectDistance moves and turns the cursor until
 * distanceMade reaches totalDistanceToMake. Alongside this, the pillars slide open with dust, and
 * timers run down in FixedUpdate to move the checkpoint and the plate.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuinPath : MonoBehaviour
{

    public List<GameObject> RuinObstacle = new List<GameObject>();
    /// <summary>
    /// Indexed like RuinObstacle: x is the height a piece adds and y the distance it covers
    /// forward. The shown code never reads z.
    /// </summary>
    public List<Vector3> RuinHeigDistProb = new List<Vector3>();
    private Vector3 positionCorrection = Vector3.zero;

    private GameObject Obstacle;

    /// <summary>
    /// Awake overwrites the inspector value.
    /// </summary>
    public float totalDistanceToMake = 0;
    private float distanceMade = 0;
    private int randomObstacle = 0;
    /// <summary>
    /// Starting height, used by GenerateObstacle as a floor for downward pieces.
    /// </summary>
    private float height = 0;

    private bool startPath = false;
    private bool playerInTrigger = false;

    public GameObject Checkpoint;
    public GameObject Infusable;
    public GameObject LeftPillar;
    public GameObject RightPillar;

    public GameObject leftpoint1;
    public GameObject leftpoint2;
    public GameObject rightpoint1;
    public GameObject rightpoint2;

    // Dust when moving down.
    public GameObject StepDust;
    private float dustTimer = 0.0f;
    private float dustHeightCorrection = 0.0f;

    // Void point
    public static int numberOfPoints = 4;

    // Random Target Point
    private bool done = false;
    private float offset = 0f;
    private Vector3 randomPoint = Vector3.zero;
    private Vector3 lastPoint = Vector3.zero;
    private Vector3 targetPoint = Vector3.zero;
    private Vector3 vectorValue = Vector3.zero;

    // Main Target
    private GameObject MainTarget;

    public Material pillarGlowMaterial;
    private float timer = 1.0f;
    private float delay = 4.0f;

    private void Awake()
    {
        // Dust is always placed at this starting height, even after the cursor has moved.
        dustHeightCorrection = transform.position.y;

        MainTarget = GameObject.FindGameObjectWithTag("Plate");
        lastPoint = MainTarget.transform.position;

        SetTargetPointAndForward();
        height = transform.position.y;
        // For example, a plate 300 units away gives a path length of 800.
        totalDistanceToMake = Vector3.Distance(transform.position, lastPoint) + 500;
        Infusable.SetActive(false);
    }

    private void Update()
    {
        // Activates ruin when Infusable is grabbed.
        if (Infusable != null && Infusable.activeInHierarchy && !startPath)
        {
            StartPath();
        }

        // GetButtonDown makes this fire once per press of Meteor, not every frame it is held.
        if (playerInTrigger && Input.GetButton("Dash") && Input.GetButtonDown("Meteor") && !startPath)
        {
            StartPath();
        }

        // Moves pillars into place, unless they are moving down.
        if(RightPillar != null && LeftPillar != null)
        {
            if (startPath)
            {
                // Pillars stop once they are within 1 unit of their end points.
                if (LeftPillar.transform.position != leftpoint2.transform.position && Vector3.Distance(LeftPillar.transform.position, leftpoint2.transform.position) > 1f)
                {
                    LeftPillar.transform.position = Vector3.MoveTowards(LeftPillar.transform.position, leftpoint2.transform.position, 5f * Time.deltaTime);

                    if (dustTimer <= 0 && StepDust != null)
                    {
                        // Dust is spawned for both pillars every 0.25 s, but only while the left
                        // pillar is still moving.
                        dustTimer = 0.25f;

                        Vector3 newPos = LeftPillar.transform.position;
                        newPos.y = dustHeightCorrection;
                        StepDust.transform.position = newPos;

                        // The StepDust template is moved first, so the clone takes its position.
                        Instantiate(StepDust);

                        newPos = RightPillar.transform.position;
                        newPos.y = dustHeightCorrection;
                        StepDust.transform.position = newPos;

                        Instantiate(StepDust);
                    }
                }

                if (RightPillar.transform.position != rightpoint2.transform.position && Vector3.Distance(RightPillar.transform.position, rightpoint2.transform.position) > 1f)
                {
                    RightPillar.transform.position = Vector3.MoveTowards(RightPillar.transform.position, rightpoint2.transform.position, 5f * Time.deltaTime);
                }
            }
            else
            {
                // Until the path starts, the pillars are snapped back to their start points every
                // frame.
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

        // Activates the ruin and generates obstacles to reach the distance.
        if (startPath && distanceMade < totalDistanceToMake)
        {
            // One piece per frame, so a 800-unit path built from 20-unit pieces takes 40 frames.
            GenerateObstacle();

            if (Obstacle != null)
            {
                CorrectDistance();
            }
        }

        // Only when the shared static count is at most 2 does a finished path clone the checkpoint
        // at the cursor.
        if (startPath && distanceMade >= totalDistanceToMake && !done && numberOfPoints <= 2)
        {
            Checkpoint.transform.position = transform.position;
            Instantiate(Checkpoint);
        }

        // Sets checkpoint once step is done.
        // Checkpoint actually has wider activation radius.
        if(timer <= 0 && startPath)
        {
            // After the 1 s pillar timer, the Checkpoint template follows the cursor.
            Checkpoint.transform.position = transform.position;
        }

        // Determines the target point relative to the random point.        
        if (targetPoint != Vector3.zero)
        {
            // Activates the lights when the end is near.
            if(startPath && delay <= 0 && !done && numberOfPoints > 2)
            {
                // After the 4 s delay, with more than two points left, the checkpoint and the
                // plate are moved onto the cursor. lastPoint keeps the plate's position from
                // Awake.
                Checkpoint.transform.position = transform.position;
                Checkpoint.transform.forward = Vector3.forward;

                if (MainTarget == null)
                {
                    MainTarget = GameObject.FindGameObjectWithTag("Plate");
                }

                if (MainTarget != null)
                {
                    MainTarget.transform.position = transform.position;
                }
            }
        }

        // Gets a new point if the target point is 0
        if(targetPoint == Vector3.zero)
        {
            // Recomputes the target whenever it is exactly the origin.
            SetTargetPointAndForward();
            return;
        }
    }

    private void FixedUpdate()
    {
        // Decreases pillar moving timer.
        if(timer > 0 && startPath)
        {
            // Timers only run after the path starts. Time.deltaTime inside FixedUpdate gives the
            // fixed step.
            timer -= Time.deltaTime;
        }

        // Decreases checkpoint activation delay.
        if (delay > 0 && startPath)
        {
            delay -= Time.deltaTime;
        }

        if (dustTimer > 0 && startPath)
        {
            dustTimer -= Time.deltaTime;
        }
    }

    private void GenerateObstacle()
    {
        // Select Obstacle.
        randomObstacle = Random.Range(0, RuinObstacle.Count);

        // Makes sure that the path doesn't go down when the end is close.
        if (transform.position.y - targetPoint.y < 10)
        {
            if(randomObstacle == 1 || randomObstacle == 3)
            {
                // Random.Range with int arguments excludes Count. Indexes 1 and 3 are treated as
                // downward pieces: within 10 units above the target, both become 2.
                randomObstacle = 2;
            }

        }

        // Activates only up ruins if too close to the ruin final height.
        if (transform.position.y <= height || transform.position.y - height < 40)
        {
            // This runs after the rule above. For example, with a start height of 100 and the
            // cursor at 130, the gap of 30 is under 40, so 1 becomes 3. The remaps assume
            // RuinObstacle has at least four entries.
            if (randomObstacle == 1)
            {
                randomObstacle = 3;
            }
        }

        // Sets Obstacle value.
        Obstacle = RuinObstacle[randomObstacle];

        // Generates the obstacle and potition.
        if (Obstacle != null)
        {
            // The template is positioned first, because Instantiate copies its transform.
            Obstacle.transform.position = transform.position;
            Obstacle.transform.forward = transform.forward;

            Instantiate(Obstacle);
        }

    }

    private void CorrectDistance()
    {
        // Sets position and corrects rotation.
        positionCorrection = new Vector3(transform.forward.x * RuinHeigDistProb[randomObstacle].y, RuinHeigDistProb[randomObstacle].x, transform.forward.z * RuinHeigDistProb[randomObstacle].y);
        // For example, forward (0,0,1) with entry (12,30,0) moves the cursor by (0,12,30).
        transform.position += positionCorrection;

        // Only works if the ruin is kind of forward to the end position.
        // This is so it will not go backwards in any case.
        if (Vector3.Dot(transform.forward, Vector3.forward) > 0.6)
        {
            // Sets rotation when forward.
            if (randomObstacle % 2 == 0)
            {
                // The division is integer division before the cast, so index 0 turns by -60
                // degrees and index 2 by -20 degrees.
                transform.localRotation *= Quaternion.Euler(0,(float)(60 / -(randomObstacle + 1)), 0);
            }
            else
            {
                // Index 1 turns by 30 degrees and index 3 by 15 degrees. A dot product above 0.6
                // keeps the cursor within about 53 degrees of world forward, so the path does not
                // head backwards.
                transform.localRotation *= Quaternion.Euler(0, (float)(60 / (randomObstacle + 1)), 0);
            }
        }
        else
        {
            // Resets rotation.
            transform.forward = Vector3.forward;
        }

        // Adds distance for the total distance.
        distanceMade += RuinHeigDistProb[randomObstacle].y;
    }

    /// <summary>
    /// Restarts the pillar timer and gives both pillars the glow material.
    /// </summary>
    private void StartPath()
    {
        startPath = true;
        timer = 1f;

        if (LeftPillar != null && RightPillar != null)
        {
            Material[] mats = LeftPillar.GetComponent<Renderer>().materials;
            // Each renderer needs at least two material slots. Renderer.materials returns an
            // array, so the edited array must be assigned back.
            mats[1] = pillarGlowMaterial;
            LeftPillar.GetComponent<Renderer>().materials = mats;

            Material[] mats2 = RightPillar.GetComponent<Renderer>().materials;
            mats2[1] = pillarGlowMaterial;
            RightPillar.GetComponent<Renderer>().materials = mats2;
        }
    }
    
    // Sets the random target point.
    private void SetTargetPointAndForward()
    {
        targetPoint = lastPoint;

        if (targetPoint.y > transform.position.y)
        {
            // C# remainder keeps the sign of the dividend. With the cursor at 0 and the target at
            // 100, (0-100)%60 is -40, so the target rises to 140.
            offset = (transform.position.y - targetPoint.y) % 60f;
            targetPoint = new Vector3(targetPoint.x, targetPoint.y - offset, targetPoint.z);
        }

        if (targetPoint.y < transform.position.y)
        {
            // With the cursor at 100 and the target at 10, 90%36 is 18, so the target drops to -8,
            // which makes the gap 108, an exact multiple of 36.
            offset = (transform.position.y - targetPoint.y) % 36f;
            targetPoint = new Vector3(targetPoint.x, targetPoint.y - offset, targetPoint.z);
        }

        // Height is flattened out, so forward only aims horizontally toward the target.
        vectorValue = (new Vector3(targetPoint.x, transform.position.y, targetPoint.z) - transform.position).normalized;
        transform.forward = vectorValue;
    }


    // Activates ruin when Infusable is activated.
    private void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            // Marks the player as inside; the button check runs in Update.
            playerInTrigger = true;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            // Leaving clears the flag, so the Dash plus Meteor start in Update only works inside
            // the trigger.
            playerInTrigger = false;
        }
    }
}
