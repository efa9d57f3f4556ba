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
            PlayerPrefs.SetInt("AccretionDisk", 1);
            PlayerPrefs.SetInt("Checkpoint", 3);
            PlayerPrefs.SetInt("EnergyTotal", 500);
            menu.ResetGameButton();
            Assert.Equal(0, PlayerPrefs.GetInt("AccretionDisk"));
            Assert.Equal(0, PlayerPrefs.GetInt("Checkpoint"));
            Assert.Equal(0, PlayerPrefs.GetInt("EnergyTotal"));
            Assert.Equal(30, PlayerPrefs.GetInt("ExperiencePointsBarrier"));
        }

        [Fact]
        public void FirstLaunchResetsPrefsAndNewGameLoadsTheIntroWorld()
        {
            Load("MainMenu");
            Assert.Equal(244, PlayerPrefs.GetInt("thisVersion"));
            Assert.Equal(50, PlayerPrefs.GetInt("DefaultHealthTotal"));
            Assert.Equal("0", Object.FindObjectOfType<PauseGameScript>().maxComboObject.GetComponent<UnityEngine.UI.Text>().text);

            Object.FindObjectOfType<PauseGameScript>().NewGameButton();
            EngineLoop.RunFrames(3);
            Assert.Equal("ErgosphereAfterIntro", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.FindGameObjectWithTag("Player").GetComponent<Character3>());
            NoScriptExceptions();
        }

        [Fact]
        public void ContinueWithASavedCheckpointLoadsTheWorld()
        {
            Load("MainMenu");
            PlayerPrefs.SetInt("Checkpoint", 1);
            Object.FindObjectOfType<PauseGameScript>().ContinueButtonMainMenu();
            EngineLoop.RunFrames(2);
            Assert.Equal("Ergosphere", SceneManager.GetActiveScene().name);
            NoScriptExceptions();
        }
    }
}
