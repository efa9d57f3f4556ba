/*
 * Runs the pause menu, the main menu and the death/restart flow, using saved PlayerPrefs values
 * and static Character3 state to decide which panels, buttons and HUD pieces are shown. Update
 * polls input every frame and pauses or resumes by setting Time.timeScale to 0 or 1, keeping the
 * cursor, HUD, music and stats panel in step. FixedUpdate runs the fade and scene reload once
 * startTransition is raised. Review and option buttons open panels over the pause screen and set
 * painelReview, so the next resume returns to the pause menu instead of play. Start must run first
 * because it caches the stat Text components, and characterScript is found later by Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The MainMenuScreen flag makes one component serve two roles: the main-menu scene, or the in-game
/// pause controller. Each role has its own branch in Start and in Update.
/// </summary>
public class PauseGameScript : MonoBehaviour
{
	/// <summary>
	/// When true, Update forces timeScale back to 1 every frame, except in a Challenge scene with
	/// at least 50 keys. It also hides gameplay HUD and keeps the main menu up while no
	/// confirmation panel is open.
	/// </summary>
	public bool MainMenuScreen;
	/// <summary>
	/// Set by the review and option buttons. ResumeGame and the Submit-to-unpause path read and
	/// clear it, routing through BackToPauseMenu first.
	/// </summary>
	bool painelReview;
	/// <summary>
	/// Raised on death without extra lives, or by RestartButton while the win screen is up. While
	/// true, FixedUpdate fades and then reloads, and opening the pause menu is blocked.
	/// </summary>
	bool startTransition = false;
	/// <summary>
	/// Seconds left before the reload once startTransition is raised. It counts down only while the
	/// transition runs and is restored to 2 by Start and RestartButton.
	/// </summary>
	private float delay = 2f;
	/// <summary>
	/// Once set during one of the listed story parts, it stays true until the next Start, keeping
	/// background music off for the rest of the scene.
	/// </summary>
	bool facingBoss = false;
	/// <summary>
	/// Guards characterScript.StoryPart(17) so it is called only once per instance, even though
	/// FixedUpdate keeps reaching that branch while the transition waits.
	/// </summary>
	bool lastStory = false;
	public static bool theEnd;
	public static bool NewGameButtonPressed;
	/// <summary>
	/// Counts transition overlays spawned by FixedUpdate, capped at 100 between both kinds. It is
	/// set to 100 when the delay expires so no more are spawned.
	/// </summary>
	int screenCount;
	/// <summary>
	/// A 0.5 second cooldown after unpausing (or after pausing by joystick). It keeps one held
	/// joystick push from closing the menu and reopening it.
	/// </summary>
	float pauseTimer;
	public GameObject pauseScreen;
	public GameObject helpWalkScreen;
	public GameObject helpJumpScreen;
	public GameObject helpWallJumpScreen;
	public GameObject helpMiniGameScreen;
	public GameObject helpRuinsScreen;
	public GameObject helpFrenzyScreen;
	public GameObject helpMonocerosPuzzleScreen;
	public GameObject helpPathToBeam;
	public GameObject helpPathToSingularity;
	public GameObject helpPathToEH;
	public GameObject accretionDiskScreen;
	public GameObject particleBeamScreen;
	public GameObject specialAttackScreen;
	public GameObject singularityScreen;
	public GameObject armbandScreen;
	public GameObject artifactClusterScreen;
	public GameObject artifactDisplaceScreen;
	public GameObject artifactBoundScreen;
	public GameObject artifactMassiveScreen;
	public GameObject redEnemyPainelScreen;
	public GameObject blueEnemyPainelScreen;
	public GameObject greenEnemyPainelScreen;
	public GameObject moonArtifactScreen;

	public GameObject rouletteScreen;
	public GameObject rouletteScreen2;
	public GameObject tradeScreen;
	public GameObject tradeScreen2;
	public GameObject ensureQuitScreen;
	public GameObject ensureMainMenuScreen;
	public GameObject ensureResetScreen;
	public GameObject TransitionScreen;
	public GameObject WhiteTransitionScreen;
	public GameObject backgroundMusicObject;
	public GameObject maxComboObject;
	public GameObject maxCounterObject;
	public GameObject enemiesDefeatedObject;
	public GameObject ruinsActivatedObject;
	public GameObject maxEnergyObject;


	public GameObject accretionReview;
	public GameObject particleReview;
	public GameObject eventReview;
	public GameObject singularityReview;
	public GameObject moonReview;
	public GameObject armbandReview;
	public GameObject frenzyReview;
	public GameObject ruinsReview;
	public GameObject clusterReview;
	public GameObject displaceReview;
	public GameObject energyBoundReview;
	public GameObject massiveReview;
	public GameObject equipReview;

	public GameObject OnScreenController;
	public GameObject ContinueButton;
	public GameObject TimeAttackButton;
    public GameObject ExtraButton;
	public GameObject ChallengeButton;
    public GameObject MainMenuScreenObject;
	public GameObject effectTextObject;
	public GameObject RouletteHUD;
    public GameObject OptionsScreen;
    public GameObject AccretionDiskMovesScreen;
    public GameObject TopHud;
	public GameObject EquipScreen;

	public GameObject ContextPrefab;

	GameObject player;
	public Joystick PauseJoystick;
    public Toggle MusicToggle;
    public Toggle AutoQteToggle;
    public Toggle fullEnemyInfoToggle;
    public Toggle CometUpgradeVisibilityToggle;
    public Toggle constellationDifficultyToggle;
	/// <summary>
	/// Compared with the saved "thisVersion" key. A missing key reads as 0, so a first run also
	/// counts as older and triggers ResetGameButton.
	/// </summary>
	int thisVersion = 244;

	public GameObject winScreen;
	public AudioClip pauseAudio;
	private AudioSource audioSource;
	private Character3 characterScript;
	private Text maxCombo;
	private Text maxCounters;
	private Text enemiesDefeated;
	private Text ruinsActivated;
	private Text maxEnergy;
    private Text effectText;

	void Start()
	{
		startTransition = false;
		delay = 2f;
		facingBoss = false;
		// Needed for the pause sound in Update; the GameObject must carry an AudioSource.
		audioSource = GetComponent<AudioSource>();

		// Optional in the inspector. FrenzyReview writes through effectText, so that button needs
		// this object assigned.
		if(effectTextObject != null)
		{
			effectText = effectTextObject.GetComponent<Text>();
		}
		// Seeds the stats panel from saved counters. Missing keys read as 0, so a fresh save shows
		// zeros.
		maxCombo = maxComboObject.GetComponent<Text>();
		maxCombo.text = PlayerPrefs.GetInt("MaxCombo").ToString();
		maxCounters = maxCounterObject.GetComponent<Text>();
		maxCounters.text = PlayerPrefs.GetInt("SpellsCountered").ToString();
		enemiesDefeated = enemiesDefeatedObject.GetComponent<Text>();
		enemiesDefeated.text = PlayerPrefs.GetInt("EnemiesDefeated").ToString();
		ruinsActivated = ruinsActivatedObject.GetComponent<Text>();
		// Counts activated ruins from the four ruin flags. For example, Ruin1=1 and Ruin3=1 shows
		// "2". The pause-time refresh in Update uses a different sum.
		ruinsActivated.text = (PlayerPrefs.GetInt("Ruin1") + PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4")).ToString();
		maxEnergy = maxEnergyObject.GetComponent<Text>();
		maxEnergy.text = PlayerPrefs.GetInt("MaxEnergy").ToString();

		// With each spell flag at 0 or 1 this ranges from 0 to 4. The Continue button and
		// NewGameButton both depend on it.
		Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");


		// Review buttons start hidden. Opening the pause menu in Update enables the ones whose
		// unlock flags are saved.
		accretionReview.SetActive(false);
		particleReview.SetActive(false);
		eventReview.SetActive(false);
		singularityReview.SetActive(false);
		moonReview.SetActive(false);
		armbandReview.SetActive(false);
		frenzyReview.SetActive(false);
		ruinsReview.SetActive(false);
		clusterReview.SetActive(false);
		displaceReview.SetActive(false);
		energyBoundReview.SetActive(false);
		massiveReview.SetActive(false);
		EquipScreen.SetActive(false);

		// ResetGameButton writes the new version first. On the main menu it then returns early
		// because no confirmation is open and no new game was pressed, so only the saved data is
		// reset there.
		if(PlayerPrefs.GetInt("thisVersion") < thisVersion)
		{
			PlayerPrefs.SetInt("thisVersion", thisVersion);
			ResetGameButton();
		}

        // 0 means disabled; any other saved value turns music and its toggle on.
        if(PlayerPrefs.GetInt("MusicEnabled") == 0f)
        {
            backgroundMusicObject.SetActive(false);
            MusicToggle.isOn = false;
        }
        else
        {
            backgroundMusicObject.SetActive(true);
            MusicToggle.isOn = true;
        }

        

        // The toggle is set from the saved value and the value is written back normalised. For
        // example, a stored 3 turns the toggle on and saves 1.
        if(AutoQteToggle != null)
		{
			if(PlayerPrefs.GetInt("AutoQteEnabled") > 0f)
			{
				AutoQteToggle.isOn = true;
			}
			else
			{
				AutoQteToggle.isOn = false;
			}

			PlayerPrefs.SetInt("AutoQteEnabled",AutoQteToggle.isOn ? 1 : 0);
		}

		if(fullEnemyInfoToggle != null)
		{
			if(PlayerPrefs.GetInt("FullEnemyInfo") > 0f)
			{
				fullEnemyInfoToggle.isOn = true;
			}
			else
			{
				fullEnemyInfoToggle.isOn = false;
			}

			PlayerPrefs.SetInt("FullEnemyInfo", fullEnemyInfoToggle.isOn ? 1 : 0);
		}

		if(CometUpgradeVisibilityToggle != null)
		{
			// MoonShield has three states: 0 hides the toggle, 1 shows it checked, 2 shows it
			// unchecked. A stored 2 gives isOn false and stays 2.
			if(PlayerPrefs.GetInt("MoonShield") > 0f)
			{
				CometUpgradeVisibilityToggle.gameObject.SetActive(true);

				CometUpgradeVisibilityToggle.isOn = PlayerPrefs.GetInt("MoonShield") < 2 ? true : false;

				PlayerPrefs.SetInt("MoonShield", CometUpgradeVisibilityToggle.isOn ? 1 : 2);
			}
			else
			{
				CometUpgradeVisibilityToggle.gameObject.SetActive(false);
			}
		}

		if(constellationDifficultyToggle != null)
		{
			// Only values above 1 count as on, and the value is written back as 2 or 0. A stored 1
			// therefore becomes off and is saved as 0.
			if(PlayerPrefs.GetInt("Difficulty") > 1)
			{
				constellationDifficultyToggle.isOn = true;
			}
			else
			{
				constellationDifficultyToggle.isOn = false;
			}

			PlayerPrefs.SetInt("Difficulty", constellationDifficultyToggle.isOn ? 2 : 0);
		}

		// In gameplay mode ResumeGame hides every panel and sets timeScale to 1, so the scene
		// starts unpaused.
		if(!MainMenuScreen)
		{
			if(MainMenuScreenObject != null)
			{
				MainMenuScreenObject.SetActive(false);
			}

			ResumeGame();
		}
		else
		{
			if(MainMenuScreenObject != null)
			{
				MainMenuScreenObject.SetActive(true);
			}

			if(ContinueButton != null)
			{
				// Continue is offered when a checkpoint exists or any spell is unlocked. For
				// example, Checkpoint=0 with one spell still shows it.
				if(PlayerPrefs.GetInt("Checkpoint") > 0 || Character3.numberOfSpells > 0)
				{
					ContinueButton.SetActive(true);
				}
				else
				{
					ContinueButton.SetActive(false);
				}

			}

			if(ExtraButton != null)
			{
				ExtraButton.SetActive(true);
				// The final visibility follows SpeedingStar: above 0 shows the button, otherwise
				// hidden.
				ExtraButton.SetActive(PlayerPrefs.GetInt("SpeedingStar") > 0 ? true : false);
			}

			if(PlayerPrefs.GetInt("TimeAttack") > 0)
			{
				if(TimeAttackButton != null)
				{
					TimeAttackButton.SetActive(false);
				}
			}
			else
			{
				if(TimeAttackButton != null)
				{
					TimeAttackButton.SetActive(false);
				}
			}

			// Challenge is unlocked by the saved "Challenge" flag, which Update sets after
			// finishing the Challenge scene with 50 or more keys.
			if(PlayerPrefs.GetInt("Challenge") > 0)
			{
				if(ChallengeButton != null)
				{
					ChallengeButton.SetActive(true);
				}
			}
			else
			{
				if(ChallengeButton != null)
				{
					ChallengeButton.SetActive(false);
				}
			}
		}
	}

	void Update()
	{
		// The player is searched by tag each frame until found. characterScript stays null until
		// then, and the unpause path, option toggles and RestartButton from pause all call into
		// it.
		if(player == null)
		{
			player = GameObject.FindGameObjectWithTag("Player");
		}

		if(characterScript == null)
		{
			if(player != null)
			{
				characterScript = player.GetComponent<Character3>();
			}
		}

		// pauseTimer counts here in unscaled time: while paused, timeScale is 0 and FixedUpdate
		// does not run.
		if(pauseTimer > 0f)
		{
			pauseTimer -= Time.unscaledDeltaTime;
		}

		// Next or Jump dismisses the win screen and restarts time.
		if(winScreen.activeInHierarchy)
		{
			if(Input.GetButtonDown("Next") || Input.GetButtonDown("Jump"))
			{
				Time.timeScale = 1;
				winScreen.SetActive(false);
			}
		}

		// The win screen is only kept while time is stopped; any frame with time running hides it.
		if(Time.timeScale > 0f && winScreen.activeInHierarchy)
		{
			winScreen.SetActive(false);
		}

		if(!MainMenuScreen)
		{
			// Trade panels exist only while paused and are closed as soon as time runs.
			if(tradeScreen.activeInHierarchy && Time.timeScale != 0f)
			{
				tradeScreen.SetActive(false);
			}

			if(tradeScreen2.activeInHierarchy && Time.timeScale != 0f)
			{
				tradeScreen2.SetActive(false);
			}

			if(!RouletteHUD.activeInHierarchy && Time.timeScale != 0f)
			{
				RouletteHUD.SetActive(true);
			}


			// While paused the top HUD is forced on and the roulette HUD off. The RouletteEnabled
			// check further down can still hide the roulette while running.
			if(Time.timeScale == 0f)
			{
				TopHud.SetActive(true);
				RouletteHUD.SetActive(false);
			}


            if (MainMenuScreenObject != null)
            {
                MainMenuScreenObject.SetActive(false);
            }

            // An active on-screen controller keeps the cursor free. Otherwise the cursor is shown
            // and unlocked only while timeScale is 0, and hidden and locked while playing.
            if(!OnScreenController.activeInHierarchy)
			{
				if(Time.timeScale <= 0f)
				{
					Cursor.visible = true;
					Cursor.lockState = CursorLockMode.None;
				}

				if(Time.timeScale > 0f)
				{
					Cursor.visible = false;
					Cursor.lockState = CursorLockMode.Locked;
				}
			}

			if(OnScreenController.activeInHierarchy)
			{
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
			}

			// Runs after the earlier roulette lines, so its result wins. A saved RouletteEnabled
			// above 0 hides the roulette HUD; otherwise it is shown whenever time runs.
			if(PlayerPrefs.GetInt("RouletteEnabled") > 0)
			{
				RouletteHUD.SetActive(false);
			}
			else if(Time.timeScale > 0f)
			{
				RouletteHUD.SetActive(true);
			}
		
			//Game Paused
            if((Input.GetButtonDown("Submit") || PauseJoystick != null && PauseJoystick.InputDirection != Vector3.zero) && pauseScreen.activeInHierarchy && Time.timeScale == 0 && Character3.playerLifeTotal > 0 && pauseTimer <= 0f)
            {
    			// BackToPauseMenu hides the open review panel. The lines below then unpause
    			// anyway, so one press from a review panel closes everything and resumes play.
    			if(painelReview)
    			{
    				painelReview = false;
    				BackToPauseMenu();
    			}
            	// Setting the cooldown before the pause-open check below makes that check fail
            	// this frame, so the same press cannot pause again straight away.
            	pauseTimer = 0.5f;
				Time.timeScale = 1;
				pauseScreen.SetActive(false);
				characterScript.UpdateLifeBar();
				characterScript.UpdateMagicBar();
            }

			//Game Playing
			if(Input.GetButtonDown("Submit") || PauseJoystick != null && PauseJoystick.InputDirection != Vector3.zero)
			{
	            if(!pauseScreen.activeInHierarchy && Time.timeScale > 0f && Character3.playerLifeTotal > 0 && pauseTimer <= 0f && !startTransition)
	            {
	            	if (PauseJoystick != null)
	            	{
	            		pauseTimer = .5f;
	            	}
					Time.timeScale = 0f;
					// Pause sound at one-tenth volume.
					audioSource.PlayOneShot(pauseAudio, 0.1f);
					pauseScreen.SetActive(true);
					rouletteScreen.SetActive(false);
					rouletteScreen2.SetActive(false);
					tradeScreen.SetActive(false);
					ContextScript.spikes = false;
					maxCombo.text = PlayerPrefs.GetInt("MaxCombo").ToString();
					maxCounters.text = PlayerPrefs.GetInt("SpellsCountered").ToString();
					enemiesDefeated.text = PlayerPrefs.GetInt("EnemiesDefeated").ToString();
					// Counts Ruin2 to Ruin4 plus LastMiniGame. For example, Ruin2=1, Ruin3=1 and
					// LastMiniGame=1 shows "3". When all four ruin flags are set the sum exceeds
					// 3, and the four-ruin total replaces it.
					ruinsActivated.text = (PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4") + PlayerPrefs.GetInt("LastMiniGame")).ToString();
					if(PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4") + PlayerPrefs.GetInt("Ruin1") > 3)
					{
						ruinsActivated.text = (PlayerPrefs.GetInt("Ruin2") + PlayerPrefs.GetInt("Ruin3") + PlayerPrefs.GetInt("Ruin4") + PlayerPrefs.GetInt("Ruin1")).ToString();
					}
					maxEnergy.text = PlayerPrefs.GetInt("MaxEnergy").ToString();
					// Review buttons are only switched on here, one per saved unlock. Start is
					// where they are hidden again.
					if(PlayerPrefs.GetInt("AccretionDisk") > 0)
					{
						accretionReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("ParticleBeam") > 0)
					{
						particleReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("EventHorizon") > 0)
					{
						eventReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("Singularity") > 0)
					{
						singularityReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("Moon") > 0)
					{
						moonReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("Armband") > 0)
					{
						armbandReview.SetActive(true);
					}
					equipReview.SetActive(true);
					// The frenzy review appears once any run bonus in Character3 is non-zero, or
					// hot is set.
					if(Character3.hot || Character3.numberOfMoons > 0 || Character3.monocerosKeys > 0 || Character3.extraEnergy > 0 || Character3.extraAsterism > 0 || Character3.asterismLevel > 0 || Character3.extraDamage > 0 || Character3.lessEnemyLife > 0 || Character3.extraLifePoints > 0 || Character3.HorizonLevel > 0)
					{
						frenzyReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("helpRuin") > 0)
					{
						ruinsReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("StarCluster") > 0)
					{
						clusterReview.SetActive(true);
					}
					// Either saved item enables the displace review. EnergyBound or Massive
					// enables the bound review, and Asterism enables the massive review.
					if(PlayerPrefs.GetInt("BookOfKnowledge") > 0 || PlayerPrefs.GetInt("BinaryStar") > 0)
					{
						displaceReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("EnergyBound") > 0 || PlayerPrefs.GetInt("Massive") > 0)
					{
						energyBoundReview.SetActive(true);
					}
					if(PlayerPrefs.GetInt("Asterism") > 0)
					{
						massiveReview.SetActive(true);
					}
				}
			}

			if(Input.GetButtonDown("Jump") || Input.GetButtonDown("Next"))
			{
				// The TellingStory guard lets story panels that stop time stay up. A finished
				// challenge (scene "Challenge" with 50 or more keys) saves the unlock and leaves
				// for the main menu instead of resuming.
				if(Time.timeScale <= 0f && !Character3.TellingStory)
				{
	            	if(SceneManager.GetActiveScene().name == "Challenge" && Character3.monocerosKeys >= 50)
	            	{
	            		PlayerPrefs.SetInt("Challenge",1);
	            		BackToMainMenu();
	            	}
	            	else
	            	{
	            		ResumeGame();
	            	}		
				}
            }

			if(Input.GetButtonDown("Jump") || Input.GetButtonDown("Next"))
			{
				// This has no story guard. If the block above already ran BackToPauseMenu this
				// frame, the pause screen is now active and this call resumes play.
				if(pauseScreen.activeInHierarchy)
				{
					ResumeGame();
				}
            }

			// Holds every frame until the reload, so checkCount rises by one per frame during the
			// fade. Extra lives above 0 skip the transition.
			if(Character3.playerLifeTotal <= 0 && PlayerPrefs.GetInt("ExtraLife") <= 0)
			{
				Character3.enemyCount = 0;
				Character3.checkCount ++;
				startTransition = true;
			}
			
			// A one-shot request raised by MainArtifact, consumed here before restarting.
			if(MainArtifact.reset)
			{
				MainArtifact.reset = false;
				RestartButton();
			}

			// Spell unlocks fire only outside starlight and after any ruin or the last mini-game
			// is saved. Each fires once: the saved flag then reads 1 and fails the < 1 test.
			if(!Character3.starlight)
			{
				//Temples

				if(PlayerPrefs.GetInt("Ruin1") > 0 || PlayerPrefs.GetInt("Ruin2") > 0 || PlayerPrefs.GetInt("Ruin3") > 0 || PlayerPrefs.GetInt("Ruin4") > 0 || PlayerPrefs.GetInt("LastMiniGame") > 0)
				{
					//Accretion Disk
					if(Character3.accretionGot && PlayerPrefs.GetInt("AccretionDisk") < 1)
					{
						// Time stops so the unlock panel stays up until dismissed through the
						// resume paths.
						Time.timeScale = 0f;
						accretionDiskScreen.SetActive(true);
						PlayerPrefs.SetInt("AccretionDisk",1);
						// Recounted after saving, so numberOfSpells includes the new spell.
						Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");
					}
					//Particle Beam
					if(Character3.particleGot && PlayerPrefs.GetInt("ParticleBeam") < 1)
					{
						Time.timeScale = 0f;
						particleBeamScreen.SetActive(true);
						PlayerPrefs.SetInt("ParticleBeam",1);
						Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");
						// Outside ErgosphereAfterIntro the saved start position is moved to fixed
						// coordinates, the same ones RestartButton uses in Ergosphere.
						if (SceneManager.GetActiveScene().name != "ErgosphereAfterIntro")
						{
							PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
							PlayerPrefs.SetFloat("StartPositionY", 17.7f);
							PlayerPrefs.SetFloat("StartPositionZ", 796f);
						}
					}
					//Event Horizon
					if(Character3.eventHorizonGot && PlayerPrefs.GetInt("EventHorizon") < 1)
					{
						Time.timeScale = 0f;
						specialAttackScreen.SetActive(true);
						// Here the recount runs before the flag is saved, so numberOfSpells leaves
						// out this spell until a later recount in Start, NewGameButton or
						// ResetGameButton.
						Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");
						PlayerPrefs.SetInt("EventHorizon",1);
						if (SceneManager.GetActiveScene().name != "ErgosphereAfterIntro")
						{
							PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
							PlayerPrefs.SetFloat("StartPositionY", 17.7f);
							PlayerPrefs.SetFloat("StartPositionZ", 796f);
						}
					}
					//Singularity
					if(Character3.singularityGot && PlayerPrefs.GetInt("Singularity") < 1)
					{
						Time.timeScale = 0f;
						singularityScreen.SetActive(true);
						Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");
						PlayerPrefs.SetInt("Singularity",1);
						if (SceneManager.GetActiveScene().name != "ErgosphereAfterIntro")
						{
							PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
							PlayerPrefs.SetFloat("StartPositionY", 17.7f);
							PlayerPrefs.SetFloat("StartPositionZ", 796f);
						}
					}
				}

			}

            if(MusicToggle.isOn)
            {
                //background music
                if(PlayerPrefs.GetInt("StoryPart") == 5 || PlayerPrefs.GetInt("StoryPart") == 7 || PlayerPrefs.GetInt("StoryPart") == 9 || PlayerPrefs.GetInt("StoryPart") == 11 || PlayerPrefs.GetInt("StoryPart") == 28 || PlayerPrefs.GetInt("StoryPart") == 29 || PlayerPrefs.GetInt("StoryPart") == 30)
                {
                    // Only a story being told during one of the listed StoryPart values sets
                    // facingBoss; nothing in this class clears it before the next Start.
                    if(Character3.TellingStory)
                    {
                        facingBoss = true;
                    }
                }
                if(facingBoss)
                {
                    backgroundMusicObject.SetActive(false);
                }
                else
                {
                    // Saves 1 every frame the toggle is on and music is not suppressed, so the
                    // choice survives a restart.
                    backgroundMusicObject.SetActive(true);
                    PlayerPrefs.SetInt("MusicEnabled",1);
                }
            }

            if(!MusicToggle.isOn)
            {
                // Turning the toggle off stops music at once and saves 0, which Start reads next
                // time.
                backgroundMusicObject.SetActive(false);
                PlayerPrefs.SetInt("MusicEnabled",0);
            }


			if(Time.timeScale != 0f)
			{
				// While running, the top HUD follows Character3.topHudVisibilityTimer. The paused
				// branch above forces it on instead.
				if(Character3.topHudVisibilityTimer > 0f)
				{
					TopHud.SetActive(true);
				}
				else
				{
					TopHud.SetActive(false);
				}
			}
		}
		else
		{
			tradeScreen.SetActive(false);
			tradeScreen2.SetActive(false);
			TopHud.SetActive(false);
			RouletteHUD.SetActive(false);

            // The main menu returns only when none of the three confirmation panels is open, so
            // EnsureQuit and the others are not covered by it.
            if (MainMenuScreenObject != null && ensureMainMenuScreen.activeInHierarchy == false && ensureQuitScreen.activeInHierarchy == false && ensureResetScreen.activeInHierarchy == false)
            {
                MainMenuScreenObject.SetActive(true);
            }

            // Time stays as it is in the challenge-complete case; otherwise the menu scene always
            // runs at timeScale 1.
            if (SceneManager.GetActiveScene().name == "Challenge" && Character3.monocerosKeys >= 50)
            {}
            else
            {
			    Time.timeScale = 1f;
            }

			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;

			// Same rules as in Start, but checked every frame, so the buttons follow PlayerPrefs
			// changes made while on the menu.
			if(ContinueButton != null)
			{
				if(PlayerPrefs.GetInt("Checkpoint") > 0 || Character3.numberOfSpells > 0)
				{
					ContinueButton.SetActive(true);
				}
				else
				{
					ContinueButton.SetActive(false);
				}

			}

			if(ExtraButton != null)
			{
				ExtraButton.SetActive(true);
				ExtraButton.SetActive(PlayerPrefs.GetInt("SpeedingStar") > 0 ? true : false);
			}

			if(PlayerPrefs.GetInt("TimeAttack") > 0)
			{
				if(TimeAttackButton != null)
				{
					TimeAttackButton.SetActive(false);
				}
			}
			else
			{
				if(TimeAttackButton != null)
				{
					TimeAttackButton.SetActive(false);
				}
			}

			if(PlayerPrefs.GetInt("Challenge") > 0)
			{
				if(ChallengeButton != null)
				{
					ChallengeButton.SetActive(true);
				}
			}
			else
			{
				if(ChallengeButton != null)
				{
					ChallengeButton.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// delay uses unscaled time because timeScale is 0.1 during the fade. Scaled time would barely
	/// advance it.
	/// </summary>
	void FixedUpdate()
	{
		//The End
		if(theEnd && PlayerPrefs.GetInt("TellingStory") == 17)
		{
			// Checked every physics step, not only during a transition. The saved "TellingStory"
			// key is separate from the static Character3.TellingStory flag.
			startTransition = false;
			ContinueReset();
		}

		//Canvas fadeIn
		if(startTransition)
		{
			delay -= Time.unscaledDeltaTime;
			// Reapplied every physics step while the fade runs, holding the game at a tenth of
			// normal speed.
			Time.timeScale = 0.1f;
			if(TransitionScreen != null && !winScreen.activeInHierarchy)
			{
				// One overlay per physics step until 100 exist, and none while the win screen
				// shows.
				if(screenCount < 100)
				{
					Instantiate(TransitionScreen);
					screenCount ++;
				}
			}

			if(WhiteTransitionScreen != null)
			{
				// The white overlay shares screenCount with the black one, so both together stop
				// at 100.
				if(PlayerPrefs.GetInt("LastMiniGame") > 0 && !Character3.TellingStory && PlayerPrefs.GetInt("StoryPart") == 17)
				{
					if(screenCount < 100)
					{
						Instantiate(WhiteTransitionScreen);
						screenCount ++;
					}
				}
			}
		}


		//Transition to Rest
		if (delay <= 0f && startTransition)
		{
			// Prevents any further overlays while this branch waits on the ending.
			screenCount = 100;

			//Extra Lifes
	        if(PlayerPrefs.GetInt("ExtraLife") <= 0f)
	        {
	            Character3.extraLife = 5;
	            
	            PlayerPrefs.SetInt("ExtraLife",5);
	        }
	        //The End
	        if(PlayerPrefs.GetInt("Completed") > 0 && PlayerPrefs.GetInt("Ruin1") > 0 && PlayerPrefs.GetInt("Ruin2") > 0 && PlayerPrefs.GetInt("Ruin3") > 0 && PlayerPrefs.GetInt("Ruin4") > 0)
	        {
	        	// With the game completed and all four ruins saved, no reload happens.
	        	// startTransition stays true, and this waits each step for theEnd and the saved
	        	// story value 17 before calling ContinueReset.
	        	if(!lastStory)
	        	{
	        		lastStory = true;
	        		characterScript.StoryPart(17);
	        	}

	        	if(theEnd && PlayerPrefs.GetInt("TellingStory") == 17)
	        	{
	        		startTransition = false;
	        		ContinueReset();
	        	}
	        }
	        else
	        {
		        // Statics survive SceneManager.LoadScene, so the Ashes flags are cleared before
		        // reloading the same scene.
		        Ashes.darkspike = false;
				Ashes.ashesGrow = false;
				Ashes.setPosition = false;
				startTransition = false;
	            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	        }
		}
	}

	public void AccretionDiskReview()
	{
		// Each review button opens its panel over the pause screen and sets painelReview, so the
		// next resume goes back to the pause menu.
		painelReview = true;
		accretionDiskScreen.SetActive(true);
	}
	public void ParticleBeamkReview()
	{
		painelReview = true;
		particleBeamScreen.SetActive(true);
	}
	public void EventHorizonReview()
	{
		painelReview = true;
		specialAttackScreen.SetActive(true);
	}
	public void SingularityReview()
	{
		painelReview = true;
		singularityScreen.SetActive(true);
	}
	public void ArmbandReview()
	{
		painelReview = true;
		armbandScreen.SetActive(true);
	}
	public void MoonReview()
	{
		painelReview = true;
		moonArtifactScreen.SetActive(true);
	}
	public void RuinReview()
	{
		painelReview = true;
		helpRuinsScreen.SetActive(true);
	}
	public void FrenzyReview()
	{
		painelReview = true;
		helpFrenzyScreen.SetActive(true);
		// The panel is enabled first, then its text is rebuilt from current bonuses each time it
		// opens.
		effectTextUpdate();
	}
	public void ClusterReview()
	{
		painelReview = true;
		artifactClusterScreen.SetActive(true);
	}
	public void DisplaceReview()
	{
		painelReview = true;
		artifactDisplaceScreen.SetActive(true);
	}
	public void BoundReview()
	{
		painelReview = true;
		artifactBoundScreen.SetActive(true);
	}
	public void MassiveReview()
	{
		painelReview = true;
		artifactMassiveScreen.SetActive(true);
	}
    public void EquipReview()
    {
    	// Leaves painelReview unset, so ResumeGame from this panel hides everything and unpauses
    	// instead of returning to the pause menu.
    	EquipScreen.SetActive(true);
    }

    public void SealReview()
    {
    	painelReview = true;
		// Sets the shared static description, then spawns a ContextPrefab instance; the other item
		// reviews below follow the same two steps.
		Character3.context = "Seal: Use Accretion Disk to Launch towards an Enemy activating the Seal and sending to oblivion Enemies that touches it. Lasts for a few seconds.";
    	Instantiate(ContextPrefab);
    }

    public void ShieldReview()
    {
    	painelReview = true;
		Character3.context = "Hoplite's Shield: Destroy Projectiles and Prevent Damage from Enemy's Dash Attacks";
    	Instantiate(ContextPrefab);
    }

    public void SpearReview()
    {
    	painelReview = true;
		Character3.context = "Sagita Spear: Launch Magic Spears when using beam that blasts after some time";
    	Instantiate(ContextPrefab);
    }

    public void TorchReview()
    {
    	painelReview = true;
		Character3.context = "Torch: Attack it to Lit. Set Burn Condition on enemies it touches";
    	Instantiate(ContextPrefab);
    }

    public void WhiteMoonReview()
    {
    	painelReview = true;
		Character3.context = "White Moon: Regenerates Magic and Health over time";
    	Instantiate(ContextPrefab);
    }

    public void YellowMoonReview()
    {
    	painelReview = true;
		Character3.context = "Yellow Moon: Protect Horizon from getting Conditions";
    	Instantiate(ContextPrefab);
    }

    public void LightningHoovesReview()
    {
    	painelReview = true;
		Character3.context = "Lightning Hooves Armor: Hold Shift to move faster as if the world is in slowmotion";
    	Instantiate(ContextPrefab);
    }

    public void HeavyDutyReview()
    {
    	painelReview = true;
		Character3.context = "Heavy Duty Armor: Slow, but causes more damage";
    	Instantiate(ContextPrefab);
    }

    public void CorruptedArmorReview()
    {
    	painelReview = true;
		Character3.context = "Corrupted Armor: Energy become Horizon's lifepoints, Causes more Damage and Spells cost Energy";
    	Instantiate(ContextPrefab);
    }
	public void OptionsButton()
	{
      	// Options and the moves screen also set painelReview, so resuming from them returns to the
      	// pause menu.
      	painelReview = true;
        OptionsScreen.SetActive(true);
    }

    public void AccretionDiskMovesButton()
    {
      	painelReview = true;
        AccretionDiskMovesScreen.SetActive(true);
    }

    public void toggleAimCloser()
    {
    	// Forwarded only while the options panel is active. characterScript must already be found,
    	// which Update does once the Player exists.
    	if(OptionsScreen.activeInHierarchy)
    	{
        	characterScript.ParticleBeamAimCloserToggle();
       	}
    }

    public void toggleRoulette()
    {
    	if(OptionsScreen.activeInHierarchy)
    	{
			characterScript.RouletteEnabledToggle();
		}
    }

    public void toggleNumericHUD()
    {
    	if(OptionsScreen.activeInHierarchy)
    	{
        	characterScript.NumericHUDToggler();
        }
    }

    public void toggleShakeCamera()
    {
    	if(OptionsScreen.activeInHierarchy)
    	{
        	characterScript.ShakeCameraToggler();
        }
    }

    public void toggleStrafing()
    {
    	if(OptionsScreen.activeInHierarchy)
    	{
        	characterScript.StrafingToggler();
        }
    }

    public void toggleAutoQte()
    {
        // 0 becomes 1 and any other value becomes 0. For example, 1 gives 0 and 5 also gives 0.
        PlayerPrefs.SetInt("AutoQteEnabled", PlayerPrefs.GetInt("AutoQteEnabled") == 0f ? 1 : 0);
    }

    public void toggleFullEnemyInfo()
    {
        PlayerPrefs.SetInt("FullEnemyInfo", PlayerPrefs.GetInt("FullEnemyInfo") == 0f ? 1 : 0);
    }

    public void toggleCometUpgradeVisibility()
    {
        // 1 becomes 2, and anything else, including 0, becomes 1. For example, 2 gives 1.
        PlayerPrefs.SetInt("MoonShield", PlayerPrefs.GetInt("MoonShield") == 1 ? 2 : 1);
    }

    public void toggleConstellationDifficulty()
    {
        // 0 becomes 2 and any other value becomes 0, matching the 2-or-0 values Start writes.
        PlayerPrefs.SetInt("Difficulty", PlayerPrefs.GetInt("Difficulty") == 0 ? 2 : 0);
    }


	private void effectTextUpdate()
	{
		// Starts with a single space and appends one line per active bonus, each closed by a
		// newline.
		effectText.text = " ".ToString();

		if(Character3.monocerosKeys > 0)
        {
			effectText.text += ("Monoceros Keys Got: " + Character3.monocerosKeys +"\n").ToString();
        }

        if(Character3.extraEnergy > 0 || PlayerPrefs.GetInt("StarCluster") > 0)
        {
            effectText.text += ("Extra Energy:").ToString();
            if(Character3.extraEnergy > 0)
            {
            	// For example, extraEnergy=3 with StarCluster saved gives "Extra Energy: +3 + 10
            	// Star Cluster Bonus".
            	effectText.text += (" +" + Character3.extraEnergy).ToString();
            }
            if(PlayerPrefs.GetInt("StarCluster") > 0)
            {
            	effectText.text += " + 10 Star Cluster Bonus".ToString();
            }

            effectText.text +="\n".ToString();
        }

        if(Character3.extraAsterism > 0)
        {
            // Shown only when extraAsterism is positive, and prints the base asterismLevel
            // followed by the extra.
            effectText.text += ("Asterism Level: " + Character3.asterismLevel).ToString();
            if(Character3.extraAsterism > 0)
            {
        		effectText.text += (" + " + Character3.extraAsterism).ToString();     	
            }
           	effectText.text +="\n".ToString();
        }

        if(Character3.extraDamage > 0 || Character3.numberOfMoons > 0 || PlayerPrefs.GetInt("BinaryStar") > 0)
        {
            effectText.text += "Extra Damage:".ToString();
            if(Character3.extraDamage > 0)
            {
           	 	effectText.text += (" + " + Character3.extraDamage).ToString();
            }
            if(Character3.numberOfMoons > 0)
            {
            	effectText.text += (" + " + Character3.numberOfMoons + " Comet Bonus").ToString();
            }
            if(PlayerPrefs.GetInt("BinaryStar") > 0)
            {
            	effectText.text += " x2 (Binary Star)".ToString();
            }

            effectText.text += "\n".ToString();
        }

        if(Character3.orbitingMoons > 0 || Character3.shootingMoons > 0)
        {
            if(Character3.orbitingMoons > 0)
            {
                effectText.text += ("Comets Orbiting Capacity: " + Character3.orbitingMoons).ToString();
            }

            if(Character3.orbitingMoons > 0 && Character3.shootingMoons > 0)
            {
                effectText.text += ("  |  ").ToString();
            }

            if(Character3.shootingMoons > 0)
            {
            	int cometShot = Character3.shootingMoons;
            	// The display caps shots at 3, so shootingMoons=5 prints "Comet Shots: 3"; the
            	// static value is left unchanged.
            	if(cometShot > 3)
            	{
            		cometShot = 3;
            	}
                effectText.text += ("Comet Shots: " + cometShot).ToString();
            }

            effectText.text += ("\n").ToString();
        }

        // Excess is max life minus extra points minus the saved default. For example, max 70,
        // extra 10, default 50 gives "Extra Health Total: +10 + 10 Excess Life Bonus". With extra
        // 0 the line starts at " + ".
        if(Character3.extraLifePoints > 0 || Character3.playerMaxLife - Character3.extraLifePoints > PlayerPrefs.GetInt("DefaultHealthTotal"))
        {
            if(Character3.extraLifePoints > 0)
            {
               	effectText.text += ("Extra Health Total: +" + Character3.extraLifePoints).ToString(); 
            }
            if(Character3.playerMaxLife - Character3.extraLifePoints > PlayerPrefs.GetInt("DefaultHealthTotal"))
            {
                effectText.text += (" + " + (Character3.playerMaxLife - Character3.extraLifePoints - PlayerPrefs.GetInt("DefaultHealthTotal")) + " Excess Life Bonus\n").ToString();
            }
            else
            {
            	effectText.text += "\n".ToString();
            }
        }




        // Same layout as health, using magic totals and DefaultMagicTotal.
        if(Character3.extraMagicPoints > 0 || Character3.playerMaxMagic - Character3.extraMagicPoints > PlayerPrefs.GetInt("DefaultMagicTotal"))
        {
            if(Character3.extraMagicPoints > 0)
            {
           	    effectText.text += ("Extra Magic Total: +" + Character3.extraMagicPoints).ToString();   
            }
            if(Character3.playerMaxMagic - Character3.extraMagicPoints > PlayerPrefs.GetInt("DefaultMagicTotal"))
            {
                effectText.text += (" + " + (Character3.playerMaxMagic - Character3.extraMagicPoints - PlayerPrefs.GetInt("DefaultMagicTotal")) + " Excess Magic Bonus\n").ToString();
            }
            else
            {
            	effectText.text += "\n".ToString();
            }
        }

        if(Character3.hot)
        {
       	    effectText.text += ("Horizon won't stay Frozen\n").ToString();
        }


	}

	public void BackToMainMenu()
	{
		// timeScale is left as it is; the menu scene's Update then sets it to 1 each frame.
		SceneManager.LoadScene("MainMenu");
	}

	public void BackToPauseMenu()
	{
		// Hides every panel, then shows the pause screen with time stopped. Used to step back from
		// any review panel.
		HideScreens();
		pauseScreen.SetActive(true);
		Time.timeScale = 0f;
	}

	public void ResumeGame()
	{
		if(MainMenuScreen)
		{
			// On the main menu, resuming just closes panels and shows the menu again.
			HideScreens();
			if(MainMenuScreenObject != null)
			{
				MainMenuScreenObject.SetActive(true);
			}
		}
		else
		{
        	
        	if(painelReview)
        	{
        		painelReview = false;
        		BackToPauseMenu();
        	}
        	else
        	{
				if(PlayerPrefs.GetInt("LastMiniGame") > 0 && !Character3.TellingStory && PlayerPrefs.GetInt("StoryPart") == 17)
				{
					// RestartButton runs while the win screen is still active, so it takes the
					// fade-and-reload path. That is why the win screen is hidden only afterwards.
					RestartButton();
					winScreen.SetActive(false);
				}

				HideScreens();
				// Unpausing always follows HideScreens here, so no panel stays open over running
				// play.
				Time.timeScale = 1f;
			}
		}

	}

	public void EnsureMainMenu()
	{
		// All panels close first, and the menu branch of Update keeps the main menu hidden while
		// this confirmation is open.
		HideScreens();
		ensureMainMenuScreen.SetActive(true);
	}

	public void EnsureQuit()
	{
		HideScreens();
		ensureQuitScreen.SetActive(true);
	}

	public void EnsureReset()
	{
		HideScreens();
		ensureResetScreen.SetActive(true);
	}

	public void NewGameButton()
	{
		// Recounted so the check uses the saved spells, not a stale static.
		Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");
		// A direct reset happens only from the visible main menu with no checkpoint and no spells.
		// Any progress sends the player to the reset confirmation instead.
		if(MainMenuScreen && MainMenuScreenObject.activeInHierarchy && PlayerPrefs.GetInt("Checkpoint") <= 0 && Character3.numberOfSpells <= 0)
		{
			// Lets ResetGameButton get past its main-menu early return and load the first scene.
			NewGameButtonPressed = true;
			ResetGameButton();
		}
		else
		{
			EnsureReset();
		}
	}

	/// <summary>
	/// Clears story, ruins, checkpoint and run statics but keeps spell unlocks, stats and settings,
	/// then returns to the main menu.
	/// </summary>
	public void ContinueReset()
	{
        Character3.enemyLevel = 0;
		Character3.ChallengeEnemyList.Clear();
		Character3.Frost = false;
		Character3.numberOfMoons = 0;
		Character3.defrostTimer = 2f;
		Character3.refrostTimer = 0f;
		Character3.targetPosition = Vector3.zero;
		Character3.startPosition = Vector3.zero;
		Character3.comboTimer = 0f;
		Character3.checkCount = 0;
		Character3.enemyCount = 0;
		Character3.monocerosKeys = 0;
		Character3.Pit = false;
		PlayerPrefs.SetInt("RuinTrial",0);
		PlayerPrefs.SetInt("Temples",0);
		PlayerPrefs.SetInt("StoryPart",0);
		PlayerPrefs.SetInt("Checkpoint",0);
		PlayerPrefs.SetFloat("StartPositionX", 5194.9f);
		PlayerPrefs.SetFloat("StartPositionY", 5807.6f);
		PlayerPrefs.SetFloat("StartPositionZ", -5544.7f);
		PlayerPrefs.SetInt("Ruin1",0);
		PlayerPrefs.SetInt("Ruin2",0);
		PlayerPrefs.SetInt("Ruin3",0);
		PlayerPrefs.SetInt("Ruin4",0);
		PlayerPrefs.SetInt("LastMiniGame",0);
		PlayerPrefs.SetInt("Music",0);
		PlayerPrefs.SetInt("helpFrenzy",0);
		PlayerPrefs.SetInt("helpRuin",1);
		PlayerPrefs.SetInt("CanCreateExtraLife",0);
		Character3.numberOfEffects = 0;
		ContextScript.rage = false;
		ContextScript.spikes = false;
		Ashes.setPosition = false;
		Ashes.darkspike = false;
		Ashes.ashesGrow = false;

		SceneManager.LoadScene("MainMenu");

	}

	public void ResetGameButton()
	{
		// Settings go back to their defaults here, then all progress and unlock keys are zeroed
		// below.
		PlayerPrefs.SetInt("NumericHUD",0);
		PlayerPrefs.SetInt("Strafing",1);
		PlayerPrefs.SetInt("ShakeCameraEnabled",1);
        PlayerPrefs.SetInt("MusicEnabled",1);
		PlayerPrefs.SetInt("AutoQteEnabled",0);
        PlayerPrefs.SetInt("FullEnemyInfo",1);

        PlayerPrefs.SetInt("ShieldDescription",0);
        PlayerPrefs.SetInt("SpearDescription",0);
        PlayerPrefs.SetInt("TorchDescription",0);
        PlayerPrefs.SetInt("WhiteMoonDescription",0);
        PlayerPrefs.SetInt("YellowMoonDescription",0);
        PlayerPrefs.SetInt("JoustDescription",0);
        PlayerPrefs.SetInt("GatlingDescription",0);
        PlayerPrefs.SetInt("CannonDescription",0);
        PlayerPrefs.SetInt("Armor1Description",0);
        PlayerPrefs.SetInt("Armor2Description",0);
        PlayerPrefs.SetInt("Armor3Description",0);
        PlayerPrefs.SetInt("SealDescription",0);

		PlayerPrefs.SetInt("HorizonLevel",0);
		PlayerPrefs.SetInt("HorizonSpellLevel",0);
		PlayerPrefs.SetInt("ExperiencePoints",0);
		PlayerPrefs.SetInt("ExperiencePointsBarrier",30);
		PlayerPrefs.SetFloat("ExtraComboTimer",0);
		PlayerPrefs.SetInt("OrbitingMoons",1);
		PlayerPrefs.SetInt("ShootingMoons",0);

        Character3.enemyLevel = 0;
		Character3.ChallengeEnemyList.Clear();
		Character3.energySaved = 0;
		Character3.energyTotal = 0;
		Character3.playerLifeTotal = 50;
		Character3.playerMaxLife = 50;
		PlayerPrefs.SetInt("DefaultHealthTotal", 50);
		PlayerPrefs.SetInt("DefaultMagicTotal", 50);
		Character3.accretionGot = false;
		Character3.particleGot = false;
		Character3.eventHorizonGot = false;
		Character3.singularityGot = false;
		Character3.Frost = false;
		Character3.numberOfMoons = 0;
		Character3.defrostTimer = 2f;
		Character3.refrostTimer = 0f;
		Character3.targetPosition = Vector3.zero;
		// Same coordinates as the saved StartPosition keys written further down.
		Character3.startPosition = new Vector3(5194.9f, 5807.6f, -5544.7f);
		Character3.hitComboAmount = 0;
		Character3.counterComboAmount = 0;
		Character3.comboTimer = 0f;
		Character3.checkCount = 0;
		Character3.enemyCount = 0;
		Character3.monocerosKeys = 0;
		Character3.Pit = false;
        ContextScript.rage = false;
		ContextScript.spikes = false;
		Ashes.setPosition = false;
		Ashes.darkspike = false;
		Ashes.ashesGrow = false;
		ScutumPlatformMovement.scutumPlatformPosition = Vector3.zero;


		PlayerPrefs.SetInt("RuinTrial",0);
		PlayerPrefs.SetInt("Temples",0);
		PlayerPrefs.SetInt("StoryPart",0);
		PlayerPrefs.SetInt("Checkpoint",0);
		PlayerPrefs.SetFloat("StartPositionX", 5194.9f);
		PlayerPrefs.SetFloat("StartPositionY", 5807.6f);
		PlayerPrefs.SetFloat("StartPositionZ", -5544.7f);
		PlayerPrefs.SetInt("EnergyTotal",0);
		PlayerPrefs.SetInt("AccretionDisk",0);
		PlayerPrefs.SetInt("ParticleBeam",0);
		PlayerPrefs.SetInt("EventHorizon",0);
		PlayerPrefs.SetInt("Singularity",0);
		PlayerPrefs.SetInt("Armband",0);
		PlayerPrefs.SetInt("Ruin1",0);
		PlayerPrefs.SetInt("Ruin2",0);
		PlayerPrefs.SetInt("Ruin3",0);
		PlayerPrefs.SetInt("Ruin4",0);
		PlayerPrefs.SetInt("LastMiniGame",0);
		PlayerPrefs.SetInt("Music",0);
		PlayerPrefs.SetInt("MaxCombo",0);
		PlayerPrefs.SetInt("SpellsCountered",0);
		PlayerPrefs.SetInt("EnemiesDefeated",0);
		PlayerPrefs.SetInt("MaxEnergy",0);
		PlayerPrefs.SetInt("Moon",0);
		PlayerPrefs.SetInt("StarCluster",0);
		PlayerPrefs.SetInt("helpFrenzy",0);
		PlayerPrefs.SetInt("helpRuin",1);
		PlayerPrefs.SetInt("Completed",0);
		PlayerPrefs.SetInt("Asterism",0);
		PlayerPrefs.SetInt("Chaining",0);
		PlayerPrefs.SetInt("StarCluster",0);
		PlayerPrefs.SetInt("BookOfKnowledge",0);
		PlayerPrefs.SetInt("EnergyBound",0);
		PlayerPrefs.SetInt("Massive",0);
		PlayerPrefs.SetInt("CanCreateExtraLife",0);
		PlayerPrefs.SetInt("ExtraLife",0);
		PlayerPrefs.SetInt("MassEjection",0);
		PlayerPrefs.SetInt("ChargedBeam",0);
		PlayerPrefs.SetInt("Wormhole",0);
		PlayerPrefs.SetInt("AirDash",0);
		PlayerPrefs.SetInt("MonocerosRage",0);
		PlayerPrefs.SetInt("MonocerosSummon",0);
		PlayerPrefs.SetInt("StarBlast",0);
		PlayerPrefs.SetInt("DeflectShard",0);
		PlayerPrefs.SetInt("TimeAttack",0);
		PlayerPrefs.SetInt("Challenge",0);
		PlayerPrefs.SetInt("ShiftBeam",0);
		PlayerPrefs.SetInt("Damage",0);
		PlayerPrefs.SetInt("BinaryStar",0);
		PlayerPrefs.SetInt("MoonShield",0);
		PlayerPrefs.SetInt("Difficulty",0);
		PlayerPrefs.SetInt("SpeedingStar",0);
		PlayerPrefs.SetInt("CorruptedComet",0);
		PlayerPrefs.SetInt("MagicCostReduction",0);
		PlayerPrefs.SetInt("HealthAvailable",0);
		PlayerPrefs.SetInt("MagicAvailable",0);
		PlayerPrefs.SetInt("DamageAvailable",0);
		PlayerPrefs.SetInt("OrbitAvailable",0);
		PlayerPrefs.SetInt("TurretAvailable",0);
		PlayerPrefs.SetInt("ComboTimeoutAvailable",0);
		PlayerPrefs.SetInt("ReductionAvailable",0);
		PlayerPrefs.SetInt("DeflectAvailable",0);
		PlayerPrefs.SetInt("AsterismAvailable",0);
		PlayerPrefs.SetInt("green",0);
		PlayerPrefs.SetInt("aqua",0);
		PlayerPrefs.SetInt("red",0);
		PlayerPrefs.SetInt("white",0);
		PlayerPrefs.SetInt("yellow",0);
		PlayerPrefs.SetInt("MoonArtifactWhite",0);
		PlayerPrefs.SetInt("MoonArtifactYellow",0);
		PlayerPrefs.SetInt("MoonArtifactCorrupted",0);

		Character3.numberOfEffects = 0;
		// Every spell flag was just set to 0, so this gives 0.
		Character3.numberOfSpells = PlayerPrefs.GetInt("AccretionDisk") + PlayerPrefs.GetInt("ParticleBeam") + PlayerPrefs.GetInt("EventHorizon") + PlayerPrefs.GetInt("Singularity");
		// From the main menu, only an open reset confirmation or NewGameButtonPressed lets the
		// reset continue to a scene load. Otherwise the wipe stays silent, as in Start's version
		// check.
		if(MainMenuScreen && !ensureResetScreen.activeInHierarchy && !NewGameButtonPressed)
		{
			return;
		}

		// Checkpoint and all spells were just zeroed in this call, so this picks
		// ErgosphereAfterIntro.
		if(PlayerPrefs.GetInt("Checkpoint") <= 0 && Character3.numberOfSpells <= 0)
		{
			SceneManager.LoadScene("ErgosphereAfterIntro");
		}
		else
		{
			SceneManager.LoadScene("Ergosphere");
		}

	}

	public void RestartButton()
	{
		// With the win screen up, this restarts the FixedUpdate fade: delay back to 2 and time
		// running, after which FixedUpdate sets timeScale to 0.1.
		if(winScreen.activeInHierarchy)
		{
		    startTransition = true;
			Time.timeScale = 1;
		    delay = 2f;
		}
		else
		{
			Character3.monocerosKeys = 0;
			Ashes.setPosition = false;
			Ashes.darkspike = false;
			Ashes.ashesGrow = false;
			ContextScript.rage = false;
			ContextScript.spikes = false;
			Character3.ChallengeEnemyList.Clear();

			// Restarting in Ergosphere moves the saved start position to the fixed coordinates
			// also used after spell unlocks.
			if(SceneManager.GetActiveScene().name == "Ergosphere")
			{
				PlayerPrefs.SetFloat("StartPositionX", 1339.4f);
				PlayerPrefs.SetFloat("StartPositionY", 17.7f);
				PlayerPrefs.SetFloat("StartPositionZ", 796f);
			}

			if(pauseScreen.activeInHierarchy)
			{
				// Only a restart from the pause menu clears extras through characterScript.
				// Restarts via MainArtifact.reset keep them unless the pause screen is up.
				Character3.numberOfEffects = 0;
				Character3.extrasRetrivalAvailable = false;
				characterScript.ResetCurrentExtras();
				characterScript.ResetPreviousExtraEffects();
			}

			ScutumPlatformMovement.scutumPlatformPosition = Vector3.zero;


			// Reloads the current scene by name; the new instance's Start resets delay, facingBoss
			// and the other fields.
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}

	public void ContinueButtonMainMenu()
	{
		Character3.monocerosKeys = 0;
	    // A save with no checkpoint and no ruin goes to ErgosphereAfterIntro with Completed
	    // cleared; any progress loads Ergosphere.
	    if(PlayerPrefs.GetInt("Checkpoint") <= 0 && PlayerPrefs.GetInt("Ruin1") < 1 && PlayerPrefs.GetInt("Ruin2") < 1 && PlayerPrefs.GetInt("Ruin3") < 1 && PlayerPrefs.GetInt("Ruin4") < 1)
	    {
			PlayerPrefs.SetInt("Completed",0);

	        SceneManager.LoadScene("ErgosphereAfterIntro");
	    }
	    else
	    {
	        SceneManager.LoadScene("Ergosphere");
	    }
	}

	public void ExtraButtonMainMenu()
	{
		Character3.monocerosKeys = 0;
		SceneManager.LoadScene("ModularEnemies");
	}

	public void TimeAttackButtonMainMenu(int number)
	{
		Character3.monocerosKeys = 0;
		// Only 1 to 3 load a scene. Other numbers load nothing, though keys are already zeroed.
		switch(number)
		{
			case 1:
				SceneManager.LoadScene("TimeAttack1");
				break;
			case 2:
				SceneManager.LoadScene("TimeAttack2");
				break;
			case 3:
				SceneManager.LoadScene("TimeAttack3");
				break;
			default:
				break;
		}
	}

	public void ChallengeButtonMainMenu()
	{
		Character3.monocerosKeys = 0;
		SceneManager.LoadScene("Challenge");
	}

	public void QuitButton()
	{
		// Application.Quit has no effect when running inside the Unity editor.
		Application.Quit();
	}

	private void HideScreens()
	{

				// Deactivates every panel this class opens, including confirmations, help,
				// roulette and trade screens. It does not change timeScale, painelReview, the
				// review buttons, TopHud or RouletteHUD; callers handle those.
				if(MainMenuScreenObject != null)
				{
					MainMenuScreenObject.SetActive(false);
				}
	            pauseScreen.SetActive(false);
				accretionDiskScreen.SetActive(false);
				particleBeamScreen.SetActive(false);
				specialAttackScreen.SetActive(false);
				singularityScreen.SetActive(false);
				winScreen.SetActive(false);
				ensureQuitScreen.SetActive(false);
				ensureMainMenuScreen.SetActive(false);
				ensureResetScreen.SetActive(false);
		        helpWalkScreen.SetActive(false);
		        helpJumpScreen.SetActive(false);
		        helpWallJumpScreen.SetActive(false);
		        helpMiniGameScreen.SetActive(false);
		        helpRuinsScreen.SetActive(false);
		        helpFrenzyScreen.SetActive(false);
		        helpMonocerosPuzzleScreen.SetActive(false);
		        helpPathToBeam.SetActive(false);
		        helpPathToSingularity.SetActive(false);
		        helpPathToEH.SetActive(false);
				artifactClusterScreen.SetActive(false);
				artifactDisplaceScreen.SetActive(false);
				artifactBoundScreen.SetActive(false);
				artifactMassiveScreen.SetActive(false);
                OptionsScreen.SetActive(false);
                AccretionDiskMovesScreen.SetActive(false);
                EquipScreen.SetActive(false);
                armbandScreen.SetActive(false);
                redEnemyPainelScreen.SetActive(false);
                blueEnemyPainelScreen.SetActive(false);
                greenEnemyPainelScreen.SetActive(false);
                moonArtifactScreen.SetActive(false);

                rouletteScreen.SetActive(false);
                rouletteScreen2.SetActive(false);
                tradeScreen.SetActive(false);
                tradeScreen2.SetActive(false);
    }
}
