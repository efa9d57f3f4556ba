/*
 * Tests for the player's particle beams. The first two tests drive ParticleColliderSpawn and
 * ParticleCollisionEffect on a bare particle object placed against a tagged wall. The others fire
 * BeamCollision prefabs from the player with Spell2 and count the clones by name to see what a hit
 * produces. The fields the tests set on the player and on Character3.CloseEnemyList are restored
 * to their first values before each test by the GameTest constructor.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 5, the particle side of the beam: a particle system whose particles touch a wall
    /// spawns its hit object at the contact and goes; on a Structure, shards are spawned once.
    /// BeamCollision's hits: the fired beam's particles touch an enemy, a Breakable or a Structure (the
    /// stand-in sends OnParticleCollision while its collider touches one); shards and the hit effect
    /// come once, chain beams go from the hit enemy for the close enemies, and the shift beam goes
    /// through.</summary>
    public class Job05ParticleTests : WorldTest
    {
        /// <summary>
        /// The PlayerAttack tag and the enabled particle collision are what the hit scripts react
        /// to; the radius-1 sphere at the origin reaches z = 1.
        /// </summary>
        static GameObject Beam(string name)
        {
            var beam = new GameObject(name);
            beam.tag = "PlayerAttack";
            beam.AddComponent<ParticleSystem>().collision.enabled = true;
            beam.AddComponent<SphereCollider>().radius = 1f;
            return beam;
        }

        static GameObject Wall(string tag, Vector3 at)
        {
            var wall = new GameObject("Wall");
            wall.tag = tag;
            // The box is 1 deep, so a wall centred at z = 1.2 has its near face at z = 0.7, inside
            // the beam's sphere.
            wall.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
            wall.transform.position = at;
            return wall;
        }

        [Fact]
        public void ParticlesOnAWallSpawnTheHitAtTheContactAndShardsOnAStructureOnce()
        {
            var beam = Beam("Beam1(Clone)");
            var spawn = beam.AddComponent<ParticleColliderSpawn>();
            spawn.SpawnObject = Placeholders.Prefab("BeamDust");
            var effect = beam.AddComponent<ParticleCollisionEffect>();
            effect.Shards = Placeholders.Prefab("Shards");
            EngineLoop.Frame();
            // With nothing touching yet, one frame must spawn no dust.
            Assert.Null(GameObject.Find("BeamDust(Clone)"));

            Wall("Structure", new Vector3(0f, 0f, 1.2f));
            EngineLoop.RunFrames(3);
            var dust = GameObject.Find("BeamDust(Clone)");
            Assert.NotNull(dust);
            // The dust sits at the wall's near face: 1.2 - 0.5 = 0.7.
            Assert.Equal(0.7f, dust.transform.position.z, 3);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // beam was destroyed.
            Assert.True(beam == null);
            // Three frames of contact still yield a single Shards clone.
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Shards(Clone)");
            NoScriptExceptions();
        }

        [Fact]
        public void ParticlesOnAnotherTagLeaveTheBeamAlive()
        {
            var beam = Beam("Beam1(Clone)");
            beam.AddComponent<ParticleColliderSpawn>().SpawnObject = Placeholders.Prefab("BeamDust");
            // A wall tagged Player is not a hit target, so the beam survives and spawns nothing.
            Wall("Player", new Vector3(0f, 0f, 1.2f));
            EngineLoop.RunFrames(3);
            Assert.True(beam != null);
            Assert.Null(GameObject.Find("BeamDust(Clone)"));
        }

        /// <summary>A beam prefab as the player's fields hold it: it flies by itself and its particles
        /// collide (a small collider, so it does not touch the player it leaves).</summary>
        static GameObject BeamPrefab(string name)
        {
            var beam = Placeholders.Blank(name);
            beam.GetComponent<ParticleSystem>().collision.enabled = true;
            beam.AddComponent<SphereCollider>().radius = 0.2f;
            var script = beam.AddComponent<BeamCollision>();
            script.moveItSelf = true;
            script.Shards = Placeholders.Prefab("Shards");
            script.EnemyShards = Placeholders.Prefab("EnemyShards");
            script.HitEffect = Placeholders.Prefab("HitEffect");
            script.Beam1Chain = Placeholders.Prefab("Beam1Chain");
            return EngineLoop.MakeAsset(beam);
        }

        static GameObject Block(string name, string tag, Vector3 at)
        {
            var go = new GameObject(name) { tag = tag };
            // A 30 x 30 x 20 block centred 22 ahead has its near face 12 ahead of the player.
            go.AddComponent<BoxCollider>().size = new Vector3(30f, 30f, 20f);
            go.transform.position = at;
            return go;
        }


        static GameObject Point(Vector3 at) { var go = new GameObject("Close"); go.transform.position = at; return go; }

        [Fact]
        public void ABeamLockedOnAnEnemyHomesInShardsItAndChainsFromItToTheCloseEnemies()
        {
            var player = World(("ParticleBeam", 3), ("Asterism", 2), ("Chaining", 1));
            var marker = new GameObject("TargetObject");
            Placeholders.Fill(marker.AddComponent<TargetObjectScript>());
            player.TargetObject = EngineLoop.MakeAsset(marker);
            player.Beam1 = BeamPrefab("Beam1");
            var enemy = Block("Enemy", "Enemy", player.transform.position + new Vector3(0f, 0f, 120f));
            // Narrowing the enemy to 4 wide puts its faces 2 either side of its centre, which the
            // x range check on the shards relies on.
            enemy.GetComponent<BoxCollider>().size = new Vector3(4f, 14f, 20f);
            enemy.AddComponent<AsterismTarget>();
            var near = Point(enemy.transform.position + new Vector3(0f, 0f, 40f));
            var far = Point(enemy.transform.position + new Vector3(40f, 0f, 0f));
            // The listed points are what the chains aim from: "near" is 40 beyond the enemy in z,
            // and "far" is 40 to its side in x.
            Character3.CloseEnemyList.AddRange(new[] { near, far });
            EngineLoop.RunFrames(3);
            // After three frames the TargetObject marker has been parented to the enemy that
            // carries AsterismTarget.
            Assert.Same(enemy.transform, Character3.currentTargetObject.transform.parent);

            Press("Spell2");
            // The enemy moves 25 sideways after the shot, and the shards must still land within
            // its width.
            enemy.transform.position += new Vector3(25f, 0f, 0f); // the locked beam turns after it
            EngineLoop.RunFrames(30);
            Assert.Empty(Named("Beam1(Clone)"));
            var shards = Assert.Single(Named("EnemyShards(Clone)"));
            Assert.InRange(shards.position.x, enemy.transform.position.x - 2.01f, enemy.transform.position.x + 2.01f);
            Assert.Single(Named("HitEffect(Clone)"));
            Assert.Empty(Named("Shards(Clone)"));
            var chains = Named("Beam1Chain(Clone)");
            Assert.Equal(2, chains.Length);
            // Every chain clone starts at the hit enemy. Each one's forward matches the direction
            // from one close point to the enemy, so both listed points are used.
            Assert.All(chains, c => Assert.Equal(enemy.transform.position, c.position));
            foreach (var close in new[] { near, far })
                Assert.Contains(chains, c => Vector3.Distance(c.forward, (enemy.transform.position - close.transform.position).normalized) < 0.01f);
            NoScriptExceptions();
        }

        [Fact]
        public void TheSecondChainFallsBackToTheFirstCloseEnemyAndWithoutOneTheBeamIsStillRemoved()
        {
            var player = World(("ParticleBeam", 3), ("Asterism", 2), ("Chaining", 1));
            player.Beam1 = BeamPrefab("Beam1");
            // Here the enemy has no AsterismTarget and no marker is set, so the beam is not locked
            // on.
            var enemy = Block("Enemy", "Enemy", player.transform.position + new Vector3(0f, 0f, 22f));
            var near = Point(enemy.transform.position + new Vector3(0f, 0f, 40f));
            Character3.CloseEnemyList.Add(near);
            EngineLoop.RunFrames(3);

            Press("Spell2");
            EngineLoop.RunFrames(30);
            Assert.Empty(Named("Beam1(Clone)"));
            var chains = Named("Beam1Chain(Clone)");
            Assert.Equal(2, chains.Length);
            // Only "near" (40 ahead in z) is listed, so both chains face it: the direction from
            // near to the enemy is (0, 0, -1), Vector3.back.
            Assert.All(chains, c => Assert.True(Vector3.Distance(c.forward, Vector3.back) < 0.01f));

            // No close enemy listed (the list is cleared on every Asterism press): no chain, the beam goes.
            Character3.CloseEnemyList.Clear();
            // Sixty frames pass before the next press, as between every pair of casts in these
            // tests.
            EngineLoop.RunFrames(60);
            Press("Spell2");
            EngineLoop.RunFrames(30);
            Assert.Empty(Named("Beam1(Clone)"));
            Assert.Equal(2, Named("Beam1Chain(Clone)").Length);
            // The second beam still shards the enemy, but with no close enemy listed it adds no
            // chain, so the chain count stays at 2.
            Assert.Equal(2, Named("EnemyShards(Clone)").Length);
            NoScriptExceptions();
        }

        [Fact]
        public void ABeamShardsABreakableOrAStructureOnceAtTheContactAndGoesWhileTheShiftBeamGoesThrough()
        {
            var player = World(("ParticleBeam", 3), ("ShiftBeam", 3));
            player.Beam1 = BeamPrefab("Beam1");
            player.ShiftBeam1 = BeamPrefab("BeamShift1");
            var crate = Block("Crate", "Breakable", player.transform.position + new Vector3(0f, 0f, 22f));
            EngineLoop.RunFrames(3);

            Press("Spell2");
            EngineLoop.RunFrames(30);
            Assert.Empty(Named("Beam1(Clone)"));
            var shards = Assert.Single(Named("Shards(Clone)"));
            Assert.InRange(shards.position.z, crate.transform.position.z - 10f, crate.transform.position.z);
            Assert.Single(Named("HitEffect(Clone)"));
            Assert.Empty(Named("EnemyShards(Clone)"));

            // A Structure in its place: shards again, and the beam goes.
            Object.Destroy(crate);
            // Destroy takes effect at the end of the frame, so crate.transform can still be read
            // here, and the wall takes the crate's exact place.
            var wall = Block("Wall", "Structure", crate.transform.position);
            EngineLoop.RunFrames(60);
            Press("Spell2");
            EngineLoop.RunFrames(30);
            Assert.Empty(Named("Beam1(Clone)"));
            Assert.Equal(2, Named("Shards(Clone)").Length);

            EngineLoop.RunFrames(60);
            // Dash held together with Spell2 for sixty frames, then Spell2 released before Dash,
            // is how this test fires the shift beam.
            Input.SetButton("Dash", true); Input.SetButton("Spell2", true);
            EngineLoop.RunFrames(60);
            Input.SetButton("Spell2", false);
            EngineLoop.Frame();
            Input.SetButton("Dash", false);
            var shift = Assert.Single(Named("BeamShift1(Clone)"));
            EngineLoop.RunFrames(30);
            Assert.True(shift != null);
            // The wall's far face is 10 beyond its centre. Finding the shift beam still alive past
            // that face, with no new shards, shows it went through the wall.
            Assert.True(shift.position.z > wall.transform.position.z + 10f);
            Assert.Equal(2, Named("Shards(Clone)").Length);
            NoScriptExceptions();
        }
    }
}
