/*
 * Checks two rules with hand-built objects. A fragile breakable with life 0 must ignore an
 * untagged trigger zone moved onto it, yet break into one Pieces clone when an EnemyBeamGREEN copy
 * appears on it; a ComponentAssembler part of kind Equipment must survive while loose and be
 * removed once parented to a body, which itself stays.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rules jobs 13 and 16 rest on: what breaks a fragile object, and parts bound to a body.</summary>
    public class EnemyRulesTests : GameTest
    {
        [Fact]
        public void FragileObjectIgnoresUntaggedTriggersButBreaksUnderAnUntaggedEnemyBeam()
        {
            var fragile = Placeholders.Blank("Fragile");
            fragile.AddComponent<BoxCollider>().size = Vector3.one * 2f;
            var breakable = fragile.AddComponent<DestroyObject>();
            breakable.lifeTotal = 0;
            Placeholders.Fill(breakable);
            breakable.Pieces = Placeholders.Prefab("Pieces");
            var zone = EnemyWorld.Trigger("Zone", new Vector3(0f, 0f, 50f), 4f);
            var beam = Placeholders.Prefab("EnemyBeamGREEN");
            beam.AddComponent<SphereCollider>().radius = 1f;
            // Without gravity the beam copy stays where it is placed for the two frames.
            beam.AddComponent<Rigidbody>().useGravity = false;
            EngineLoop.RunFrames(2);

            zone.transform.position = fragile.transform.position;
            EngineLoop.RunFrames(2);
            Assert.True(fragile != null);

            // One unit above the centre: the 2-unit box reaches up 1, so the beam's sphere of
            // radius 1 overlaps it.
            Object.Instantiate(beam, fragile.transform.position + Vector3.up, Quaternion.identity);
            EngineLoop.RunFrames(2);
            Assert.True(fragile == null);
            Assert.Equal(1, Count("Pieces(Clone)"));
        }

        [Fact]
        public void AssemblerPartIsRemovedOnceBoundToABodyButKeptWhileLoose()
        {
            var body = new GameObject("EnemyBody");
            var part = new GameObject("Part");
            part.AddComponent<ComponentAssembler>().assemble = ComponentAssembler.Assemble.Equipment;
            EngineLoop.RunFrames(2);
            Assert.True(part != null);

            part.transform.SetParent(body.transform);
            EngineLoop.RunFrames(2);
            Assert.True(part == null);
            Assert.True(body != null);
        }
    }
}
