/*
 * Each frame shows CorruptedComet when Character3.hasCorruptedComet is set, and shows MoonShield
 * only when the MoonShield pref equals exactly 1; otherwise it hides each.
 */
using UnityEngine;

public class MoonShieldTest : MonoBehaviour
{
    public GameObject CorruptedComet, MoonShield;
    
    void Update()
    {
        if (Character3.hasCorruptedComet)
        {
            CorruptedComet.SetActive(true);
        }

        else
        {
            CorruptedComet.SetActive(false);
        }

        if (PlayerPrefs.GetInt("MoonShield") == 1)
        {
            MoonShield.SetActive(true);
        }
        else
        {
            MoonShield.SetActive(false);
        }
    }
}
