/*
 * Stores the most recently awakened instance in a static field, so that PhasingEffectFunction can
 * spawn the effect prefab at that instance's position from anywhere. Until an instance has woken,
 * the call does nothing.
 */
using UnityEngine;

public class PhasingEffectScript : MonoBehaviour
{
    public GameObject PhasingEffect;
    public static PhasingEffectScript Instance;

    void Awake()
    {
        Instance = this;
    }

    public static void PhasingEffectFunction()
    {
        if (Instance != null && Instance.PhasingEffect != null)
        {
            Instance.PhasingEffect.transform.position = Instance.transform.position;
            Instantiate(Instance.PhasingEffect);
        }
    }
}
