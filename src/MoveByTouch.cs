/*
 * Each frame, converts every active touch's screen position to a world point through the main
 * camera.
 */
using UnityEngine;

public class MoveByTouch : MonoBehaviour
{

    void Update()
    {

        for (int i = 0; i < Input.touchCount; ++i) {

            Camera.main.ScreenToWorldPoint(Input.touches[i].position);

        }
        
    }
}
