/*
 * Adds up the four saved Ruin counters and leaves at most one of the four statue objects active. A
 * total below 2, exactly 2, exactly 3 or above 3 each picks a different statue.
 */
using UnityEngine;

public class PillarStatue : MonoBehaviour
{
    public GameObject EarthPony;
    public GameObject Pegasus;
    public GameObject Unicorn;
    public GameObject Alicorn;
    private int ruins;

    void Awake()
    {
        // GetInt returns 0 for a key that was never saved; for example, Ruin1 = 1 and Ruin3 = 1
        // give a total of 2, which shows Pegasus.
        ruins = PlayerPrefs.GetInt("Ruin1") + PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4");
        // Every statue is switched off first, so only the one chosen below ends up active,
        // whatever state the scene had them in.
        if (EarthPony != null)
        {
            EarthPony.SetActive(false);
        }
        if (Pegasus != null)
        {
            Pegasus.SetActive(false);
        }
        if (Unicorn != null)
        {
            Unicorn.SetActive(false);
        }
        if (Alicorn != null)
        {
            Alicorn.SetActive(false);
        }

        if (ruins < 2 && EarthPony != null)
        {
            EarthPony.SetActive(true);
        }
        if (ruins == 2 && Pegasus != null)
        {
            Pegasus.SetActive(true);
        }
        if (ruins == 3 && Unicorn != null)
        {
            Unicorn.SetActive(true);
        }
        if (ruins > 3 && Alicorn != null)
        {
            Alicorn.SetActive(true);
        }
    }
}
