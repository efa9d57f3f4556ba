/*
 * Scales the object by rate each frame until its X scale passes originalScaleX. A positive rate
 * starts from 0.01 and grows: with a rate of 0.1 and a target of 1, it stops after 10 frames at
 * 1.01.
 */
using UnityEngine;

public class Growth : MonoBehaviour
{
    public float rate = 1;
    bool implode;
    public float originalScaleX = 1;

    void Awake()
    {
        if (rate < 0) {
            implode = true;
        }

        if (!implode) {
            transform.localScale = Vector3.one * 0.01f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if ((implode == true && transform.localScale.x > originalScaleX) || (implode == false && transform.localScale.x < originalScaleX)) {
            // No growth while the game is paused.
            if (Time.timeScale > 0f) {
                transform.localScale += Vector3.one * rate;
            }
        }
    }
}
