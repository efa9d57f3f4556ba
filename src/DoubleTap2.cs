using UnityEngine;

/// <summary>
/// Records W presses with their time as groundwork for double-tap detection.
/// </summary>
public class DoubleTap2 : MonoBehaviour
{
    int buttonPressed = 0;
    int lastButton;
    float lastTime = 0;
    float timeLimit = 0.2f;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            lastButton = buttonPressed;
            buttonPressed = 1;
            lastTime = Time.time;
        }

        if (buttonPressed != 0 && buttonPressed == lastButton)
        {
            // lastTime is never later than Time.time, so this difference is zero or negative.
            float timeDiff = lastTime - Time.time;
        }

        // For the same reason this test is never true, so the reset below does not run.
        if (lastTime - Time.time > timeLimit) // afer some time, any button pressed once is consider as null, but if it's pressed (i.e., lastTime = Time.time) in this period, they reset the values, it will not be reseted for some time
        {
            buttonPressed = 0;
            lastButton = 0;
            lastTime = 0;
        }
    }
}
