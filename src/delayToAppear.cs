/*
 * Hides hiddenObject on wake, counts delay down in fixed time steps, then activates it; with no
 * hiddenObject it does nothing.
 */
using UnityEngine;

public class delayToAppear : MonoBehaviour
{
    public float delay;
    public GameObject hiddenObject;
 
    void Awake()
    {
        if (hiddenObject != null)
        {
            hiddenObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }

        if (delay <= 0 && hiddenObject != null)
        {
            hiddenObject.SetActive(true);
        }
    }
}
