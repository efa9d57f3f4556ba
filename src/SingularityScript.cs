/*
 * While Character3's singularity timer runs, Breakable colliders other than the four activators
 * get a destroy effect spawned on them, and Energy is moved to a random spot near them.
 */
using UnityEngine;

public class SingularityScript : MonoBehaviour
{
    private float delayTimer;
    private Vector3 shardsPos;
    private Vector3 randomVector;
    public GameObject DestroyEffect;
    public GameObject Energy;

    private void FixedUpdate()
    {
        if (delayTimer > 0)
            delayTimer -= Time.deltaTime;
    }

    private void OnTriggerStay(Collider col)
    {
        if (Character3.singularityTimer > 0 && col.tag == "Breakable" && col.name != "Activator1" && col.name != "Activator2" && col.name != "Activator3" && col.name != "Activator4" && delayTimer <= 0)
        {
            // Limits the effect to once per 0.1 seconds across all colliders in this trigger.
            delayTimer = 0.1f;
            DestroyEffect.transform.position = col.transform.position;
            Instantiate(DestroyEffect);
            randomVector.x = Random.Range(-10, 10);
            randomVector.y = Random.Range(-10, 10);
            randomVector.z = Random.Range(-10, 10);
            Energy.transform.position = col.transform.position + randomVector;
        }
    }
}
