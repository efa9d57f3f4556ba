/*
 * Shows or hides this object's renderer and collider every frame to match the shared
 * Character3.eventHorizonValue flag, either directly or inverted depending on
 * appearWithEventHorizon. Components are looked up in Awake and looked up again in Update for as
 * long as they are missing.
 */
using UnityEngine;

public class Phasing : MonoBehaviour
{
    public bool appearWithEventHorizon;
    private Renderer render1;
    private Collider collider1;

    void Awake()
    {
        render1 = this.gameObject.GetComponent<Renderer>();
        // An object named "hemisphere" never has its collider fetched, so only its visibility is
        // switched and its collision stays as it was.
        if (this.name != "hemisphere")
        {
            collider1 = this.gameObject.GetComponent<Collider>();
        }
    }

    void Update()
    {
        if (render1 == null)
        {
            render1 = this.gameObject.GetComponent<Renderer>();
        }

        if (collider1 == null && this.name != "hemisphere")
        {
            collider1 = this.gameObject.GetComponent<Collider>();
        }

        if (appearWithEventHorizon == true)
        {
            if (render1 != null)
            {
                render1.enabled = Character3.eventHorizonValue;
            }

            if (collider1 != null)
            {
                collider1.enabled = Character3.eventHorizonValue;
            }
        }

        if (appearWithEventHorizon == false)
        {
            if (render1 != null)
            {
                render1.enabled = !Character3.eventHorizonValue;
            }

            if (collider1 != null)
            {
                collider1.enabled = !Character3.eventHorizonValue;
            }
        }
    }
}
