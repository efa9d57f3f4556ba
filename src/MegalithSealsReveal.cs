/*
 * Handles the one-shot Character3.bringMegalithsUp flag: it activates SealsToReveal, clears the
 * flag, and after about five seconds snaps the seals to SealsPosition in local space.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MegalithSealsReveal : MonoBehaviour
{
    private float timer = 5f;
    public Vector3 SealsPosition = new Vector3(0f, -0.045f, 0.0f);

    public GameObject SealsToReveal;
    private bool sealsSet = false;

    private void FixedUpdate()
    {
        if (Character3.bringMegalithsUp)
        {
            SealsToReveal.SetActive(true);
            Character3.bringMegalithsUp = false;
            this.sealsSet = true;
            timer = 5f;
        }

        // The countdown runs only while the seals are away from SealsPosition.
        if (timer>0f && this.sealsSet && this.SealsToReveal.transform.localPosition != this.SealsPosition)
        { 
            this.timer -= Time.deltaTime;
        }

        if (timer <= 0f)
        {

            this.SealsToReveal.transform.localPosition = this.SealsPosition;

        }


    }

}
