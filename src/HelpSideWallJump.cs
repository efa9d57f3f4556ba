using UnityEngine;

/// <summary>
/// Tutorial hint that loops left leap, pose, right leap, pose shadows with 1 second between each.
/// It stops for good once the player enters the trigger.
/// </summary>
public class HelpSideWallJump : MonoBehaviour
{
    public GameObject LeftLeapShadow;
    public GameObject RightLeapShadow;
    public GameObject PoseShadow;

    public GameObject LeftShadowSpot;
    public GameObject RightShadowSpot;
    public GameObject PoseShadowSpot;

    private float timer;
    private int state = 0;

    /// <summary>
    /// Static, so once the player touches any instance, every instance destroys itself on its next
    /// step, for the rest of the session.
    /// </summary>
    public static bool showSideJumpHelp = true; // Only show once

    private void FixedUpdate() {
        if (showSideJumpHelp) {

        if (timer > 0) {
            timer -= Time.deltaTime;
        }

        if (timer <= 0) {
            switch (state) {
                case 0:
                    // Each step moves the prefab itself to its spot before Instantiate, so the
                    // clone takes that position and facing.
                    LeftLeapShadow.transform.position = LeftShadowSpot.transform.position; // Have LeftLeapShadow folow the position of its spot
                    LeftLeapShadow.transform.forward = LeftShadowSpot.transform.forward; // Keep same rotation
                    Instantiate(LeftLeapShadow);
                    timer = 1;
                    state = 1;
                break;
                case 1:
                    PoseShadow.transform.position = PoseShadowSpot.transform.position; // Have PoseShadow folow the position of its spot
                    PoseShadow.transform.forward = PoseShadowSpot.transform.forward; // Keep same rotation
                    Instantiate(PoseShadow);
                    timer = 1;
                    state = 2;
                    break;
                case 2:
                    RightLeapShadow.transform.position = RightShadowSpot.transform.position; // Have RightLeapShadow folow the position of its spot
                    RightLeapShadow.transform.forward = RightShadowSpot.transform.forward; // Keep same rotation
                    Instantiate(RightLeapShadow);
                    timer = 1;
                    state = 3;
                break;
                case 3:
                    PoseShadow.transform.position = PoseShadowSpot.transform.position; // Have PoseShadow folow the position of its spot
                    PoseShadow.transform.forward = PoseShadowSpot.transform.forward; // Keep same rotation
                    Instantiate(PoseShadow);
                    timer = 1;
                    state = 0;
                    break;
            }
        }

        } else {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.tag == "Player")
        {
            showSideJumpHelp = false;
        }       
    }
}
