/*
 * Breaks the plate on the first hit from a collider named "AshesAttack" or tagged "PlayerAttack",
 * spawning DestroyEffect where the plate was.
 */
using UnityEngine;

public class HexPlate : MonoBehaviour
{
    bool done;
    public GameObject DestroyEffect;

    void OnTriggerEnter(Collider col) {
        // Destroy only takes effect at the end of the frame, so done stops a second hit in that
        // frame from spawning another effect.
        if (!done && (col.name == "AshesAttack" || col.tag == "PlayerAttack")) {
            done = true;
            DestroyEffect.transform.position = transform.position;
            Instantiate(DestroyEffect);
            Destroy(gameObject);
        }
    }
}
