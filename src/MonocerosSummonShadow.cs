/*
 * Activates exactly one of two shadow objects at Awake, and leaves both untouched if either is
 * unassigned.
 */
using UnityEngine;

public class MonocerosSummonShadow : MonoBehaviour
{
    public GameObject shadow1;
    public GameObject shadow2;

    private void Awake()
    {
        if (shadow1 != null && shadow2 != null)
        {
            // The integer range gives 1 to 4, so shadow1 shows 3 times in 4.
            if (Random.Range(1, 5) <= 3)
            {
                shadow1.SetActive(true);
                shadow2.SetActive(false);
            }
            else
            {
                shadow1.SetActive(false);
                shadow2.SetActive(true);
            }
        }
    }
}
