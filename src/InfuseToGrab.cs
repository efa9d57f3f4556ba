using UnityEngine;

/// <summary>
/// Dash+Meteor near the item, or while carrying it, toggles carrying. A carried item floats in
/// front of the camera, offset to the side.
/// </summary>
public class InfuseToGrab : MonoBehaviour
{
    float smooth = 150; // Alters the speed of the motions in each axis
    public bool followPlayer;
    float distanceToItem = 20;
    public bool isSeal;
    Vector3 mineralOffset;
    Vector3 itemOffset;
    Transform cameraTransform;

    void Update()
    {
        if (Input.GetButton("Dash") && Input.GetButtonDown("Meteor") && !transform.root.name.Contains("Enemy")) {
            if (Vector3.Distance(transform.position, Character3.playerPosition) < 20 || Character3.ItemPlayerCarry == gameObject) {
                FollowPlayerToggle();
            }
        }

        if (followPlayer) {

            // Only one item is carried. If another holds the slot, CheckToFollow clears
            // followPlayer this same frame.
            if (Character3.ItemPlayerCarry == null) {Character3.ItemPlayerCarry = gameObject;}
            
            if (cameraTransform == null) {
                cameraTransform = Camera.main.transform;
            }   

            if (isSeal) {
                distanceToItem = 10;
                itemOffset = -cameraTransform.right * 10;
            } else {
                distanceToItem = 20;
                if (gameObject.name.Contains("Joust")) {
                    distanceToItem = 5;
                    itemOffset = cameraTransform.right * 5;
                } else {
                    itemOffset = cameraTransform.right * 10;
                }
            }

            // Example: for a non-seal the target is 20 units ahead of the camera plus 10 to its
            // right. A Joust item sits 5 ahead and 5 right, and a seal 10 ahead and 10 left.
            mineralOffset = Character3.playerPosition + (cameraTransform.forward * distanceToItem) + (itemOffset); // Positions itself depending of the forward direction        

            // Always stay above the player's eyes, otherwise the player hand might clip with the item.
            if (mineralOffset.y < Character3.playerPosition.y + 2) {
                mineralOffset.y = Character3.playerPosition.y + 2; // Stands above the player depending on its camera
            }

            if (isSeal) {
                // The seal height is set to player y + 5 whatever the camera pitch.
                mineralOffset.y = Character3.playerPosition.y + 5; // Seal stays always above the chest
            }

            if (transform.parent != null  && !gameObject.name.Contains("MoonArtifactWhite") && !gameObject.name.Contains("MoonArtifactYellow")) {
                // The parent is moved so the children keep their scale and local layout. The lerp
                // measures from this child's position, not the parent's.
                transform.parent.transform.position = Vector3.Lerp(transform.position, mineralOffset, smooth * 1 * Time.deltaTime); // If this object has a parent, change the parents position, so it wont change the scale and position from its childrens
            } else {
                transform.position = Vector3.Lerp(transform.position, mineralOffset, smooth * 1 * Time.deltaTime);
            }
            
        }

        CheckToFollow();

    }

    void FollowPlayerToggle() {
        followPlayer = !followPlayer; // if true, set false, if false, set true
    }

    void CheckToFollow() {
        // Releases the shared carry slot when this item is toggled off.
        if (Character3.ItemPlayerCarry == gameObject && !followPlayer) {
            Character3.ItemPlayerCarry = null;
        }

        if (Character3.ItemPlayerCarry != gameObject) {
            followPlayer = false;
        }
    }
}
