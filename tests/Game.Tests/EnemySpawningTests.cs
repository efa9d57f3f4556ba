/*
 * Checks enemy spawning and enemy behaviour through the engine loop, each test building a player
 * with EnemyWorld.Player and placing triggers, prefabs and placeholder effects around it. Tests
 * move the player, set static state on Character3 such as the story flag, barrier timer and enemy
 * list, run frames or seconds, and then find spawned objects by type or by exact name with Clones.
 * Flat measures distance on the ground plane, ignoring height, for positions that only need to
 * match in x and z.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 13: enemy spawning and AI; the arena barrier, its spawn spots, enemy projectiles,
    /// hazards and spawners.</summary>
    public class EnemySpawningTests : GameTest
    {
        [Fact]
        public void SpawnerArmedByThePlayerSpawnsAShieldedEnemyThatPlayerAttacksDefeat()
        {
            PlayerPrefs.SetInt("Ruin1", 1);  // one ruin cleared: enemies are level 5, life 50
            PlayerPrefs.SetInt("BookOfKnowledge", 1);  // enemies raise their shields
            var player = EnemyWorld.Player();
            Vector3 start = player.transform.position;
            // A trigger of radius 20 placed 60 ahead, set to spawn 2 enemies 1 s apart; nothing
            // spawns while the player is away.
            var spawner = EnemyWorld.Trigger("EnemySpawner", start + new Vector3(0f, 0f, 60f), 20f);
            var spawnerScript = spawner.AddComponent<EnemySpawnerScript>();
            spawnerScript.Enemy = EnemyWorld.EnemyPrefab();
            spawnerScript.EnemiesToSpawn = 2;
            spawnerScript.spawnDelay = 1f;
            EngineLoop.RunFrames(2);
            Assert.Empty(Object.FindObjectsOfType<EnemyScript>());

            // Entering spawns the first enemy; the player then leaves and 1.5 s pass, past the 1 s
            // delay, with no second enemy.
            player.transform.position = spawner.transform.position;
            EngineLoop.RunFrames(2);
            var enemy = Assert.Single(Object.FindObjectsOfType<EnemyScript>());
            player.transform.position = start;
            EngineLoop.RunSeconds(1.5f, 0.05f);
            Assert.Single(Object.FindObjectsOfType<EnemyScript>());  // left before the next spawn: disarmed
            Assert.True(spawner != null);

            var shield = enemy.GetComponentInChildren<EnemyShieldScript>();
            Assert.True(shield.gameObject.activeInHierarchy);
            var disk = EnemyWorld.Attack("AccretionDisk", 2f);
            void Slash()  // the player's disk, made on the player and moved onto the enemy
            {
                // Destroyed without a further frame; the next Slash's frames let that destroy take
                // effect.
                var slash = Object.Instantiate(disk, player.transform);
                slash.transform.position = enemy.transform.position;
                EngineLoop.RunFrames(2);
                Object.Destroy(slash);
            }
            for (int hit = 0; hit < 10; hit++) Slash();
            Assert.Equal(10, shield.shieldLifeTotal);  // the shield takes the hits
            Assert.Equal(50, enemy.enemyLifeTotal);
            // Up to 40 more hits, stopping as soon as the enemy is destroyed; Unity's overloaded
            // == makes a destroyed object compare equal to null.
            for (int hit = 0; hit < 40 && enemy != null; hit++) Slash();
            Assert.True(shield == null);
            Assert.True(enemy == null);
            Assert.Equal(1, PlayerPrefs.GetInt("EnemiesDefeated"));
            Assert.True(Count("Energy(Clone)") >= 33);
            Assert.Equal(0, Character3.enemyCount);
            NoScriptExceptions();
        }

        static float Flat(Vector3 v) => new Vector2(v.x, v.z).magnitude;

        /// <summary>
        /// Exact names, so "X(Clone)" does not match "X(Clone)(Clone)".
        /// </summary>
        static GameObject[] Clones(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

        [Fact]
        public void ArenaBarrierHoldsWhileAnEnemyIsInsideThenDissolves()
        {
            var player = EnemyWorld.Player();
            var arena = new GameObject("Arena").transform;
            arena.position = player.transform.position + new Vector3(0f, 0f, 60f);
            // A barrier trigger of radius 40 centred on the arena and parented to it, its visible
            // wall hidden; before anyone enters, the wall breaker must stay off.
            var barrierObject = EnemyWorld.Trigger("EnemyBarrier", arena.position, 40f);
            barrierObject.transform.SetParent(arena);
            var barrier = Placeholders.Fill(barrierObject.AddComponent<EnemyBarrier>());
            barrier.barrierAppear = Placeholders.Prefab("BarrierAppear");
            barrier.barrierDissolve = Placeholders.Prefab("BarrierDissolve");
            barrier.VisibleWall.SetActive(false);
            EngineLoop.RunFrames(2);
            Assert.False(barrier.WallBreaker.activeSelf);

            player.transform.position = arena.position;
            // Player at the centre and an enemy 10 from it, both inside the radius of 40.
            var enemy = Object.Instantiate(EnemyWorld.EnemyPrefab(), arena.position + new Vector3(10f, 0f, 0f), Quaternion.identity);
            EngineLoop.RunFrames(2);
            Assert.Single(Clones("BarrierAppear(Clone)"));
            Assert.True(Character3.enemyBarrierTimer > 0f);

            // 17 s in 0.05 s steps, 340 of them; the barrier must outlast this while the enemy
            // lives.
            EngineLoop.RunSeconds(17f, 0.05f);
            Assert.True(barrierObject != null);  // the enemy inside keeps the barrier up
            Assert.True(barrier.VisibleWall.activeSelf && barrier.WallBreaker.activeSelf);

            Object.Destroy(enemy);  // the fight is won
            // The barrier does not end at once: it is still there 0.5 s after the enemy goes and
            // gone, with one dissolve effect, by 1.5 s.
            EngineLoop.RunSeconds(0.5f);
            Assert.True(barrierObject != null);
            EngineLoop.RunSeconds(1f);
            Assert.True(barrierObject == null && Clones("BarrierDissolve(Clone)").Length == 1);
            Assert.Empty(Character3.enemyList);
            NoScriptExceptions();
        }

        [Fact]
        public void InteractSpotSpawnsARingAroundThePlayerOnceTheBarrierTimerIsReset()
        {
            var player = EnemyWorld.Player();
            // A trigger of radius 10 placed 30 ahead, set for a ring of 4 portals at radius 20
            // with sound.
            var spot = EnemyWorld.Trigger("PlayerInteract", player.transform.position + new Vector3(0f, 0f, 30f), 10f);
            var interact = Placeholders.Fill(spot.AddComponent<PlayerInteract>());
            interact.Spawn = Placeholders.Prefab("SpawnPortal");
            interact.numberOfSpawns = 4;
            interact.radius = 20f;
            interact.makeSound = true;
            Character3.enemyBarrierTimer = 3f;  // a barrier fight is running
            player.transform.position = spot.transform.position;
            // With the timer running, 0.5 s on the spot spawns nothing yet already turns off its
            // collider and its draw-attention object.
            EngineLoop.RunSeconds(0.5f);
            Assert.Empty(Clones("SpawnPortal(Clone)"));
            Assert.False(spot.GetComponent<Collider>().enabled || interact.drawAttention.activeSelf);

            for (int i = 0; i < 5; i++) Character3.enemyList.Add(new GameObject("Enemy"));  // five are enough
            // The reset component must remove itself and zero the timer within 4 frames, but
            // portals still wait while five enemies are listed.
            var reset = new GameObject("ResetBarrier").AddComponent<ResetEnemyBarrierTimer>();
            EngineLoop.RunFrames(4);
            Assert.True(reset == null);
            Assert.Equal(0f, Character3.enemyBarrierTimer);
            Assert.Empty(Clones("SpawnPortal(Clone)"));

            // With the list empty the ring appears: 4 portals, each 20 from the player to 3
            // decimals and level with the player, one sound per portal.
            Character3.enemyList.Clear();
            EngineLoop.RunFrames(4);
            var ring = Clones("SpawnPortal(Clone)");
            Assert.Equal(4, ring.Length);
            Assert.All(ring, r => Assert.Equal(20f, (r.transform.position - Character3.playerPosition).magnitude, 3));
            Assert.All(ring, r => Assert.Equal(Character3.playerPosition.y, r.transform.position.y, 3));
            Assert.Equal(4, spot.GetComponent<AudioSource>().Played.Count);
            Assert.False(spot.GetComponent<Collider>().enabled);  // 10 s cooldown
            NoScriptExceptions();
        }

        [Fact]
        public void EnemyBeamFliesAtThePlayerChangingColourAndWakesTheInstinctSphere()
        {
            var player = EnemyWorld.Player();
            // A trigger of radius 24 at the player's centre, moving with the player.
            var instinct = EnemyWorld.Trigger("Instinct", Vector3.zero, 24f);  // the player's instinct sphere
            instinct.transform.SetParent(player.transform, false);
            instinct.AddComponent<InstinctScript>();
            var beam = Placeholders.Prefab("EnemyBeamRED");
            beam.AddComponent<SphereCollider>().radius = 1f;
            beam.AddComponent<EnemyBeam>();
            var colours = Placeholders.Fill(beam.AddComponent<DeflectableColorControl>());
            EngineLoop.RunFrames(2);

            Vector3 target = Character3.playerPosition;
            // 60 ahead and facing back at the player; one frame brings it to 55, so it moves 5 a
            // frame.
            var shot = Object.Instantiate(beam, target + new Vector3(0f, 0f, 60f), Quaternion.LookRotation(Vector3.back));
            var renderer = shot.GetComponent<Renderer>();
            EngineLoop.Frame();
            Assert.Equal(55f, shot.transform.position.z - target.z, 3);
            // 6 more frames at 5 each bring it from 55 to 25 for the counterable colour, and 2
            // more to 15 for the deflectable one.
            Assert.Same(colours.originalColor, renderer.material);
            EngineLoop.RunFrames(6);  // 25 away
            Assert.Same(colours.counterableColor, renderer.material);
            Assert.False(Character3.instinct);
            EngineLoop.RunFrames(2);  // 15 away
            Assert.Same(colours.deflectableColor, renderer.material);
            // The loop stops on the first frame the flag is on, so the following Frame is exactly
            // one step later.
            for (int i = 0; i < 3 && !Character3.instinct; i++) EngineLoop.Frame();
            Assert.True(Character3.instinct);
            EngineLoop.Frame();
            Assert.False(Character3.instinct);  // the player takes it on the next step
            NoScriptExceptions();
        }

        [Fact]
        public void HazardsLandWhereThePlayerIsOrIsAboutToBe()
        {
            var player = EnemyWorld.Player();
            Vector3 start = player.transform.position;
            // A prediction point 10 ahead as a child of the player, so it moves with the player.
            var step = Placeholders.Blank("StepPrediction", player.transform).transform;
            step.localPosition = new Vector3(0f, 0f, 10f);
            step.gameObject.AddComponent<StepPrediction>();
            // A snare trigger of radius 6 placed 15 ahead, spawning IceTrap and set to remove
            // itself once set off.
            var snare = EnemyWorld.Trigger("Snare", start + new Vector3(0f, 0f, 15f), 6f).AddComponent<Snare>();
            snare.ObjectToSpawn = Placeholders.Prefab("IceTrap");
            snare.destroyAfterTrigger = true;
            EngineLoop.RunFrames(2);

            // Walks forward for up to 120 frames, stopping on the frame the snare is gone, then
            // releases the axis.
            Input.SetAxis("Vertical", 1f);
            for (int i = 0; i < 120 && snare != null; i++) EngineLoop.Frame();
            Input.SetAxis("Vertical", 0f);
            Assert.True(snare == null);
            var traps = Clones("IceTrap(Clone)");
            Assert.Equal(6, traps.Length);
            // one where the player is, one on the predicted step 10 ahead, four scattered around it
            Assert.Contains(traps, t => Flat(t.transform.position - player.transform.position) < 3f);
            Assert.Contains(traps, t => Flat(t.transform.position - step.position) < 3f);

            // A point-around-player hazard of radius 30 must drop one FireCircle 30 from the
            // player on the ground plane and at the player's height.
            var around = new GameObject("PointAroundPlayer").AddComponent<PointAroundPlayer>();
            around.radiusValue = 30;
            around.effect = Placeholders.Prefab("FireCircle");
            EngineLoop.Frame();
            Vector3 offset = Assert.Single(Clones("FireCircle(Clone)")).transform.position - Character3.playerPosition;
            Assert.Equal(30f, Flat(offset), 3);
            Assert.Equal(0f, offset.y, 3);
            // Destroys only the component, not its GameObject.
            Object.Destroy(around);

            Vector3 target = Character3.playerPosition;
            // The spike is made an asset and cast 100 ahead; 30 frames of 0.05 s give it 1.5 s to
            // close on target, the player's position at the cast.
            var spike = EngineLoop.MakeAsset(new GameObject("DarkSpike")).AddComponent<DarkSpike>();
            spike.DarkSpike4 = Placeholders.Prefab("DarkSpike4");
            spike.GroundRift = Placeholders.Prefab("GroundRift");
            var cast = Object.Instantiate(spike.gameObject, target + new Vector3(0f, 0f, 100f), Quaternion.identity);
            EngineLoop.RunFrames(30, 0.05f);
            var spikes = Clones("DarkSpike4(Clone)");  // one at each turn point reached
            Assert.True(spikes.Length >= 2);
            Assert.True(Vector3.Distance(cast.transform.position, target) < 100f);
            Assert.True(Clones("GroundRift(Clone)").Length > spikes.Length);
            NoScriptExceptions();
        }

        [Fact]
        public void StoryTowerShootsAtThePlayerOnlyDuringTheStory()
        {
            PlayerPrefs.SetInt("StoryPart", 16);
            Character3.enemyBarrierTimer = 3f;  // part 16 is told during a barrier fight
            var player = EnemyWorld.Player();
            Character3.TellingStory = true;
            // A trigger of radius 60 placed 20 ahead; its fire point is moved under it, 10 up.
            var tower = EnemyWorld.Trigger("ShootingTower", player.transform.position + new Vector3(0f, 0f, 20f), 60f);
            var shooter = Placeholders.Fill(tower.AddComponent<ShootingTower>());
            shooter.firePoint.transform.SetParent(tower.transform, false);
            shooter.firePoint.transform.localPosition = new Vector3(0f, 10f, 0f);
            shooter.EnemyShardAttack = Placeholders.Prefab("EnemyShardAttack");
            // A second tower in burst mode shares the shard prefab and fires from the first
            // tower's object; it must remove itself within 2.5 s.
            var burst = new GameObject("BurstTower").AddComponent<ShootingTower>();
            (burst.burst, burst.EnemyShardAttack, burst.firePoint) = (true, shooter.EnemyShardAttack, tower);
            EngineLoop.RunSeconds(2.5f);
            Assert.True(burst == null);
            var shards = Clones("EnemyShardAttack(Clone)");
            Assert.Equal(4, shards.Length);  // the burst tower's one and three at 1 s apart
            // The unit vector from the fire point to 5 above the player; one shard must face along
            // it to within 0.001.
            Vector3 aim = (Character3.playerPosition + new Vector3(0f, 5f, 0f) - shooter.firePoint.transform.position).normalized;
            Assert.Contains(shards, s => Vector3.Distance(s.transform.forward, aim) < 1e-3f);
            player.transform.position += new Vector3(0f, 0f, 200f);  // out of range: it holds fire
            EngineLoop.RunSeconds(2f);
            Assert.Equal(4, Clones("EnemyShardAttack(Clone)").Length);
            Assert.True(tower != null);

            // Once the story ends, the tower must be gone within two frames.
            Character3.TellingStory = false;
            EngineLoop.RunFrames(2);
            Assert.True(tower == null);
            NoScriptExceptions();
        }

        [Fact]
        public void SpawnersFillTheirGroundAndSpawnTheStoryEnemyThatSetsOffATrap()
        {
            var player = EnemyWorld.Player();
            // A trap trigger of radius 6 placed 40 ahead, carrying both the trap and an endless
            // spawner; no enemy may appear in the first 5 frames, nor while the story is told.
            var trap = EnemyWorld.Trigger("Trap", player.transform.position + new Vector3(0f, 0f, 40f), 6f).AddComponent<DestroyOnEnemyTrigger>();
            var spawner = trap.gameObject.AddComponent<InfiniteEnemySpawner>();
            spawner.Enemy = EnemyWorld.EnemyPrefab();
            trap.Spawn = Placeholders.Prefab("TrapBurst");
            EngineLoop.RunFrames(5);
            Assert.Empty(Object.FindObjectsOfType<EnemyScript>());

            Character3.TellingStory = true;
            EngineLoop.RunFrames(5);
            Assert.Empty(Object.FindObjectsOfType<EnemyScript>());
            Character3.TellingStory = false;
            EngineLoop.RunFrames(5);
            // One enemy after the story ends; 30 frames later it must have set off the trap, whose
            // burst sits exactly on the trap.
            var enemy = Assert.Single(Object.FindObjectsOfType<EnemyScript>());
            EngineLoop.RunFrames(30);
            Assert.Equal(trap.transform.position, Assert.Single(Clones("TrapBurst(Clone)")).transform.position);
            // Removed so it plays no part in the field checks that follow.
            Object.Destroy(enemy.gameObject);

            // Two fields far apart: a 48-unit box field without enemies and a 24-unit arena field
            // with a barrier, each to be filled within 1 s.
            var boxes = new GameObject("BoxField").AddComponent<ObjectSpawner>();
            boxes.transform.position = new Vector3(500f, 0f, 500f);
            boxes.size = 48f;
            boxes.spawnEnemies = false;
            Placeholders.Fill(boxes, "middle");
            var arena = new GameObject("ArenaField").AddComponent<ObjectSpawner>();
            arena.transform.position = new Vector3(-500f, 0f, 500f);
            arena.size = 24f;
            arena.enemyBarrier = true;
            Placeholders.Fill(arena, "middle");
            EngineLoop.RunSeconds(1f);
            // 48 / 12 = 4 cells a side, and 4 × 4 = 16 boxes.
            Assert.Equal(16, boxes.transform.childCount);  // one box a 12-unit cell
            // Skip(1) drops the field's own Transform, which GetComponentsInChildren yields first.
            Assert.All(boxes.GetComponentsInChildren<Transform>().Skip(1), b => Assert.EndsWith("Boxes(Clone)", b.name));
            var spawners = arena.GetComponentsInChildren<Transform>().Where(t => t.name == "EnemySpawner(Clone)").ToList();
            Assert.InRange(spawners.Count, 2, 3);
            // From the arena centre (-500, 0, 500) these are offsets (-2, 0, -12) and (-22, 0,
            // -12); the checks compare positions exactly.
            Assert.Contains(spawners, s => s.position == new Vector3(-502f, 0f, 488f));
            Assert.Contains(spawners, s => s.position == new Vector3(-522f, 0f, 488f));
            NoScriptExceptions();
        }
    }
}
