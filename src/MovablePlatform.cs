/*
 * Eases the platform toward a target height set by SetPlatformHeight or ResetPlatformHeight. Only
 * the target's Y changes, while X and Z are drawn toward the position recorded in Awake.
 */
using UnityEngine;

public class MovablePlatform : MonoBehaviour
{
    private Vector3 originalPosition;
    private Vector3 currentPlatformPosition;
    private Vector3 targetPosition;
    
    private void Awake()
    {
        originalPosition = transform.position;
        targetPosition = transform.position;
    }

    private void Update()
    {
        if (currentPlatformPosition != targetPosition)
        {
            MovePlatform(targetPosition);
        }
        else
        {
            currentPlatformPosition = transform.position;
        }
    }

    public void SetPlatformHeight (float height)
    {
        targetPosition.y = height;
    }

    public void ResetPlatformHeight ()
    {
        targetPosition.y = originalPosition.y;
    }

    private void MovePlatform (Vector3 positionToMoveTowards)
    {
        // Lerp with Time.deltaTime covers that fraction of the remaining gap each frame, about
        // 1/60 at 60 fps, so the motion slows near the target.
        transform.position = Vector3.Lerp(transform.position, positionToMoveTowards, Time.deltaTime);
    }
}
