using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 5, the particle side of the beam: a particle system whose particles touch a wall
    /// spawns its hit object at the contact and goes; on a Structure, shards are spawned once.</summary>
    public class Job05ParticleTests : GameTest
    {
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
            Assert.Null(GameObject.Find("BeamDust(Clone)"));

            Wall("Structure", new Vector3(0f, 0f, 1.2f));
            EngineLoop.RunFrames(3);
            var dust = GameObject.Find("BeamDust(Clone)");
            Assert.NotNull(dust);
            Assert.Equal(0.7f, dust.transform.position.z, 3);
            Assert.True(beam == null);
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Shards(Clone)");
            NoScriptExceptions();
        }

        [Fact]
        public void ParticlesOnAnotherTagLeaveTheBeamAlive()
        {
            var beam = Beam("Beam1(Clone)");
            beam.AddComponent<ParticleColliderSpawn>().SpawnObject = Placeholders.Prefab("BeamDust");
            Wall("Player", new Vector3(0f, 0f, 1.2f));
            EngineLoop.RunFrames(3);
            Assert.True(beam != null);
            Assert.Null(GameObject.Find("BeamDust(Clone)"));
        }
    }
}
