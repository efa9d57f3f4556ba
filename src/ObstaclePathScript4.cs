/*
 * Builds an obstacle course ahead of the player by cloning piece templates at GeneratorPosition,
 * an offset from this transform that grows along world +z, −x or +x depending on the current
 * heading. Once the player enters this object's trigger, Update spawns at most one piece per short
 * cooldown, and FixedUpdate drains that cooldown. After a random number of counted obstacles,
 * Update rolls a turn: it places a turn piece, yaws the transform 90° and switches heading. When
 * turnsLimit runs out, the end piece is placed once. Awake seeds the random limits and, for the
 * Ruin variants, reads PlayerPrefs to decide whether any path is built.
 */
using UnityEngine;

/// <summary>
/// Each piece is a clone of a template field: the template's transform is moved and aimed first,
/// then Instantiate copies it, so the clone starts at that pose.
/// </summary>
public class ObstaclePathScript4 : MonoBehaviour
{
    public bool forward = true;
    /// <summary>
    /// Heading flags: exactly one of goForward, goLeft and goRight is true at a time, and it picks
    /// the axis each advance uses (forward +z, left −x, right +x).
    /// </summary>
    private bool goForward = true;
    /// <summary>
    /// Marks this generator as a ruin variant. Each flag pairs with a PlayerPrefs int of the same
    /// name: 0 means build a path, and any positive value means skip generation and show the end at
    /// once.
    /// </summary>
    public bool Ruin2 = false;
    public bool Ruin3 = false;
    public bool Ruin4 = false;
    /// <summary>
    /// Set by OnTriggerEnter; Update generates nothing until it is true.
    /// </summary>
    private bool playerStarted = false;
    /// <summary>
    /// Latch so the end block in Update runs a single time.
    /// </summary>
    bool end = false;
    public bool hideObject;
    /// <summary>
    /// When true, each step stretches pathTotal by ObstacleLength and turn decisions no longer use
    /// up turnsLimit.
    /// </summary>
    bool InfinitePath;
    /// <summary>
    /// Bounds for pathTotal; the int overload of Random.Range excludes the max, so pathTotal lands
    /// in minRange to maxRange − 1.
    /// </summary>
    [Range(500, 1440)]
    public int minRange = 500;
    [Range(500, 1440)]
    public int maxRange = 1440;
    /// <summary>
    /// Base sizes that step lengths are derived from, e.g. a hole step advances JumpDistance + 24 −
    /// ObstacleLength = 72 before the hole piece and 12 after it.
    /// </summary>
    int ObstacleLength = 12;
    int ObstacleHeight1 = 36;
    int ObstacleHeight2 = 60;
    int JumpDistance = 60;
    public bool left = false;
    public bool right = false;
    bool goLeft = false;
    bool goRight = false;
    /// <summary>
    /// Recomputed at each turn decision as a random 60–299 plus pathWalked.
    /// </summary>
    float directionDistance = 120f;
    /// <summary>
    /// Roll from 0 to 84 that picks the next piece; band widths set the odds, e.g. boxes take 31 of
    /// the 85 values.
    /// </summary>
    float obstacle = 5.0f;
    /// <summary>
    /// Box placement offset parts: boxSide is x, boxHeight is y, boxesOffset is z. Some of them
    /// carry over from one box to the next.
    /// </summary>
    float boxHeight = 6f;
    /// <summary>
    /// Running offset of the path tip from this transform, in world axes and not rotated with the
    /// transform; its y changes together with pathLevel.
    /// </summary>
    Vector3 GeneratorPosition;
    int pathTotal;
    /// <summary>
    /// Extra world-z shift for pieces that do not advance the tip: destructibles and boxes add 12
    /// to destructableOffset, and totems add 38 to both fields. The sum feeds offsetVector; only
    /// right turns reset them.
    /// </summary>
    int destructableOffset;
    int totemOffset;
    /// <summary>
    /// Turn decisions left; generation stops at zero. Awake sets 5–9, or 3–4 for ruin variants, or
    /// 0 when the ruin is already recorded.
    /// </summary>
    int turnsLimit;
    float boxesOffset;
    /// <summary>
    /// Counted obstacles since the last turn. A turn is rolled once this exceeds
    /// obstaclesToGenerate (15–24), so a straight holds 16–25 counted pieces. Plain platforms,
    /// totems and boxes are not counted.
    /// </summary>
    int obstaclesGenerated;
    int obstaclesToGenerate;
    /// <summary>
    /// Distance along the current axis. It is copied from z or x on forward or right headings, and
    /// reduced by each advance on a left heading, mirroring the x change.
    /// </summary>
    float pathWalked;
    float PlataformDistance;
    float wallJumpType;
    /// <summary>
    /// Spawn cooldown: Update sets 0.1 after each step and FixedUpdate counts it down.
    /// </summary>
    float genTimer;
    /// <summary>
    /// Turn roll: below 60 turns left, 60–119 keeps the heading, 120 and above turns right. Its
    /// range depends on heading, so a left heading cannot turn left again and a right heading
    /// cannot turn right again.
    /// </summary>
    float generalDirection;
    float boxSide;
    float choseHeight;
    float choseSide;
    /// <summary>
    /// Height gained from wall-jump-up pieces minus drops. A drop needs pathLevel above its size,
    /// so this never goes below 0.
    /// </summary>
    float pathLevel;
    /// <summary>
    /// Built as (0, 0, destructableOffset + totemOffset) before each roll, so a piece that raises
    /// those offsets shifts only later pieces.
    /// </summary>
    Vector3 offsetVector;
    Vector3 boxOffsetVector;
    /// <summary>
    /// Templates cloned by Instantiate, each repositioned and re-aimed just before cloning.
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
    public GameObject ObjectToHide;
    public GameObject HolePlataformEH;
    public GameObject ObstacleDown1EH;
    public GameObject ObstacleDown2EH;
    public GameObject wallJumpCloseSideways;
    public GameObject singularityObstacle1;
    public GameObject singularityObstacle2;
    public GameObject singularityObstacle3;
    public GameObject turns1;
    public GameObject turns2;
    public GameObject turns3;

    void Awake()
    {
        // Shown at start; Update hides it again on the first generation step.
        if (ObjectToHide != null)
        {
            ObjectToHide.SetActive(true);
        }
        boxOffsetVector = new Vector3(boxSide, boxHeight, destructableOffset + boxesOffset);
        pathTotal = Random.Range(minRange, maxRange);
        playerStarted = false;
        pathWalked = 0f;
        GeneratorPosition = new Vector3(0f, 0f, 0f);
        turnsLimit = Random.Range(5, 10);
        // Ruin variants get shorter courses of 3 or 4 turns.
        if (Ruin2 == true || Ruin3 == true || Ruin4 == true)
        {
            turnsLimit = Random.Range(3, 5);
        }
        obstaclesToGenerate = Random.Range(15, 25);
        // Ruin not yet recorded: enter through a preliminary turn if left or right is set, and
        // keep the end hidden until generation finishes.
        if ((Ruin2 == true && PlayerPrefs.GetInt("Ruin2") == 0) || (Ruin3 == true && PlayerPrefs.GetInt("Ruin3") == 0) || (Ruin4 == true && PlayerPrefs.GetInt("Ruin4") == 0))
        {
            if (left == true)
            {
                // Yaws 180° so the turn piece is placed facing back toward the start at the
                // origin. A further 90° follows (270° in all), and the tip then shifts by (−147.1,
                // 0, 93).
                transform.Rotate(0f, 180f, 0f);
                TurnRightObject.transform.position = transform.position + GeneratorPosition;
                TurnRightObject.transform.forward = transform.forward;
                Instantiate(TurnRightObject);
                transform.Rotate(0f, 90f, 0f);
                GeneratorPosition.z = GeneratorPosition.z + 93f;
                GeneratorPosition.x = GeneratorPosition.x - 147.1f;
            }
            if (right == true)
            {
                // Mirror of the left case: −180° for the turn piece, then −90° more, and the tip
                // shifts by (147.1, 0, 93).
                transform.Rotate(0f, -180f, 0f);
                TurnLeftObject.transform.position = transform.position + GeneratorPosition;
                TurnLeftObject.transform.forward = transform.forward;
                Instantiate(TurnLeftObject);
                transform.Rotate(0f, -90f, 0f);
                GeneratorPosition.z = GeneratorPosition.z + 93f;
                GeneratorPosition.x = GeneratorPosition.x + 147.1f;
            }
            // Hidden here; the end block in Update shows it once turns run out.
            EndObject.SetActive(false);
        }
        // Ruin already recorded: no path is built. With turnsLimit at 0, Update skips generation
        // and runs its end block on the first frame.
        if ((Ruin2 == true && PlayerPrefs.GetInt("Ruin2") > 0) || (Ruin3 == true && PlayerPrefs.GetInt("Ruin3") > 0) || (Ruin4 == true && PlayerPrefs.GetInt("Ruin4") > 0))
        {
            ObjectToHide.SetActive(true);
            turnsLimit = 0;
            EndObject.SetActive(true);
        }

    }
    void Update()
    {
        // Generation step: needs the cooldown spent, the player started and turns left.
        if (genTimer <= 0f && playerStarted == true && turnsLimit > 0)
        {

            // Hidden once generation begins; the end block shows it again for ruin variants.
            if (ObjectToHide != null)
            {
                if (ObjectToHide.activeInHierarchy == true)
                {
                    ObjectToHide.SetActive(false);
                }
            }

            // E.g. at a 0.02 s fixed step, about five FixedUpdate calls pass before the next
            // spawn.
            genTimer = 0.1f;

            if (InfinitePath)
            {
                pathTotal = pathTotal + ObstacleLength;
            }

            // Turn decision, taken before this step's piece so that piece is laid along the new
            // heading.
            if(obstaclesGenerated > obstaclesToGenerate)
            {
                if (goForward == true)
                {
                    generalDirection = Random.Range(0, 180);
                }
                if (goLeft == true)
                {
                    generalDirection = Random.Range(90, 180);
                }
                if (goRight == true)
                {
                    generalDirection = Random.Range(0, 90);
                }
                // Left turn. From forward, the tip moves by (−93, 0, 147.1) and the heading
                // becomes left. From right, it moves by (147.1, 0, 93) and the heading returns to
                // forward.
                if (generalDirection < 60)
                {
                    TurnLeftObject.transform.position = transform.position + GeneratorPosition;
                    TurnLeftObject.transform.forward = transform.forward;
                    Instantiate(TurnLeftObject);
                    transform.Rotate(0f, -90f, 0f);
                    if (goForward == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + 147.1f;
                        GeneratorPosition.x = GeneratorPosition.x - 93f;
                        goLeft = true;
                        goRight = false;
                        goForward = false;
                    }
                    if (goRight == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + 93f;
                        GeneratorPosition.x = GeneratorPosition.x + 147.1f;
                        goLeft = false;
                        goRight = false;
                        goForward = true;
                    }
                }
                // Middle band. On a forward heading nothing is placed. On left or right headings
                // the flags are left as they are, so those also continue straight.
                if (generalDirection >= 60 && generalDirection < 120 && goLeft == false && goRight == false)
                {
                    goLeft = false;
                    goRight = false;
                    goForward = true;
                }
                // Right turn, the mirror of the left one, which also zeroes the offsets for
                // destructibles, totems and boxes. From forward the tip moves by (93, 0, 147.1)
                // and the heading becomes right; from left it moves by (−147.1, 0, 93) back to
                // forward.
                if (generalDirection >= 120)
                {
                    TurnRightObject.transform.position = transform.position + GeneratorPosition;
                    TurnRightObject.transform.forward = transform.forward;
                    Instantiate(TurnRightObject);
                    transform.Rotate(0f, 90f, 0f);
                    destructableOffset = 0;
                    totemOffset = 0;
                    boxesOffset = 0;
                    if (goForward == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + 147.1f;
                        GeneratorPosition.x = GeneratorPosition.x + 93f;
                        goLeft = false;
                        goRight = true;
                        goForward = false;
                    }
                    if (goLeft == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + 93f;
                        GeneratorPosition.x = GeneratorPosition.x - 147.1f;
                        goLeft = false;
                        goRight = false;
                        goForward = true;
                    }
                }
                // New target of 60–299 ahead of pathWalked; both counters restart for the next
                // straight.
                directionDistance = Random.Range(60, 300);
                directionDistance = directionDistance + pathWalked;
                obstaclesToGenerate = Random.Range(15, 25);
                obstaclesGenerated = 0;
                // Every decision uses up a turn, including one that keeps going straight.
                if (InfinitePath == false)
                {
                    turnsLimit = turnsLimit - 1;
                }
            }

            // Resyncs pathWalked with the tip on +z or +x headings; on a left heading each advance
            // below subtracts from it instead.
            if (goForward == true)
            {
                pathWalked = GeneratorPosition.z;
            }
            if (goRight == true)
            {
                pathWalked = GeneratorPosition.x;
            }
            // Int roll 0–84. Exactly one band below matches, or none when a drop band fails its
            // pathLevel check.
            obstacle = Random.Range(0, 85);
            offsetVector = new Vector3(0f, 0f, destructableOffset + totemOffset);
            // Hole (5/85): advance 72, place the hole piece, then advance 12 more, 84 in all.
            if (obstacle < 5)
            {
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + JumpDistance + 24 - ObstacleLength;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - JumpDistance - 24 + ObstacleLength;
                    pathWalked = pathWalked - JumpDistance - 24 + ObstacleLength;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + JumpDistance + 24 - ObstacleLength;
                }
                HolePlataform.transform.position = transform.position + GeneratorPosition;
                HolePlataform.transform.forward = transform.forward;
                Instantiate(HolePlataform);
                PlataformDistance = GeneratorPosition.z;
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + ObstacleLength;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - ObstacleLength;
                    pathWalked = pathWalked - ObstacleLength;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + ObstacleLength;
                }
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Plain platform (5/85): placed at the tip, then the tip advances 36; it does not
            // count toward a turn.
            if (obstacle >= 5 && obstacle < 10)
            {
                Plataform.transform.position = transform.position + GeneratorPosition;
                Plataform.transform.forward = transform.forward;
                Instantiate(Plataform);
                PlataformDistance = GeneratorPosition.z;
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + ObstacleLength + 24;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - ObstacleLength - 24;
                    pathWalked = pathWalked - ObstacleLength - 24;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + ObstacleLength + 24;
                }
            }
            // Hard block (5/85): the tip advances 120 past it; counted.
            if (obstacle >= 10 && obstacle < 15)
            {
                HardBlock.transform.position = transform.position + GeneratorPosition;
                HardBlock.transform.forward = transform.forward;
                Instantiate(HardBlock);
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + JumpDistance + 60;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - JumpDistance - 60;
                    pathWalked = pathWalked - JumpDistance - 60;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + JumpDistance + 60;
                }
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Destructible block: placed at the tip shifted along world z by offsetVector without
            // advancing the tip, so consecutive ones sit 12 apart. Together with the 25–34 band,
            // destructibles take 15/85 of rolls.
            if (obstacle >= 15 && obstacle < 20)
            {
                DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
                DestructableBlock.transform.forward = transform.forward;
                Instantiate(DestructableBlock);
                destructableOffset = destructableOffset + 12;
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Wall jump (5/85), split evenly three ways by a 0–8 roll.
            if (obstacle >= 20 && obstacle < 25)
            {
                wallJumpType = Random.Range(0, 9);
                // Sideways: no height change; the tip advances 60 + 12 + 12 + 48 = 132.
                if (wallJumpType < 3)
                {
                    wallJumpSideways.transform.position = transform.position + GeneratorPosition;
                    wallJumpSideways.transform.forward = transform.forward;
                    Instantiate(wallJumpSideways);
                    if (goForward == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
                    }
                    if (goLeft == true)
                    {
                        GeneratorPosition.x = GeneratorPosition.x - ObstacleHeight2 - ObstacleLength - ObstacleLength - 48;
                        pathWalked = pathWalked - ObstacleHeight2 - ObstacleLength - ObstacleLength - 48;
                    }
                    if (goRight)
                    {
                        GeneratorPosition.x = GeneratorPosition.x + ObstacleHeight2 + ObstacleLength + ObstacleLength + 48;
                    }
                    obstaclesGenerated = obstaclesGenerated + 1;
                }
                // Up by 36: raises the tip and pathLevel by 36, then advances 60 − 6 = 54.
                if (wallJumpType >= 3 && wallJumpType < 6)
                {
                    wallJumpUp1.transform.position = transform.position + GeneratorPosition;
                    wallJumpUp1.transform.forward = transform.forward;
                    Instantiate(wallJumpUp1);
                    GeneratorPosition.y = GeneratorPosition.y + ObstacleHeight1;
                    pathLevel = pathLevel + ObstacleHeight1;
                    if (goForward == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + ObstacleHeight2 - 6;
                    }
                    if (goLeft == true)
                    {
                        GeneratorPosition.x = GeneratorPosition.x - ObstacleHeight2 + 6 ;
                        pathWalked = pathWalked - ObstacleHeight2 + 6;
                    }
                    if (goRight == true)
                    {
                        GeneratorPosition.x = GeneratorPosition.x + ObstacleHeight2 - 6;
                    }
                    obstaclesGenerated = obstaclesGenerated + 1;
                }
                // Up by 60: raises both by 60, then advances 36 + 6 + 12 = 54, the same run as the
                // lower jump.
                if (wallJumpType >= 6)
                {
                    wallJumpUp2.transform.position = transform.position + GeneratorPosition;
                    wallJumpUp2.transform.forward = transform.forward;
                    Instantiate(wallJumpUp2);
                    GeneratorPosition.y = GeneratorPosition.y + ObstacleHeight2;
                    pathLevel = pathLevel + ObstacleHeight2;
                    if (goForward == true)
                    {
                        GeneratorPosition.z = GeneratorPosition.z + ObstacleHeight1 + 6 + ObstacleLength;
                    }
                    if (goLeft == true)
                    {
                        GeneratorPosition.x = GeneratorPosition.x - ObstacleHeight1 - 6 - ObstacleLength;
                        pathWalked = pathWalked - ObstacleHeight1 - 6 - ObstacleLength;
                    }
                    if (goRight == true)
                    {
                        GeneratorPosition.x = GeneratorPosition.x + ObstacleHeight1 + 6 + ObstacleLength;
                    }
                    obstaclesGenerated = obstaclesGenerated + 1;
                }
            }
            if (obstacle >= 25 && obstacle < 35)
            {             
                DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
                DestructableBlock.transform.forward = transform.forward;
                Instantiate(DestructableBlock);
                destructableOffset = destructableOffset + 12;
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Totem (13/85): placed at the offset without advancing the tip or counting. It adds
            // 38 to both offsets, so later offset pieces move 76 further along z. E.g. after one
            // totem and one destructible, offsetVector.z = 50 + 38 = 88.
            if (obstacle >= 35 && obstacle < 48)
            {
                EnemyTotem.transform.position = transform.position + GeneratorPosition + offsetVector;
                EnemyTotem.transform.forward = transform.forward;
                Instantiate(EnemyTotem);
                destructableOffset = destructableOffset + 38;
                totemOffset = totemOffset + 38;             
            }
            // Boxes (31/85): the height roll splits evenly between a low box at y 3 pushed 12 to
            // one side and a high one at y 20. They are not counted and the tip does not move.
            if (obstacle >= 48 && obstacle < 79)
            {
                choseHeight = Random.Range(0, 10);
                // Low: on a forward heading only boxSide (x) changes, and on left or right only
                // boxesOffset (z), so the other part keeps its earlier value.
                if (choseHeight < 5)
                {
                    boxHeight = 3f;
                    choseSide = Random.Range(0, 10);
                    if (choseSide < 5)
                    {
                        if (goForward == true)
                        {
                            boxSide = -12f;
                        }
                        if (goLeft == true)
                        {
                            boxesOffset = -12f;
                        }
                        if (goRight == true)
                        {
                            boxesOffset = 12f;
                        }
                    }
                    if (choseSide >= 5)
                    {
                        if (goForward == true)
                        {
                            boxSide = 12f;
                        }
                        if (goLeft == true)
                        {
                            boxesOffset = 12f;
                        }
                        if (goRight == true)
                        {
                            boxesOffset = -12f;
                        }
                    }
                }
                // High: all three parts are set per heading, e.g. a forward heading gives (0, 20,
                // 20).
                if (choseHeight >= 5)
                {
                    if (goForward == true)
                    {
                        boxHeight = 20f;
                        boxSide = 0f;
                        boxesOffset = 20f;
                    }
                    if (goLeft == true)
                    {
                        boxHeight = 20f;
                        boxSide = -20f;
                        boxesOffset = 0f;
                    }
                    if (goRight == true)
                    {
                        boxHeight = 20f;
                        boxSide = 20f;
                        boxesOffset = 0f;
                    }
                }
                // Example on a forward heading: a first low box on the left sits at (−12, 3, 0).
                // Afterwards boxesOffset is 6, so a following low box on the right sits at (12, 3,
                // 6).
                boxOffsetVector = new Vector3(boxSide, boxHeight, boxesOffset);
                Boxes.transform.position = transform.position + GeneratorPosition + boxOffsetVector;
                Boxes.transform.forward = transform.forward;
                Instantiate(Boxes);
                // Boxes raise destructableOffset, but their own position does not include it.
                destructableOffset = destructableOffset + 12;
                // Reset for the next box: height back to 3, plus a nudge of 6 on the part the low
                // branch leaves alone for this heading.
                boxHeight = 3f;
                if (goForward == true)
                {
                    boxesOffset = 6f;
                }
                if (goLeft == true)
                {
                    boxSide = -6f;
                }
                if (goRight == true)
                {
                    boxSide = 6f;
                }
            }
            // Drop of 36 (2/85): only when pathLevel exceeds 36, so the tip never goes below the
            // start height. It advances 132. With pathLevel exactly 36, this roll places nothing.
            if(obstacle >= 79 && obstacle < 81 && pathLevel > 36)
            {
                ObstacleDown1.transform.position = transform.position + GeneratorPosition;
                ObstacleDown1.transform.forward = transform.forward;
                Instantiate(ObstacleDown1);
                GeneratorPosition.y = GeneratorPosition.y - 36;
                pathLevel = pathLevel - 36;
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + 132;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - 132;
                    pathWalked = pathWalked - 132;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + 132;
                }
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Drop of 60 (2/85): needs pathLevel above 60, then advances 144.
            if (obstacle >= 81 && obstacle < 83 && pathLevel > 60)
            {
                ObstacleDown2.transform.position = transform.position + GeneratorPosition;
                ObstacleDown2.transform.forward = transform.forward;
                Instantiate(ObstacleDown2);
                GeneratorPosition.y = GeneratorPosition.y - 60;
                pathLevel = pathLevel - 60;
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + 144;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - 144;
                    pathWalked = pathWalked - 144;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + 144;
                }
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Area1 (1/85, roll 83): the tip advances 308.
            if (obstacle >= 83 && obstacle < 84)
            {
                Area1.transform.position = transform.position + GeneratorPosition;
                Area1.transform.forward = transform.forward;
                Instantiate(Area1);
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + 308;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - 308;
                    pathWalked = pathWalked - 308;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + 308;
                }
                obstaclesGenerated = obstaclesGenerated + 1;
            }
            // Area2 (1/85, roll 84): the tip advances 208.
            if (obstacle >= 84)
            {
                Area2.transform.position = transform.position + GeneratorPosition;
                Area2.transform.forward = transform.forward;
                Instantiate(Area2);
                if (goForward == true)
                {
                    GeneratorPosition.z = GeneratorPosition.z + 208;
                }
                if (goLeft == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x - 208;
                    pathWalked = pathWalked - 208;
                }
                if (goRight == true)
                {
                    GeneratorPosition.x = GeneratorPosition.x + 208;
                }
                obstaclesGenerated = obstaclesGenerated + 1;
            }

            // The end template follows the tip each step, so it is already in place when turns run
            // out, including for the ruin variants that only activate it.
            EndObject.transform.position = transform.position + GeneratorPosition;

        }

        // Runs once when turns reach zero, either after generation or right away when Awake set 0.
        if (turnsLimit <= 0 && end == false)
        {
            end = true;
            // Normal course: clone the end piece at the tip.
            if (Ruin2 == false && Ruin3 == false && Ruin4 == false)
            {
                EndObject.transform.position = transform.position + GeneratorPosition;
                EndObject.transform.forward = transform.forward;
                Instantiate(EndObject);
            }
            // Ruin variants show the existing end object instead of cloning it.
            if (Ruin2 == true || Ruin3 == true || Ruin4 == true)
            {
                if ((Ruin2 == true && PlayerPrefs.GetInt("Ruin2") == 0) || (Ruin3 == true && PlayerPrefs.GetInt("Ruin3") == 0) || (Ruin4 == true && PlayerPrefs.GetInt("Ruin4") == 0))
                {
                    EndObject.transform.forward = transform.forward;
                }
                EndObject.SetActive(true);
                if (ObjectToHide != null)
                {
                    // Restores the object hidden when generation began.
                    ObjectToHide.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Runs on the physics step, where Time.deltaTime returns the fixed step, so the 0.1 cooldown
    /// is counted in fixed steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (genTimer > 0f)
        {
            genTimer = genTimer - Time.deltaTime;
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        // Generation starts only after an object tagged Player enters this object's trigger; later
        // entries change nothing.
        if(col.tag == "Player")
        {
            playerStarted = true;
        }
    }
}
