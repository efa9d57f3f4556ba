/*
 * Keeps an attack effect pinned to the player and spawns hit and counter effects when its trigger
 * touches things. Awake and every Update set position to the player position plus a fixed world
 * offset. While the player is airborne, or for the two ascension clones, they also multiply
 * rotation by a fixed Euler step, so it keeps spinning. OnTriggerEnter spawns at most one hit
 * effect and one counter effect per instance, guarded by two flags.
 */
using UnityEngine;

public class AccretionDiskAttack : MonoBehaviour
{
    private bool effect;
    private bool hitEffect;
    private bool counterEffect;
    private Vector3 rotation;
    private Vector3 rotation2;
    private Vector3 offset;
    private Vector3 playerPosition;
    private Vector3 playerForward;
    private GameObject player;
    public GameObject HitEffect;
    public GameObject CounterMagicEffect;
    public GameObject CounterMagicEffect2;
    public GameObject CounterMagicEffect3;
    public GameObject Effect;

    private void Awake()
    {
        // A world-axis offset of 5 down and 10 along z, not relative to the player's facing.
        offset = new Vector3(0f, -5f, 10f);
        rotation = new Vector3(0f, 0f, 45f);
        rotation2 = new Vector3(10f, -90f, 45f);
        transform.position = Character3.playerPosition + offset;
        // Multiplying rather than assigning makes the tilt accumulate: 45 degrees about z for
        // every frame the player is in the air.
        if (Character3.notGrounded) transform.rotation *= Quaternion.Euler(rotation);
        if (name == "AscensionAttack(Clone)" || name == "AscensionAttack2(Clone)") transform.rotation *= Quaternion.Euler(rotation2);
    }

    private void Update()
    {
        transform.position = Character3.playerPosition + offset;
        if (Character3.notGrounded) transform.rotation *= Quaternion.Euler(rotation);
        if (name == "AscensionAttack(Clone)" || name == "AscensionAttack2(Clone)") transform.rotation *= Quaternion.Euler(rotation2);
    }

    private void CheckForEffect()
    {
        // Mask 1 selects only layer 0.
        var layerMask = 1; //Default
        var position = transform.position;
        // Casts 10 units from the player along the attack's forward. Only the first Structure hit
        // spawns Effect, at the hit point.
        if (Physics.Raycast(Character3.playerPosition, transform.forward, out var info, 10f, layerMask) &&
            info.collider.gameObject.tag == "Structure" && !effect)
        {
            effect = true;
            if (Effect != null)
            {
                Instantiate(Effect, info.point, transform.rotation);
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!hitEffect)
        {
            // Breakable is itself not Structure, so this passes every tag except Structure. The
            // next test excludes the player's own objects, enemy beams and the listed names and
            // tags.
            if (col.tag == "Breakable" || col.tag != "Structure")
                if (col.name != "core" && col.name != "EnemyBeamRED(Clone)" && col.name != "EnemyBeamBLUE(Clone)"
                    && col.name != "EnemyBeamGREEN(Clone)" && col.name != "Remodel4" && col.tag != "ArmBand"
                    && col.tag != "Player" && col.tag != "Energy" && col.tag != "Moon"
                    && col.tag != "PlayerAttack" && col.tag != "EnemySpawner")
                {
                    hitEffect = true;
                    CameraFollow3.cameraShakeTimer = 0.2f;
                    // The prefab's own transform is moved and then instantiated, so the clone
                    // starts at the collider's position.
                    HitEffect.transform.position = col.transform.position;
                    Instantiate(HitEffect);
                }
        }

        if (!counterEffect)
        {
            // The red beam and EnemyBeamNoColor share the first counter effect. counterEffect is
            // set only when that prefab exists, so with it missing, later beams can still trigger.
            if (col.name == "EnemyBeamRED(Clone)" || col.name == "EnemyBeamNoColor")
            {
                CameraFollow3.cameraShakeTimer = 0.2f;
                if (CounterMagicEffect != null)
                {
                    CounterMagicEffect.transform.position = col.transform.position;
                    CounterMagicEffect.transform.forward = col.transform.forward;
                    Instantiate(CounterMagicEffect);
                    counterEffect = true;
                }
            }

            if (col.name == "EnemyBeamBLUE(Clone)")
            {
                CameraFollow3.cameraShakeTimer = 0.2f;
                if (CounterMagicEffect2 != null)
                {
                    CounterMagicEffect2.transform.position = col.transform.position;
                    CounterMagicEffect2.transform.forward = col.transform.forward;
                    Instantiate(CounterMagicEffect2);
                    counterEffect = true;
                }
            }

            if (col.name == "EnemyBeamGREEN(Clone)")
            {
                CameraFollow3.cameraShakeTimer = 0.2f;
                if (CounterMagicEffect3 != null)
                {
                    CounterMagicEffect3.transform.position = col.transform.position;
                    CounterMagicEffect3.transform.forward = col.transform.forward;
                    Instantiate(CounterMagicEffect3);
                    counterEffect = true;
                }
            }
        }
    }
}
