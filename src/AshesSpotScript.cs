/*
 * Spot markers that publish themselves as Ashes.AshesSpot, depending on the follow and cliff
 * flags.
 */
using UnityEngine;

public class AshesSpotScript : MonoBehaviour
{
    public bool firstSpot;
    public bool cliffSpot;

    void Awake() {
        // A spot under the Player is never called on awake; the spot must have a parent.
        if(transform.parent.tag == "Player") {
            callAshesHereOnAwake = false;
        }
        if(callAshesHereOnAwake) {
            Ashes.followPlayer = false;
        }
        if(cliffSpot) {
            Ashes.goToCliffSpot = true;
        }
    }

    void Update() {
        if(!cliffSpot && !Ashes.goToCliffSpot) {
            // A non-cliff spot claims the companion when its own flag and followPlayer differ: a
            // player-attached spot while following, or a placed spot while not following.
            if(callAshesHereOnAwake == false && Ashes.followPlayer == true ||
            callAshesHereOnAwake == true && Ashes.followPlayer == false) {
                Ashes.AshesSpot = gameObject;
            }
            if(firstSpot == true && PlayerPrefs.GetInt("AccretionDisk") > 0) {
                Destroy(gameObject);
            }
        }
        // A cliff spot overrides following and keeps claiming the companion while goToCliffSpot is
        // set.
        if(cliffSpot && Ashes.goToCliffSpot) {
            Ashes.followPlayer = false;
            Ashes.AshesSpot = gameObject;
        }
    }
    public bool callAshesHereOnAwake = true;
}
