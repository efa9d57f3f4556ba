/*
 * Removes its own object on the first frame it finds itself parented; the inspector's assemble
 * choice is copied into componentName once in Awake.
 */
using UnityEngine;

class ComponentAssembler : MonoBehaviour
{
    public enum Assemble
    {
        Vehicle, Equipment, Control, Core
    }
    enum variableName
    {
        vehicleScript, equipScript, controllerScript, coreScript
    }

    public Assemble assemble;
    bool boundToBody;
    Assemble componentName;
    void Awake()
    {
        // Later inspector changes to assemble don't reach componentName.
        componentName = assemble;
    }
    /// <summary>
    /// The object destroys itself once it is parented.
    /// </summary>
    void Update()
    {
        if (transform.parent != null && !boundToBody)
        {
            boundToBody = true;
        }
        if (boundToBody)
        {
            Destroy(gameObject);
        }
    }
}
