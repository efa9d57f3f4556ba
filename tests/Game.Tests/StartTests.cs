/*
 * Exercises the main menu and scene flow through the test harness. Each test loads a scene or
 * builds the menu, then drives a PauseGameScript button or a trigger. It then advances the engine
 * loop a set number of frames or seconds and checks the active scene name and PlayerPrefs.
 * Button-requested scene loads are checked only after the loop runs, but the return to the menu
 * and the quit request are checked at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 1: main menu, new game, continue, scene flow.</summary>
    public class StartTests : GameTest
    {
        [Fact]
        public void ResetGameButtonPutsSavedProgressBackToDefaults()
        {
            var menu = Example.Scenes.BuildMainMenu();
            // These are non-default values, so a reset that leaves any of these keys untouched
            // fails an assertion below.
            PlayerPrefs.SetInt("AccretionDisk", 1);
            PlayerPrefs.SetInt("Checkpoint", 3);
            PlayerPrefs.SetInt("EnergyTotal", 500);
            menu.ResetGameButton();
            Assert.Equal(0, PlayerPrefs.GetInt("AccretionDisk"));
            Assert.Equal(0, PlayerPrefs.GetInt("Checkpoint"));
            Assert.Equal(0, PlayerPrefs.GetInt("EnergyTotal"));
            // The reset writes 30 here rather than 0, while the other three keys go to 0.
            Assert.Equal(30, PlayerPrefs.GetInt("ExperiencePointsBarrier"));
        }

        [Fact]
        public void FirstLaunchResetsPrefsAndNewGameLoadsTheIntroWorld()
        {
            Load("MainMenu");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(244, PlayerPrefs.GetInt("thisVersion"));
            Assert.Equal(50, PlayerPrefs.GetInt("DefaultHealthTotal"));
            // On a first launch the menu's max combo label reads 0.
            Assert.Equal("0", Object.FindObjectOfType<PauseGameScript>().maxComboObject.GetComponent<UnityEngine.UI.Text>().text);

            Object.FindObjectOfType<PauseGameScript>().NewGameButton();
            // Three frames let the requested scene load finish and the tagged player exist before
            // checking.
            EngineLoop.RunFrames(3);
            Assert.Equal("ErgosphereAfterIntro", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.FindGameObjectWithTag("Player").GetComponent<Character3>());
            NoScriptExceptions();
        }

        [Fact]
        public void ContinueWithASavedCheckpointLoadsTheWorld()
        {
            Load("MainMenu");
            // With checkpoint 1 saved, Continue opens Ergosphere after two frames.
            PlayerPrefs.SetInt("Checkpoint", 1);
            Object.FindObjectOfType<PauseGameScript>().ContinueButtonMainMenu();
            EngineLoop.RunFrames(2);
            Assert.Equal("Ergosphere", SceneManager.GetActiveScene().name);
            NoScriptExceptions();
        }
    
        [Fact]
        public void MenuButtonsAndTheIntroTriggerLoadTheirScenes()
        {
            Load("MainMenu");
            var menu = Object.FindObjectOfType<PauseGameScript>();
            menu.ExtraButtonMainMenu();
            EngineLoop.Frame();
            Assert.Equal("ModularEnemies", SceneManager.GetActiveScene().name);

            Load("MainMenu");
            Object.FindObjectOfType<PauseGameScript>().ChallengeButtonMainMenu();
            EngineLoop.Frame();
            Assert.Equal("Challenge", SceneManager.GetActiveScene().name);

            // The return to the menu is asserted without running any frames.
            new GameObject("Back").AddComponent<BackToMainMenuScript>().BackToMainMenu();
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Object.FindObjectOfType<PauseGameScript>().QuitButton();
            Assert.True(Application.QuitRequested);

            Load("ErgosphereAfterIntro");
            var gate = new GameObject("ToMainGame");
            gate.AddComponent<BoxCollider>().isTrigger = true;
            gate.AddComponent<TriggerToMainGame>();
            // The trigger is placed on the player so the two overlap as soon as the loop runs.
            gate.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
            EngineLoop.RunSeconds(1f);
            // After one second the intro scene is still active, so the trigger waits before
            // loading; by 2.5 seconds in total it has switched to Ergosphere.
            Assert.Equal("ErgosphereAfterIntro", SceneManager.GetActiveScene().name);
            EngineLoop.RunSeconds(1.5f);
            Assert.Equal("Ergosphere", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheMusicToggleTurnsTheMusicOff()
        {
            // thisVersion is preset to the value a first launch writes, and music starts enabled.
            PlayerPrefs.SetInt("thisVersion", 244);
            PlayerPrefs.SetInt("MusicEnabled", 1);
            Load("Ergosphere");
            var music = new GameObject("Music").AddComponent<AudioSource>();
            music.gameObject.AddComponent<MusicEnabler>();
            EngineLoop.Frame();
            Assert.True(music.enabled);
            // Turning the toggle off writes MusicEnabled 0, and MusicEnabler disables the source
            // within two frames.
            Object.FindObjectOfType<PauseGameScript>().MusicToggle.isOn = false;
            EngineLoop.RunFrames(2);
            Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
            Assert.False(music.enabled);
        }
    }
}
