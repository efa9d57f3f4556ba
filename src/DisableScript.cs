/*
 * Deactivates this object Timer seconds after it becomes active, then reloads the countdown so the
 * next activation lasts Timer seconds again.
 */
using UnityEngine;

public class DisableScript : MonoBehaviour
{

    public float Timer;
    float Count;
    public bool getTheMaterial = true;
    Material material;
    private void Awake()
    {
        Count = Timer;
        if (getTheMaterial)
        {
            // getTheMaterial must stay true for the three SingularityDissolve objects, because
            // only then is material set.
            material = GetComponent<Renderer>().material;
        }

    }
    private void FixedUpdate()
    {
        if (Count > 0)
        {
            Count -= Time.deltaTime;
        }

        if (Count <= 0)
        {
            Count = Timer;
            if (name == "SingularityDissolve1" || name == "SingularityDissolve2" || name == "SingularityDissolve3")
            {
                // Resets the dissolve amount so the effect starts from 0 when the object is shown
                // again.
                material.SetFloat("_amount", 0);
            }
            gameObject.SetActive(false);
        }
    }
}
