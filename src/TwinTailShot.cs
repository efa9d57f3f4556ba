using UnityEngine;

public class TwinTailShot : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Skipped while paused. Otherwise it spins 1000 degrees per second about the local Y axis.
        if(Time.timeScale > 0f)transform.Rotate(0, 1000 * Time.deltaTime, 0);
    }
}
