/*
 * When the object wakes, it rolls a random number and turns on one of three objects: a dark spike,
 * a red container or a big red container. Activate first turns all three off, so only the chosen
 * object stays active.
 */
using UnityEngine;

public class EnergyBoxRandomizedContainer : MonoBehaviour {
    public GameObject ContainerRed;
    public GameObject ContainerBigRed;
    public GameObject DarkSpike;

    private void Awake() {
        // The integer Range excludes its maximum, giving 0 to 40. Rolls 0 to 5 pick the spike, 6
        // to 38 the red container and 40 the big red container.
        int randomNumber = Random.Range(0, 41);
        if (randomNumber <= 5) { Activate(DarkSpike); }
        if (randomNumber > 5 && randomNumber < 39) { Activate(ContainerRed); }
        if (randomNumber > 39) { Activate(ContainerBigRed); }
    }

    /// <summary>
    /// Null checks let any of the three slots be left empty in the inspector.
    /// </summary>
    private void Activate(GameObject objectToActivate) {
        if (ContainerBigRed != null) {
            ContainerBigRed.SetActive(false);
        }
        if (DarkSpike != null) {
            DarkSpike.SetActive(false);
        }
        if (ContainerRed != null) {
            ContainerRed.SetActive(false);
        }
        if (objectToActivate != null) {
            objectToActivate.SetActive(true);
        }
    }
}
