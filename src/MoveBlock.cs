/*
 * Moves a CharacterController block away from a player attack, then lets it fall and slow down.
 * The trigger callbacks set the velocity kept in direction. FixedUpdate adds gravity to it, moves
 * the controller by it and trims its horizontal parts. A one-second timer spaces out dust clones
 * while the block is grounded with an x or z velocity above 1.
 */
using UnityEngine;

public class MoveBlock : MonoBehaviour
{

    public float impulse = 10f;
    Vector3 direction;
    float gravity = 10;
    bool grounded;
    /// <summary>
    /// Taken off each horizontal axis every physics step, but only while the block is grounded and
    /// both x and z are nonzero.
    /// </summary>
    float counterforce = 0.1f;
    public GameObject Dust;
    float dustTimer;

    

    CharacterController controller;
    
    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    void FixedUpdate()
    {
        grounded = controller.isGrounded;
        Gravity();

        if (direction != Vector3.zero) {
            controller.Move(direction * Time.deltaTime);
        }

        if (grounded && direction.x != 0 && direction.z != 0) {

            if (direction.x > 0) {
                direction.x -= counterforce;
            }

            if (direction.x < 0) {
                direction.x += counterforce;
            }

            if (direction.z > 0) {
                direction.z -= counterforce;
            }
            
            if (direction.z < 0) {
                direction.z += counterforce;
            }

        }

        if (grounded) {
            if (controller.velocity.x > 1 || controller.velocity.z > 1) {
                MakeDust();
            }
        }

        if (dustTimer > 0) {
            dustTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Lowers the vertical speed by 0.8 each physics step until it is no longer above -gravity.
    /// From the launch value of 10 that takes about 25 steps.
    /// </summary>
    void Gravity() {
        if (direction.y > -gravity) {
            direction.y -= 0.8f;
        }
    }

    void MakeDust() {
        if (dustTimer <= 0) {
            dustTimer = 1;
            Dust.transform.position = transform.position;
            Instantiate(Dust);
        }
    }    

    void OnTriggerEnter(Collider col) {
        if (col.tag == "PlayerAttack") {
            // The normalized offset is scaled by impulse, then its y is replaced by gravity, so
            // every hit sends the block upward.
            direction = (transform.position - Character3.playerPosition).normalized * impulse;
            direction.y = gravity;
        }
    }

    void OnTriggerStay(Collider col) {
        if (col.tag == "PlayerAttack") {
            // While the attack keeps overlapping, the push is re-aimed each physics step from the
            // attack collider's own position.
            direction = (transform.position - col.gameObject.transform.position).normalized * impulse;
            direction.y = gravity;
        }
    }

}
