using UnityEngine;

/// <summary>
/// Reads movement input and passes it to the Vehicle on the Legs of the parent's EnemyBody.
/// </summary>
class PlayerController : MonoBehaviour
{
    public Vector3 movementVector;
    public float jumpForce = 10f;
    private Vehicle vehicle;
    private Equip equipScript;

    void Update()
    {
        GetDirectionalInput();

        if (Input.GetButton("Jump"))
        {
            Jump();
        }
        else
        {
            movementVector.y = 0f;
        }

        MoveCharacter(movementVector);

        if (Input.GetButton("UseEquipment"))
        {
            UseEquipment();
        }
    }

    void GetDirectionalInput()
    {
        movementVector.x = Input.GetAxisRaw("Horizontal");
        movementVector.z = Input.GetAxisRaw("Vertical");
    }

    void Jump()
    {
        // The jump force is written into Y while Jump is held; Update clears it once Jump is let
        // go.
        movementVector.y = jumpForce;
    }

    void MoveCharacter(Vector3 movement)
    {
        if (vehicle == null && transform.parent != null)
        {
            // The parent needs an EnemyBody whose Legs has a Vehicle, otherwise this line throws.
            vehicle = transform.parent.GetComponent<EnemyBody>().Legs.GetComponent<Vehicle>();
        }
        if (vehicle != null)
        {
            vehicle.Move(movement, 0);
        }
    }

    void TurnCharacter()
    {

    }

    void UseEquipment()
    {
        // A body whose Arms were dismantled has no equipment to use.
        if (equipScript == null && transform.parent != null && transform.parent.GetComponent<EnemyBody>().Arms != null)
        {
            equipScript = transform.parent.GetComponent<EnemyBody>().Arms.GetComponent<Equip>();
        }
        if (equipScript != null)
        {
            equipScript.EquipAction();
        }
    }
}
