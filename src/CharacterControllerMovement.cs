/*
 * Passes a motion vector to this object's required CharacterController, cached in Awake, so Move
 * works only after Awake.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CharacterController))]
public class CharacterControllerMovement: MonoBehaviour
{
	
    CharacterController controller;

    void Awake() {
        controller = gameObject.GetComponent<CharacterController>();
    }

    public void Move(Vector3 placeToGoTowards)
    {
        controller.Move(placeToGoTowards);
    }
}
