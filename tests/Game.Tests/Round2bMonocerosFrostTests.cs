using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Round 2, jobs 11 and 12: the summon prefab, the defrost prompt and the Scutum icicles.</summary>
    public class Round2bMonocerosFrostTests : Issue5World
    {
        /// <summary>The MonocerosSummon prefab: it fires three comets, shows one of its two shadows and
        /// its rage aura when the rage is on.</summary>
        static GameObject SummonPrefab()
        {
            var go = new GameObject("MonocerosSummon");
            var summon = go.AddComponent<Summon>();
            summon.numberOfSummons = 3;
            summon.delayBetweenSummons = 0.1f;
            summon.startDelay = 0.05f;
            summon.ObjectToSummon = Placeholders.Prefab("SummonComet");
            var shadow = go.AddComponent<MonocerosSummonShadow>();
            shadow.shadow1 = Placeholders.Blank("Shadow1", go.transform);
            shadow.shadow2 = Placeholders.Blank("Shadow2", go.transform);
            go.AddComponent<MonocerosRageEffect>().ObjectToAppear = Placeholders.Blank("RageAura", go.transform);
            return EngineLoop.MakeAsset(go);
        }


        [Fact]
        public void Job11_TheSummonFiresItsCometsShowsOneShadowAndTheRageAuraOnlyInRage()
        {
            var player = World(("MonocerosRage", 3), ("MonocerosSummon", 3), ("EnergyTotal", 5000));
            player.MonocerosSummon = SummonPrefab();
            // An enemy's summon aims at the player.
            var enemySummon = new GameObject("EnemySummon").AddComponent<Summon>();
            enemySummon.transform.position = Character3.playerPosition + new Vector3(30f, 0f, 0f);
            enemySummon.isEnemyAttack = true;
            enemySummon.numberOfSummons = 1;
            enemySummon.ObjectToSummon = Placeholders.Prefab("EnemyMissile");

            Input.SetButton("Dash", true);
            Press("Spell4");
            Input.SetButton("Dash", false);
            var first = Named("MonocerosSummon(Clone)").Single();
            Assert.False(first.Find("RageAura").gameObject.activeSelf);
            Assert.Equal(1, new[] { "Shadow1", "Shadow2" }.Count(s => first.Find(s).gameObject.activeSelf));
            Assert.Empty(Named("SummonComet(Clone)")); // the start delay
            EngineLoop.RunSeconds(0.5f);
            var comets = Named("SummonComet(Clone)");
            Assert.Equal(3, comets.Length);
            Assert.All(comets, c => Assert.True(Vector3.Dot(c.forward, first.forward) > 0.999f)); // no enemy: straight ahead
            var missile = Named("EnemyMissile(Clone)").Single();
            Assert.True(Vector3.Dot(missile.forward, Vector3.left) > 0.999f);

            Object.Destroy(first.gameObject);
            Input.SetButton("Dash", true);
            Input.SetButton("Special", true);
            EngineLoop.RunSeconds(1.3f);
            Input.SetButton("Special", false);
            EngineLoop.RunFrames(2);
            Assert.Equal(2, Character3.MonocerosMultiplier);
            Press("Spell4");
            Input.SetButton("Dash", false);
            var raged = Named("MonocerosSummon(Clone)");
            Assert.Equal(2, raged.Length);
            Assert.All(raged, s => Assert.True(s.Find("RageAura").gameObject.activeSelf));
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
            player.DefrostAid = EngineLoop.MakeAsset(aid);
            var ice = new GameObject("Icicle") { tag = "Ice" };
            ice.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            ice.transform.position = player.transform.position + new Vector3(1.2f, 0f, 0f);
            EngineLoop.RunFrames(2);
            Assert.True(Character3.Frost);
            Transform shown = Named("DefrostAid(Clone)").Single();
            Assert.True(shown.Find("Left").gameObject.activeSelf);
            Assert.False(shown.Find("Right").gameObject.activeSelf);
            EngineLoop.RunSeconds(0.2f);
            Assert.True(shown.Find("Right").gameObject.activeSelf);

            for (int i = 0; i < 20; i++) { Input.SetAxis("Horizontal", i % 2 == 0 ? -1f : 1f); EngineLoop.RunFrames(2); }
            Input.SetAxis("Horizontal", 0f);
            Assert.False(Character3.Frost);
            Assert.True(shown == null);
            NoScriptExceptions();
        }

        [Fact]
        public void Job12_ScutumIciclesBelowItsMovingPlatformTurnToIceOnIt()
        {
            var player = Issue6World.Player();
            var boss = Issue6World.Boss("Scutum", player.transform.position, 1);
            boss.scutum = true;
            var platform = new GameObject("ScutumPlatform");
            Placeholders.Fill(platform.AddComponent<ScutumPlatformMovement>());
            boss.ScutumPlatform = EngineLoop.MakeAsset(platform);
            Vector3 start = boss.transform.position - new Vector3(-80f, 80f, 160f);
            ScutumIcicleGroundHit Icicle(float height)
            {
                var icicle = new GameObject("ScutumIcicle").AddComponent<ScutumIcicleGroundHit>();
                icicle.transform.position = start + new Vector3(0f, height, 0f);
                icicle.Ice3 = Placeholders.Prefab("Ice3");
                return icicle;
            }
            var below = Icicle(-10f);
            var above = Icicle(10f);
            EngineLoop.RunFrames(3);

            Assert.NotEqual(Vector3.zero, ScutumPlatformMovement.scutumPlatformPosition);
            Assert.True(ScutumPlatformMovement.scutumPlatformPosition.z > start.z); // moving ahead
            Assert.True(below == null);
            Assert.True(above != null);
            var ice = Named("Ice3(Clone)").Single();
            Assert.Equal(start.y, ice.position.y, 3);
            Assert.Equal(start.x, ice.position.x, 3);
            NoScriptExceptions();
        }
    }
}
