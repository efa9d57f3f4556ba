using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 12: the frost hazard.</summary>
    public class Job12FrostTests : Issue5World
    {
        [Fact]
        public void IceFreezesThePlayerAndLeftRightBreaksOut()
        {
            var player = World();
            var ice = new GameObject("Icicle") { tag = "Ice" };
            ice.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            ice.transform.position = player.transform.position + new Vector3(1.2f, 0f, 0f);
            EngineLoop.RunFrames(2);
            Assert.True(Character3.Frost);
            Assert.True(Character3.defrostTimer > 1.9f);
            Assert.Same(player.transform, ice.transform.parent);

            for (int i = 0; i < 20; i++) { Input.SetAxis("Horizontal", i % 2 == 0 ? -1f : 1f); EngineLoop.RunFrames(2); }
            Input.SetAxis("Horizontal", 0f); // 0.67 s: the timer alone would still run 1.3 s
            Assert.False(Character3.Frost);
            Assert.True(ice == null);
            Assert.Equal(1, Count("IceBreak(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void AnAttackShattersIceAndDropsEnergy()
        {
            var player = World();
            var ice = Thing("IceBlock", player.transform.position + new Vector3(30f, 0f, 0f), "Ice");
            Example.Placeholders.Fill(ice.AddComponent<FrostScript>());
            Thing("Slash", ice.transform.position, "PlayerAttack");
            EngineLoop.RunFrames(2);
            Assert.True(ice == null);
            Assert.Equal(1, Count("Energy(Clone)"));
            Assert.Equal(1, Count("IceBreakEffect(Clone)"));
            NoScriptExceptions();
        }
    }
}
