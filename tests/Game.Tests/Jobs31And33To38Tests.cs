using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 31 and 33-38: pause menu and settings, story, HUD, challenge, cheat, generic
    /// behaviours and the debug scripts, in the world the example builds.</summary>
    public class Jobs31And33To38Tests : GameTest
    {
        /// <summary>First launch on the menu (prefs at defaults), then the world scene.</summary>
        static Character3 World(string scene = "Ergosphere")
        {
            Load("MainMenu");
            Load(scene, 3);
            return Object.FindObjectOfType<Character3>();
        }

        static void Press(string button)
        {
            Input.SetButton(button, true); EngineLoop.Frame();
            Input.SetButton(button, false); EngineLoop.Frame();
        }

        static void Type(KeyCode key)
        {
            Input.SetKey(key, true); EngineLoop.Frame();
            Input.SetKey(key, false); EngineLoop.Frame();
        }

        static string TextOf(GameObject go) => go.GetComponent<Text>().text;

        [Fact]
        public void SubmitPausesResumeGameResumesAndOptionTogglesFlipTheirPrefs()
        {
            World();
            var pause = Object.FindObjectOfType<PauseGameScript>();
            Press("Submit");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.pauseScreen.activeSelf);

            pause.OptionsButton();
            Assert.Equal(1, PlayerPrefs.GetInt("ShakeCameraEnabled"));
            pause.toggleShakeCamera();
            Assert.Equal(0, PlayerPrefs.GetInt("ShakeCameraEnabled"));
            Assert.Equal(0, PlayerPrefs.GetInt("BeamShoulderEnabled"));
            pause.toggleAimCloser();
            Assert.Equal(1, PlayerPrefs.GetInt("BeamShoulderEnabled"));
            pause.toggleAutoQte();
            Assert.Equal(1, PlayerPrefs.GetInt("AutoQteEnabled"));

            pause.ResumeGame();   // out of the options panel, back to the pause menu
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.pauseScreen.activeSelf);
            pause.ResumeGame();
            EngineLoop.Frame();
            Assert.Equal(1f, Time.timeScale);
            Assert.False(pause.pauseScreen.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void StoryPartShowsItsFirstLineAndNextAdvancesThenEndsIt()
        {
            var player = World();
            var context = Example.Placeholders.Prefab("Context2");
            var script = context.AddComponent<ContextScript>();
            script.storyTelling = true;
            script.ContextTextObject = context;
            Example.Placeholders.Fill(script);
            player.Context2 = context;

            player.StoryPart(1);
            EngineLoop.RunFrames(60);
            var box = Object.FindObjectOfType<ContextScript>();
            Assert.Equal("Horizon: So this is what is left from the expedition", TextOf(box.ContextTextObject));
            Assert.Equal(1, PlayerPrefs.GetInt("StoryPart"));
            Assert.True(Character3.TellingStory);

            Press("Next");
            Assert.Equal("Horizon: I must find my way to the Artifacts", TextOf(box.ContextTextObject));
            EngineLoop.RunFrames(30);
            Press("Next");
            EngineLoop.Frame();
            Assert.True(box == null);
            Assert.False(Character3.TellingStory);
            NoScriptExceptions();
        }

        [Fact]
        public void HudShowsLifeMagicLevelAndTheTargetsLevel()
        {
            Load("MainMenu");
            PlayerPrefs.SetInt("HorizonLevel", 12);
            Load("Ergosphere", 3);
            var player = Object.FindObjectOfType<Character3>();
            Assert.Equal(new string(TextOf(player.LifeBarBackgroundObject)[0], 12), TextOf(player.LifeBarBackgroundObject));
            Assert.Equal("Lv. 12  |  30 XP", TextOf(player.HorizonLevelObject));
            Assert.Equal(12, Character3.enemyLevel);

            var pause = Object.FindObjectOfType<PauseGameScript>();
            pause.OptionsButton();
            player.NumericHUDToggle.isOn = true;   // the toggle flips, then calls its handler
            pause.toggleNumericHUD();
            Assert.Equal("Health   50 / 50", TextOf(player.LifeBarObject));
            Assert.Equal("Magic    50 / 50", TextOf(player.MagicBarObject));
            pause.ResumeGame();
            pause.ResumeGame();

            var panel = new GameObject("EnemyPanel");
            var label = new GameObject("EnemyLevel");
            label.AddComponent<Text>();
            label.transform.SetParent(panel.transform);
            new GameObject("EnemyLevelHUD").AddComponent<EnemyLevelHUD>().enemyLevelObject = label;
            var digits = new GameObject("EnemyLevelText");
            for (int group = 0; group < 2; group++)
            {
                var g = new GameObject("Group" + group);
                g.transform.SetParent(digits.transform);
                for (int d = 0; d < 10; d++) new GameObject(d.ToString()).transform.SetParent(g.transform);
            }
            digits.AddComponent<EnemyLevelText>();

            var enemy = new GameObject("Fracture");
            enemy.transform.position = player.MainCamera.position + player.MainCamera.forward * 20f;
            Character3.enemyList.Add(enemy);
            Character3.enemyName = "Fracture";      // as the targeted EnemyScript reports itself
            Character3.currentEnemyHealth = 120;
            EngineLoop.RunFrames(20);
            Assert.Equal("Fracture Lv.12 | 120 HP", TextOf(label));
            Assert.True(panel.activeSelf);
            Assert.True(digits.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
            Assert.True(digits.transform.GetChild(1).GetChild(2).gameObject.activeSelf);
            Assert.False(digits.transform.GetChild(1).GetChild(0).gameObject.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void ChallengeKeysAt50RaiseTheDefaultsAndUnlockTheChallenge()
        {
            Load("MainMenu");
            Object.FindObjectOfType<PauseGameScript>().ChallengeButtonMainMenu();
            EngineLoop.RunFrames(3);
            var player = Object.FindObjectOfType<Character3>();
            Assert.Equal("Challenge", SceneManager.GetActiveScene().name);
            Assert.Equal(0f, Time.timeScale);      // the rules are shown
            Press("Jump");
            Assert.Equal(1f, Time.timeScale);

            Character3.monocerosKeys = 47;
            EngineLoop.RunSeconds(2.2f, 0.1f);
            Assert.Equal(3, Character3.ChallengeEnemyList.Count);
            for (int i = 0; i < 3; i++)
            {
                var key = new GameObject("Key");
                key.tag = "MonocerosKey";
                key.AddComponent<SphereCollider>().isTrigger = true;
                key.transform.position = player.transform.position;
                EngineLoop.RunFrames(3);
            }
            Assert.Equal(50, Character3.monocerosKeys);
            Assert.Equal(70, PlayerPrefs.GetInt("DefaultHealthTotal"));
            Assert.Equal(70, PlayerPrefs.GetInt("DefaultMagicTotal"));
            Assert.Equal(20000, PlayerPrefs.GetInt("EnergyTotal"));
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge"));
            Assert.Equal(0f, Time.timeScale);

            Press("Jump");
            EngineLoop.Frame();
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.True(Object.FindObjectOfType<PauseGameScript>().ChallengeButton.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void TypingStarlightRefillsThePlayerAndLSpawnsAhead()
        {
            var player = World();
            player.centerpoint.AddComponent<MeshRenderer>();   // the tail the scene gives it
            var spawner = new GameObject("Cheats");
            spawner.AddComponent<Cheat>();
            spawner.AddComponent<GenericSpawn>().ObjectToSpawn = Example.Placeholders.Prefab("Spawned");
            EngineLoop.Frame();
            Character3.playerLifeTotal = 10;

            foreach (var key in new[] { KeyCode.S, KeyCode.T, KeyCode.A, KeyCode.R, KeyCode.L, KeyCode.I, KeyCode.G, KeyCode.H, KeyCode.T })
                Type(key);
            Assert.True(Character3.starlight);
            Assert.Equal(Character3.playerMaxLife, Character3.playerLifeTotal);
            Assert.True(player.accretionDisk && player.particleBeam);
            var spawned = GameObject.Find("Spawned(Clone)");
            Assert.NotNull(spawned);
            Assert.True(spawned.transform.position.z > player.transform.position.z + 40f);
            NoScriptExceptions();
        }
    }
}
