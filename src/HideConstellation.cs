using UnityEngine;

public class HideConstellation : MonoBehaviour
{
    public float timer = 5;
    public GameObject ReferenceObject;
    public bool phoenix;

    void FixedUpdate()
    {
        // During the story this shows the constellation's first child only if Ashes has the
        // darkspike.
        if (Character3.TellingStory && phoenix) {
            if (Ashes.darkspike) { // If Ashes got the darkspike from the boss arena, this constellation will also have the dark star
                transform.GetChild(0).gameObject.SetActive(true);
            } else {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        if (timer > 0) {
            // The countdown pauses while ReferenceObject is active.
            if (ReferenceObject == null || !ReferenceObject.activeInHierarchy) { // Allow the objects to stay longer
                timer -= Time.deltaTime;
            }
        }

        // Stays visible while the story is being told, even after the timer expires.
        if (timer <= 0 && !Character3.TellingStory) {
            gameObject.SetActive(false);
        }        
    }
}
