using System.Linq;
using UnityEngine;

/// <summary>
/// Runs one directional quick-time trial at a ruin or spell spot. The player must answer
/// numberOfQuestions prompts in a row, or the trial fails and starts over from zero.
/// </summary>
public class MiniGameScript : MonoBehaviour
{
    //Determines if Autolyrium magic miniGame is a trial to get an Autolyrium later (passing it without failing returns the magic to player)
    public bool SpellTrial;
    //These bools are true if the player has returned to this Autolyrium Spot and done the Spell Trial, but has not gotten the Spell yet
    public bool lastMiniGame, accretion, particle, eventHorizon, singularity, Ruin1, Ruin2, Ruin3, Ruin4;
    /// <summary>
    /// Stops the same prompt from being spawned again every frame. It is cleared each time a new
    /// prompt is chosen.
    /// </summary>
    private bool messageSent; //Sent message to show a QTE button
    private bool touching; //Player has activated this Autolyrium spot
    private bool gotIt; //Player got the Autolyrium spell from this place
    private bool rewardGiven; //Reward from Autolyrium spell given
    private bool lastReward; //Reward from completing all Autolyriums
    private int correctAnswers; //Number of correct answers/buttons pressed in a row
    private int button; //Number generator chooses which button the player aims for next

    /// <summary>
    /// Ticks down before the answer timer. A fresh trial gets 2 seconds and each correct answer
    /// gets 1, so input read during that pause does not count.
    /// </summary>
    private float delay; //delay after activating spot and passing a QTE before trial can fail

    /// <summary>
    /// Starts true so the first frame of a trial picks a prompt at once.
    /// </summary>
    private bool next = true; //Pass current QTE
    /// <summary>
    /// Starts true so Update stays idle until StartMiniGame clears it.
    /// </summary>
    private bool wrong = true; //Didn't press correct button, check timer and fail the trial
    public int numberOfQuestions = 4; //Number of correct buttons to pass trial
    private float timer = 1f; //Timer to press right button for first time this trial
    private float timerSet = 0.8f; //Reset timer to get more time to press the buttons
    private Vector3 pedestalOffset = new Vector3(0f, 0f, -6f);
    private string ThisRuin; //Stores the name of the Ruin PlayerPref this miniGame handles
    private bool playerInTrigger; //Player is inside the trigger; the button check runs in Update

    private Vector3 direction;
    private Vector3 toTop;

    //Prefabs used to instantiate GUI buttons
    public GameObject StartEffect, WrongEffect, ButtonUp, ButtonDown, ButtonLeft, ButtonRight;
    //UI.Screen Options
    public GameObject OnScreenControler, AccretionDiskPainel, ParticleBeamPainel, EventHorizonPainel, SingularityPainel, Infusable;
    public Joystick DirectionalJoystick;

    public GameObject Reward; //Reward prefab spawned on last QTE

    //Audio Clips
    public AudioClip correctSound,spellCancel,gotItSound;
    private AudioSource audioSource;

    private void Awake()
    {
        correctAnswers = 0;
        toTop = new Vector3(0f, 10f, 0f);

        audioSource = GetComponent<AudioSource>();

        // The LastMiniGame pref goes back to 0 on every load, so this trial can be played again in
        // each session.
        if (lastMiniGame)
        {
            PlayerPrefs.SetInt("LastMiniGame", 0);

            gotIt = false;
            ThisRuin = "LastMiniGame";
        }

        // If more than one Ruin flag is set, the last one checked wins. That one sets both gotIt
        // and ThisRuin.
        if (Ruin1)
        {
            gotIt = PlayerPrefs.GetInt("Ruin1") != 0;
            ThisRuin = "Ruin1";
        }

        if (Ruin2)
        {
            gotIt = PlayerPrefs.GetInt("Ruin2") != 0;
            ThisRuin = "Ruin2";
        }

        if (Ruin3)
        {
            gotIt = PlayerPrefs.GetInt("Ruin3") != 0;
            ThisRuin = "Ruin3";
        }

        if (Ruin4)
        {
            gotIt = PlayerPrefs.GetInt("Ruin4") != 0;
            ThisRuin = "Ruin4";
        }
    }

    private void Update()
    {
        // Showing the Infusable panel is a second way to start, besides the trigger input.
        if (Infusable.activeInHierarchy)
        {
            StartMiniGame();
        }

        if (playerInTrigger && Input.GetButton("Dash") && Input.GetButtonDown("Meteor"))
        {
            StartMiniGame();
        }

        //Allows timer to start timing and different things can happen here and on Fixed Update
        if (delay <= 0 && !wrong && timer > 0 && Character3.miniGame && Time.timeScale == 1)
        {
            // Decoder flags are raised only for ruins whose save pref is still 0.
            if (Ruin1 && PlayerPrefs.GetInt("Ruin1") == 0)
            {
                Character3.Ruin1Decoder = true;
            }
            if (Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0)
            {
                Character3.Ruin2Decoder = true;
            }
            if (Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0)
            {
                Character3.Ruin3Decoder = true;
            }
            if (Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0 && !gotIt)
            {
                Character3.Ruin4Decoder = true;
            }

            if (lastMiniGame && touching)
            {
                Character3.LastRuinDecoder = true;
            }

            if (!gotIt)
            {
                //prepare next question
                if (timer > 0 && next && correctAnswers < numberOfQuestions)
                {
                    //Picks next random button to spawn UI indicator
                    button = Random.Range(0, 15);
                    // Each new prompt resets the window to timerSet, 0.8 seconds. The first value
                    // of 1 is replaced at start, so it is never used.
                    timer = timerSet;
                    next = false;
                    messageSent = false;
                }
                if (button < 4)
                {
                    //Spawns UI button if not already spawned and not auto-answering
                    if (!messageSent)
                    {
                        ShowButton(ButtonUp);
                    }

                    //Correct button pressed
                    if (((Input.GetAxis("Vertical") > 0) && (timer > 0)) || PlayerPrefs.GetInt("AutoQteEnabled") > 0)
                    {
                        CorrectButton();
                    }

                    //Fails by pressing wrong button
                    if ((Input.GetAxis("Vertical") < 0) || (Input.GetAxis("Horizontal") > 0) || (Input.GetAxis("Horizontal") < 0))
                    {
                        WrongButton();
                    }
                }
                if (button >= 4 && button < 8)
                {
                    //Spawns UI button if not already spawned and not auto-answering
                    if (!messageSent)
                    {
                        ShowButton(ButtonDown);
                    }

                    //Correct button pressed
                    if ((timer > 0 && (Input.GetAxis("Vertical") < 0)) || PlayerPrefs.GetInt("AutoQteEnabled") > 0)
                    {
                        CorrectButton();
                    }

                    //Fails by pressing wrong button
                    if ((Input.GetAxis("Vertical") > 0) || (Input.GetAxis("Horizontal") > 0) || (Input.GetAxis("Horizontal") < 0))
                    {
                        WrongButton();
                    }
                }
                if (button >= 8 && button < 12)
                {
                    //Spawns UI button if not already spawned and not auto-answering
                    if (!messageSent)
                    {
                        ShowButton(ButtonRight);
                    }

                    //Correct button pressed
                    if ((Input.GetAxis("Horizontal") > 0 && timer > 0) || PlayerPrefs.GetInt("AutoQteEnabled") > 0)
                    {
                        CorrectButton();
                    }

                    //Fails by pressing wrong button
                    if ((Input.GetAxis("Vertical") < 0) || (Input.GetAxis("Vertical") > 0) || (Input.GetAxis("Horizontal") < 0))
                    {
                        WrongButton();
                    }
                }
                if (button >= 12)
                {
                    //Spawns UI button if not already spawned and not auto-answering
                    if (!messageSent)
                    {
                        ShowButton(ButtonLeft);
                    }

                    //Correct button pressed
                    if ((Input.GetAxis("Horizontal") < 0 && timer > 0) || PlayerPrefs.GetInt("AutoQteEnabled") > 0)
                    {
                        CorrectButton();
                    }

                    //Fails by pressing wrong button
                    if ((Input.GetAxis("Vertical") < 0) || (Input.GetAxis("Horizontal") > 0) || (Input.GetAxis("Vertical") > 0))
                    {
                        WrongButton();
                    }
                }
            }


            //Got it!
            if (correctAnswers >= numberOfQuestions && !gotIt)
            {
                gotIt = true;

                // A spell trial saves progress by flipping the matching Ruin pref from 0 to 1. It
                // also turns on the Reward object in the scene rather than spawning a copy.
                if (SpellTrial)
                {
                    if (accretion)
                    {
                        Character3.accretionGot = true;
                        Ashes.followPlayer = true;
                    }
                    if (particle)
                    {
                        Character3.particleGot = true;
                    }

                    if (eventHorizon)
                    {
                        Character3.eventHorizonGot = true;
                    }
                    if (singularity)
                    {
                        Character3.singularityGot = true;
                    }

                    if (Ruin1 && PlayerPrefs.GetInt("Ruin1") == 0)
                    {
                        PlayerPrefs.SetInt("Ruin1", 1);
                        Character3.ruin1Saved = true;
                    }

                    if (Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0)
                    {
                        PlayerPrefs.SetInt("Ruin2", 1);
                        Character3.ruin2Saved = true;
                    }

                    if (Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0)
                    {
                        PlayerPrefs.SetInt("Ruin3", 1);
                        Character3.ruin3Saved = true;
                    }

                    if (Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0)
                    {
                        PlayerPrefs.SetInt("Ruin4", 1);
                        Character3.ruin4Saved = true;
                    }

                    if (Reward != null && !rewardGiven)
                    {
                        rewardGiven = true;
                        Reward.SetActive(true);
                    }

                    // Spell spots that are not ruins pause the game with timeScale 0, presumably
                    // to show a spell panel. The block at the top of Update then stays off until
                    // something sets timeScale back to 1.
                    if (!lastMiniGame && !Ruin1 && !Ruin2 && !Ruin3 && !Ruin4)
                    {
                        Time.timeScale = 0;
                    }

                    if (lastMiniGame)
                    {
                        PlayerPrefs.SetInt("LastMiniGame", 1);
                        Character3.checkOnAshes = true;
                    }
                }

                // For a normal trial, Reward is a prefab and a new copy is spawned.
                if (!SpellTrial)
                {
                    if (Reward != null && !rewardGiven)
                    {
                        rewardGiven = true;
                        Instantiate(Reward);
                    }
                }
                PlayerPrefs.SetInt("CanCreateExtraLife", 0);
                Character3.miniGame = false;
                audioSource.PlayOneShot(gotItSound, 0.25f);
            }
        }

        // When the global flag is off, the timer is forced to 0. If this spot is still in a trial,
        // FixedUpdate then fails it.
        if (!Character3.miniGame)
        {
            timer = 0;
        }

        //Spawn last gift
        if (lastMiniGame && gotIt && Reward != null && !lastReward)
        {
            lastReward = true;
            Reward.SetActive(true);
            Character3.checkOnAshes = true;
            PlayerPrefs.SetInt("LastMiniGame", 1);
        }

        // If the save pref shows this spot as done, it is marked as got and its start effect is
        // hidden.
        if (accretion || particle || eventHorizon || singularity)
        {
            if (!gotIt && !string.IsNullOrEmpty(ThisRuin) && PlayerPrefs.GetInt(ThisRuin) > 0)
            {
                gotIt = true;
                StartEffect.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        //Calculating timer
        if (timer > 0 && delay <= 0)
        {
            timer -= Time.deltaTime;
        }

        //Timer is up, trial failed
        if (timer <= 0 && touching && !gotIt)
        {
            if (SpellTrial)
            {
                StartEffect.SetActive(false);
            }

            correctAnswers = 0;
            touching = false;
            Character3.spellFail = true;
            direction = (Character3.playerPosition - (this.transform.position + toTop));
            WrongEffect.transform.position = this.transform.position + toTop;
            Instantiate(WrongEffect);
            Character3.miniGame = false;
            messageSent = false;
            // wrong is set to false here, which is the same state StartMiniGame uses. A retry is
            // still blocked by the miniGame flag and the touching check.
            wrong = false;
            audioSource.PlayOneShot(spellCancel, 0.25f);
        }

        //Delay to start the trial
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
    }

    //Starts trial by flagging the mini game and setting both timers
    private void StartMiniGame()
    {
        //Begin mini game
        if (!gotIt && !touching && Character3.enemyBarrierTimer <= 0 && !Character3.TellingStory)
        {
            delay = 2;
            timer = timerSet;
            touching = true;
            wrong = false;
            Character3.miniGame = true;

            if (SpellTrial)
            {
                // Turning the effect off and then on again restarts it when it is already active.
                StartEffect.SetActive(false);
                StartEffect.SetActive(true);
            }

            if (!SpellTrial && StartEffect != null)
            {
                StartEffect.transform.position = transform.position + toTop;
                Instantiate(StartEffect);
            }
        }
    }

    //Spawns UI button sprite for the QTE (if player don't have the enabled AutoQTE)
    void ShowButton(GameObject buttonToSpawn)
    {
        // The prompt is still marked as sent when auto-QTE hides it, so the check is not run again
        // every frame.
        if (PlayerPrefs.GetInt("AutoQteEnabled") == 0)
        {
            Instantiate(buttonToSpawn);
        }
        
        messageSent = true;
    }

    //Next QTE
    void CorrectButton()
    {
        next = true;
        correctAnswers++;
        // Gives 1 second before the next prompt starts counting down.
        delay = 1;
        audioSource.PlayOneShot(correctSound, 0.25f);
    }

    //Wrong button pressed, ends the timer so the trial fails
    void WrongButton()
    {
        timer = 0;
        wrong = true;
    }

    //Start the trial by holding Dash and pressing Meteor while on proper trigger
    void OnTriggerStay(Collider col)
    {
        // Dash must be held, and Meteor must be pressed on a frame, while the player stays in
        // the trigger; the press is read in Update.
        if(col.tag == "Player")
        {
            playerInTrigger = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if(col.tag == "Player")
        {
            playerInTrigger = false;
        }
    }
}
