/*
 * Shows or hides ObjectToHide each frame based on ReferenceObject. With trackActiveState, it
 * simply takes the opposite of the reference's active state. Otherwise a missing or inactive
 * reference shows it, reversed by inverted. cyclic and checkRefRender hide it while the reference
 * is active, or when its Renderer is off. Later checks overwrite earlier ones.
 */
using UnityEngine;

public class AlternateActiveState : MonoBehaviour
{
    public GameObject ReferenceObject;
    public GameObject ObjectToHide;
    public bool inverted;
    public bool cyclic;
    public bool checkRefRender;
    public bool trackActiveState;
    public bool HideObjectAtStart = true;

    private void Awake()
    {
        // Sets the starting state before the first Update.
        if (HideObjectAtStart == false)
            ObjectToHide.SetActive(true);
        else
            ObjectToHide.SetActive(false);
    }

    private void Update()
    {
        if (trackActiveState && ReferenceObject != null && ObjectToHide != null)
            ObjectToHide.gameObject.SetActive(!ReferenceObject.activeInHierarchy);
        else
        {
            if (ReferenceObject == null || !ReferenceObject.activeInHierarchy)
            {
                if (!inverted)
                    ObjectToHide.gameObject.SetActive(true);
                if (inverted)
                    ObjectToHide.gameObject.SetActive(false);
            }

            if (cyclic)
            {
                if (ReferenceObject != null && ReferenceObject.activeInHierarchy)
                {
                    if (!inverted)
                        ObjectToHide.gameObject.SetActive(false);
                    if (inverted)
                        ObjectToHide.gameObject.SetActive(true);
                }
            }

            if (checkRefRender)
            {
                if (ReferenceObject != null && ReferenceObject.activeInHierarchy)
                    if (!ReferenceObject.GetComponent<Renderer>().enabled)
                    {
                        if (!inverted)
                            ObjectToHide.gameObject.SetActive(false);
                        if (inverted)
                            ObjectToHide.gameObject.SetActive(true);
                    }
            }
        }
    }
}
