using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 9: Asterism lock-on strikes.</summary>
    public class Job09AsterismTests : Issue5World
    {
        [Fact]
        public void AsterismStrikesTheListedEnemy()
        {
            var player = World(("Asterism", 1));
            var enemy = new GameObject("Enemy");
            enemy.transform.position = player.transform.position + new Vector3(0f, 0f, 40f);
            enemy.AddComponent<AsterismTarget>();
            EngineLoop.RunFrames(2);
            Assert.Contains(enemy, Character3.enemyList);

            Press("Asterism");
            Assert.Equal(1, Character3.AsterismCount);
            Assert.Equal(enemy.transform.position, player.transform.position);
            Assert.Same(enemy.transform, Character3.currentTargetObject.transform.parent);
            NoScriptExceptions();
        }
    }
}
