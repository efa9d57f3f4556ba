/*
 * When spawned, shows the doors and floor colour of a path joint. The doors follow the last
 * direction stored in ObstaclePathScript5.LastForward, and the floor follows the saved RuinTrial
 * count.
 */
using UnityEngine;

public class CliffJointScript : MonoBehaviour
{
    public GameObject floorRed;
    public GameObject floorBlue;
    public GameObject floorGreen;
    public GameObject doorLeft;
    public GameObject doorRight;
    public GameObject doorFront;
    public GameObject redPathJoint;

    void Awake()
    {
        redPathJoint.SetActive(false);
        // Forward, and any direction other than left or right (handled further down), hides the
        // front door and keeps both side doors.
        if (ObstaclePathScript5.LastForward == Vector3.forward)
        {
            doorFront.SetActive(false);
            doorLeft.SetActive(true);
            doorRight.SetActive(true);
        }
        // Coming from the left hides the right door; coming from the right hides the left door.
        if (ObstaclePathScript5.LastForward == Vector3.left)
        {
            doorFront.SetActive(true);
            doorLeft.SetActive(true);
            doorRight.SetActive(false);
        }
        if (ObstaclePathScript5.LastForward == Vector3.right)
        {
            doorFront.SetActive(true);
            doorLeft.SetActive(false);
            doorRight.SetActive(true);
        }
        // The RuinTrial checks don't overlap: above 4 and below 2 give red, 4 gives blue, 2 gives
        // green, and 3 gives red plus the extra red path joint, which stays hidden in every other
        // case.
        if (PlayerPrefs.GetInt("RuinTrial") > 4)
        {
            floorRed.SetActive(true);
            floorBlue.SetActive(false);
            floorGreen.SetActive(false);
        }
        if (PlayerPrefs.GetInt("RuinTrial") == 4)
        {
            floorRed.SetActive(false);
            floorBlue.SetActive(true);
            floorGreen.SetActive(false);
        }
        if (PlayerPrefs.GetInt("RuinTrial") == 3)
        {
            floorRed.SetActive(true);
            floorBlue.SetActive(false);
            floorGreen.SetActive(false);
            redPathJoint.SetActive(true);
        }
        if (PlayerPrefs.GetInt("RuinTrial") == 2)
        {
            floorRed.SetActive(false);
            floorBlue.SetActive(false);
            floorGreen.SetActive(true);
        }
        if (ObstaclePathScript5.LastForward != Vector3.forward && ObstaclePathScript5.LastForward != Vector3.left && ObstaclePathScript5.LastForward != Vector3.right)
        {
            doorFront.SetActive(false);
            doorLeft.SetActive(true);
            doorRight.SetActive(true);
        }
        if (PlayerPrefs.GetInt("RuinTrial") < 2)
        {
            floorRed.SetActive(true);
            floorBlue.SetActive(false);
            floorGreen.SetActive(false);
        }
    }
}
