/*
 * Each frame recolours this object's renderer by its distance to the player: beyond 30 units the
 * original material, above 21 up to 30 the counterable one, and 21 or closer the deflectable one.
 * The distance is measured first so the three checks share one value, and at most one band
 * matches.
 */
using UnityEngine;

public class DeflectableColorControl : MonoBehaviour
{
    public Material originalColor;
    public Material counterableColor;
    public Material deflectableColor;
    Renderer thisRenderer;
    float counterableDistance = 30;
    float deflectableDistance = 21;
    float distanceToPlayer;

    void Awake()
    {
        thisRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        CheckDistanceToPlayer();
        SetOriginalColorIfPlayerIsTooFar();
        SetCounterableColorIfPlayerIsInCounterableRange();
        SetDeflectableColorIfPlayerIsClose();
    }

    void CheckDistanceToPlayer()
    {
        distanceToPlayer = Vector3.Distance(transform.position, Character3.playerPosition);
    }

    void SetOriginalColorIfPlayerIsTooFar()
    {
        // Each check skips the assignment when the renderer already shows that material, so it is
        // not reassigned every frame.
        if (distanceToPlayer > counterableDistance && thisRenderer.sharedMaterial != originalColor)
        {
                thisRenderer.material = originalColor;
        }
    }

    void SetCounterableColorIfPlayerIsInCounterableRange()
    {
        if (distanceToPlayer <= counterableDistance && distanceToPlayer > deflectableDistance && thisRenderer.sharedMaterial != counterableColor)
        {
                thisRenderer.material = counterableColor;                        
        }
    }

    void SetDeflectableColorIfPlayerIsClose()
    {
        if (distanceToPlayer <= deflectableDistance && thisRenderer.sharedMaterial != deflectableColor)
        {
                thisRenderer.material = deflectableColor;
        }
    }
}
