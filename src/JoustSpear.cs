/*
 * Aims a spear that is carried either by the player or by an enemy, works out a joust end point
 * past the target, spawns a light path toward that point, and then either jabs the spear or makes
 * the enemy dash. A spear counts as the player's when Character3.ItemPlayerCarry is this object or
 * the root name contains "Remodel4"; otherwise it is treated as an enemy's. PlayerUseSpear and
 * EnemyUseSpear both call Aim first, so endPoint, targetDirection and joustingDirection are
 * current before CreateLightPath and the jab or dash read them. canGenerateLightPath, together
 * with the cached LightPath, stops a new path from spawning on every call, and
 * EnableLightPathGeneration re-arms it after a joust.
 */
using UnityEngine;

internal class JoustSpear : MonoBehaviour
{
    /// <summary>
    /// Logs a label for 0, 1 or 2; any other number logs nothing.
    /// </summary>
    public void SelectNumericOption(int number)
    {
        switch (number)
        {
            case 0:
                Debug.Log("recoil");
                break;

            case 1:
                Debug.Log("reload");
                break;

            case 2:
                Debug.Log("ready");
                break;
        }
    }

    /// <summary>
    /// Two separate branches can both run: an enemy spear turns toward the player, while a player
    /// or Remodel4 spear aims at magicMissileTarget, or at the camera's forward direction when
    /// there is no usable target.
    /// </summary>
    public void Aim()
    {
        if (transform.parent != null)
        {
            if (transform.root.name.Contains("Remodel4") == false)
            {
                // The turn uses unscaled time, so it ignores Time.timeScale; at 60 fps the factor
                // 2 × 1/60 moves the spear about 3% of the way each call, and offset tilts the aim
                // 0.1 upward.
                transform.forward = Vector3.Lerp(transform.forward,
                    ((Character3.playerPosition - transform.position).normalized) + offset,
                    2f * Time.unscaledDeltaTime);
                SetJoustingDirection(target: Character3.playerPosition);
                // Example: with the player at (0,0,10) and joustingDirection (0,0,1),
                // passTargetOffset 5 gives an endPoint of (0,0,15), so the dash overshoots the
                // player.
                endPoint = Character3.playerPosition + (joustingDirection * passTargetOffset);
            }
        }

        if (Character3.ItemPlayerCarry == gameObject || transform.root.name.Contains("Remodel4"))
        {
            if (Character3.magicMissileTarget != Vector3.zero)
            {
                targetDirection = (Character3.magicMissileTarget - transform.position).normalized;
                SetJoustingDirection(target: Character3.magicMissileTarget);
                endPoint = Character3.magicMissileTarget + (joustingDirection * passTargetOffset);
            }

            // The fallback runs when there is no current target object, when no direction has been
            // set, or when targetDirection equals the spear's own position normalised, that is,
            // the direction from the world origin to the spear.
            if (Character3.currentTargetObject == null || targetDirection == Vector3.zero || targetDirection == -(Vector3.zero - transform.position).normalized)
            {
                targetDirection = Camera.main.transform.forward;
                joustingDirection = targetDirection;
                // forwardCorrection is added without normalising, so endPoint lands roughly 5 ×
                // 200 = 1000 units out along the spear's forward direction, raised slightly.
                endPoint = Character3.playerPosition + ((transform.forward + forwardCorrection) * passTargetOffset * 200);
            }

            // A player-held spear turns at rate 5 rather than the enemy's 2, so it settles on its
            // aim faster.
            transform.forward = Vector3.Lerp(transform.forward,
                targetDirection,
                5f * Time.unscaledDeltaTime);
        }
    }

    /// <summary>
    /// Aim has to run first so that endPoint is current before the light path and the dash use it.
    /// </summary>
    public void EnemyUseSpear()
    {
        Aim();

        if (Character3.ItemPlayerCarry != gameObject && transform.parent != null)
        {
            if (transform.root.name.Contains("Remodel4") == false)
            {
                // The selected prefab and collider are stored because CreateLightPath clones
                // LightPathSelected, and EnableLightPathGeneration later hides
                // JoustColliderSelected.
                LightPathSelected = LightPathObjectEnemy;
                CreateLightPath(startPoint: transform.root.transform.position, endPoint: endPoint);
                JoustColliderSelected = EnemyJoustCollider;
                PrepareToJoust(endPoint: endPoint);
            }
        }
    }

    public void PlayerUseSpear()
    {
        Aim();

        // The player's path starts at the player's position rather than the spear's root.
        if (Character3.ItemPlayerCarry == gameObject || transform.root.name.Contains("Remodel4"))
        {
            LightPathSelected = LightPathObject;
            CreateLightPath(startPoint: Character3.playerPosition, endPoint: endPoint);
            JoustColliderSelected = JoustCollider;

            if (JoustEffect != null)
            {
                JoustEffect.SetActive(true);
            }

            // JoustJab moves the spear only one lerp step per call, so the jab extends only if
            // this method is called every frame.
            JoustJab();
        }
    }

    /// <summary>
    /// Resets the spear after a joust: it hides the effect and the active collider, snaps the spear
    /// back to its rest spot, and allows one new light path.
    /// </summary>
    public void EnableLightPathGeneration()
    {
        canGenerateLightPath = true;

        if (JoustEffect != null)
        {
            JoustEffect.SetActive(false);
        }

        if (JoustColliderSelected != null)
        {
            JoustColliderSelected.SetActive(false);
        }

        ActualSpear.transform.position = SpearOriginalSpot.transform.position;
    }

    /// <summary>
    /// EnemyBody is fetched from the root, and AIController from EnemyBody.Controller, on first use
    /// and then cached; if the root has no EnemyBody, nothing happens.
    /// </summary>
    private void PrepareToJoust(Vector3 endPoint)
    {
        if (enemyBodyScript == null)
        {
            enemyBodyScript = transform.root.GetComponent<EnemyBody>();
        }

        if (enemyBodyScript != null)
        {
            if (enemyAIController == null)
            {
                enemyAIController = enemyBodyScript.Controller.GetComponent<AIController>();
            }

            if (enemyAIController != null)
            {
                enemyAIController.DashTarget = endPoint;
            }

            // The dash target is set before the state switches to Dash, so the dash starts with
            // the current endPoint.
            enemyBodyScript.dashTimer = 2;
            enemyBodyScript.bodyState = EnemyBody.BodyState.Dash;
        }
    }

    public void JoustJab()
    {
        if (JoustColliderSelected != null)
        {
            JoustColliderSelected.SetActive(true);
        }

        // The spear eases toward a point 15 units along targetDirection from its rest spot; at 60
        // fps the factor is 15/60 = 0.25, so it closes a quarter of the remaining gap on each
        // call.
        ActualSpear.transform.position = Vector3.Lerp(ActualSpear.transform.position,
            (SpearOriginalSpot.transform.position + (targetDirection * 15)),
            (15 * Time.unscaledDeltaTime));
    }

    /// <summary>
    /// The direction is measured from the player when the player carries the spear, and from the
    /// enemy's root otherwise.
    /// </summary>
    private void SetJoustingDirection(Vector3 target)
    {
        if (Character3.ItemPlayerCarry == gameObject)
        {
            joustingDirection = (target - Character3.playerPosition).normalized;
        }
        else
        {
            joustingDirection = (target - transform.root.transform.position).normalized;
        }
    }

    /// <summary>
    /// The first block spawns a path only when none is held and the flag is set, and it clears the
    /// flag straight away, so calling this every frame does not stack paths.
    /// </summary>
    private void CreateLightPath(Vector3 startPoint, Vector3 endPoint)
    {
        if (LightPath == null && canGenerateLightPath)
        {
            canGenerateLightPath = false;

            // Both placements put the path 4 units below the player's height: the player's path at
            // the player, and an enemy's path at the enemy's x and z.
            if (Character3.ItemPlayerCarry == gameObject)
            {
                LightPathSelected.transform.position = Character3.playerPosition + offsetToGround;
            }
            else
            {
                lightPathPosition = transform.root.transform.position;
                lightPathPosition.y = Character3.playerPosition.y + offsetToGround.y;
                LightPathSelected.transform.position = lightPathPosition;
            }

            // The orientation is set on the template before cloning so that the clone starts out
            // facing the end point; this changes the template asset itself.
            LightPathSelected.transform.forward = (endPoint - startPoint).normalized;
            LightPath = Instantiate(LightPathSelected);
            LightPathScript = LightPath.GetComponent<LightPathGenerator>();
            // endPoint is set after Instantiate; LightPathGenerator.Update does nothing while
            // endPoint is zero, so the path is built from this value on its first update.
            LightPathScript.endPoint = endPoint;
        }

        // An enemy spear is re-armed on every call, but it still spawns only while LightPath is
        // null; a player spear is re-armed only once its path is gone and "Spell2" is not held.
        if (LightPath == null || Character3.ItemPlayerCarry != gameObject)
        {
            canGenerateLightPath = true;
            if (Character3.ItemPlayerCarry == gameObject)
            {
                if (Input.GetButton("Spell2"))
                {
                    canGenerateLightPath = false;
                }
            }
        }
    }

    private bool canGenerateLightPath = true;
    private Vector3 targetDirection;
    private Vector3 forwardCorrection = new Vector3(0, 0.2f, 0);
    private Vector3 offset = new Vector3(0, 0.1f);
    private Vector3 offsetToGround = new Vector3(0, -4f);
    private Vector3 endPoint;
    private Vector3 joustingDirection;
    private Vector3 lightPathPosition;
    /// <summary>
    /// passTargetOffset is the distance by which endPoint passes beyond the target, and it is
    /// scaled by 200 in the camera-forward fallback.
    /// </summary>
    private float passTargetOffset = 5f;

    [Space(15)]
    public GameObject SpearOriginalSpot;
    public GameObject ActualSpear;

    [Space(15)]
    public GameObject JoustCollider;
    public GameObject EnemyJoustCollider;
    private GameObject JoustColliderSelected;
    public GameObject JoustEffect;

    [Space(15)]
    public GameObject LightPathObject;
    public GameObject LightPathObjectEnemy;
    private GameObject LightPathSelected;
    /// <summary>
    /// Holds the spawned path; while Unity still reports it as non-null, CreateLightPath will not
    /// spawn another.
    /// </summary>
    private GameObject LightPath;
    private LightPathGenerator LightPathScript;

    // enemy remodel local variables
    private EnemyBody enemyBodyScript;
    private AIController enemyAIController;
}
