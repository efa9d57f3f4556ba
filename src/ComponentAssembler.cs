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
    /// <summary>
    /// Stores the chosen kind at wake; later inspector changes are not picked up.
    /// </summary>
    void Awake()
    {
        componentName = assemble;
    }
    /// <summary>
    /// Lowercase name, so Unity never calls this as a frame update; the object destroys itself once
    /// parented only if something calls it.
    /// </summary>
    void update()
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
