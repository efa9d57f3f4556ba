/*
 * Spawns the Eyecatcher prefab at this object's position and rotation in one of several modes
 * chosen by its flags. In Awake, a first eyecatcher spawns when the Music preference is below 1. A
 * hidden-tower one spawns when the saved start Z is exactly 796 and Completed is 0. In Update, a
 * plain one spawns when Character3.showPuzzle is set, and a story one spawns when StoryPart equals
 * storyPart while showPuzzle is set and the camera's eyecatcher timer is running.
 */
using UnityEngine;

public class EyeCatcherScript : MonoBehaviour {
    public GameObject Eyecatcher;
    public bool firstEyecatcher;
    public bool HiddenTowerEyeCatcher;

    public bool PartOfStory;
    public int storyPart;

    private void Awake() {
        if (firstEyecatcher && PlayerPrefs.GetInt("Music") < 1) {
            Eyecatcher.transform.position = transform.position;
            Eyecatcher.transform.rotation = transform.rotation;
            Instantiate(Eyecatcher);
        }
        if (firstEyecatcher == false && HiddenTowerEyeCatcher && PlayerPrefs.GetFloat("StartPositionZ") == 796f && PlayerPrefs.GetInt("Completed") == 0) {
            Eyecatcher.transform.position = transform.position;
            Eyecatcher.transform.rotation = transform.rotation;
            Instantiate(Eyecatcher);
        }
    }

    private void Update() {
        if (PartOfStory == false && Character3.showPuzzle && firstEyecatcher == false && HiddenTowerEyeCatcher == false) {
            Eyecatcher.transform.position = transform.position;
            Eyecatcher.transform.rotation = transform.rotation;
            Instantiate(Eyecatcher);
            // Clearing the flag limits this to one spawn per request.
            Character3.showPuzzle = false;
        }
        if (PartOfStory && PlayerPrefs.GetInt("StoryPart") == storyPart && Character3.showPuzzle &&
            CameraFollow3.EyecatcherTimer > 0f) {
            if (PlayerPrefs.GetInt("StoryPart") == storyPart) {
                // Advancing StoryPart makes the outer check fail on the next frame, which keeps
                // the story eyecatcher to one spawn; showPuzzle itself is left set.
                PlayerPrefs.SetInt("StoryPart", storyPart + 1);
            }
            Eyecatcher.transform.position = transform.position;
            Eyecatcher.transform.rotation = transform.rotation;
            Instantiate(Eyecatcher);
        }
    }
}
