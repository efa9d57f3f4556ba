/*
 * Builds a winding obstacle course, using this object itself as the cursor. Each step clones a
 * random piece at the cursor's position, until the distance walked reaches PathLength. The cursor
 * heads along +z, +x or -x as set by goForward, goLeft and goRight, starting forward, and pieces
 * laid while heading sideways get a quarter turn about x. Once the walked distance passes
 * directionDistance, a roll may place a corner piece and change heading, and the next turn point
 * is set 60 to 299 further on. With InfinitePath, PathLength grows 12 each step and a half-second
 * timer paces the steps. The end marker follows the cursor once the path is done.
 */
using UnityEngine;

public class ObstaclePathScript2 : MonoBehaviour
{

    
    /// <summary>
    /// Only one heading flag is set at a time, and each turn clears the other two.
    /// </summary>
    bool goForward = true;
    bool goLeft;
    bool goRight;

    int destructableOffset;
    /// <summary>
    /// Distance counted from the pieces' lengths; it drives both the end test and the turn points.
    /// </summary>
    int pathWalked;
    
    Vector3 GeneratorPosition = new Vector3(0f, 0f, 0f);

    public int PathLength = 36;
    int ObstacleLength = 12;
    int ObstacleHeight1 = 36;
    int ObstacleHeight2 = 60;
    int JumpDistance = 60;

    /// <summary>
    /// Walked distance at which the next turn roll happens. It starts at 120, and after each roll
    /// it becomes the walked distance plus 60 to 299.
    /// </summary>
    int directionDistance = 120;

    float wallJumpType;

    float obstacle = 5;

    float genTimer;

    float generalDirection;

    Vector3 turnRightValue;
    Vector3 turnLeftValue;

    Vector3 offsetVector;
    
    public bool InfinitePath;

    public GameObject Plataform;
    public GameObject HolePlataform;
    public GameObject HardBlock;
    public GameObject DestructableBlock;
    public GameObject wallJumpSideways;
    public GameObject wallJumpUp1;
    public GameObject wallJumpUp2;
    public GameObject EndObject;
    public GameObject turnRightObject;
    public GameObject turnLeftObject;

    void Awake() {
        // Euler x rotations of plus and minus 90, applied to each piece's clone when the path runs
        // left or right.
        turnRightValue = new Vector3(90, 0, 0);
        turnLeftValue = new Vector3(-90, 0, 0);
    }

    void Update() {

        if (pathWalked < PathLength && genTimer <= 0f) {

            if (InfinitePath) {
                genTimer = 0.5f;
                PathLength += ObstacleLength;
            }

            if (pathWalked >= directionDistance) {

                

                // Rolls 0 to 179 from forward, 90 to 179 from left and 0 to 89 from right. So a
                // left heading can only turn right, and a right heading only left, in each case
                // back to forward.
                if (goForward) {
                    generalDirection = Random.Range(0, 180);
                }

                if (goLeft) {
                    generalDirection = Random.Range(90, 180);
                }

                if (goRight) {
                    generalDirection = Random.Range(0, 90);
                }

                // Below 60, a left-corner piece goes at the cursor. From forward the heading
                // becomes left (60 chances in 180). From right, the corner is first tilted -90,
                // the cursor is shifted 21 on x and 24 on z, and the heading returns to forward.
                if (generalDirection < 60) {
                    turnLeftObject.transform.position = transform.position;
                    GameObject piece = Instantiate(turnLeftObject);
                    if (goRight) {
                        piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                    }
                    if (goRight) {
                        transform.position += new Vector3(21, 0, ObstacleLength * 2);
                    }
                    
                    if (goForward) {
                        goLeft = true;
                        goRight = false;
                        goForward = false;
                    }

                    if (goRight) {
                        goLeft = false;
                        goRight = false;
                        goForward = true;
                    }
                }

                // 60 to 119 while heading forward keeps going straight with no piece. Rolls of 90
                // to 119 from left and 60 to 89 from right also change nothing.
                if (generalDirection >= 60f && generalDirection < 120f && !goLeft && !goRight) {
                    goLeft = false;
                    goRight = false;
                    goForward = true;
                }

                // 120 or more is the mirror case with a right-corner piece, tilted +90 and shifted
                // when coming back from left. This branch also counts 12 walked and resets the
                // destructible offset.
                if (generalDirection >= 120) {
                    turnRightObject.transform.position = transform.position;
                    GameObject piece = Instantiate(turnRightObject);
                    if (goLeft) {
                        piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                    }
                    if (goLeft) {
                        transform.position += new Vector3(21, 0, ObstacleLength * 2);
                    }
                    pathWalked += ObstacleLength;
                    destructableOffset = 0;
                    if (goForward) {
                        goLeft = false;
                        goRight = true;
                        goForward = false;
                    }

                    if (goLeft) {
                        goLeft = false;
                        goRight = false;
                        goForward = true;
                    }
                }

                // Sets the next turn point; for example, 144 walked plus a roll of 100 gives 244.
                directionDistance = Random.Range(60, 300);
                directionDistance += pathWalked;
            }

            // Carries the previous step's destructible offset, so a destructible right after
            // another sits 12 further along z. Destructibles never move the cursor.
            offsetVector = new Vector3(0, 0, destructableOffset);
            // Same bands as the integer roll 0 to 34: 0 to 4 hole, 5 to 9 platform, 10 to 14 hard
            // block, 20 to 24 wall jump, and 15 to 19 plus 25 to 34 destructible.
            obstacle = Random.Range(0, 35);

            if (obstacle < 5) {
                // Each move follows the heading: forward is +z, left is +x and right is -x. The
                // hole platform sits 48 ahead and the cursor ends 12 past it, adding 60 to the
                // walked distance.
                if (goForward) {
                    transform.position += new Vector3(0, 0, (JumpDistance - ObstacleLength));
                }
                if (goLeft) {
                    transform.position += new Vector3((JumpDistance - ObstacleLength), 0, 0);
                }
                if (goRight) {
                    transform.position += new Vector3(-(JumpDistance - ObstacleLength), 0, 0);
                }
                HolePlataform.transform.position = transform.position;
                GameObject piece = Instantiate(HolePlataform);
                // Pieces laid while heading left get the -90 tilt about x, and pieces laid heading
                // right get the +90 one. Forward pieces keep the prefab's rotation.
                if (goLeft) {
                    piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                }
                if (goRight) {
                    piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                }
                if (goForward) {
                    transform.position += new Vector3(0, 0, ObstacleLength);
                }
                if (goLeft) {
                    transform.position += new Vector3(ObstacleLength, 0, 0);
                }
                if (goRight) {
                    transform.position += new Vector3(-ObstacleLength, 0, 0);
                }
                pathWalked += JumpDistance;
                destructableOffset = 0;
            }

            if (obstacle >= 5 && obstacle < 10) {
                Plataform.transform.position = transform.position;
                GameObject piece = Instantiate(Plataform);
                if (goLeft) {
                    piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                }
                if (goRight) {
                    piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                }
                if (goForward) {
                    transform.position += new Vector3(0, 0, ObstacleLength);
                }
                if (goLeft) {
                    transform.position += new Vector3(ObstacleLength, 0, 0);
                }
                if (goRight) {
                    transform.position += new Vector3(-ObstacleLength, 0, 0);
                }
                // A platform advances one ObstacleLength, 12 by default.
                pathWalked += ObstacleLength;
                destructableOffset = 0;
            }

            if (obstacle >= 10 && obstacle < 15) {
                HardBlock.transform.position = transform.position;
                GameObject piece = Instantiate(HardBlock);
                if (goLeft) {
                    piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                }
                if (goRight) {
                    piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                }
                if (goForward) {
                    transform.position += new Vector3(0, 0, (JumpDistance + 12));
                }
                if (goLeft) {
                    transform.position += new Vector3((JumpDistance + 12), 0, 0);
                }
                if (goRight) {
                    transform.position += new Vector3(-(JumpDistance + 12), 0, 0);
                }
                // A hard block advances 60 + 12 = 72.
                pathWalked += JumpDistance + 12;
                destructableOffset = 0;
            }

            if (obstacle >= 15 && obstacle < 20) {
                DestructableBlock.transform.position = transform.position + offsetVector;
                GameObject piece = Instantiate(DestructableBlock);
                if (goLeft) {
                    piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                }
                if (goRight) {
                    piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                }
                // The cursor stays put, so the next piece that is not a destructible is placed at
                // this same cursor position.
                destructableOffset = 12;
            }

            if (obstacle >= 20 && obstacle < 25) {

                // 0 to 2 sideways, 3 to 5 the lower climb, 6 to 8 the higher climb.
                wallJumpType = Random.Range(0, 9);

                if (wallJumpType < 3) {
                    wallJumpSideways.transform.position = transform.position;
                    GameObject piece = Instantiate(wallJumpSideways);
                    if (goLeft) {
                        piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                    }
                    if (goRight) {
                        piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                    }
                    if (goForward) {
                        transform.position += new Vector3(0, 0, ObstacleHeight2 + ObstacleLength + ObstacleLength);
                    }
                    if (goLeft) {
                        transform.position += new Vector3(ObstacleHeight2 + ObstacleLength + ObstacleLength, 0, 0);
                    }
                    if (goRight) {
                        transform.position += new Vector3(-(ObstacleHeight2 + ObstacleLength + ObstacleLength), 0, 0);
                    }
                    // The sideways wall adds 84 to both the position and the walked distance.
                    pathWalked += ObstacleHeight2 + ObstacleLength + ObstacleLength;
                    destructableOffset = 0;
                }

                if (wallJumpType >= 3 && wallJumpType < 6) {
                    wallJumpUp1.transform.position = transform.position;
                    GameObject piece = Instantiate(wallJumpUp1);
                    if (goLeft) {
                        piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                    }
                    if (goRight) {
                        piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                    }
                    // Lifts the cursor 36, then moves it 54 along the heading; only the 54 counts
                    // as walked.
                    transform.position += new Vector3(0, ObstacleHeight1, 0);
                    if (goForward) {
                        transform.position += new Vector3(0, 0, ObstacleHeight2 - 6);
                    }
                    if (goLeft) {
                        transform.position += new Vector3(ObstacleHeight2 - 6, 0, 0);
                    }
                    if (goRight) {
                        transform.position += new Vector3(-(ObstacleHeight2 - 6), 0, 0);
                    }
                    pathWalked += ObstacleHeight2 - 6;
                    destructableOffset = 0;
                    
                }

                if (wallJumpType >= 6) {
                    wallJumpUp2.transform.position = transform.position;
                    GameObject piece = Instantiate(wallJumpUp2);
                    if (goLeft) {
                        piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                    }
                    if (goRight) {
                        piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                    }
                    // Lifts the cursor 60, then moves it 36 + 6 + 12 = 54 along the heading.
                    transform.position += new Vector3(0, ObstacleHeight2, 0);
                    if (goForward) {
                        transform.position += new Vector3(0, 0, ObstacleHeight1 + 6 + ObstacleLength);
                    }
                    if (goLeft) {
                        transform.position += new Vector3(ObstacleHeight1 + 6 + ObstacleLength, 0, 0);
                    }
                    if (goRight) {
                        transform.position += new Vector3(-(ObstacleHeight1 + 6 + ObstacleLength), 0, 0);
                    }
                    pathWalked += ObstacleHeight1 + 6 + ObstacleLength;
                    destructableOffset = 0;
                    
                }

                
            }

            // 25 to 34 is the second destructible band and acts exactly like 15 to 19.
            if (obstacle >= 25) {
                DestructableBlock.transform.position = transform.position + offsetVector;
                GameObject piece = Instantiate(DestructableBlock);
                if (goLeft) {
                    piece.transform.rotation *= Quaternion.Euler(turnLeftValue);
                }
                if (goRight) {
                    piece.transform.rotation *= Quaternion.Euler(turnRightValue);
                }
                destructableOffset = 12;
            }
            

        }

        // Once the walked distance reaches PathLength, the end marker is moved to the cursor every
        // frame.
        if (pathWalked >= PathLength && EndObject != null) {

            EndObject.transform.position = transform.position;

        }
    }

    /// <summary>
    /// Counts down the pacing timer, which only InfinitePath sets.
    /// </summary>
    void FixedUpdate() {
        if (genTimer > 0) {
            genTimer -= Time.deltaTime;
        }
    }
}
