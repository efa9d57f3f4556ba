using UnityEngine;

/// <summary>
/// Turns this object to match a target's rotation each frame. With slashEffect set it instead
/// detaches and keeps adding the target's rotation on top of its own.
/// </summary>
public class FollowRotation : MonoBehaviour
{
    public GameObject target;
    public bool ForwardOnly;
    public bool FollowCamera;
    public bool FollowUp;
    public bool slashEffect;
    // Update is called once per frame
    void Update()
    {

        if (slashEffect == false) {

            // With FollowCamera on and no target set, the main camera is assigned once and then
            // kept.
            if (FollowCamera && target == null) // Can Assign Main Camera if target is not defined
            {
                target = Camera.main.gameObject;
            }

            if (ForwardOnly) // Camera goes to a certain rotation, used for Ascension and Accretion
            {
                // Uses unscaled time, so the blend keeps running while Time.timeScale is zero.
                transform.forward = Vector3.Lerp(transform.forward, target.transform.forward, 20 * Time.unscaledDeltaTime);
            }

            if (!ForwardOnly && !FollowUp) // FollowUp has priority for direction
            {
                transform.localRotation = target.transform.localRotation;
            }

            if (FollowUp) // Used for player's upper rotation
            {
                // Blends this object's up toward the target's up.
                transform.up = Vector3.Lerp(transform.up, target.transform.up, 20 * Time.unscaledDeltaTime);
            }

        } else { // If rotation is gone, keep it!

            if (transform.parent != null) {
                // Unparenting keeps the world pose, so later parent motion no longer moves it.
                transform.parent = null;
            }

            if (target != null) {
                transform.localRotation *= target.transform.localRotation;
            }

        }
    }
}
