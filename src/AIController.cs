/*
 * Runs an enemy each frame. It lazily finds the parent body's EnemyBody, the legs' Vehicle, the
 * arms' Equip and the core. It then takes one of three branches from the body's state. In normal
 * play it turns body and equipment toward Character3.playerPosition, uses the equipment once aimed
 * within the dot limit, and walks toward the player only when more than 50 units away. In Dash it
 * turns toward DashTarget and dashes once dashTimer is 1 or less. While hit it restarts the
 * equipment delay and pushes the body away from the player according to the playing animation.
 */
using UnityEngine;

internal class AIController : MonoBehaviour
{

    public float jumpForce = 10.0f;
    /// <summary>
    /// Set once PushCharacter has picked a knockback direction, and cleared in Update when hitDelay
    /// runs out, so each hit starts with a fresh direction.
    /// </summary>
    private bool setImpulse = false;
    /// <summary>
    /// Set by PushCharacter during the fling animation; ApplyGravity reads it to hold off gravity.
    /// </summary>
    private bool flung = false;
    /// <summary>
    /// Threshold for dot products of unit vectors. 0.9 is about a 26 degree cone: turning and
    /// aiming stop inside it, and UseEquipment fires only inside it.
    /// </summary>
    private float dotProductLimitValue = 0.9f;
    private Vector3 movementVector = Vector3.zero;
    private Vector3 targetPosition = Vector3.zero;
    private Vector3 targetDirection = Vector3.zero;
    public Vector3 DashTarget;

    public GameObject legs;
    private GameObject body;
    private GameObject equip;
    private GameObject core;
    public Vehicle vehicle;
    private EnemyBody enemyBodyScript;
    private Equip equipScript;

    // Update is called once per frame
    void Update()
    {
        // Called every frame because references resolve lazily; each lookup is skipped once its
        // field is set.
        GetComponents();

        if (enemyBodyScript != null)
        {
            if (enemyBodyScript.bodyState != EnemyBody.BodyState.Hit
                    && enemyBodyScript.bodyState != EnemyBody.BodyState.Dash
                    && enemyBodyScript.hitDelay <= 0.0f)
            {
                TurnCharacter();
                TurnEquip();
                UseEquipment();

                // Within 50 units the enemy stays in place but keeps turning and using its
                // equipment.
                if (Vector3.Distance(transform.position, Character3.playerPosition) > 50.0f)
                {
                    GetDirectionalInput();
                    MoveCharacter();
                }

            }
            else if (enemyBodyScript.bodyState == EnemyBody.BodyState.Dash)
            {
                TurnCharacter(true);
                TurnEquip(true);

                if (enemyBodyScript.dashTimer <= 1.0f)
                {
                    DashTowardsTarget();
                }
            }
            else
            {
                // Hit branch: the equipment delay restarts every frame until hitDelay reaches
                // zero.
                if (equipScript != null)
                    equipScript.RestartDelayTimer.Invoke();
                if (enemyBodyScript != null)
                {
                    if (enemyBodyScript.hitDelay > 0.0f)
                    {
                        // PushCharacter re-checks the animation itself, so these modes match what
                        // it picks. With neither animation playing, no push happens this frame.
                        if (enemyBodyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|fling"))
                            PushCharacter(2);

                        if (enemyBodyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|ascension"))
                            PushCharacter(3);
                    }
                    else
                    {
                        // Clearing both flags here lets the next hit choose a new push direction
                        // and lets gravity apply normally.
                        setImpulse = false;
                        flung = false;
                    }

                }

            }

            ApplyGravity();
        }
    }

    void GetComponents()
    {
        // Precondition: this object must have a parent, which is treated as the enemy body.
        if (body == null)
            body = transform.parent.gameObject;

        if (enemyBodyScript == null)
            enemyBodyScript = body.GetComponent<EnemyBody>();

        if (vehicle == null && transform.parent != null)
        {
            if (legs == null && enemyBodyScript != null && enemyBodyScript.Legs != null)
                legs = enemyBodyScript.Legs;

            if (legs != null)
                vehicle = legs.GetComponent<Vehicle>();
        }

        if (equip == null && enemyBodyScript != null && enemyBodyScript.Arms != null)
        {
            equip = enemyBodyScript.Arms;
            equipScript = equip.GetComponent<Equip>();

            // Runs only the first time the arms are found, since equip is set just above.
            Destroy(equip.GetComponent<Infusable>());
            Destroy(equip.GetComponent<InfuseToGrab>());
        }

        if (core == null && enemyBodyScript != null)
            core = enemyBodyScript.Core;
    }

    void GetDirectionalInput()
    {
        if (enemyBodyScript != null && enemyBodyScript.hitDelay <= 0.0f)
        {
            targetPosition = Character3.playerPosition;
            movementVector = (targetPosition - transform.position).normalized;
        }
    }

    void Jump()
    {
    }

    void MoveCharacter()
    {
        var canMove = true;
        if (vehicle != null)
            canMove = true;

        // No walking while hit recovery is still counting down.
        if (enemyBodyScript != null && enemyBodyScript.hitDelay > 0.0f)
            canMove = false;

        if (canMove && vehicle != null)
            vehicle.Move(movementVector, 0);
    }

    void PushCharacter(int mode = 1)
    {
        if (enemyBodyScript != null)
        {
            if (enemyBodyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|fling"))
            {
                mode = 2;
                flung = true;
            }

            if (enemyBodyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|ascension"))
                mode = 3;
        }

        if (vehicle != null)
        {
            // A new direction is picked on the first push of a hit, or when the dot product of the
            // way away from the player with the stored vector drops below 0.5. For example, this
            // happens after the player moves to the side.
            if (!setImpulse
                    || Vector3.Dot((transform.position - Character3.playerPosition).normalized, movementVector) < 0.5f)
            {
                // Points away from the player and is doubled. The fling adds one unit up, so the
                // body is launched.
                movementVector = (transform.position - Character3.playerPosition).normalized * 2f;
                if (mode == 2)
                    movementVector += Vector3.up;

                setImpulse = true;
            }

            // Takes 0.03 off the vertical part each frame, so an added 1.0 upward is worn away in
            // about 34 frames, giving an arc.
            movementVector -= Vector3.up * 0.03f;
            vehicle.Move(movementVector, mode);
        }
    }

    void ApplyGravity()
    {
        var canApply = true;
        if (vehicle != null)
            canApply = true;

        if (flung)
            canApply = false;

        // Overrides the fling check. Gravity comes back once hitDelay drops below 1, so a flung
        // body floats only early in the delay.
        if (enemyBodyScript != null && enemyBodyScript.hitDelay < 1.0f)
            canApply = true;

        if (canApply && vehicle != null)
            vehicle.ApplyGravity();
    }

    void GetPlayerDirection()
    {
        targetDirection = (Character3.playerPosition - transform.position).normalized;
    }

    // DashTarget is a point in the world; this is the way to it from the enemy's root.
    Vector3 DashDirection => (DashTarget - transform.root.transform.position).normalized;

    void TurnCharacter(bool towardsDashTarget = false)
    {
        if (towardsDashTarget)
        {
            // Lerp with t = 2 * deltaTime moves forward a small fraction each frame, about 3% at
            // 60 fps, and stops inside the dot limit. A DashTarget of zero counts as unset.
            if (Vector3.Dot(body.transform.forward, DashDirection) < dotProductLimitValue && DashTarget != Vector3.zero)
                body.transform.forward = Vector3.Lerp(body.transform.forward, DashDirection, 2.0f * Time.deltaTime);
        }
        else
        {
            GetPlayerDirection();

            // Flattened so the body only yaws.
            targetDirection.y = 0.0f;

            if (Vector3.Dot(body.transform.forward, targetDirection) < dotProductLimitValue
                    && targetDirection != Vector3.zero)
                body.transform.forward = Vector3.Lerp(body.transform.forward, targetDirection, 2.0f * Time.deltaTime);
        }
    }

    void TurnEquip(bool towardsDashTarget = false)
    {
        // Recomputes targetDirection with its height, since TurnCharacter flattened it, so the
        // equipment can aim up or down.
        GetPlayerDirection();
        AimEquip(towardsDashTarget);
    }

    void AimEquip(bool towardsDashTarget = false)
    {
        if (equip != null)
        {
            if (towardsDashTarget)
            {
                if (Vector3.Dot(equip.transform.forward, DashDirection) < dotProductLimitValue && DashTarget != Vector3.zero
                        && equipScript != null)
                    equipScript.Aim(DashDirection);
            }
            else
            {
                if (Vector3.Dot(equip.transform.forward, targetDirection) < dotProductLimitValue
                        && targetDirection != Vector3.zero
                        && equipScript != null)
                    equipScript.Aim(targetDirection);
            }
        }
    }

    void UseEquipment()
    {
        // Uses the targetDirection set by TurnEquip earlier in the same frame.
        if (equip != null && Vector3.Dot(equip.transform.forward, targetDirection) >= dotProductLimitValue
                                 && equipScript != null)
            equipScript.EquipAction();
    }

    void DashTowardsTarget()
    {
        // Invoked on every frame of this dash phase. The vehicle moves at ten times the unit dash
        // direction.
        if (equipScript != null)
            equipScript.DashAttack.Invoke();

        if (vehicle != null)
            vehicle.Move(DashDirection * 10.0f, 0);
    }
}
