/*
 * Controls a carried weapon. Each frame Update checks whether the player is holding this object,
 * then aims it and, for a spear, fires projectiles. Spear and shield behaviour is chosen from the
 * object's name in Awake. FixedUpdate runs the 0.2-second fire cooldown. A shield's trigger hides
 * one enemy impact point at a time by storing it in Character3.EnemyDodged.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public bool spear;
    public bool shield;

    public GameObject Projectile;
    public GameObject AntiDashShield;
    GameObject CurrentAntiDash;

    bool holdingThisWeapon;

    float attackTimer;

    Vector3 spellPointOffset;

    GameObject SpellPoint;
    float speed = 100;
    
    void Awake()
    {
        if (name.Contains("Spear")) spear = true;
        if (name.Contains("Shield")) shield = true;
    }

    // Update is called once per frame
    void Update()
    {
        holdingThisWeapon = Character3.ItemPlayerCarry == gameObject;

        if (holdingThisWeapon)
        {
            // The spell point is looked up by tag until it is found, so spear actions start only
            // on a later frame.
            if (SpellPoint == null) SpellPoint = GameObject.FindGameObjectWithTag("SpellPoint");
            else
            {
                if (spear && CameraFollow3.EyecatcherTimer <= 0f)
                {
                    if (Input.GetButton("Spell1"))
                    {
                        spellPointOffset = SpellPoint.transform.forward.normalized * 20f;
                        PointTowards(SpellPoint.transform.position + spellPointOffset);
                    }

                    // Spell2 fires at most once per 0.2 seconds and never while Dash is held.
                    if (Input.GetButton("Spell2") && !Input.GetButton("Dash") && attackTimer <= 0f)
                    {
                        attackTimer = 0.2f;
                        // Projectile is placed and turned before Instantiate, so the copy starts
                        // at the weapon facing the missile target, or the camera's view when the
                        // target is the zero vector.
                        Projectile.transform.position = transform.position;

                        if (Character3.magicMissileTarget != Vector3.zero) Projectile.transform.forward = (Character3.magicMissileTarget - transform.position).normalized;
                        else Projectile.transform.forward = Camera.main.transform.forward;

                        Instantiate(Projectile);
                    }
                }


            }

            // A shield turns to face away from the player.
            if (shield) PointTowards((transform.position - Character3.playerPosition).normalized);


            if (!shield)
            {
                if (Character3.magicMissileTarget != Vector3.zero) PointTowards((Character3.magicMissileTarget - transform.position).normalized);
                else PointTowards(Camera.main.transform.forward);
            }
        }
    }

    void FixedUpdate()
    {
        if (attackTimer > 0f) attackTimer -= Time.deltaTime;
    }

    void OnTriggerEnter(Collider col)
    {
        if (shield)
        {
            if (col.name == "ImpactPointLeft" || col.name == "ImpactPointRight")
            {
                // Only one impact point is disabled at a time, and later contacts are ignored
                // until EnemyDodged is null again.
                if (Character3.EnemyDodged == null)
                {
                    col.gameObject.SetActive(false);
                    Character3.EnemyDodged = col.gameObject;
                }
            }
        }
    }

    void PointTowards(Vector3 direction)
    {
        // The Lerp factor is 100 times deltaTime. At 60 fps it is about 1.67, which Lerp clamps to
        // 1, so the weapon snaps to the new direction. Only frames shorter than 0.01 seconds give
        // a partial turn.
        transform.forward = Vector3.Lerp(transform.forward, direction, speed * Time.deltaTime);
    }
}
