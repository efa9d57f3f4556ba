/*
 * Runs a modular enemy assembled from Core, Legs, Arms and Controller child parts. Each frame
 * Update rebuilds the display name from the part names, pins each part to its slot, derives
 * bodyState from the head's animator, and toggles the CharacterController when the root is named
 * "Remodel4". Once a Core has been present, losing it spawns a Star (if createStar) and destroys
 * the enemy. TookDamage, Fling and Ascension play hit animations, push the enemy away through the
 * Legs' Vehicle, and set hitDelay, which pauses state checks for two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

internal class EnemyBody : MonoBehaviour
{
    /// <summary>
    /// Indices 0 to 3 must hold the drop prefabs for Jousting, Paladin, Gatling and Cannoneer arms,
    /// matching the checks in NameThisEnemy.
    /// </summary>
    public List<GameObject> Equipments = new List<GameObject>();
    bool alternateHit;
    public GameObject Star;
    public GameObject enemyHead;
    public GameObject Core;
    public GameObject Legs;
    public GameObject Arms;
    public GameObject Controller;
    public GameObject CoreSlot;
    public GameObject LegsSlot;
    public GameObject ArmsSlot;
    public GameObject ControllerSlot;
    GameObject EquipedObject;
    string thisName = "";
    string equipName = "";
    string vehicleName = "";
    string emptyString = "";
    /// <summary>
    /// Starts true so the first NameThisEnemy call builds thisName.
    /// </summary>
    bool changeName = true;
    Vehicle vehicleScript;
    CharacterController enemyCharacterController;
    public Animator anim;
    public bool activated; // activate this body when it gets the Star controller
    public bool createStar; // only create star if it was not dismantled
    public float pushForce = 3;
    public float flingForce = 8;
    public float hitDelay;
    public float dashTimer;
    public BodyState bodyState; // if hit, will push forward, so enemies cant correct with the movement, the State will be on Hit until dashTimer reaches zero.

    public enum BodyState
    {
        Still, // 0
        Pursuit, // 1
        Hit, // 2
        Dash // 3
    }

    void Update()
    {
        // NameThisEnemy runs before CheckForNewComponents, so a name cleared there is rebuilt on
        // the next frame.
        NameThisEnemy();
        CheckForNewComponents();
        CheckBodyState();
        CheckIfPlayerIsMounted();
        if (activated == false && Core != null)
        {
            activated = true;
        }
        // Core going null only counts after activated was set by an earlier frame with a Core, so
        // a body that never had one is not destroyed.
        if (activated && Core == null)
        {
            CreateStar();
            DestroyCorelessEnemy();
        }
    }

    private void FixedUpdate()
    {
        if (hitDelay > 0)
        {
            hitDelay -= Time.deltaTime;
        }
        if (dashTimer > 0)
        {
            dashTimer -= Time.deltaTime;
        }
    }

    void NameThisEnemy()
    {
        if (Arms != null)
        {
            // A Legs or Arms part that matches none of the names leaves the earlier name in place.
            if (equipName == emptyString || changeName)
            {
                if (Arms.name.Contains("JoustLance0"))
                {
                    equipName = "Jousting";
                    EquipedObject = Equipments[0];
                }
                if (Arms.name.Contains("JoustLance1"))
                {
                    equipName = "Paladin";
                    EquipedObject = Equipments[1];
                }
                if (Arms.name.Contains("Gatling"))
                {
                    equipName = "Gatling";
                    EquipedObject = Equipments[2];
                }
                if (Arms.name.Contains("Cannon3"))
                {
                    equipName = "Cannoneer";
                    EquipedObject = Equipments[3];
                }
            }


        }
        if (Legs != null)
        {
            if (vehicleName == emptyString || changeName)
            {
                if (Legs.name.Contains("Vehicle2"))
                {
                    vehicleName = "Crawler";
                }
                if (Legs.name.Contains("Vehicle3"))
                {
                    vehicleName = "Glider";
                }
            }


        }
        if (changeName)
        {
            // For example, Legs named "Vehicle2(Clone)" and Arms named "Cannon3(Clone)" give
            // "Crawler Cannoneer"; a missing part leaves an empty side around the space.
            thisName = vehicleName + " " + equipName;
            changeName = false;
        }

        // The shared HUD name is only written while the locked target has a parent and sits under
        // this enemy's root.
        if (Character3.currentTargetObject != null && Character3.currentTargetObject.transform.parent != null)
        {
            if (Character3.currentTargetObject.transform.root == gameObject.transform.root)
            {
                Character3.enemyName = thisName;
            }
        }
    }

    void CheckForNewComponents()
    {
        if (anim == null && enemyHead != null)
        {
            anim = enemyHead.GetComponent<Animator>();
        }

        if (enemyCharacterController == null)
        {
            enemyCharacterController = GetComponent<CharacterController>();
        }

        if (Core != null)
        {
            Core.transform.position = CoreSlot.transform.position;
        }
        if (Legs != null)
        {
            Legs.transform.position = LegsSlot.transform.position;
            // Because this runs every frame any part is attached, the name is recomputed each
            // frame rather than only when a part changes.
            changeName = true;
            vehicleScript = Legs.GetComponent<Vehicle>();
        }
        else if (vehicleName != emptyString)
        {
            vehicleName = emptyString;
            changeName = true; // lol, this makes the class calls "NameThisEnemy" before giving a name to the variable, so it can properly find its new vehicle
        }
        if (Arms != null)
        {
            Arms.transform.position = ArmsSlot.transform.position;
            changeName = true;
        }
        else if (equipName != emptyString)
        {
            equipName = emptyString;
            changeName = true; // lol, this makes the class calls "NameThisEnemy" before giving a name to the variable, so it can properly find its new vehicle
        }

        if (Controller != null)
        {
            Controller.transform.position = ControllerSlot.transform.position;
        }
    }

    void CheckBodyState()
    {
        if (anim != null && hitDelay <= 0 && dashTimer <= 0) // when dashTimer != 0 it cannot check bodystate, just dash
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit1") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|hit2") || anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|fling"))
            {
                bodyState = BodyState.Hit;
                // hitDelay blocks this check for two seconds, so Hit holds even if the animator
                // leaves the hit state sooner.
                hitDelay = 2;
            }
            else if (anim.GetCurrentAnimatorStateInfo(0).IsName("Armature|run"))
            {
                bodyState = BodyState.Pursuit;
            }
            else
            {
                bodyState = BodyState.Still;
            }
        }
    }

    void CheckIfPlayerIsMounted()
    {
        // enemyCharacterController must already be set by CheckForNewComponents, which runs
        // earlier in Update.
        if (transform.root.name.Contains("Remodel4"))
        {
            enemyCharacterController.enabled = false;
            bodyState = BodyState.Still;
        }
        else
        {
            enemyCharacterController.enabled = true;
        }
    }

    public void DismantleEquip() // it will not drop if the vehicle is missing
    {
        if (Arms != null)
        {
            // EquipedObject is set only when the Arms name matched one of the four checks in
            // NameThisEnemy.
            EquipedObject.transform.position = ArmsSlot.transform.position;
            Instantiate(EquipedObject);
            Destroy(Arms);
            // Destroy takes effect at the end of the frame, so clearing the field here lets
            // CheckForNewComponents clear equipName at once.
            Arms = null;
        }

    }

    void CreateStar()
    {
        if (createStar)
        {
            Star.transform.position = CoreSlot.transform.position;
            Instantiate(Star);
        }

    }

    public void TookDamage() // calls when being attacked
    {
        alternateHit = !alternateHit;

        if (alternateHit)
        {
            anim.Play("Armature|hit1");
        }
        else
        {
            anim.Play("Armature|hit2");
        }

        if (Legs != null && vehicleScript != null)
        {
            // The push points from the player to this enemy; y is zeroed after normalising, so a
            // height gap leaves less than pushForce horizontally.
            Vector3 horizontalVelocity = (transform.position - Character3.playerPosition).normalized * pushForce;
            horizontalVelocity.y = 0;
            vehicleScript.Move(horizontalVelocity, 1);
        }

        // Also set by CheckBodyState when it sees the hit animation, which keeps bodyState on Hit
        // for the same two seconds.
        hitDelay = 2;
    }

    public void Fling() // calls when being trapped after depleted infusion
    {
        anim.Play("Armature|fling");

        if (Legs != null && vehicleScript != null)
        {
            Vector3 velocity = (transform.position - Character3.playerPosition).normalized * flingForce;
            // With flingForce 8, the push is 8 units away from the player plus 8 units straight
            // up.
            velocity = velocity + Vector3.up * flingForce;
            vehicleScript.Move(velocity, 2);
        }
        hitDelay = 2;
    }

    public void Ascension()
    {
        anim.Play("Armature|fling");

        if (Legs != null && vehicleScript != null)
        {
            Vector3 velocity = Vector3.up * flingForce;
            vehicleScript.Move(velocity, 3);
        }

        hitDelay = 2;
    }


    void DestroyCorelessEnemy()
    {
        Destroy(this.gameObject);
    }
}
