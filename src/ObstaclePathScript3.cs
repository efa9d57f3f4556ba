/*
 * Builds an obstacle course ahead of the player at runtime, one piece at a time, starting once a
 * collider tagged Player has entered this object's trigger. Awake picks how many turns the course
 * has and how many pieces come between turns. For the Ruin variants, Awake also reads a
 * PlayerPrefs value that decides whether the course is generated at all. Update keeps a cursor,
 * GeneratorPosition, relative to this transform; it copies a randomly chosen template there and
 * moves the cursor past it along the current heading, placing a turn piece after enough pieces.
 * When no turns remain, the end object is placed or revealed once, while FixedUpdate only counts
 * down the spawn timer that Update resets.
 */
using UnityEngine;

public class ObstaclePathScript3 : MonoBehaviour
{

    public bool forward = true;
    /// <summary>
    /// Ruin2, Ruin3 and Ruin4 each tie this generator to the PlayerPrefs key of the same name.
    /// Setting any of them shortens the course to 3 or 4 turns and activates EndObject at the end
    /// instead of copying it.
    /// </summary>
    public bool Ruin2;
    public bool Ruin3;
    public bool Ruin4;

    /// <summary>
    /// Bounds for Random.Range when Awake picks pathTotal; the integer overload excludes the upper
    /// bound, so the defaults give 500 to 1439.
    /// </summary>
    public int minRange = 500;
    public int maxRange = 1440;

    /// <summary>
    /// Heading flags: exactly one of goForward, goLeft and goRight is true at a time. Forward moves
    /// the cursor along +z, left along -x and right along +x in world axes, because
    /// GeneratorPosition is added to transform.position without being rotated.
    /// </summary>
    private bool goForward = true;
    /// <summary>
    /// Set by OnTriggerEnter and never cleared here, so generation begins only after the player
    /// first enters the trigger.
    /// </summary>
    private bool playerStarted;
    /// <summary>
    /// Guards the end block in Update so that EndObject is placed or activated only once.
    /// </summary>
    private bool end;

    public bool hideObject;

    /// <summary>
    /// Piece sizes used to work out how far the cursor moves after each piece. For example, a hole
    /// step moves 60 + 24 - 12 = 72 before the hole platform and 12 after it.
    /// </summary>
    private int ObstacleLength = 12;
    private int ObstacleHeight1 = 36;
    private int ObstacleHeight2 = 60;
    private int JumpDistance = 60;
    private float directionDistance = 120f;
    private float obstacle = 5f;
    private float boxHeight = 6f;
    /// <summary>
    /// When true, each step adds ObstacleLength to pathTotal and turns are not counted down, so a
    /// positive turnsLimit never reaches zero.
    /// </summary>
    private bool InfinitePath;

    /// <summary>
    /// Used only by the Ruin branch of Awake: they choose which way the transform is turned and
    /// which turn piece is placed before generation starts.
    /// </summary>
    public bool left;
    public bool right;
    private bool goLeft;
    private bool goRight;

    /// <summary>
    /// Offset from transform.position where the next piece goes. y follows climbs and drops, while
    /// x and z follow the distance travelled.
    /// </summary>
    private Vector3 GeneratorPosition;

    private int pathTotal;

    /// <summary>
    /// destructableOffset and totemOffset stack destructable blocks and totems along world z
    /// without moving the cursor. Right turns reset both to 0, together with boxesOffset; left
    /// turns leave them unchanged.
    /// </summary>
    private int destructableOffset;
    private int totemOffset;
    /// <summary>
    /// Remaining turns; spawning stops and the end block fires once this is 0 or less.
    /// </summary>
    private int turnsLimit;
    private float boxesOffset;

    /// <summary>
    /// Counted pieces since the last turn. A turn happens on the first step where the count exceeds
    /// obstaclesToGenerate, so a target of 15 to 24 means 16 to 25 counted pieces.
    /// </summary>
    private int obstaclesGenerated;
    private int obstaclesToGenerate;

    /// <summary>
    /// Distance along the heading: copied from z when heading forward or from x when heading right.
    /// When heading left, it is lowered by each advance, because that heading moves toward -x.
    /// </summary>
    private float pathWalked;
    private float PlataformDistance;
    private float wallJumpType;
    private float genTimer;
    private float generalDirection;
    private float boxSide;
    private float choseHeight;
    private float choseSide;
    /// <summary>
    /// Net height from wall-jump climbs minus drops. It starts at 0, and a drop is allowed only
    /// when it exceeds that drop's height, so it never goes negative.
    /// </summary>
    private float pathLevel;

    /// <summary>
    /// offsetVector shifts destructables and totems along z; boxOffsetVector places boxes beside or
    /// above the cursor.
    /// </summary>
    private Vector3 offsetVector;
    private Vector3 boxOffsetVector;

    /// <summary>
    /// Each template is moved and turned to the cursor and then copied with Instantiate, so the
    /// clone takes that position and rotation while the template keeps the last values written.
    /// </summary>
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

    /// <summary>
    /// Visible while nothing is being generated; the first spawn step hides it, and Ruin variants
    /// show it again at the end.
    /// </summary>
    public GameObject ObjectToHide;

    void Awake()
    {

        // Shown at start; the first spawn step in Update hides it again.
        if (ObjectToHide != null)
        {
            ObjectToHide.SetActive(true);
        }

        // boxSide and the offsets are still 0 here, so this gives (0, 6, 0); Update rebuilds the
        // vector before every boxes piece.
        boxOffsetVector = new Vector3(boxSide, boxHeight, destructableOffset + boxesOffset);
        pathTotal = UnityEngine.Random.Range(minRange, maxRange);
        playerStarted = false;
        pathWalked = 0f;
        GeneratorPosition = new Vector3(0, 0, 0);
        // The integer Random.Range excludes its upper bound: turnsLimit is 5 to 9 here, or 3 to 4
        // for Ruin variants.
        turnsLimit = UnityEngine.Random.Range(5, 10);

        if (Ruin2 || Ruin3 || Ruin4)
            turnsLimit = UnityEngine.Random.Range(3, 5);


        // The first turn waits for 16 to 25 counted pieces.
        obstaclesToGenerate = UnityEngine.Random.Range(15, 25);

        // PlayerPrefs.GetInt returns 0 for a missing key, so a Ruin variant whose key is unset or
        // 0 takes this branch. It starts with a turn piece and keeps EndObject hidden until the
        // turns run out.
        if ((Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0)
           || (Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0)
           || (Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0))
        {
            // The transform turns 180 degrees, the right-turn piece is placed, and then it turns
            // 90 more, a net -90 degrees. The cursor moves 93 along z and 147.1 toward -x, past
            // the turn piece. The heading flags stay at forward, so later steps still advance
            // along +z.
            if (left)
            {
                transform.Rotate(0, 180, 0);
                TurnRightObject.transform.position = transform.position + GeneratorPosition;
                TurnRightObject.transform.forward = transform.forward;
                Instantiate(TurnRightObject);
                transform.Rotate(0, 90, 0);
                GeneratorPosition.z += 93;
                GeneratorPosition.x -= 147.1f;
            }

            // Mirror of the left case: a net +90 degrees, the left-turn piece, and the cursor
            // moved toward +x.
            if (right)
            {
                transform.Rotate(0, -180, 0);
                TurnLeftObject.transform.position = transform.position + GeneratorPosition;
                TurnLeftObject.transform.forward = transform.forward;
                Instantiate(TurnLeftObject);
                transform.Rotate(0, -90, 0);
                GeneratorPosition.z += 93;
                GeneratorPosition.x += 147.1f;
            }

            EndObject.SetActive(false);
        }

        // A positive key skips generation: with turnsLimit at 0, the spawn block never runs. The
        // first Update goes straight to the end block, which activates EndObject and ObjectToHide.
        if ((Ruin2 && PlayerPrefs.GetInt("Ruin2") > 0)
           || (Ruin3 && PlayerPrefs.GetInt("Ruin3") > 0)
           || (Ruin4 && PlayerPrefs.GetInt("Ruin4") > 0))
        {
            ObjectToHide.SetActive(true);
            turnsLimit = 0;
            EndObject.SetActive(true);
        }


    }

    void Update()
    {


        // genTimer is reset to 0.1 and only FixedUpdate lowers it, which paces spawning to about
        // one piece per 0.1 s regardless of frame rate.
        if (genTimer <= 0 && playerStarted && turnsLimit > 0)
        {

            if (ObjectToHide != null && ObjectToHide.activeInHierarchy)
            {
                ObjectToHide.SetActive(false);
            }

            genTimer = 0.1f;

            if (InfinitePath)
            {
                pathTotal = pathTotal + ObstacleLength;
            }

            // The turn range depends on the heading, so the course never strays more than 90
            // degrees from its start. Forward draws 0–179: below 60 turns left, 60–119 stays
            // forward, 120 or more turns right. Left draws 90–179 and turns right back to forward
            // from 120. Right draws 0–89 and turns left back to forward below 60.
            if (obstaclesGenerated > obstaclesToGenerate)
            {
                if (goForward)
                    generalDirection = UnityEngine.Random.Range(0, 180);

                if (goLeft)
                    generalDirection = UnityEngine.Random.Range(90, 180);

                if (goRight)
                    generalDirection = UnityEngine.Random.Range(0, 90);

                if (generalDirection < 60)
                {
                    TurnLeftObject.transform.position = transform.position + GeneratorPosition;
                    TurnLeftObject.transform.forward = transform.forward;
                    Instantiate(TurnLeftObject);
                    transform.Rotate(0, -90, 0);

                    if (goForward)
                    {
                        // The turn piece sits at the old cursor; these offsets move the cursor to
                        // where the new heading begins.
                        GeneratorPosition.z += 147.1f;
                        GeneratorPosition.x -= 93;
                        goLeft = true;
                        goRight = false;
                        goForward = false;
                    }
                    if (goRight)
                    {
                        GeneratorPosition.z += 93;
                        GeneratorPosition.x += 147.1f;
                        goLeft = false;
                        goRight = false;
                        goForward = true;
                    }

                }

                // Excluding goLeft and goRight limits this branch to the forward heading, where it
                // leaves the flags unchanged.
                if (generalDirection >= 60 && generalDirection < 120 && !goLeft && !goRight)
                {
                    goLeft = false;
                    goRight = false;
                    goForward = true;
                }

                if (generalDirection >= 120)
                {
                    TurnRightObject.transform.position = transform.position + GeneratorPosition;
                    TurnRightObject.transform.forward = transform.forward;
                    Instantiate(TurnRightObject);
                    transform.Rotate(0, 90, 0);

                    // Only right turns reset the stacking offsets; left turns keep them.
                    destructableOffset = 0;
                    totemOffset = 0;
                    boxesOffset = 0;

                    if (goForward)
                    {
                        GeneratorPosition.z += 147.1f;
                        GeneratorPosition.x += 93;
                        goLeft = false;
                        goRight = true;
                        goForward = false;
                    }
                    if (goLeft)
                    {
                        GeneratorPosition.z += 93;
                        GeneratorPosition.x -= 147.1f;
                        goLeft = false;
                        goRight = false;
                        goForward = true;
                    }
                }

                directionDistance = UnityEngine.Random.Range(60, 300);
                directionDistance += pathWalked;

                // A new budget is drawn and the count restarts, so the next turn again needs 16 to
                // 25 counted pieces.
                obstaclesToGenerate = UnityEngine.Random.Range(15, 25);
                obstaclesGenerated = 0;

                if (!InfinitePath)
                {
                    turnsLimit--;
                }
            }

            // pathWalked follows the cursor directly when heading forward or right; when heading
            // left, only the subtractions below change it.
            if (goForward)
            {
                pathWalked = GeneratorPosition.z;
            }
            if (goRight)
            {
                pathWalked = GeneratorPosition.x;
            }

            // An integer from 0 to 84 stored as a float. The ranges give 0–4 hole, 5–9 straight
            // platform, 10–14 hard block, 15–19 and 25–34 destructable, 20–24 wall jump, 35–47
            // totem, 48–78 boxes, 79–82 drops, 83 Area1 and 84 Area2.
            obstacle = UnityEngine.Random.Range(0, 85);
            // Built before the branches, so a destructable or totem placed in this step uses the
            // offsets left by earlier steps.
            offsetVector = new Vector3(0, 0, destructableOffset + totemOffset);

            //==========HOLE PLATAFORM==========
            if (obstacle < 5)
            {
                // The cursor jumps ahead 72, leaving a gap before the hole platform, then moves 12
                // more past it, 84 in all.
                if (goForward)
                {
                    GeneratorPosition.z += JumpDistance + 24 - ObstacleLength;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= JumpDistance + 24 - ObstacleLength;
                    pathWalked -= JumpDistance + 24 - ObstacleLength;
                }
                if (goRight)
                {
                    GeneratorPosition.x += JumpDistance + 24 - ObstacleLength;
                }

                HolePlataform.transform.position = transform.position + GeneratorPosition;
                HolePlataform.transform.forward = transform.forward;
                Instantiate(HolePlataform);

                PlataformDistance = GeneratorPosition.z;

                if (goForward)
                {
                    GeneratorPosition.z += ObstacleLength;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= ObstacleLength;
                    pathWalked -= ObstacleLength;
                }
                if (goRight)
                {
                    GeneratorPosition.x += ObstacleLength;
                }

                obstaclesGenerated++;
            }

            //==========STRAIGHT PLATAFORM==========
            if (obstacle >= 5 && obstacle < 10)
            {

                // Straight platforms advance the cursor 36 but do not count toward the turn
                // budget.
                Plataform.transform.position = transform.position + GeneratorPosition;
                Plataform.transform.forward = transform.forward;
                Instantiate(Plataform);

                PlataformDistance = GeneratorPosition.z;

                if (goForward)
                {
                    GeneratorPosition.z += ObstacleLength + 24;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= ObstacleLength + 24;
                    pathWalked -= ObstacleLength + 24;
                }
                if (goRight)
                {
                    GeneratorPosition.x += ObstacleLength + 24;
                }
            }

            //==========HARD BLOCK==========
            if (obstacle >= 10 && obstacle < 15)
            {
                HardBlock.transform.position = transform.position + GeneratorPosition;
                HardBlock.transform.forward = transform.forward;
                Instantiate(HardBlock);

                // Hard block: the cursor advances 60 + 60 = 120.
                if (goForward)
                {
                    GeneratorPosition.z += JumpDistance + 60;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= JumpDistance + 60;
                    pathWalked -= JumpDistance + 60;
                }
                if (goRight)
                {
                    GeneratorPosition.x += JumpDistance + 60;
                }

                obstaclesGenerated++;
            }

            //==========DESTRUCTABLE BLOCK==========
            if (obstacle >= 15 && obstacle < 20)
            {
                // Destructable blocks do not move the cursor. destructableOffset grows by 12
                // instead, so the next destructable or totem lands further along z.
                DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
                DestructableBlock.transform.forward = transform.forward;
                Instantiate(DestructableBlock);

                destructableOffset += 12;

                obstaclesGenerated++;
            }

            //==========WALLJUMP==========
            if (obstacle >= 20 && obstacle < 25)
            {
                // The wall-jump kind is 0–8: 0–2 sideways, 3–5 a climb of 36, 6–8 a climb of 60.
                wallJumpType = UnityEngine.Random.Range(0, 9);

                //==========SIDEWAYS==========
                if (wallJumpType < 3)
                {
                    wallJumpSideways.transform.position = transform.position + GeneratorPosition;
                    wallJumpSideways.transform.forward = transform.forward;
                    Instantiate(wallJumpSideways);

                    if (goForward)
                    {
                        // A sideways wall jump advances 60 + 12 + 12 + 48 = 132 without changing
                        // height.
                        GeneratorPosition.z += ObstacleHeight2 + ObstacleLength + ObstacleLength + 48; ;
                    }
                    if (goLeft)
                    {
                        GeneratorPosition.x -= ObstacleHeight2 + ObstacleLength + ObstacleLength + 48; ;
                        pathWalked -= ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
                    }
                    if (goRight)
                    {
                        GeneratorPosition.x += ObstacleHeight2 + ObstacleLength + ObstacleLength + 48; ;
                    }

                    obstaclesGenerated++;
                }

                //==========UP1==========
                if (wallJumpType >= 3 && wallJumpType < 6)
                {
                    wallJumpUp1.transform.position = transform.position + GeneratorPosition;
                    wallJumpUp1.transform.forward = transform.forward;
                    Instantiate(wallJumpUp1);

                    // Climbs raise the cursor and pathLevel together, so later drops know how much
                    // height is available. Both climb kinds then advance 54 (60 - 6, or 36 + 6 +
                    // 12).
                    GeneratorPosition.y += ObstacleHeight1;
                    pathLevel += ObstacleHeight1;

                    if (goForward)
                    {
                        GeneratorPosition.z += ObstacleHeight2 - 6;
                    }
                    if (goLeft)
                    {
                        GeneratorPosition.x -= ObstacleHeight2 - 6;
                        pathWalked -= ObstacleHeight2 - 6;
                    }
                    if (goRight)
                    {
                        GeneratorPosition.x += ObstacleHeight2 - 6;
                    }

                    obstaclesGenerated++;
                }

                //==========UP2==========
                if (wallJumpType >= 6)
                {
                    wallJumpUp2.transform.position = transform.position + GeneratorPosition;
                    wallJumpUp2.transform.forward = transform.forward;
                    Instantiate(wallJumpUp2);

                    GeneratorPosition.y += ObstacleHeight2;
                    pathLevel += ObstacleHeight2;

                    if (goForward)
                    {
                        GeneratorPosition.z += ObstacleHeight1 + 6 + ObstacleLength;
                    }
                    if (goLeft)
                    {
                        GeneratorPosition.x -= ObstacleHeight1 + 6 + ObstacleLength;
                        pathWalked -= ObstacleHeight1 + 6 + ObstacleLength;
                    }
                    if (goRight)
                    {
                        GeneratorPosition.x += ObstacleHeight1 + 6 + ObstacleLength;
                    }

                    obstaclesGenerated++;
                }
            }

            //==========DESTRUCTABLE BLOCK==========
            if (obstacle >= 25 && obstacle < 35)
            {
                // A second range for the same block, making destructables the most frequent piece
                // that counts toward the turn budget (15 of 85 values).
                DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
                DestructableBlock.transform.forward = transform.forward;
                Instantiate(DestructableBlock);

                destructableOffset += 12;

                obstaclesGenerated++;
            }

            //==========TOTEM==========
            if (obstacle >= 35 && obstacle < 48)
            {
                // Because offsetVector adds both offsets, each totem pushes later destructables
                // and totems 76 further along z, while a destructable pushes them 12. Totems are
                // not counted toward the turn budget.
                EnemyTotem.transform.position = transform.position + GeneratorPosition + offsetVector;
                EnemyTotem.transform.forward = transform.forward;
                Instantiate(EnemyTotem);

                destructableOffset += 38;
                totemOffset += 38;
            }

            //==========BOXES==========
            if (obstacle >= 48 && obstacle < 79)
            {
                // 0–4 gives low boxes beside the path, 5–9 high boxes above it.
                choseHeight = UnityEngine.Random.Range(0, 10);

                //==========LOW BOXES==========
                if (choseHeight < 5)
                {
                    // Low boxes sit 3 up and 12 to one side. The side is x when heading forward
                    // and z when heading left or right, because the cursor moves along the other
                    // axis. The along-path part is kept from the previous boxes piece.
                    boxHeight = 3;

                    choseSide = UnityEngine.Random.Range(0, 10);

                    if (choseSide < 5)
                    {
                        if (goForward)
                        {
                            boxSide = -12;
                        }

                        if (goLeft)
                        {
                            boxesOffset = -12;
                        }

                        if (goRight)
                        {
                            boxesOffset = 12;
                        }
                    }
                    if (choseSide >= 5)
                    {
                        if (goForward)
                        {
                            boxSide = 12;
                        }

                        if (goLeft)
                        {
                            boxesOffset = 12;
                        }

                        if (goRight)
                        {
                            boxesOffset = -12;
                        }
                    }
                }

                //==========HIGH BOXES==========
                if (choseHeight >= 5)
                {
                    // High boxes sit 60 / 3 = 20 up (integer division) and 20 along the path;
                    // heading forward gives (0, 20, 20).
                    if (goForward)
                    {
                        boxHeight = ObstacleHeight2 / 3;
                        boxSide = 0;
                        boxesOffset = ObstacleHeight2 / 3;
                    }
                    if (goLeft)
                    {
                        boxHeight = ObstacleHeight2 / 3;
                        boxSide = -ObstacleHeight2 / 3;
                        boxesOffset = 0;
                    }
                    if (goRight)
                    {
                        boxHeight = ObstacleHeight2 / 3;
                        boxSide = ObstacleHeight2 / 3;
                        boxesOffset = 0;
                    }
                }
                // Example: heading forward with low boxes on the left after an earlier boxes piece
                // gives (-12, 3, 6), since boxesOffset was left at 12 / 2 = 6.
                boxOffsetVector = new Vector3(boxSide, boxHeight, boxesOffset);

                Boxes.transform.position = transform.position + GeneratorPosition + boxOffsetVector;
                Boxes.transform.forward = transform.forward;
                Instantiate(Boxes);

                // Boxes never move the cursor and are not counted toward the turn budget; they
                // only push later destructables and totems 12 further along z.
                destructableOffset += ObstacleLength;

                // Resets the height and sets the along-path part to half a piece (6) for the next
                // low boxes piece, which only sets the side.
                boxHeight = 3;

                if (goForward)
                {
                    boxesOffset = ObstacleLength / 2;
                }
                if (goLeft)
                {
                    boxSide = -ObstacleLength / 2;
                }
                if (goRight)
                {
                    boxSide = ObstacleLength / 2;
                }


            }

            //==========OBSTACLE DOWN==========
            if (obstacle >= 79 && obstacle < 81 && pathLevel > 36)
            {
                // Reached only when pathLevel is above 36, so the cursor never ends below its
                // starting height. When the draw is 79–82 and the level is too low, the step
                // places nothing.
                ObstacleDown1.transform.position = transform.position + GeneratorPosition;
                ObstacleDown1.transform.forward = transform.forward;
                Instantiate(ObstacleDown1);

                // The cursor drops 36 and then advances 132.
                GeneratorPosition.y -= ObstacleHeight1;
                pathLevel -= ObstacleHeight1;


                if (goForward)
                {
                    GeneratorPosition.z += 132;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= 132;
                    pathWalked -= 132;
                }
                if (goRight)
                {
                    GeneratorPosition.x += 132;
                }

                obstaclesGenerated++;
            }

            //==========OBSTACLE DOWN2==========
            if (obstacle >= 81 && obstacle < 83 && pathLevel > ObstacleHeight2)
            {
                // Needs pathLevel above 60; the cursor drops 60 and then advances 144.
                ObstacleDown2.transform.position = transform.position + GeneratorPosition;
                ObstacleDown2.transform.forward = transform.forward;
                Instantiate(ObstacleDown2);

                GeneratorPosition.y -= ObstacleHeight2;
                pathLevel -= ObstacleHeight2;


                if (goForward)
                {
                    GeneratorPosition.z += 144;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= 144;
                    pathWalked -= 144;
                }
                if (goRight)
                {
                    GeneratorPosition.x += 144;
                }

                obstaclesGenerated++;
            }

            //==========Area1==========
            if (obstacle >= 83 && obstacle < 84)
            {
                // Area pieces are the rarest draws (one value in 85 each) and the longest
                // advances: 308 for Area1 and 208 for Area2.
                Area1.transform.position = transform.position + GeneratorPosition;
                Area1.transform.forward = transform.forward;
                Instantiate(Area1);

                if (goForward)
                {
                    GeneratorPosition.z += 308;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= 308;
                    pathWalked -= 308;
                }
                if (goRight)
                {
                    GeneratorPosition.x += 308;
                }

                obstaclesGenerated++;
            }

            //==========Area2==========
            if (obstacle >= 84)
            {
                Area2.transform.position = transform.position + GeneratorPosition;
                Area2.transform.forward = transform.forward;
                Instantiate(Area2);

                if (goForward)
                {
                    GeneratorPosition.z += 208;
                }
                if (goLeft)
                {
                    GeneratorPosition.x -= 208;
                    pathWalked -= 208;
                }
                if (goRight)
                {
                    GeneratorPosition.x += 208;
                }

                obstaclesGenerated++;
            }

            // EndObject follows the cursor after every step, so when Ruin variants only activate
            // it at the end, it already sits at the end of the course.
            EndObject.transform.position = transform.position + GeneratorPosition;
        }

        // Runs once, on the first frame with no turns left. For Ruin variants with a positive key,
        // that is the very first frame.
        if (turnsLimit <= 0 && end == false)
        {
            end = true;

            // Without a Ruin flag, EndObject is copied at the cursor, facing the final heading.
            if (!Ruin2 && !Ruin3 && !Ruin4)
            {
                EndObject.transform.position = transform.position + GeneratorPosition;
                EndObject.transform.forward = transform.forward;
                Instantiate(EndObject);
            }
            // Ruin variants activate EndObject itself, which the spawn steps have already moved;
            // it is turned to the final heading only when the key is 0.
            if (Ruin2 || Ruin3 || Ruin4)
            {
                if ((Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0)
                   || (Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0)
                   || (Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0))
                {
                    EndObject.transform.forward = transform.forward;
                }

                EndObject.SetActive(true);

                if (ObjectToHide != null)
                {
                    ObjectToHide.SetActive(true);
                }
            }

        }

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep. The timer stops at or just
    /// below 0 and stays there until Update resets it.
    /// </summary>
    void FixedUpdate()
    {
        if (genTimer > 0)
        {
            genTimer = genTimer - Time.deltaTime;
        }
    }

    /// <summary>
    /// Requires a trigger collider on this object. Any collider tagged Player starts generation,
    /// and later entries change nothing.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            playerStarted = true;
        }

    }
}
