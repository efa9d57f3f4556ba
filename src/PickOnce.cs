/*
 * On wake, destroys a spawned pickup or container when the PlayerPrefs key paired with its clone
 * name is above zero. Keys that were never saved read as 0, so the object stays.
 */
using UnityEngine;

public class PickOnce : MonoBehaviour
{
    void Awake()
    {
        // && binds tighter than ||, so each line is a separate key-and-names pair; for example,
        // BinaryStar above zero removes both clones named on that line.
        if (PlayerPrefs.GetInt("StarCluster") > 0 && (this.name == "StarCluster(Clone)" || this.name == "starClusterContainer(Clone)") ||
            PlayerPrefs.GetInt("EnergyBound") > 0 && (this.name == "EnergyBound(Clone)" || this.name == "energyBoundContainer(Clone)") ||
            PlayerPrefs.GetInt("Massive") > 0 && (this.name == "Massive(Clone)" || this.name == "hyperMassiveContainer(Clone)") ||
            PlayerPrefs.GetInt("BinaryStar") > 0 && (this.name == "BookOfKnowledge(Clone)" || this.name == "InstantDisplaceContainer(Clone)"))
        {
            Destroy(this.gameObject);
        }
    }
}
