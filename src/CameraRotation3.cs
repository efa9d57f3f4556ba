/*
 * Turns this pivot from mouse or on-screen swipe input: as a yaw pivot when Horizontal is set, and
 * as a pitch pivot when Vertical is set. The pitch pivot clamps its range and mirrors its rotation
 * onto ShoulderCameraSpot, or rotates only that spot in shoulder mode. It also publishes how far
 * it is pitched up as the static proportion, which CameraFollow3 reads. While
 * CameraFollow3.EyecatcherTimer runs or time is stopped, input is ignored and the pitch pivot
 * copies the eyecatcher's tilt instead; the first normal frame afterwards zeroes the rotation.
 */
using UnityEngine;

public class CameraRotation3 : MonoBehaviour {
    /// <summary>
    /// 0 when level or pitched down, rising toward 1 as the quaternion x nears the -0.6 upper
    /// limit.
    /// </summary>
    public static float proportion;

    private Quaternion mouseRotation;

    public Transform cameraTarget;

    private Quaternion eycatcherRotation;

    public bool Horizontal, Vertical;

    private bool setDir;

    private Quaternion lastRotation;

    private bool correctInversion;

    public GameObject CameraSwipeAreaObject;
    public Joystick CameraSwipeArea;

    public GameObject ShoulderCameraSpot;

    void Update()
    {
        if (Time.timeScale > 0 && CameraFollow3.EyecatcherTimer <= 0)
        {

            if (!Character3.strafing || Character3.magicMissileTarget == Vector3.zero)
            {



                if (Horizontal)
                {

                    // A fast mouse sweep beyond ±5 on the X axis cancels strafing, which lets yaw
                    // input through on later frames.
                    if (Input.GetAxis("Mouse X") > 5 || Input.GetAxis("Mouse X") < -5)
                    {
                        Character3.strafing = false;

                    }

                    if (!CameraSwipeAreaObject.activeInHierarchy)
                    {
                        mouseRotation = Quaternion.Euler(0, Input.GetAxis("Mouse X"), 0);


                    }


                    if (CameraSwipeAreaObject.activeInHierarchy)
                    {
                        // Swipe x is multiplied by 7 before becoming degrees of yaw.
                        mouseRotation = Quaternion.Euler(0, CameraSwipeArea.InputDirection.x * 7, 0);

                    }

                    // Any pitch on the yaw pivot is cleared before the new yaw is applied, so this
                    // pivot keeps only rotation about y.
                    if (transform.localRotation.x != 0)
                    {
                        transform.localRotation = Quaternion.Euler(Vector3.zero);
                    }

                    transform.localRotation *= mouseRotation;
                }

            }

            //move camera to front or back

            if (Vertical)
            {

                if (!CameraSwipeAreaObject.activeInHierarchy)
                {
                    mouseRotation = Quaternion.Euler(-Input.GetAxis("Mouse Y"), 0, 0);



                }


                if (CameraSwipeAreaObject.activeInHierarchy)
                {

                    mouseRotation = Quaternion.Euler(-CameraSwipeArea.InputDirection.z * 7, 0, 0);

                }



                //maxi

                if (transform.localRotation.y != 0)
                {
                    // Clears any yaw on the pitch pivot, keeping it to rotation about x.
                    transform.localRotation = Quaternion.Euler(Vector3.zero);

                }


                // Stops further pitch once the quaternion x passes 0.8 down or 0.6 up; it checks
                // the sign of the pending rotation, whether from mouse or swipe input.
                if (transform.localRotation.x > 0.8f && !Character3.ShoulderCamera || ShoulderCameraSpot.transform.localRotation.x > 0.8f && Character3.ShoulderCamera)
                {
                    // In shoulder mode the limit is tested on ShoulderCameraSpot, since that is
                    // the transform that rotates then.
                    if (mouseRotation.x > 0)
                    {
                        mouseRotation = Quaternion.Euler(Vector3.zero);
                    }
                }

                //mini

                if (transform.localRotation.x < -0.6f && !Character3.ShoulderCamera || ShoulderCameraSpot.transform.localRotation.x < -0.6f && Character3.ShoulderCamera)
                {
                    if (mouseRotation.x < 0)
                    {
                        mouseRotation = Quaternion.Euler(Vector3.zero);
                    }
                }







                if (transform.localRotation.x < 0)
                {
                    if (transform.localRotation.x != 0)
                    {
                        // Uses the rotation from before this frame's input, e.g. x = -0.3 gives
                        // 0.5. Because the limit test also runs before the rotation, x can pass
                        // -0.6 a little and push proportion above 1.
                        proportion = transform.localRotation.x / -0.6f;
                    }

                }

                else
                {
                    proportion = 0;
                }




                if (!Character3.ShoulderCamera)
                {


                    transform.localRotation *= mouseRotation;
                    // Keeps the shoulder spot aligned with the pivot, so switching to shoulder
                    // mode starts from the same pitch.
                    ShoulderCameraSpot.transform.localRotation = transform.localRotation;

                    setDir = false;
                }


                else
                {
                    if (!setDir)
                    {
                        setDir = true;
                    }

                    if (ShoulderCameraSpot != null)
                    {
                        // In shoulder mode only the spot turns and the pivot holds still, so
                        // proportion stays at its last value.
                        ShoulderCameraSpot.transform.localRotation *= mouseRotation;
                    }

                }
            }

            // && binds before ||, so this resets on an upward swipe while the swipe area is
            // active, or whenever any roll has crept in.
            if (CameraSwipeAreaObject.activeInHierarchy && CameraSwipeArea.InputDirection.y > 0 || transform.localRotation.z != 0)
            {
                transform.localRotation = Quaternion.Euler(Vector3.zero);
            }

            if (correctInversion)
            {
                // Set on every eyecatcher frame and consumed here on the first input frame
                // afterwards.
                correctInversion = false;

                transform.localRotation = Quaternion.Euler(Vector3.zero);
            }

        }

        else if (CameraFollow3.EyecatcherTransform != null && Vertical)
        {


            eycatcherRotation = CameraFollow3.EyecatcherTransform.rotation;

            // Keeps only the x and w components of the eyecatcher's rotation, so the pivot follows
            // its tilt about x but not its turn or roll.
            eycatcherRotation.y = 0;
            eycatcherRotation.z = 0;

            transform.localRotation = eycatcherRotation;

        }




        if (CameraFollow3.EyecatcherTimer > 0)
        {
            correctInversion = true;



        }

    }




}
