/*
 * Implements an enemy's breakable shield, which loses life points when its trigger touches attack
 * colliders identified by name. Each hit goes through ShieldDamage. It awards experience through
 * the shared Character3 statics, flashes the renderer white and spawns energy and hit-effect
 * prefabs. When life reaches zero it spawns DestroyEffect and destroys the shield object. Awake
 * sets the starting life. Update adds bonus life once when the parent grows past scale 4 and spins
 * moon shields toward the player's aim. FixedUpdate, for non-moon shields, restores the normal
 * material after a flash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyShieldScript : MonoBehaviour {

	/// <summary>
	/// Starting life. It is also the bonus added per spell when the shield turns giant.
	/// </summary>
	private int baseLifePoints = 20;
	public bool isMoon;
	private bool giant;
	private bool effectDone;
	private bool Flash;
	public int shieldLifeTotal;
	private int experienceAmount;
	private float damageTimer;
	private float flashTime;
	/// <summary>
	/// Spin speed in degrees per second. Update applies it only when isMoon is set.
	/// </summary>
	private float y = 500;
	private Vector3 rotation;
	private Vector3 offset;
	public GameObject DestroyEffect;
	public GameObject Shield;
	public GameObject Energy;
	public GameObject ShieldHit;
	public GameObject ShieldHit2;
	public GameObject MiniBlast;
	public Renderer renderer1;
	public AudioClip shieldHitSound;
	/// <summary>
	/// Offset of five units up from the shield where each hit's Energy prefab is spawned.
	/// </summary>
	private Vector3 toCenter = new Vector3(0, 5, 0);
	private AudioSource audioSource;
	public Material enemyMaterial;
    public Material whiteMaterial;

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
        offset = new Vector3(0, 7, 0);
        shieldLifeTotal = baseLifePoints;

        // isMoon is read in Awake, so it must already be set on the prefab before the shield is
        // created.
        if (isMoon) { rotation = new Vector3(0, y, 0); }
        if (!isMoon) { rotation = new Vector3(0, 0, y); }
    }

    private void Update() {
        if (isMoon) { transform.Rotate(rotation * Time.deltaTime); }
        // Needs a parent transform. The giant flag makes the bonus apply once: with 3 spells an
        // untouched shield goes from 20 to 20 + 20 * 3 = 80.
        if (transform.parent.localScale.x > 4 && !giant && !isMoon) {
            giant = true;
            shieldLifeTotal += baseLifePoints * Character3.numberOfSpells;
        }

        // Setting transform.up only uses the vector's direction, so the scaling by 5 and deltaTime
        // does not change where the moon points.
        if (isMoon && Character3.PlayerAim != Vector3.zero) { transform.up = Character3.PlayerAim * 5 * Time.deltaTime; }
    }

    private void FixedUpdate() {//Timers for attacks
        if (!isMoon) {
            // damageTimer runs on scaled time and gates the repeating OnTriggerStay hits.
            // flashTime runs on unscaled time, so a flash still ends while the game is slowed.
            if (damageTimer > 0) { damageTimer -= Time.deltaTime; }
            if (flashTime > 0 && !Flash) { flashTime -= Time.unscaledDeltaTime; }
            // Once the timer expires, Flash is set for one fixed step and the material is restored
            // on the next step.
            if (flashTime <= 0 && !Flash) { Flash = true; }//flashes the material in the one frame
            if (flashTime <= 0 && Flash) {//then returns the original material of the object
                Flash = false;
                ResetColor();
            }
        }
    }

    /// <summary>
    /// Names are compared exactly, including the "(Clone)" suffix. One collider can match several
    /// blocks and take each hit: "AscensionAttack2(Clone)" deals 1 and then 2, and
    /// Character3.extraDamage is added on both calls.
    /// </summary>
    private void OnTriggerEnter(Collider col) {
        //////////FIRST HIT////////////
        if (col.name == "AscensionAttack(Clone)" ||
            col.name == "AscensionAttack2(Clone)" ||
            col.name == "AscensionAttack3(Clone)" ||
            col.name == "AirAscension(Clone)" ||
            col.name == "AccretionDisk(Clone)" ||
            col.name == "AccretionDiskb(Clone)" ||
            col.name == "AccretionDiskC(Clone)") { ShieldDamage(1); }
        //////////SECOND HIT////////////
        if (col.name == "arc" ||
            col.name == "AscensionAttack2(Clone)" ||
            col.name == "AccretionDisk2(Clone)" ||
            col.name == "AccretionDisk2b(Clone)" ||
            col.name == "AccretionDisk2C(Clone)") { ShieldDamage(2); }
        //////////THIRD HIT////////////
        if (col.name == "shard" ||
            col.name == "redMoonShard") { ShieldDamage(3); }

        //////////FOURTH HIT////////////
        if (col.name == "chargedArc" || col.name.Contains("Slash2") || col.name == "slash2" || col.name == "slash2(Clone)") { ShieldDamage(4); }
        // The third slash is recognised by its parent's name, because its hitting colliders are
        // children.
        if (col.transform.parent != null && col.transform.parent.name == "slash3(Clone)") { ShieldDamage(4); }
        if (col.name.Contains("PushSlash")) { ShieldDamage(4); }
        //////////BOSS ATTACKS////////////
        if (col.name == "megaHorn" || col.name == "Beam1(Clone)") { ShieldDamage(1); }
        if (col.name == "summonCometRED(Clone)") { ShieldDamage(2); }
        if (col.name == "BeamCharged1(Clone)" || col.name == "BeamCharged2(Clone)") { ShieldDamage(3); }
        //////////DEFLECTED ATTACKS////////////
        if (col.name.Contains("DeflectedShard")) { ShieldDamage(5); }

        // 2000 is far above the base life of 20, so in practice this hit destroys the shield.
        if (col.name == "BeamShift1(Clone)" || col.name == "BeamShift2(Clone)") { ShieldDamage(2000); }

        // A spear loses its collision, countdown and collider components and is parented to the
        // shield, so it stays stuck in the shield and is destroyed along with it.
        if (col.name.Contains("Spear")) {
            Destroy(col.gameObject.GetComponent<BeamCollision>());
            Destroy(col.gameObject.GetComponent<DestroyCountDown>());
            Destroy(col.gameObject.GetComponent<Collider>());
            col.gameObject.transform.parent = gameObject.transform;
            ShieldDamage(1);
        }
    }

    private void OnTriggerStay(Collider col) {
        // OnTriggerStay runs every physics step for each overlapping collider. An EnemyDestroyer
        // removes all remaining life at once.
        if (col.name.Contains("EnemyDestroyer")) { ShieldDamage(shieldLifeTotal); }

        // During an asterism the timer is cleared, so the gated singularity and comet-shower hits
        // land on every step.
        if (Character3.isDoingAsterism) { damageTimer = 0; }
        if (damageTimer <= 0) {
            if (col.name == "singularity" || col.name == "singularity2" || col.name == "singularity3") {
                // A singularity only hurts while the player's singularity timer is running, once
                // every 0.15 seconds.
                if (Character3.singularityTimer > 0) {
                    damageTimer = 0.15f;
                    ShieldDamage(1);
                }
            }
            if (col.name == "CometShower(Clone)" || col.name == "CometShower2(Clone)" || col.name == "CometShower3(Clone)") {
                damageTimer = 0.25f;
                ShieldDamage(2);
            }
        }

        if (col.name == "MoonBreakerGreen(Clone)" || col.name == "summonComet(Clone)") {
            // These hits are not gated by damageTimer and repeat on every stay step. While the
            // timer is expired, each step also spawns a MiniBlast at the shield.
            if (col.name == "summonComet(Clone)" && MiniBlast != null && damageTimer <= 0) {
                MiniBlast.transform.position = transform.position;
                Instantiate(MiniBlast);
            }
            ShieldDamage(2);
        }

        if (col.name == "BarrelSpin") {
            // BarrelSpin damages on every step regardless. Its timer value only delays the
            // singularity and comet-shower hits.
            damageTimer = 0.3f;
            ShieldDamage(1);
        }
        if (col.name == "megaHorn") { ShieldDamage(1); }
        if (col.name == "BeamShift1(Clone)" || col.name == "BeamShift2(Clone)") { ShieldDamage(2000); }
    }

    public void ShieldDamage(int damage) {
        // Hits are ignored entirely during an eyecatcher or a story scene.
        if (CameraFollow3.EyecatcherTimer <= 0 && !Character3.TellingStory) {
            experienceAmount++;
            // Experience per hit is 1 + combo/10 above 10 + combo/100 above 100. A combo of 150
            // gives 1 + 15 + 1 = 17, which is then multiplied by comboMultiplier.
            if (Character3.hitComboAmount > 10) { experienceAmount += Character3.hitComboAmount / 10; }
            if (Character3.hitComboAmount > 100) { experienceAmount += Character3.hitComboAmount / 100; }
            Character3.experiencePoints += experienceAmount * Character3.comboMultiplier;
            experienceAmount = 0;
            if (!effectDone) { audioSource.PlayOneShot(shieldHitSound, 3); }
            // At a horizon damage scale of 20 or more, any hit removes all life, and extraDamage
            // is still added on top.
            if (Character3.horizonDamageScale >= 20) { damage = shieldLifeTotal; }
            shieldLifeTotal = shieldLifeTotal - (damage + Character3.extraDamage);
            FlashColor();
            Energy.transform.position = transform.position + toCenter;
            Instantiate(Energy);
            // The two effect conditions overlap. A non-giant shield whose parent scale is 2 spawns
            // both ShieldHit and ShieldHit2.
            if (ShieldHit != null && (transform.parent.localScale.x <= 1 || !giant)) {
                ShieldHit.transform.position = transform.parent.position + offset;
                // The hit effect is oriented to point from the shield toward the player.
                ShieldHit.transform.up = (Character3.playerPosition - transform.position).normalized;
                Instantiate(ShieldHit);
            }
            if (ShieldHit2 != null && (transform.parent.localScale.x > 1 || giant)) {
                ShieldHit2.transform.position = transform.parent.position + offset;
                ShieldHit2.transform.up = (Character3.playerPosition - transform.position).normalized;
                Instantiate(ShieldHit2);
            }

            // effectDone stops a second destruction effect when several hits arrive before Destroy
            // takes effect at the end of the frame.
            if (shieldLifeTotal <= 0 && !effectDone) {
                audioSource.Stop();
                effectDone = true;
                DestroyEffect.transform.position = transform.position;
                DestroyEffect.transform.rotation = transform.rotation;
                Instantiate(DestroyEffect);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Sets the white material and starts the 0.1 second timer that FixedUpdate uses to switch back
    /// through ResetColor.
    /// </summary>
    public void FlashColor() {
        renderer1.material = whiteMaterial;
        flashTime = 0.1f;
    }

    public void ResetColor() {
        renderer1.material = enemyMaterial;
    }
}
