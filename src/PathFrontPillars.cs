/*
 * Slides two pillars from their start points to their end points once triggered. The trigger is
 * either the Infusable object becoming active, or the player standing in this trigger holding Dash
 * and pressing Meteor. Until then, Update pins both pillars to their start points every frame.
 * StartMoving detaches this object and swaps in the glow material. Update then moves the pillars
 * at 5 units per second, puffing dust beside them every 0.25 s while the left one travels.
 */
using UnityEngine;

public class PathFrontPillars : MonoBehaviour
{
    public GameObject LeftPillar;
    public GameObject RightPillar;

    public GameObject leftpoint1;
    public GameObject leftpoint2;
    public GameObject rightpoint1;
    public GameObject rightpoint2;

    public GameObject Infusable;

    public GameObject StepDust;
    /// <summary>
    /// Counts down in FixedUpdate once started; a new dust pair may spawn when it is zero or below.
    /// </summary>
    float dustTimer;
    float dustHeightCorrection;
    bool start;
    bool playerInside;

    public Material pillarGlowMaterial;

    private void Update()
    {
        // An active Infusable starts the movement once; StartMoving is not repeated after that.
        if (Infusable != null)
        {
            if (Infusable.activeInHierarchy == true && start == false)
            {
                StartMoving();
            }
        }

        if (playerInside && start == false && Input.GetButton("Dash") && Input.GetButtonDown("Meteor"))
        {
            StartMoving();
        }

        if (start == true)
        {
            // Dust height follows this object's current y, so puffs spawn level with it rather
            // than at the pillars' height.
            if (dustHeightCorrection != transform.position.y)
            {
                dustHeightCorrection = transform.position.y;
            }

            // Movement stops within 1 unit of the end point, so a pillar never lands exactly on
            // it; from 6 units away that takes about 1 s.
            if (LeftPillar.transform.position != leftpoint2.transform.position && Vector3.Distance(LeftPillar.transform.position, leftpoint2.transform.position) > 1)
            {
                LeftPillar.transform.position = Vector3.MoveTowards(LeftPillar.transform.position, leftpoint2.transform.position, 5f * Time.deltaTime);

                // Dust for both pillars is keyed only to the left pillar still moving.
                if (dustTimer <= 0)
                {
                    if (StepDust != null)
                    {
                        dustTimer = 0.25f;

                        Vector3 height = LeftPillar.transform.position;
                        height.y = dustHeightCorrection;
                        StepDust.transform.position = height;
                        Instantiate(StepDust);

                        height = RightPillar.transform.position;
                        height.y = dustHeightCorrection;
                        StepDust.transform.position = height;
                        Instantiate(StepDust);
                    }

                }
            }
            if (RightPillar.transform.position != rightpoint2.transform.position && Vector3.Distance(RightPillar.transform.position, rightpoint2.transform.position) > 1)
            {
                RightPillar.transform.position = Vector3.MoveTowards(RightPillar.transform.position, rightpoint2.transform.position, 5f * Time.deltaTime);
            }
        }
        else
        {
            if (LeftPillar.transform.position != leftpoint1.transform.position)
            {
                LeftPillar.transform.position = leftpoint1.transform.position;
            }
            if (RightPillar.transform.position != rightpoint1.transform.position)
            {
                RightPillar.transform.position = rightpoint1.transform.position;
            }
        }
    }

    private void FixedUpdate()
    {
        // Cleared before each physics step; OnTriggerStay sets it again while the player overlaps.
        playerInside = false;
        if (dustTimer > 0 && start == true)
        {
            dustTimer -= Time.deltaTime;
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            // Dash must be held and Meteor pressed on the same frame while the player is inside;
            // Update reads the press.
            playerInside = true;



        }
    }

    void StartMoving()
    {
        start = true;
        // Detaching means a moving parent no longer carries this object along.
        this.transform.parent = null;
        if (LeftPillar != null)
        {
            if (RightPillar != null)
            {
                // Slot 1 is replaced, so each pillar renderer needs at least two materials; the
                // array is assigned back because materials returns a copy.
                Material[] materLeft = LeftPillar.GetComponent<Renderer>().materials;
                materLeft[1] = pillarGlowMaterial;
                LeftPillar.GetComponent<Renderer>().materials = materLeft;

                Material[] materRight = RightPillar.GetComponent<Renderer>().materials;
                materRight[1] = pillarGlowMaterial;
                RightPillar.GetComponent<Renderer>().materials = materRight;
            }
        }
    }

}
