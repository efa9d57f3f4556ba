/*
 * Marks which pattern areas the player has just entered by setting PatternBreaker's static flags,
 * one per enabled box, for PatternBreaker.Update to consume and clear. A trigger with several
 * boxes ticked sets several flags at once.
 */
using UnityEngine;

public class PatternAreaTrigger : MonoBehaviour
{
    public bool area1;
    public bool area2;
    public bool area3;
    public bool area4;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (area1 == true || area2 == true || area3 == true || area4 == true)
            {
                if (area1 == true)
                {
                    PatternBreaker.Area1Trigger = true;
                }

                if (area2 == true)
                {
                    PatternBreaker.Area2Trigger = true;
                }

                if (area3 == true)
                {
                    PatternBreaker.Area3Trigger = true;
                }

                if (area4 == true)
                {
                    PatternBreaker.Area4Trigger = true;
                }

            }
        }
    }
}
