/*
 * Turns on the Fire object when a PlayerAttack-tagged particle collision or trigger collider
 * touches this one. LightUp is public, so other code can call it directly.
 */
using UnityEngine;

public class FirePoint : MonoBehaviour {
    public GameObject Fire;

    private void OnParticleCollision(GameObject other) {
        if (other.tag == "PlayerAttack") {
            LightUp();
        }
    }

    private void OnTriggerEnter(Collider col) {
        if (col.tag == "PlayerAttack") {
            LightUp();
        }
    }

    public void LightUp() {
        Fire.SetActive(true);
    }
}
