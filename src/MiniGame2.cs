/*
 * A timed key-press minigame driven by static flags on Character3. While miniGame is on, Update
 * opens a round by picking one of the first three prompts, showing it unless AutoQteEnabled is
 * set, and closing the round. It also records a matching key press when extraMiniGame is set.
 * FixedUpdate runs the countdown and turns a recorded press into a correct answer that opens the
 * next round, or ends the game with spellFail when time runs out. Four correct answers finish it
 * with rewards and, in the extra variant, remove ToDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGame2 : MonoBehaviour
{
    public List<GameObject> Button = new List<GameObject>();

    public List<string> ButtonPressed = new List<string>();
    private int ran;
    private int correctAnswers = 0;
    private float timer = 2f;
    private bool next = true;
    private bool keyPressed = false;
    public GameObject EnergyBig;
    public GameObject ToDestroy;
    public GameObject DestroyEffect;
    public AudioClip correctSound;
    public AudioClip failSound;
    public AudioClip completedSound;
    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Character3.miniGame && timer > 0 && next)
        {
            if (correctAnswers < 4)
            {
                next = false;
                // Each prompt gets one second; the starting value of 2 only lets the first round
                // open.
                timer = 1;
                // The integer Random.Range excludes its upper bound, so only entries 0, 1 and 2 of
                // Button and ButtonPressed are ever used.
                ran = Random.Range(0, 3);
                if (PlayerPrefs.GetInt("AutoQteEnabled") == 0)
                {
                    Instantiate(Button[ran]);
                }
            }            
        }

        // Key presses are read here, every frame, and handled in the next physics step.
        if (Character3.extraMiniGame && !next && Input.anyKey)
        {
            // In auto mode any held key counts, but Input.anyKey must still be true.
            if (Input.GetKeyDown(ButtonPressed[ran]) || PlayerPrefs.GetInt("AutoQteEnabled") > 0)
            {
                keyPressed = true;
            }
        }

        // Completion plays its sound, spawns six EnergyBig copies at this position, and then
        // resets the state.
        if(correctAnswers >= 4)
        {
            if(completedSound != null)
            {
                audioSource.PlayOneShot(completedSound, 1f);
            }
            if(EnergyBig != null)
            {
                EnergyBig.transform.position = transform.position;
                for (int i = 0; i < 6; i++)
                {
                    Instantiate(EnergyBig);
                }
            }

            if (Character3.extraMiniGame)
            {
                Character3.miniGame = false;
                Character3.extraMiniGame = false;

                // ToDestroy is removed only when this object has a parent and DestroyEffect is
                // assigned.
                if (transform.parent != null)
                {
                    if (DestroyEffect != null)
                    {
                        Character3.enemyBarrierTimer = 0;
                        DestroyEffect.transform.position = ToDestroy.transform.position;
                        DestroyEffect.transform.localRotation = ToDestroy.transform.rotation;
                        Instantiate(DestroyEffect);
                        Destroy(ToDestroy);
                    }                    
                }                
            }
            ResetValues();
            Character3.miniGame = false;
        }

        // Whenever the flag is off, progress is cleared, so answers never carry over to the next
        // game.
        if (!Character3.miniGame)
        {
            ResetValues();
        }
    }

    void FixedUpdate()
    {
        if (Character3.extraMiniGame)
        {           
            if(!next)
            {
                // Inside FixedUpdate, Time.deltaTime gives the fixed step, so at Unity's default
                // of 0.02 s a one-second prompt lasts 50 steps.
                timer -= Time.deltaTime;
            }            
            if (timer <= 0 && Character3.miniGame)
            {                
                Character3.spellFail = true;
                Character3.miniGame = false; 
                ResetValues();
                if (failSound != null)
                {
                    audioSource.PlayOneShot(failSound, 1f);
                }                
            }
            
            if (keyPressed)
            {                
                // The press is recorded in Update, so one made in a frame without a physics step
                // is still seen here.
                keyPressed = false;
                // A press counts only while a round is open and time remains; it resets the timer
                // and sets next so that Update opens another prompt.
                if (timer > 0 && !next)
                {
                    timer = 1;
                    correctAnswers++;
                    next = true;
                    if (correctSound != null)
                    {
                        audioSource.PlayOneShot(correctSound, 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also clears extraMiniGame, so no key is read and no timer runs until that flag is set again.
    /// </summary>
    private void ResetValues()
    {
        correctAnswers = 0;
        Character3.extraMiniGame = false;
        timer = 2;
        next = true;
        keyPressed = false;
    }
}
