/*
 * A story object that starts story part 29 when the player touches it, then removes itself with an
 * effect. When ContextScript.spikes is set, it spawns its spikes once. It also stays no lower than
 * Character3.ExitPosition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AshesDown : MonoBehaviour {
    private float delay = 2f;
    private bool done, spiked, trigger;
    public GameObject DestroyEffect, Context2, Spike, Spike3;
    Vector3 positionCorrection;

    void FixedUpdate() {
        if(delay > 0) {
            // The 2 second countdown runs only in story part 29 outside story scenes, so it starts
            // after the context opened by the trigger has closed.
            if(Character3.TellingStory == false && PlayerPrefs.GetInt("StoryPart") == 29) {
                delay -= Time.deltaTime;
            }
        }
        if(ContextScript.spikes) {
            if(spiked == false) {
                spiked = true;
                if(Spike != null) {
                    Spike.transform.position = Character3.playerPosition;
                    Instantiate(Spike);
                }
                if(Spike3 != null) {
                    Spike3.transform.position = Vector3.zero;
                    // With its position zeroed, the child copy sits at this object's origin.
                    Instantiate(Spike3, transform);
                }
            }
        }
        // Reads as (not telling and part 29) or dissolve, and it still needs the player trigger to
        // have fired. done keeps the effect and Destroy to a single run.
        if(Character3.TellingStory == false && PlayerPrefs.GetInt("StoryPart") == 29 || ContextScript.dissolve) {
            if(trigger == true) {
                if(delay <= 0) {
                    if(done == false) {
                        done = true;
                        ContextScript.dissolve = false;
                        if(DestroyEffect != null) {
                            DestroyEffect.transform.position = transform.position;
                            Instantiate(DestroyEffect);
                        }
                        Destroy(gameObject);
                    }
                }
            }
        }
        // If this object sinks below the exit height, it is lifted to 1 unit above it and aligned
        // with the exit on x; z is kept.
        if(transform.position.y < Character3.ExitPosition.y) {
            positionCorrection = transform.position;
            positionCorrection.y = Character3.ExitPosition.y + 1;
            positionCorrection.x = Character3.ExitPosition.x;
            transform.position = positionCorrection;
        }
    }

    void OnTriggerStay(Collider col) {
        if(col.tag == "Player") {
            // The trigger fires once, and only when Character3 asks for a check or LastMiniGame is
            // positive. It resets the delay to 2 seconds.
            if(Character3.checkOnAshes || PlayerPrefs.GetInt("LastMiniGame") > 0) {
                if(trigger == false) {
                    if(Character3.TellingStory == false) {
                        Character3.checkOnAshes = false;
                        trigger = true;
                        StoryPart(29);
                        delay = 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saves the story part and opens the context only when no story is running and a Context2
    /// prefab is assigned.
    /// </summary>
    void StoryPart(int part) {
        if(Character3.TellingStory == false) {
            if(Context2 != null) {
                PlayerPrefs.SetInt("StoryPart", part);
                Character3.TellingStory = true;
                Instantiate(Context2);
            }
        }
    }
}
