/*
 * Shows the help panel for each of the three spells whose saved PlayerPrefs value is below 1, and
 * hides it otherwise.
 */
using UnityEngine;

public class spellsHelpPainel : MonoBehaviour
{
    public GameObject SingularityHelp;
    public GameObject EventHorizonHelp;
    public GameObject ParticleHelp;

    private void Awake()
    {
        // GetInt returns 0 for a key that is not set, so a fresh save shows all three help panels.
        if (PlayerPrefs.GetInt("EventHorizon") < 1)
        {
            EventHorizonHelp.SetActive(true);
        }
        else
        {
            EventHorizonHelp.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Singularity") < 1)
        {
            SingularityHelp.SetActive(true);
        }
        else
        {
            SingularityHelp.SetActive(false);
        }

        if (PlayerPrefs.GetInt("ParticleBeam") < 1)
        {
            ParticleHelp.SetActive(true);
        }
        else
        {
            ParticleHelp.SetActive(false);
        }
    }
}
