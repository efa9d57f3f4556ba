/*
 * Picks a ruin prefab from the RuinTrial preference and spawns it here facing world forward. Above
 * 4 it uses the final ruin, values 4, 3 and 2 use their own ruins, and anything lower spawns none.
 * When afterBossDefeated is set, each pick also sets StoryPart, marks Character3.TellingStory and
 * spawns Context2. For example, RuinTrial 3 gives Ruin3 and StoryPart 15.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalObjectSpawner : MonoBehaviour {
    public bool afterBossDefeated;
    public GameObject Ruin2;
    public GameObject Ruin3;
    public GameObject Ruin4;
    public GameObject FinalRuin;
    public GameObject Context2;
    private GameObject RuinObject;

    private void Awake() {
        if (PlayerPrefs.GetInt("RuinTrial") > 4) {
            RuinObject = FinalRuin;
            StoryParts(12);
        }
        if (PlayerPrefs.GetInt("RuinTrial") == 4) {
            RuinObject = Ruin4;
            StoryParts(14);
        }
        if (PlayerPrefs.GetInt("RuinTrial") == 3) {
            RuinObject = Ruin3;
            StoryParts(15);
        }
        if (PlayerPrefs.GetInt("RuinTrial") == 2) {
            RuinObject = Ruin2;
            StoryParts(13);
        }
        if (RuinObject != null) {
            RuinObject.transform.position = transform.position;
            RuinObject.transform.forward = Vector3.forward;
            Instantiate(RuinObject);
        }
    }

    private void StoryParts(int part) {
        if (afterBossDefeated) {
            PlayerPrefs.SetInt("StoryPart", part);
            Character3.TellingStory = true;
            Instantiate(Context2);
        }
    }
}
