/*
 * Checks the dodge. Holding Dash and pressing W sends the player off and leaves a shadow trigger
 * behind. An enemy blow placed in that shadow is recorded as dodged, time slows to 0.1 and the
 * roulette screen opens. One test picks a roulette action with the vertical axis. The other turns
 * the roulette option on in the pause menu and casts the Singularity with W inside the timed
 * window, then waits for normal speed to return.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 10: dodge, roulette and its prompts.</summary>
    public class Job10DodgeTests : WorldTest
    {
        /// <summary>
        /// This gives the player a trigger sphere with TriggerOnEnemyEnter in shadow mode as its
        /// ShadowPose.
        /// </summary>
        static void ShadowPose(Character3 player)
        {
            var shadow = EngineLoop.MakeAsset(new GameObject("ShadowPose"));
            shadow.AddComponent<SphereCollider>().isTrigger = true;
            shadow.AddComponent<TriggerOnEnemyEnter>().shadow = true;
            player.ShadowPose = shadow;
        }

        /// <summary>Dash+W: the player dashes off, leaving a shadow where the enemy's blow then lands.</summary>
        static GameObject DodgeAnAttack(Character3 player)
        {
            // The enemy is put where the player stood before the dash, so its ImpactPointLeft
            // child lands inside the shadow and not on the player.
            Vector3 start = player.transform.position;
            Input.SetButton("Dash", true);
            Input.SetKey(KeyCode.W, true);
            Input.SetAxis("Vertical", 1f);
            EngineLoop.Frame();
            Input.SetKey(KeyCode.W, false);
            Input.SetAxis("Vertical", 0f);
            var enemy = new GameObject("Enemy");
            enemy.transform.position = start;
            Thing("ImpactPointLeft", start).transform.SetParent(enemy.transform);
            // Four frames let the trigger register the enemy, with Dash held throughout.
            EngineLoop.RunFrames(4);
            Input.SetButton("Dash", false);
            return enemy;
        }

        [Fact]
        public void AnAttackOnTheDashShadowIsDodgedInSlowMotion()
        {
            // Only two spells are owned: AccretionDisk and Singularity.
            var player = World(("AccretionDisk", 1), ("Singularity", 1));
            ShadowPose(player);
            var prompts = Example.Placeholders.Fill(new GameObject("RouletteHUD").AddComponent<RouletteButtonsScript>());
            Example.Placeholders.Blank("Label", prompts.AsterismButton.transform);
            Example.Placeholders.Blank("Label", prompts.MoonBreakerButton.transform);
            EngineLoop.RunFrames(2);

            Input.SetButton("Dash", true);
            EngineLoop.RunSeconds(0.15f); // the prompts are re-tinted every 0.1 s
            // While Dash is held, the infusions reminder is tinted Color(0, 255, 255, 1).
            Assert.Equal(new Color(0, 255, 255, 1), prompts.InfusionsReminder.GetComponent<RawImage>().color);
            Assert.True(prompts.SingularityButton.activeSelf);        // no Star Blast to swap it for

            var enemy = DodgeAnAttack(player);
            // The dodged enemy is recorded as the very object placed in the shadow.
            Assert.Same(enemy, Character3.EnemyDodged);
            // A time scale of 0.1 is the slow motion the dodge starts.
            Assert.Equal(0.1f, Time.timeScale);
            Assert.True(player.RouletteScreen.activeSelf);

            Push("Vertical", 1f); // up: Monocerotids on the dodged enemy
            Assert.Equal(1, Count("StarFall(Clone)"));
            Assert.False(player.RouletteScreen.activeSelf);
            // Using a roulette action clears the dodged enemy and closes the screen.
            Assert.Null(Character3.EnemyDodged);
            NoScriptExceptions();
        }

        [Fact]
        public void WithTheRouletteOptionOnADodgeOpensTheFrenzyWindowInWhichWCastsTheSingularity()
        {
            var player = World(("AccretionDisk", 1), ("Singularity", 1));
            ShadowPose(player);
            var pause = Object.FindObjectOfType<PauseGameScript>();
            pause.OptionsButton();
            pause.toggleRoulette();
            // The toggle saves RouletteEnabled as 1 while the options screen is open.
            Assert.Equal(1, PlayerPrefs.GetInt("RouletteEnabled"));
            pause.ResumeGame();
            pause.ResumeGame();
            EngineLoop.RunFrames(2);

            DodgeAnAttack(player);
            Assert.True(player.RouletteScreen.activeSelf);
            EngineLoop.RunSeconds(0.3f); // the keys wait until the window is under 3.75 s
            Input.SetKey(KeyCode.W, true);
            EngineLoop.Frame();
            Input.SetKey(KeyCode.W, false);
            // W pressed inside the window switches the singularity object on at once.
            Assert.True(player.singularityObject.activeSelf);

            EngineLoop.RunSeconds(5f); // the window (4 s unscaled), then the slow motion it held (1 s)
            Assert.False(player.RouletteScreen.activeSelf);
            // Once the window and the slow motion have run out, the time scale is back to 1.
            Assert.Equal(1f, Time.timeScale);
            NoScriptExceptions();
        }
    }
}
