/*
 * On Awake, places this object at one of two fixed world positions: z -42.8, or the closer z -25
 * when cameraCloser is ticked.
 */
using UnityEngine;

public class CameraProximity : MonoBehaviour {

    public bool cameraCloser;

    void Awake()
    {


        originalPosition = new Vector3(0,0,-42.8f);

        closerPosition = new Vector3(0,0,-25);


        if (cameraCloser)
        {



                ChangeCameraProximity(closerPosition);



        }

        else


        {
            ChangeCameraProximity(originalPosition);

        }
    }

    Vector3 originalPosition;
    Vector3 closerPosition;

	/// <summary>
	/// Sets the world position, not the local one.
	/// </summary>
	public void ChangeCameraProximity (Vector3 position) {

        transform.position = position;
    
	}
}
