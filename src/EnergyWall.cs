/*
 * A breakable wall that loses life while a singularity collider overlaps it and
 * Character3.singularityTimer is positive, dropping Energy and EnergyBig pickups on each hit.
 * FixedUpdate counts damageTimer down, and OnTriggerStay lets a new hit through only once it
 * reaches zero, so hits come at most every 0.12 seconds. TakeDamage, also public, spawns debris
 * each time. At zero life it drops one last Energy, spawns the break effect and destroys the wall.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnergyWall : MonoBehaviour {
    /// <summary>
    /// Offset from the wall's pivot to where debris and pickups appear, 25 units up.
    /// </summary>
    private Vector3 toCenter = new Vector3(0f, 25f, 0f);

    private bool reward;
    public bool correctRotation;
    private float damageTimer;

    private Vector3 randomVector;
    private Vector3 randomVector2;
    /// <summary>
    /// Euler angles applied to the break effect when correctRotation is set.
    /// </summary>
    private Vector3 correctionVector = new Vector3(180f, -90f, 0f);
    public GameObject Energy;

    public GameObject EnergyBig;
    public GameObject EnemyPieces;
    public GameObject WallBreak;

    public int enemyLifeTotal = 15;
    public AudioClip EnemyHitSound;
    private AudioSource audioSource;

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
    }

    private void FixedUpdate() {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer counts down in
        // physics steps.
        if (damageTimer > 0f) damageTimer -= Time.deltaTime;
    }

    private void OnTriggerStay(Collider col) {
        if (damageTimer <= 0f) {
            if (col.name == "singularity" ||
                col.name == "singularity2" ||
                col.name == "singularity3"
                ) {
                if (Character3.singularityTimer > 0f) {
                    TakeDamage(1);
                    // The integer Random.Range excludes its maximum, so each axis offset runs from
                    // -10 to 9.
                    randomVector.x = UnityEngine.Random.Range(-10, 10);
                    randomVector.y = UnityEngine.Random.Range(-10, 10);
                    randomVector.z = UnityEngine.Random.Range(-10, 10);
                    randomVector2.x = UnityEngine.Random.Range(-10, 10);
                    randomVector2.y = UnityEngine.Random.Range(-10, 10);
                    randomVector2.z = UnityEngine.Random.Range(-10, 10);
                    // The template objects are moved before cloning so the clones appear at those
                    // positions.
                    Energy.transform.position = transform.position + toCenter + randomVector;
                    EnergyBig.transform.position = transform.position + toCenter + randomVector2;
                    Instantiate(Energy);
                    Instantiate(EnergyBig);
                    damageTimer = 0.12f;
                }
            }
        }
    }

    public void TakeDamage(int damage) {
        EnemyPieces.transform.position = transform.position + toCenter;
        EnemyPieces.transform.forward = transform.forward;
        Instantiate(EnemyPieces);
        enemyLifeTotal -= damage;
        if (enemyLifeTotal <= 0) {
            // Destroy takes effect at the end of the frame, so another hit in the same frame could
            // reach this point again; the flag keeps the final drop to one.
            if (!reward) {
                randomVector.x = UnityEngine.Random.Range(-10, 10);
                randomVector.y = UnityEngine.Random.Range(-10, 10);
                randomVector.z = UnityEngine.Random.Range(-10, 10);
                Energy.transform.position = transform.position + toCenter + randomVector;
                Instantiate(Energy);
                reward = true;
            }
            WallBreak.transform.forward = transform.forward;
            if (correctRotation) {
                // Overrides the rotation that setting forward just produced.
                WallBreak.transform.localRotation = Quaternion.Euler(correctionVector);
            }
            WallBreak.transform.position = transform.position;
            Instantiate(WallBreak);
            Destroy(gameObject);
        } else {
            audioSource.PlayOneShot(EnemyHitSound, 1.5f);
        }
    }
}
