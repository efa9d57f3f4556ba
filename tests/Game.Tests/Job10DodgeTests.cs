using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 10: dodge, roulette and its prompts.</summary>
    public class Job10DodgeTests : Issue5World
    {
        [Fact]
        public void AnAttackOnTheDashShadowIsDodgedInSlowMotion()
        {
            var player = World(("AccretionDisk", 1));
            var shadow = EngineLoop.MakeAsset(new GameObject("ShadowPose"));
            shadow.AddComponent<SphereCollider>().isTrigger = true;
            shadow.AddComponent<TriggerOnEnemyEnter>().shadow = true;
            player.ShadowPose = shadow;
            var prompts = Example.Placeholders.Fill(new GameObject("RouletteHUD").AddComponent<RouletteButtonsScript>());
            Example.Placeholders.Blank("Label", prompts.AsterismButton.transform);
            Example.Placeholders.Blank("Label", prompts.MoonBreakerButton.transform);
            EngineLoop.RunFrames(2);

            Input.SetButton("Dash", true);
            EngineLoop.RunSeconds(0.15f); // the prompts are re-tinted every 0.1 s
            Assert.Equal(new Color(0, 255, 255, 1), prompts.InfusionsReminder.GetComponent<RawImage>().color);

            // Dash+W: the player dashes off, leaving a shadow where the enemy's blow then lands.
            Vector3 start = player.transform.position;
            Input.SetKey(KeyCode.W, true);
            Input.SetAxis("Vertical", 1f);
            EngineLoop.Frame();
            Input.SetKey(KeyCode.W, false);
            Input.SetAxis("Vertical", 0f);
            var enemy = new GameObject("Enemy");
            enemy.transform.position = start;
            Thing("ImpactPointLeft", start).transform.SetParent(enemy.transform);
            EngineLoop.RunFrames(4);
            Input.SetButton("Dash", false);
            Assert.Same(enemy, Character3.EnemyDodged);
            Assert.Equal(0.1f, Time.timeScale);
            Assert.True(player.RouletteScreen.activeSelf);

            Push("Vertical", 1f); // up: Monocerotids on the dodged enemy
            Assert.Equal(1, Count("StarFall(Clone)"));
            Assert.False(player.RouletteScreen.activeSelf);
            Assert.Null(Character3.EnemyDodged);
            NoScriptExceptions();
        }
    }
}
