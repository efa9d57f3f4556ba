using UnityEngine;

/// <summary>
/// Tracks a directional tap, release and second tap within tapTimeLimit seconds.
/// </summary>
public class DoubleTapTest : MonoBehaviour
{

    float tapTimeLimit = 0.2f; // max time between taps on the same direction

    Vector3 lastDirectionTapped;
    Vector3 input;

    float lastTapTime;

    bool ready; // used to determine if is first directional tap or second

    void Update()
    {
        // Any held direction keeps refreshing lastTapTime, so the window counts from the last
        // frame with input.
        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0) // these are just to restart both timers to zero when we have a directional input. view Input manager under unity's settings.
        {
            input.x = Input.GetAxisRaw("Horizontal");
            input.y = Input.GetAxisRaw("Vertical");
            lastTapTime = Time.time;
        }

        // Releasing after a first tap arms ready and remembers that direction.
        if (input != Vector3.zero && ready == false && Input.GetAxisRaw("Horizontal") == 0 && Input.GetAxisRaw("Vertical") == 0) // if have an input (trigger), the ready is not true yet, but is on "NONE" inputs
        {
            ready = true;
            lastDirectionTapped = input;
        }

        if (input != Vector3.zero && ready) // if it's on the second tap of the same input
        {
            // A new press while armed clears ready again.
            if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
            {
                ready = false;
            }
        }

        // Once 0.2 seconds pass without input, both the stored input and the armed state are
        // dropped.
        if (Time.time - lastTapTime >= tapTimeLimit) // reset the input at the end of the tapTimeLimit
        {
            ready = false;
            input = Vector3.zero;
        }
    }
}
