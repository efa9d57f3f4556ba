using UnityEngine;

public class HexPlate : MonoBehaviour
{
    bool done;
    public GameObject DestroyEffect;

    void OnTriggerEnter(Collider col) {
        // && binds before ||, so done only blocks AshesAttack hits. A PlayerAttack hit always
        // triggers.
        if (!done && col.name == "AshesAttack" || col.tag == "PlayerAttack") {
            done = true;
            DestroyEffect.transform.position = transform.position;
            Instantiate(DestroyEffect);
            Destroy(gameObject);
        }
    }
}
