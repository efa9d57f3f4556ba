/*
 * Shows this object's renderer only while Character3.TellingStory and ContextScript.spikes are
 * both true, and hides it otherwise, checking every frame.
 */
using UnityEngine;

public class MonocerosAsterismOnStory : MonoBehaviour
{
    private Renderer render1;
    
    private void Awake()
    {
        render1 = gameObject.GetComponent<Renderer>();
    }

    private void Update()
    {
        // The renderer is looked up again each frame until one is found, so a missing one at Awake
        // is not final.
        if (render1 == null)
        {
            render1 = gameObject.GetComponent<Renderer>();
        }
        
        if (Character3.TellingStory && ContextScript.spikes)
        {
            if (render1 != null)
            {
                render1.enabled = true;
            }
        }
        else
        {
            if (render1 != null)
            {
                render1.enabled = false;
            }
        }
    }
}
