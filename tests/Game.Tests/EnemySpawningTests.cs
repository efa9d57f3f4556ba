using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 13: enemy spawning and AI.</summary>
    public class EnemySpawningTests : GameTest
    {
        [Fact]
        public void SpawnerArmedByThePlayerSpawnsAShieldedEnemyThatPlayerAttacksDefeat()
        {
            PlayerPrefs.SetInt("Ruin1", 1);  // one ruin cleared: enemies are level 5, life 50
            PlayerPrefs.SetInt("BookOfKnowledge", 1);  // enemies raise their shields
            var player = Issue6World.Player();
            Vector3 start = player.transform.position;
            var spawner = Issue6World.Trigger("EnemySpawner", start + new Vector3(0f, 0f, 60f), 20f);
            var spawnerScript = spawner.AddComponent<EnemySpawnerScript>();
            spawnerScript.Enemy = Issue6World.EnemyPrefab();
            spawnerScript.EnemiesToSpawn = 2;
            spawnerScript.spawnDelay = 1f;
            EngineLoop.RunFrames(2);
            Assert.Empty(Object.FindObjectsOfType<EnemyScript>());

            player.transform.position = spawner.transform.position;
            EngineLoop.RunFrames(2);
            var enemy = Assert.Single(Object.FindObjectsOfType<EnemyScript>());
            player.transform.position = start;
            EngineLoop.RunSeconds(1.5f, 0.05f);
            Assert.Single(Object.FindObjectsOfType<EnemyScript>());  // left before the next spawn: disarmed
            Assert.True(spawner != null);

            var shield = enemy.GetComponentInChildren<EnemyShieldScript>();
            Assert.True(shield.gameObject.activeInHierarchy);
            var disk = Issue6World.Attack("AccretionDisk", 2f);
            void Slash()  // the player's disk, made on the player and moved onto the enemy
            {
                var slash = Object.Instantiate(disk, player.transform);
                slash.transform.position = enemy.transform.position;
                EngineLoop.RunFrames(2);
                Object.Destroy(slash);
            }
            for (int hit = 0; hit < 10; hit++) Slash();
            Assert.Equal(10, shield.shieldLifeTotal);  // the shield takes the hits
            Assert.Equal(50, enemy.enemyLifeTotal);
            for (int hit = 0; hit < 40 && enemy != null; hit++) Slash();
            Assert.True(shield == null);
            Assert.True(enemy == null);
            Assert.Equal(1, PlayerPrefs.GetInt("EnemiesDefeated"));
            Assert.True(Count("Energy(Clone)") >= 33);
            Assert.Equal(0, Character3.enemyCount);
            NoScriptExceptions();
        }
    }
}
