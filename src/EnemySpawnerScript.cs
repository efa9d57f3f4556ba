/*
 * Spawns copies of the Enemy prefab, one every spawnDelay seconds, until EnemiesToSpawn reaches
 * zero, and adds each spawn to Character3.enemyCount. Spawning starts when the player enters the
 * trigger while fewer than four enemies are listed, or straight away when SpawnOnAwake is set. If
 * the spawner sits inside an enemy barrier, spawning instead waits until the player's active
 * barrier is that same barrier. In platform mode it places a single Plataform copy at Left or
 * Right and destroys itself. The spawn countdown only runs while trap is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemySpawnerScript : MonoBehaviour {

	private bool trap;
	private int maxNumberOfEnemies = 4;
	public bool SpawnOnAwake;
	public bool SpawnPlataform;
	private bool insideEnemyBarrier;
	private bool soundEffect;
	private bool plataformSpawned;
	private float seconds;
	public float spawnDelay = 0.25f;
	public int EnemiesToSpawn = 1;
	public float enemySpawnRange;
	private float side;
	public GameObject Enemy;
	public AudioClip EnemySpawnSound;
	public GameObject Plataform;
	public GameObject Left;
	public GameObject Right;
	public GameObject SpawnPoint;
	private Vector3 plataformSpot;
	private Vector3 spawnOffset;
	private GameObject EnemyBarrierToCompare;
	private AudioSource audioSource;

	private void Awake() {
        audioSource = GetComponent<AudioSource>();
        spawnOffset = new Vector3(1, 0, 1);
        insideEnemyBarrier = false;
        // Platform mode needs the RuinTrial preference to be at least 5. A missing key reads as 0,
        // which turns platform mode off.
        if (SpawnPlataform && PlayerPrefs.GetInt("RuinTrial") < 5) { SpawnPlataform = false; }
    }

    private void Update() {
        // && binds before ||, so this is three alternatives: trap outside a barrier, SpawnOnAwake,
        // or trap inside the barrier the player is currently using while its timer runs.
        if (trap && !insideEnemyBarrier || SpawnOnAwake || (trap && Character3.enemyBarrierTimer > 0 && insideEnemyBarrier && EnemyBarrierToCompare == Character3.playerEnemyBarrierReference)) {
            if (!soundEffect && EnemySpawnSound != null) {
                soundEffect = true;
                audioSource.PlayOneShot(EnemySpawnSound, 0.2f);
            }

            if (SpawnPlataform) {
                // The integer Range excludes its maximum, giving 0 to 8. Values 0 to 4 (five of
                // nine) pick Left and 5 to 8 pick Right.
                side = Random.Range(0, 9);
                if (side < 5) { plataformSpot = Left.transform.position; }
                if (side >= 5) { plataformSpot = Right.transform.position; }
            }
            if (EnemiesToSpawn > 0 && seconds <= 0 && Enemy != null) {
                Character3.enemyCount++;
                seconds = spawnDelay;
                EnemiesToSpawn--;
                // Random distance along the (1,0,1) diagonal, so a spawn lands up to
                // enemySpawnRange times √2 from the spawner on the ground plane.
                float distanceMult = Random.Range(0.0f, enemySpawnRange);
                if (!SpawnPlataform) {
                    // The prefab's own transform is changed before Instantiate, so the new copy
                    // inherits this position and rotation.
                    Enemy.transform.position = (transform.position) + (spawnOffset * distanceMult);
                    Enemy.transform.rotation = transform.rotation;
                    if (SpawnOnAwake) {
                        if (SpawnPoint != null) {
                            Enemy.transform.position = SpawnPoint.transform.position; 
                        } else { Enemy.transform.position = transform.position; }
                        Enemy.transform.rotation = transform.rotation * Quaternion.Euler(0, 0, 0);
                    }
                    Instantiate(Enemy);
                }
                // The platform path still uses up one EnemiesToSpawn and one enemyCount, and the
                // spawner destroys itself right after placing the platform.
                if (SpawnPlataform && Plataform != null && !plataformSpawned) {
                    plataformSpawned = true;
                    Plataform.transform.position = (plataformSpot) + Vector3.one * distanceMult;
                    Plataform.transform.forward = transform.forward;
                    Plataform.transform.rotation *= Quaternion.Euler(0, 0, 0);
                    Instantiate(Plataform);
                    Destroy(gameObject);
                }
            }
            // Leaves the spawner alive for one more second after its last spawn.
            if (EnemiesToSpawn <= 0 && !SpawnOnAwake) { Destroy(gameObject, 1f); }
        }
	}

	private void FixedUpdate() {
		if (trap) { seconds -= Time.deltaTime; }
		if (EnemiesToSpawn <= 0) { trap = false; }
	}

	private void OnTriggerEnter(Collider col) {
        if (col.name == "EnemyBarrier") {
            insideEnemyBarrier = true;
            // The barrier object is stored so Update can compare it with the player's current
            // barrier.
            EnemyBarrierToCompare = col.gameObject;
        }
        // The enemy cap is checked only when the player enters, against the number of enemies in
        // Character3.enemyList at that moment.
        if (col.tag == "Player" && Character3.enemyList.Count < maxNumberOfEnemies) { trap = true; }
	}

	private void OnTriggerExit(Collider col) {
		if (col.tag == "Player") { trap = false; }
	}
}
