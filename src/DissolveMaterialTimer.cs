/*
 * Drives a material's "_amount" value between 0 and 1 at 1/1.25 per second, so a full change takes
 * 1.25 seconds. Forward mode rises from 0 and reverse mode falls from 1, both after delay expires.
 * Singularity objects rise only while Character3.singularityLimit is positive and
 * Character3.singularityTimer has run out, and snap back to 0 once the limit is gone. Optional
 * sounds play either once on wake or, for ashes, once after delayForSound.
 */
using UnityEngine;

public class DissolveMaterialTimer : MonoBehaviour
{

    private float count;
    public bool reverse;
    public bool oscilating;
    public bool sound;
    public bool singularity;
    public bool isAshes;
    public float delay;
    public float delayForSound;
    public AudioClip sound1;
    public AudioClip sound2;
    public AudioClip sound3;
    public AudioClip sound4;
    Material material;
    AudioSource audioSource;
    private void Awake()
    {
        count = 0;
        material = GetComponent<Renderer>().material;
        if (sound)
        {
            audioSource = GetComponent<AudioSource>();
            if (isAshes == false)
            {
                // The integer overload of Random.Range excludes its upper bound, so randomCoin is
                // 1, 2 or 3.
                int randomCoin = Random.Range(1, 4);
                if (randomCoin == 1 && sound1 != null)
                {
                    audioSource.PlayOneShot(sound1, 1);
                }
                if (randomCoin == 2 && sound2 != null)
                {
                    audioSource.PlayOneShot(sound2, 1);
                }
                if (randomCoin == 3 && sound3 != null)
                {
                    audioSource.PlayOneShot(sound3, 1);
                }
                if (randomCoin == 4 && sound4 != null)
                {
                    audioSource.PlayOneShot(sound4, 1);
                }
            }



        }
        if (reverse == false)
        {
            material.SetFloat("_amount", 0);
            count = 0;
        }
        if (reverse == true)
        {
            material.SetFloat("_amount", 1);
            count = 1;
        }
    }

    void FixedUpdate()
    {

        if (delayForSound > 0)
        {
            delayForSound -= Time.deltaTime;
        }
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }

        // Ashes play sound1 and sound2 together one time; clearing sound stops this block from
        // repeating.
        if (sound && delayForSound <= 0 && sound1 != null && sound2 != null && isAshes == true)
        {
            audioSource.PlayOneShot(sound1, 1);
            audioSource.PlayOneShot(sound2, 0.8f);
            sound = false;
        }


        // count can pass 1 slightly, for example 0.99 plus one step, so the check uses >= 1 before
        // resetting to 0.
        if (singularity && Character3.singularityLimit <= 0 && count >= 1)
        {
            count = 0;
            material.SetFloat("_amount", 0);
        }

        if (count < 1 && reverse == false && singularity && Character3.singularityLimit > 0 && Character3.singularityTimer <= 0)
        {
            // Each fixed step adds deltaTime/1.25, so at 0.02 s a step adds 0.016 and reaching 1
            // takes about 63 steps.
            count += Time.deltaTime / 1.25f;
            material.SetFloat("_amount", count);
        }

        if (count < 1 && reverse == false && !singularity && delay <= 0)
        {
            count += Time.deltaTime / 1.25f;
            material.SetFloat("_amount", count);
        }

        if (count > 0 && reverse == true && delay <= 0)
        {
            count -= Time.deltaTime / 1.25f;
            material.SetFloat("_amount", count);
        }


        // Flipping reverse above 0.5 and back below 0.3 keeps count bouncing in roughly that band
        // instead of running to 0 or 1.
        if (oscilating == true)
        {
            if (count > 0.5f)
            {
                reverse = true;
            }
            if (count < 0.3f)
            {
                reverse = false;
            }
        }
    }
}
