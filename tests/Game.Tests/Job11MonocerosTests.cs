/*
 * Tests Monoceros rage and summon. Holding Dash and Special builds rage in 0.1 s steps that cost
 * energy. Releasing Special sets Character3.MonocerosMultiplier to 2, and with Dash held, Spell4
 * then summons twice instead of once. SummonPrefab assembles the summon asset with three delayed
 * comets, two shadows and a rage aura. The second test uses it to check comet count and aim, an
 * enemy summon aiming at the player, and the aura appearing only under rage.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 11: Monoceros rage and summon; the summon prefab.</summary>
    public class Job11MonocerosTests : WorldTest
    {
        [Fact]
        public void RageMultipliesDamageAndTheSummonFiresTwice()
        {
            // EnergyTotal 5000 leaves room for more than ten build-up steps at 111 energy each.
            World(("MonocerosRage", 3), ("MonocerosSummon", 3), ("EnergyTotal", 5000));
            Input.SetButton("Dash", true);
            Input.SetButton("Special", true);
            EngineLoop.RunSeconds(1.3f); // 0.1 s a build-up step, 111 energy each
            Input.SetButton("Special", false);
            // Two frames after Special is released, the rage result is in place.
            EngineLoop.RunFrames(2);
            Assert.Equal(2, Character3.MonocerosMultiplier);
            // More than ten steps must have been paid: 5000 - 10 × 111 = 3890, so the energy has
            // to be below that.
            Assert.True(Character3.energyTotal < 5000 - 10 * 111);

            EngineLoop.RunFrames(30);
            Press("Spell4"); // with Dash held: Monoceros Summon
            Input.SetButton("Dash", false);
            // With the multiplier at 2, the summon is cast twice; without rage, the next test
            // shows a single summon.
            Assert.Equal(2, Count("MonocerosSummon(Clone)"));
            NoScriptExceptions();
        }

        /// <summary>The MonocerosSummon prefab: it fires three comets, shows one of its two shadows and
        /// its rage aura when the rage is on.</summary>
        static GameObject SummonPrefab()
        {
            var go = new GameObject("MonocerosSummon");
            var summon = go.AddComponent<Summon>();
            summon.numberOfSummons = 3;
            summon.delayBetweenSummons = 0.1f;
            // A 0.05 s start delay plus two 0.1 s gaps puts the third comet at 0.25 s, well inside
            // the 0.5 s run used below.
            summon.startDelay = 0.05f;
            summon.ObjectToSummon = Placeholders.Prefab("SummonComet");
            var shadow = go.AddComponent<MonocerosSummonShadow>();
            shadow.shadow1 = Placeholders.Blank("Shadow1", go.transform);
            shadow.shadow2 = Placeholders.Blank("Shadow2", go.transform);
            // The aura is a child of the summon, so each clone can be checked for its own aura.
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
            // The enemy summon is 30 units along +x from the player, so aiming at the player means
            // facing -x, which is Vector3.left.
            enemySummon.transform.position = Character3.playerPosition + new Vector3(30f, 0f, 0f);
            enemySummon.isEnemyAttack = true;
            enemySummon.numberOfSummons = 1;
            enemySummon.ObjectToSummon = Placeholders.Prefab("EnemyMissile");

            Input.SetButton("Dash", true);
            Press("Spell4");
            Input.SetButton("Dash", false);
            // Without rage, Spell4 creates exactly one summon.
            var first = Named("MonocerosSummon(Clone)").Single();
            Assert.False(first.Find("RageAura").gameObject.activeSelf);
            // Exactly one of the two shadows is active on the summon.
            Assert.Equal(1, new[] { "Shadow1", "Shadow2" }.Count(s => first.Find(s).gameObject.activeSelf));
            Assert.Empty(Named("SummonComet(Clone)")); // the start delay
            EngineLoop.RunSeconds(0.5f);
            var comets = Named("SummonComet(Clone)");
            Assert.Equal(3, comets.Length);
            Assert.All(comets, c => Assert.True(Vector3.Dot(c.forward, first.forward) > 0.999f)); // no enemy: straight ahead
            var missile = Named("EnemyMissile(Clone)").Single();
            // The enemy missile faces the player to within about 2.6 degrees (dot product above
            // 0.999).
            Assert.True(Vector3.Dot(missile.forward, Vector3.left) > 0.999f);

            // The first summon is removed, so the rage summon count below includes only the new
            // clones.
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
            // Under rage, two summons appear, and both show their aura.
            Assert.Equal(2, raged.Length);
            Assert.All(raged, s => Assert.True(s.Find("RageAura").gameObject.activeSelf));
            NoScriptExceptions();
        }
    }
}
