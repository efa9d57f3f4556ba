/*
 * Tests the Asterism lock-on. An object with AsterismTarget joins Character3.enemyList, and an
 * Asterism strike moves the player onto the chosen target and parents the lock-on marker,
 * Character3.currentTargetObject, to it. AsterismWorld adds the marker and trail assets the
 * strikes instantiate, and Marker reads the TargetObjectScript on whichever marker is current. The
 * tests cover striking a listed enemy, skipping a destroyed entry, spawners that place free
 * Asterism targets, the marker's green and red/blue looks, and the close-enemies sphere with the
 * trail it leaves.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 9: Asterism lock-on strikes, the lock-on marker, trail, target spawners and
    /// close-enemies sphere.</summary>
    public class Job09AsterismTests : WorldTest
    {
        [Fact]
        public void AsterismStrikesTheListedEnemy()
        {
            var player = World(("Asterism", 1));
            var enemy = new GameObject("Enemy");
            // The enemy is 40 units ahead along z, the direction the next test shows the strike
            // prefers over an enemy 40 units behind.
            enemy.transform.position = player.transform.position + new Vector3(0f, 0f, 40f);
            enemy.AddComponent<AsterismTarget>();
            // Two frames let the AsterismTarget add its enemy to Character3.enemyList before the
            // strike.
            EngineLoop.RunFrames(2);
            Assert.Contains(enemy, Character3.enemyList);

            Press("Asterism");
            // The count is 1 after striking an enemy. Striking a spawned Asterism target in a
            // later test leaves it at 0.
            Assert.Equal(1, Character3.AsterismCount);
            // The strike puts the player exactly on the enemy's position.
            Assert.Equal(enemy.transform.position, player.transform.position);
            // The marker is parented to the struck enemy's transform.
            Assert.Same(enemy.transform, Character3.currentTargetObject.transform.parent);
            NoScriptExceptions();
        }

        [Fact]
        public void AsterismStrikesTheFacedEnemyPastOneThatIsGoneButStillListed()
        {
            var player = World(("Asterism", 1));
            var gone = new GameObject("Enemy");
            // This enemy is 40 units behind the player, opposite the one the strike should pick.
            gone.transform.position = player.transform.position + new Vector3(0f, 0f, -40f);
            gone.AddComponent<AsterismTarget>();
            var enemy = new GameObject("Enemy");
            enemy.transform.position = player.transform.position + new Vector3(0f, 0f, 40f);
            enemy.AddComponent<AsterismTarget>();
            EngineLoop.RunFrames(2);
            Object.Destroy(gone);                                    // destroyed, its entry left behind
            // One frame lets Unity finish the destroy, so the list now holds a destroyed entry.
            EngineLoop.RunFrames(1);

            Press("Asterism");
            // Even with the destroyed entry in the list, the strike still lands on the live enemy
            // ahead.
            Assert.Equal(enemy.transform.position, player.transform.position);
            Assert.Contains(enemy, Character3.enemyList);
            NoScriptExceptions();
        }

        /// <summary>The world with Asterism and the player's TargetObject and AsterismTrail prefabs.</summary>
        static Character3 AsterismWorld()
        {
            var player = World(("Asterism", 1));
            var marker = new GameObject("TargetObject");
            var script = marker.AddComponent<TargetObjectScript>();
            // Both marker looks are children of the marker, so a clone of it carries its own pair,
            // which Marker() then reads.
            script.enemyTargetredblue = Placeholders.Blank("RedBlue", marker.transform);
            script.asterismTargetgreen = Placeholders.Blank("Green", marker.transform);
            player.TargetObject = EngineLoop.MakeAsset(marker);
            var trail = new GameObject("AsterismTrail");
            trail.AddComponent<AsterismTrailScript>();
            player.AsterismTrail = EngineLoop.MakeAsset(trail);
            return player;
        }

        /// <summary>
        /// This returns the script on the current marker, so it can be used only after a strike or
        /// lock-on has placed one.
        /// </summary>
        static TargetObjectScript Marker() => Character3.currentTargetObject.GetComponent<TargetObjectScript>();

        [Fact]
        public void TheSpawnersPlaceAsterismTargetsThatTheMarkerShowsGreen()
        {
            var player = AsterismWorld();
            var target = new GameObject("AsterismTarget");
            target.AddComponent<AsterismTarget>();
            // The target is made an asset, so the respawners and the trigger each spawn copies of
            // it.
            EngineLoop.MakeAsset(target);
            // A far respawner keeps one target alive; a near one waits.
            AsterismTargetRespawner Respawner(float z)
            {
                var r = new GameObject("Respawner").AddComponent<AsterismTargetRespawner>();
                r.transform.position = player.transform.position + new Vector3(0f, 0f, z);
                r.AsterismTarget = target;
                return r;
            }
            var far = Respawner(1500f);
            // The respawner at 500 units spawns nothing: the two targets found later are the far
            // respawner's and the trigger's.
            Respawner(500f);
            // The trigger the player walks into spawns one ahead.
            var trigger = Thing("AsterismArea", player.transform.position, radius: 60f).AddComponent<AsterismTargetTrigger>();
            trigger.AsterismTargetObject = target;
            trigger.SpawnSpot = new GameObject("SpawnSpot");
            // The trigger's spawn spot is 3 units up and 40 units ahead of the player.
            trigger.SpawnSpot.transform.position = player.transform.position + new Vector3(0f, 3f, 40f);
            EngineLoop.RunFrames(5);

            var spawned = Object.FindObjectsOfType<AsterismTarget>().Select(t => t.transform.position).ToList();
            Assert.Equal(2, spawned.Count);
            Assert.Contains(far.transform.position, spawned);
            Assert.Contains(trigger.SpawnSpot.transform.position, spawned);
            var ahead = Object.FindObjectsOfType<AsterismTarget>().Single(t => t.transform.position == trigger.SpawnSpot.transform.position).gameObject;
            // A spawned target enters the enemy list just as an enemy would.
            Assert.Contains(ahead, Character3.enemyList);

            Press("Asterism");
            EngineLoop.RunFrames(2);
            Assert.Same(ahead.transform, Character3.currentTargetObject.transform.parent);
            // For a target, the marker sits at the target's origin. For an enemy, the next test
            // shows it raised by 5.
            Assert.Equal(Vector3.zero, Character3.currentTargetObject.transform.localPosition);
            Assert.True(Marker().asterismTargetgreen.activeSelf);
            Assert.False(Marker().enemyTargetredblue.activeSelf);
            Assert.Equal(0, Character3.AsterismCount); // a target's strike is free

            // Clearing the list and destroying the target ahead leaves only the far respawner's
            // target, until the trigger spawns its replacement.
            Character3.enemyList.Clear();
            Object.Destroy(ahead);
            EngineLoop.RunFrames(3);
            Assert.Equal(2, Object.FindObjectsOfType<AsterismTarget>().Length); // the trigger spawned again
            NoScriptExceptions();
        }

        [Fact]
        public void TheMarkerShowsRedBlueOverAnEnemyAndTheSphereListsTheCloseOnesForAStrikeThatLeavesItsTrail()
        {
            var player = AsterismWorld();
            var sphere = Thing("EnemiesSphere", Vector3.zero);
            var check = sphere.AddComponent<CheckEnemiesOnSphere>();
            check.TargetEffect = Placeholders.Prefab("SphereTargetEffect");
            // The sphere is made an asset, and the ClosestEnemy2 call instantiates it.
            player.Sphere = EngineLoop.MakeAsset(sphere);
            // The enemy is 60 units ahead with the Breakable tag.
            var enemy = Thing("Enemy", player.transform.position + new Vector3(0f, 0f, 60f), "Breakable");
            enemy.AddComponent<AsterismTarget>();
            enemy.AddComponent<AsterismDotProductTest>(); // reads the viewport only
            // A second Breakable object is placed 60 units behind; the close list below holds only
            // the enemy ahead.
            Thing("EnemyBarrier", player.transform.position + new Vector3(0f, 0f, -60f), "Breakable");
            // Three frames let the facing check pick the enemy ahead and place the marker on it
            // without any button press.
            EngineLoop.RunFrames(3);
            // The faced enemy gets the marker, raised to its centre in red/blue.
            Assert.Same(enemy.transform, Character3.currentTargetObject.transform.parent);
            Assert.Equal(new Vector3(0f, 5f, 0f), Character3.currentTargetObject.transform.localPosition);
            Assert.True(Marker().enemyTargetredblue.activeSelf);
            Assert.False(Marker().asterismTargetgreen.activeSelf);

            EngineLoop.Call(player, "ClosestEnemy2"); // as the animation event does
            EngineLoop.RunFrames(2);
            // Only the faced enemy is listed, and it gets one target effect.
            Assert.Equal(new[] { enemy }, Character3.CloseEnemyList);
            Assert.Equal(1, Count("SphereTargetEffect(Clone)"));
            Transform spawned = Object.FindObjectOfType<CheckEnemiesOnSphere>().transform;
            // Two frames after it is spawned, the sphere's scale is somewhere between 150 and 450,
            // while it grows back.
            Assert.InRange(spawned.localScale.x, 150f, 450f); // shrunk once at full size, then grows back
            EngineLoop.RunFrames(6);
            // Six frames later the scale has settled at 600, and the list still holds one entry.
            Assert.Equal(600f, spawned.localScale.x);
            Assert.Single(Character3.CloseEnemyList);

            // Asterism2 is called directly, so the strike runs without the button.
            EngineLoop.Call(player, "Asterism2");
            Assert.Equal(enemy.transform.position, player.transform.position);
            // While the strike lasts, the trail is a child of the player's spellPoint.
            Transform trail = player.spellPoint.transform.Find("AsterismTrail(Clone)");
            Assert.NotNull(trail);
            Press("Jump"); // ends the strike: the trail stays in the world
            EngineLoop.RunFrames(1);
            Assert.Null(trail.parent);

            // A positive enemyBarrierTimer destroys the spawned sphere within one frame.
            Character3.enemyBarrierTimer = 1f; // a raised enemy barrier
            EngineLoop.RunFrames(1);
            Assert.True(spawned == null);
            NoScriptExceptions();
        }
    }
}
