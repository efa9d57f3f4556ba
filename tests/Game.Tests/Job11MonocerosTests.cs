using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 11: Monoceros rage and summon.</summary>
    public class Job11MonocerosTests : Issue5World
    {
        [Fact]
        public void RageMultipliesDamageAndTheSummonFiresTwice()
        {
            World(("MonocerosRage", 3), ("MonocerosSummon", 3), ("EnergyTotal", 5000));
            Input.SetButton("Dash", true);
            Input.SetButton("Special", true);
            EngineLoop.RunSeconds(1.3f); // 0.1 s a build-up step, 111 energy each
            Input.SetButton("Special", false);
            EngineLoop.RunFrames(2);
            Assert.Equal(2, Character3.MonocerosMultiplier);
            Assert.True(Character3.energyTotal < 5000 - 10 * 111);

            EngineLoop.RunFrames(30);
            Press("Spell4"); // with Dash held: Monoceros Summon
            Input.SetButton("Dash", false);
            Assert.Equal(2, Count("MonocerosSummon(Clone)"));
            NoScriptExceptions();
        }
    }
}
