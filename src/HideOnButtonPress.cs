/*
 * Hides this object while "Next" or "Jump" is held, each button counting only when its flag is
 * set.
 */
using UnityEngine;

public class HideOnButtonPress : MonoBehaviour
{
    public bool nextButtonToHide;
    public bool jumpButtonToHide;

    // Update is called once per frame
    void Update()
    {
        if ((Input.GetButton("Next") && nextButtonToHide) || (Input.GetButton("Jump") && jumpButtonToHide))
        {
            gameObject.SetActive(false);
        }
    }
}
