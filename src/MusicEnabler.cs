/*
 * Each frame, turns the AudioSource on only while the saved MusicEnabled preference is above zero.
 * With nothing saved the read gives 0, so the music stays off.
 */
using UnityEngine;

public class MusicEnabler : MonoBehaviour
{

    AudioSource audioSource;

    void Update()
    {
        if (audioSource == null) {
            audioSource = GetComponent<AudioSource>();
        }

        if (PlayerPrefs.GetInt("MusicEnabled") > 0) {
            audioSource.enabled = true;
        } else {
            audioSource.enabled = false;
        }
    }
}
