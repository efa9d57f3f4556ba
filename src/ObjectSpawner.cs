/*
 * Fills a square of side size, centred on middle or on this object, with boxes, enemy spawners or
 * a chest, one grid cell at a time. Awake fixes the lower corner. Update places one cell each time
 * the timer counted down in FixedUpdate runs out, stepping offset along x and wrapping to the next
 * z row. Each clone is parented to this object.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{

    public int offset = 12;
    public bool spawnEnemies = true;
    Vector3 offsetBarrier = new Vector3(0f, 0f, 70f);

    float positionToSpawnZ;
    float positionToSpawnX;

    public bool offsetBoxesUp;
    public float size;

    float startingX;
    float startingZ;

    float objectToSpawn;
    float makeChest;

    float timer;

    int enemiesSpawnerTotal;

    Vector3 VectorPosition;
    Vector3 offsetPosition;
    Vector3 enemyPosition;

    public GameObject middle;
    public GameObject EnemySpawner;
    public GameObject EnergyBoxes;
    public GameObject LifeBoxes;
    public GameObject MoonBoxes;
    public GameObject EnemyBarrier;
    public GameObject Chest;
    public GameObject ChestRED;
    public GameObject ChestBLUE;
    public GameObject ChestGREEN;

    public bool enemyBarrier;
    bool twoEnemiesSpawned;

    public bool chest;

    void Awake()
    {

        // The corner is the centre minus half the size on each axis; for a centre at x 100 and a
        // size of 36, the grid starts at x 82.
        if (middle != null) {
            startingX = middle.transform.position.x;
            startingX -= size / 2;

            startingZ = middle.transform.position.z;
            startingZ -= size / 2;
        }

        if (middle == null) {
            startingX = transform.position.x;
            startingX -= size / 2;

            startingZ = transform.position.z;
            startingZ -= size / 2;
        }

        offsetPosition = new Vector3(0, 0, 0);

        VectorPosition = new Vector3(startingX + positionToSpawnX, transform.position.y, startingZ + positionToSpawnZ);

    }

    void Update() {
        // Stops once the row cursor z reaches size. With size 36 and offset 12, x runs 0, 12, 24
        // on rows z 0, 12, 24, which gives nine cells.
        if (positionToSpawnX < size && positionToSpawnZ < size && timer <= 0) {
            timer = 0.01f;
            VectorPosition = new Vector3(startingX + positionToSpawnX, transform.position.y, startingZ + positionToSpawnZ);

            if (offsetBoxesUp) {
                VectorPosition.y += 1.5f;
                
            }

            if (positionToSpawnX < size) {
                // The chest roll only happens while chest is still set. A roll of 92 to 99 (8 in
                // 100) moves the cell's roll to 101 to 108, and any lower roll clears chest for
                // good, so only the first cell can become a chest.
                if (chest) {
                    makeChest = Random.Range(0, 100);
                }
                if (makeChest >= 92f && chest) {
                    objectToSpawn = Random.Range(101, 109);
                } else {
                    chest = false;
                    objectToSpawn = Random.Range(0, 100);
                }

                // Rolls are integers 0 to 99. Without enemies, 0 to 96 give energy boxes. With
                // enemies, 0 to 74 give nothing and 75 to 84 give a spawner until two exist. 97
                // and 98 give a life box and 99 a moon box.
                if (objectToSpawn < 85f && !spawnEnemies) {
                    Instantiate(EnergyBoxes, VectorPosition + offsetPosition, transform.rotation, transform);
                }

                if (objectToSpawn >= 75f && objectToSpawn < 85f && spawnEnemies && enemiesSpawnerTotal < 2) {
                    enemiesSpawnerTotal++;
                    Instantiate(EnemySpawner, VectorPosition, transform.rotation, transform);
                    
                }

                if (objectToSpawn >= 85f && objectToSpawn < 97f) {
                    Instantiate(EnergyBoxes, VectorPosition + offsetPosition, transform.rotation, transform);

                }

                if (objectToSpawn >= 97f && objectToSpawn <= 98f) {
                    Instantiate(LifeBoxes, VectorPosition, transform.rotation, transform);

                }

                if (objectToSpawn > 98f && objectToSpawn <= 100f) {
                    Instantiate(MoonBoxes, VectorPosition, transform.rotation, transform);

                }

                if (chest) {

                    // Chest rolls: 101 and 102 red; 103 to 105 red below two spells, blue
                    // otherwise; 106 green; 107 and 108 plain.
                    if (objectToSpawn > 100f && objectToSpawn <= 102f) {
                        Instantiate(ChestRED, VectorPosition, transform.rotation, transform);
                    }

                    if (objectToSpawn > 102f && objectToSpawn <= 105f) {

                        if (Character3.numberOfSpells < 2) {
                            Instantiate(ChestRED, VectorPosition, transform.rotation, transform);
                        } else {
                            Instantiate(ChestBLUE, VectorPosition, transform.rotation, transform);
                        }
                        
                    }

                    if (objectToSpawn > 105f && objectToSpawn <= 106f) {
                        Instantiate(ChestGREEN, VectorPosition, transform.rotation, transform);
                    }
                    
                    if (objectToSpawn > 106f && objectToSpawn <= 109f) {
                        Instantiate(Chest, VectorPosition, transform.rotation, transform);
                    }

                    // Pushing both cursors past size ends the grid, since the wrap below leaves z
                    // at or beyond size.
                    positionToSpawnX += size;
                    positionToSpawnZ += size;
                }

                positionToSpawnX += offset;
            }

            // At the end of a row, x returns to 0 and z moves one offset further.
            if (positionToSpawnX >= size) {
                positionToSpawnZ += offset;
                positionToSpawnX = 0;
            }

            // Runs at most once: two spawners sit 10 to each side of the corner on x at the first
            // row's z, and they add one to the count.
            if (enemyBarrier && !twoEnemiesSpawned && enemiesSpawnerTotal < 2) {
                twoEnemiesSpawned = true;
                enemiesSpawnerTotal++;
                enemyPosition.x = startingX + 10;
                enemyPosition.y = transform.position.y;
                enemyPosition.z = startingZ;
                Instantiate(EnemySpawner, enemyPosition, transform.rotation, transform);
                enemyPosition.x = startingX - 10;
                Instantiate(EnemySpawner, enemyPosition, transform.rotation, transform);
            }

        }

    }

    /// <summary>
    /// Counts down the pacing timer in physics steps, where deltaTime is the fixed step.
    /// </summary>
    void FixedUpdate() {
        if (timer > 0) {
            timer -= Time.deltaTime;
        }
    }
}
