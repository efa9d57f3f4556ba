using UnityEngine;

/// <summary>
/// Teleports the player, or an Infusion object when infusable is set, to a target on entering or
/// staying in the trigger.
/// </summary>
public class DisplacePlayer : MonoBehaviour
{
    Vector3 DisplaceToPosition = new Vector3(5201.4f, 5817.4f, -5547.9f); // where the player will be positionned
    public bool SetAPosition;
    public bool infusable;
    public GameObject optionalSpot;
    public Vector3 PositionToSet;

    private void Awake()
    {
        if (SetAPosition)
        {
            DisplaceToPosition = PositionToSet;
        }

        // optionalSpot takes priority over PositionToSet because it is applied last.
        if (optionalSpot != null)
        {
            DisplaceToPosition = optionalSpot.transform.position;
        }
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !infusable || col.tag == "Infusion" && infusable) // if the player gets inside the collider
        {
            // Re-read every time so a moving spot is followed.
            if (optionalSpot != null)
            {
                DisplaceToPosition = optionalSpot.transform.position;
            }
            col.transform.position = DisplaceToPosition; // positions it in DisplaceToPosition coords
        }
    }

    /// <summary>
    /// Repeated on stay so an object that ends up inside the trigger without a fresh enter is still
    /// moved.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player" && !infusable || col.tag == "Infusion" && infusable) // if the player gets inside the collider
        {
            if (optionalSpot != null)
            {
                DisplaceToPosition = optionalSpot.transform.position;
            }
            col.transform.position = DisplaceToPosition; // positions it in DisplaceToPosition coords
        }
    }
}
