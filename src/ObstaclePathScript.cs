/*
 * Lays out an obstacle course along +z from this object until a cursor reaches PathLength.
 * GeneratorPosition is the cursor relative to this object. Each step moves a random piece's prefab
 * to the cursor, clones it, and then advances the cursor by that piece's length. With
 * InfinitePath, PathLength grows by ObstacleLength each step and a half-second timer paces the
 * steps; without it, one piece is placed every frame.
 */
using UnityEngine;

public class ObstaclePathScript : MonoBehaviour
{

    int destructableOffset;
    
    Vector3 GeneratorPosition = new Vector3(0f, 0f, 0f);

    public int PathLength = 36;
    public int ObstacleLength = 12;
    public int ObstacleHeight1 = 36;
    public int ObstacleHeight2 = 60;
    public int JumpDistance = 60;

    float PlataformDistance;

    Vector3 offsetVector;

    float wallJumpType;

    float obstacle = 5;

    float genTimer;

    public bool InfinitePath;
    public GameObject Plataform;
    public GameObject HolePlataform;
    public GameObject HardBlock;
    public GameObject DestructableBlock;
    public GameObject wallJumpSideways;
    public GameObject wallJumpUp1;
    public GameObject wallJumpUp2;
    public GameObject EndObject;

    void Update() {

        if (GeneratorPosition.z < PathLength && genTimer <= 0f) {

            if (InfinitePath) {
                genTimer = 0.5f;
                PathLength += ObstacleLength;
            }

            offsetVector = new Vector3(0, 0, destructableOffset);
            // Integer roll 0 to 34 in bands of five: 0 to 4 hole, 5 to 9 platform, 10 to 14 hard
            // block, 20 to 24 wall jump. Both 15 to 19 and 25 to 34 give a destructible, so it
            // comes up 15 times in 35.
            obstacle = Random.Range(0, 35);

            if (obstacle < 5) {
                // The hole platform sits JumpDistance minus ObstacleLength ahead, 48 by default,
                // and the cursor ends 12 past it, 60 in all.
                GeneratorPosition.z += (JumpDistance - ObstacleLength);
                HolePlataform.transform.position = transform.position + GeneratorPosition;
                Instantiate(HolePlataform);
                PlataformDistance = GeneratorPosition.z;
                GeneratorPosition.z += ObstacleLength;
                destructableOffset = 0;
            }

            if (obstacle >= 5 && obstacle < 10) {
                Plataform.transform.position = transform.position + GeneratorPosition;
                Instantiate(Plataform);
                PlataformDistance = GeneratorPosition.z;
                GeneratorPosition.z += ObstacleLength;
                destructableOffset = 0;
            }

            if (obstacle >= 10 && obstacle < 15) {
                HardBlock.transform.position = transform.position + GeneratorPosition;
                Instantiate(HardBlock);
                // A hard block takes up a full jump plus 12, 72 by default.
                GeneratorPosition.z += JumpDistance + 12;
                destructableOffset = 0;
            }

            // Destructible blocks do not advance the cursor; one right after another sits 12
            // further on, and a third in a row shares that spot.
            if (obstacle >= 15 && obstacle < 20) {
                DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
                Instantiate(DestructableBlock);
                destructableOffset = 12;
            }

            if (obstacle >= 20 && obstacle < 25) {

                // 0 to 2 sideways, 3 to 5 the lower climb, 6 to 8 the higher climb.
                wallJumpType = Random.Range(0, 9);

                if (wallJumpType < 3) {
                    wallJumpSideways.transform.position = transform.position + GeneratorPosition;
                    Instantiate(wallJumpSideways);
                    // Advances 60 + 12 + 12 = 84 by default.
                    GeneratorPosition.z += ObstacleHeight2 + ObstacleLength + ObstacleLength;
                    destructableOffset = 0;
                }

                if (wallJumpType >= 3 && wallJumpType < 6) {
                    wallJumpUp1.transform.position = transform.position + GeneratorPosition;
                    Instantiate(wallJumpUp1);
                    // Raises the cursor 36 so later pieces start on top, then moves it 54 ahead.
                    GeneratorPosition.y += ObstacleHeight1;
                    GeneratorPosition.z += ObstacleHeight2 - 6;
                    destructableOffset = 0;
                }

                if (wallJumpType >= 6) {
                    wallJumpUp2.transform.position = transform.position + GeneratorPosition;
                    Instantiate(wallJumpUp2);
                    // Raises the cursor 60, then moves it 36 + 6 + 12 = 54 ahead.
                    GeneratorPosition.y += ObstacleHeight2;
                    GeneratorPosition.z += ObstacleHeight1 + 6 + ObstacleLength;
                    destructableOffset = 0;
                }

                
            }

            if (obstacle >= 25) {
                DestructableBlock.transform.position = transform.position + GeneratorPosition + offsetVector;
                Instantiate(DestructableBlock);
                destructableOffset = 12;
            }

        }

        // Once the path is complete, the end marker is moved to the cursor every frame.
        if (GeneratorPosition.z >= PathLength && EndObject != null) {

            EndObject.transform.position = transform.position + GeneratorPosition;

        }
    }

    void FixedUpdate() {
        if (genTimer > 0) {
            genTimer -= Time.deltaTime;
        }
    }
        
}
