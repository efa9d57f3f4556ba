/*
 * When the object named AshesDestroy enters, this plays an effect and spawns AshesStage3 at its
 * position, then destroys both objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AshesFallTrigger : MonoBehaviour {
    public GameObject DestroyEffect, AshesStage3;
    bool done;

    void OnTriggerEnter(Collider col) {
        // done guards against more enter events arriving before the deferred Destroy takes effect.
        if(col.name == "AshesDestroy" && done == false) {
            done = true;
            if(DestroyEffect != null) {
                DestroyEffect.transform.position = col.transform.position;
                Instantiate(DestroyEffect);
            }
            AshesStage3.transform.position = col.transform.position;
            Instantiate(AshesStage3);
            Destroy(col.gameObject);
            Destroy(gameObject);
        }
    }
}
