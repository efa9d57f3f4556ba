/*
 * Tests the frost hazard and its parts. An Ice-tagged collider touching the player sets
 * Character3.Frost, starts a defrost timer of about 2 s and parents the ice to the player.
 * Alternating left and right input breaks out well before that timer ends, destroys the ice and
 * spawns an IceBreak effect. The DefrostAid test shows the prompt is instantiated with the frost,
 * blinks Left and then Right, and is gone when the frost ends. The other tests shatter FrostScript
 * ice with a PlayerAttack and check that Scutum icicles below its moving platform turn into ice on
 * it.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 12: the frost hazard; the defrost prompt and the Scutum icicles.</summary>
    public class Job12FrostTests : WorldTest
    {
        [Fact]
        public void IceFreezesThePlayerAndLeftRightBreaksOut()
        {
            var player = World();
            var ice = new GameObject("Icicle") { tag = "Ice" };
            ice.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            // The 2-unit box is centred 1.2 units to the side, so its edge reaches within 0.2
            // units of the player's centre and touches the player.
            ice.transform.position = player.transform.position + new Vector3(1.2f, 0f, 0f);
            EngineLoop.RunFrames(2);
            Assert.True(Character3.Frost);
            // After two frames the timer is still above 1.9, so it started at about 2 s.
            Assert.True(Character3.defrostTimer > 1.9f);
            // The ice is attached to the player.
            Assert.Same(player.transform, ice.transform.parent);

            // Twenty alternations of the Horizontal axis, each held for two frames, flip its sign
            // every time.
            for (int i = 0; i < 20; i++) { Input.SetAxis("Horizontal", i % 2 == 0 ? -1f : 1f); EngineLoop.RunFrames(2); }
            Input.SetAxis("Horizontal", 0f); // 0.67 s: the timer alone would still run 1.3 s
            Assert.False(Character3.Frost);
            Assert.True(ice == null);
            // Breaking out leaves a single IceBreak effect.
            Assert.Equal(1, Count("IceBreak(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void AnAttackShattersIceAndDropsEnergy()
        {
            var player = World();
            // The block is 30 units away from the player, so only the slash placed on it can touch
            // it.
            var ice = Thing("IceBlock", player.transform.position + new Vector3(30f, 0f, 0f), "Ice");
            Example.Placeholders.Fill(ice.AddComponent<FrostScript>());
            // A PlayerAttack-tagged object placed on the block is enough to shatter it.
            Thing("Slash", ice.transform.position, "PlayerAttack");
            EngineLoop.RunFrames(2);
            Assert.True(ice == null);
            // Shattering drops one energy pickup and one break effect.
            Assert.Equal(1, Count("Energy(Clone)"));
            Assert.Equal(1, Count("IceBreakEffect(Clone)"));
            NoScriptExceptions();
        }


        [Fact]
        public void Job12_TheDefrostPromptBlinksLeftThenRightAndGoesWithTheFrost()
        {
            var player = World();
            var aid = new GameObject("DefrostAid");
            var prompt = aid.AddComponent<DefrostAid>();
            prompt.LeftButton = Placeholders.Blank("Left", aid.transform);
            prompt.RightButton = Placeholders.Blank("Right", aid.transform);
            // The prompt is made an asset, which the frost instantiates; the test finds its clone
            // by name.
            player.DefrostAid = EngineLoop.MakeAsset(aid);
            var ice = new GameObject("Icicle") { tag = "Ice" };
            ice.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            ice.transform.position = player.transform.position + new Vector3(1.2f, 0f, 0f);
            EngineLoop.RunFrames(2);
            Assert.True(Character3.Frost);
            // Exactly one prompt is shown once the frost starts.
            Transform shown = Named("DefrostAid(Clone)").Single();
            Assert.True(shown.Find("Left").gameObject.activeSelf);
            // Left is shown first, and Right is not.
            Assert.False(shown.Find("Right").gameObject.activeSelf);
            EngineLoop.RunSeconds(0.2f);
            // After 0.2 s the prompt has switched to Right.
            Assert.True(shown.Find("Right").gameObject.activeSelf);

            for (int i = 0; i < 20; i++) { Input.SetAxis("Horizontal", i % 2 == 0 ? -1f : 1f); EngineLoop.RunFrames(2); }
            Input.SetAxis("Horizontal", 0f);
            Assert.False(Character3.Frost);
            // The prompt clone is destroyed as soon as the frost ends.
            Assert.True(shown == null);
            NoScriptExceptions();
        }

        [Fact]
        public void Job12_ScutumIciclesBelowItsMovingPlatformTurnToIceOnIt()
        {
            var player = EnemyWorld.Player();
            // The Scutum boss is placed on the player's position with its scutum flag set.
            var boss = EnemyWorld.Boss("Scutum", player.transform.position, 1);
            boss.scutum = true;
            var platform = new GameObject("ScutumPlatform");
            Placeholders.Fill(platform.AddComponent<ScutumPlatformMovement>());
            boss.ScutumPlatform = EngineLoop.MakeAsset(platform);
            // start works out to the boss's position plus (80, -80, -160): 80 to the side, 80 down
            // and 160 behind.
            Vector3 start = boss.transform.position - new Vector3(-80f, 80f, 160f);
            ScutumIcicleGroundHit Icicle(float height)
            {
                var icicle = new GameObject("ScutumIcicle").AddComponent<ScutumIcicleGroundHit>();
                icicle.transform.position = start + new Vector3(0f, height, 0f);
                icicle.Ice3 = Placeholders.Prefab("Ice3");
                return icicle;
            }
            // One icicle is 10 units below start and the other 10 units above.
            var below = Icicle(-10f);
            var above = Icicle(10f);
            EngineLoop.RunFrames(3);

            Assert.NotEqual(Vector3.zero, ScutumPlatformMovement.scutumPlatformPosition);
            // After three frames the platform's static position has moved past start along z.
            Assert.True(ScutumPlatformMovement.scutumPlatformPosition.z > start.z); // moving ahead
            // Only the icicle below the platform is used up; the one above is untouched.
            Assert.True(below == null);
            Assert.True(above != null);
            var ice = Named("Ice3(Clone)").Single();
            // The single Ice3 clone is placed at start's height and x, to 3 decimal places.
            Assert.Equal(start.y, ice.position.y, 3);
            Assert.Equal(start.x, ice.position.x, 3);
            NoScriptExceptions();
        }
    }
}
