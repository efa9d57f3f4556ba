using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 14: boss fights.</summary>
    public class BossFightTests : GameTest
    {
        /// <summary>Runs the boss's frames as its clips would: each attack clip calls its animation event and
        /// ends back in idle.</summary>
        static void Frame(BossScript boss)
        {
            EngineLoop.Frame(0.05f);
            if (boss == null) return;
            var anim = boss.GetComponent<Animator>();
            var state = anim.GetCurrentAnimatorStateInfo(0);
            if (state.IsName("Armature|attack1")) boss.NonDeflectableAttack1();
            if (state.IsName("Armature|attack3")) boss.DeflectableAttack1();
            if (!state.IsName("Armature|idle")) anim.Play("Armature|idle");
        }

        [Fact]
        public void VulpeculaLosesItsStarsToPlayerAttacksAndIsDefeated()
        {
            PlayerPrefs.SetInt("RuinTrial", 2);  // the second trial: Vulpecula, then the second ruin
            var player = Issue6World.Player();
            var boss = Issue6World.Boss("Vulpecula", player.transform.position, 5);
            boss.vulpecula = true;
            var stars = boss.InitialBossStars.ToList();
            var beam = Issue6World.Attack("BeamShift2", 1f);
            Frame(boss);
            Assert.Equal(5, BossScript.Star.Count);
            Assert.Equal(2000, stars[0].GetComponent<StarScript>().starLifePoints);

            int lowest = 5;
            for (int frame = 0; frame < 1000 && boss != null; frame++)
            {
                Frame(boss);
                lowest = System.Math.Min(lowest, BossScript.Star.Count(s => s != null));
                var target = stars.FirstOrDefault(s => s != null);
                if (!BossScript.HiddenStar && target != null && Count("BeamShift2(Clone)") == 0)
                    Object.Instantiate(beam, target.transform.position, Quaternion.identity);
            }
            Assert.True(boss == null);
            Assert.Equal(0, lowest);
            Assert.Equal(5, PlayerPrefs.GetInt("EnemiesDefeated"));
            Assert.Equal(13, PlayerPrefs.GetInt("StoryPart"));
            Assert.Equal(1, Count("Ruin2(Clone)"));
            NoScriptExceptions();
        }
    }
}
