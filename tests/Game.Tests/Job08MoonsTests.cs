/*
 * Exercises the moon and comet features end to end: picking up comets into the orbit, spending
 * them with Meteor or losing them to enemy beams, collecting a stored unstable comet with a dash,
 * respawning pickups, the comet shower, and the singularity's dissolve timer. Each test builds its
 * scene from plain GameObjects, helper builders and assets made with EngineLoop.MakeAsset. It
 * advances time with EngineLoop frames or seconds and then asserts on spawned clone names,
 * PlayerPrefs and the static fields of Character3. Because those fields are static, each test
 * reads them only after its own World call. Every test ends with NoScriptExceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 8: moons and comets, and their scene pieces; and the singularity's dissolve (job 6).</summary>
    public class Job08MoonsTests : WorldTest
    {
        [Fact]
        public void ACometJoinsTheOrbitAndMeteorBreaksIt()
        {
            var player = World();
            // The pickup is placed on the player's own position, so it already overlaps the player
            // on the first frame and no movement is needed to collect it.
            var comet = Thing("MoonArtifact(Clone)", player.transform.position, "Moon");
            // Three frames are enough for the overlap to register, the moon count to rise, and the
            // pickup to be destroyed.
            EngineLoop.RunFrames(3);
            Assert.Equal(1, Character3.numberOfMoons);
            Assert.Equal(1, PlayerPrefs.GetInt("Moon"));
            // Unity's overloaded == reports a destroyed object as null, so this passes only once
            // the pickup has been consumed.
            Assert.True(comet == null);
            Assert.NotNull(player.MoonPattern.transform.Find("Moon1(Clone)"));
            Assert.Equal(0f, Time.timeScale); // the comet help screen is up
            // The game is resumed here so that time runs again for the Meteor frames that follow.
            Object.FindObjectOfType<PauseGameScript>().ResumeGame();

            // Meteor spends the held moon: the count drops from 1 to 0, and exactly one charged
            // beam is spawned in its place.
            Press("Meteor");
            EngineLoop.RunFrames(2);
            Assert.Equal(0, Character3.numberOfMoons);
            Assert.Equal(1, Count("BeamCharged1(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void DashMeteorCollectsTheStoredUnstableComet()
        {
            var player = World();
            var unstable = Thing("MoonArtifactUnstable", player.transform.position, "Moon");
            EngineLoop.RunFrames(3);
            // An unstable comet does not raise the moon count on contact, so the count stays 0
            // even though the player overlaps it.
            Assert.Equal(0, Character3.numberOfMoons); // stored, not added
            // Moving the comet 6 units ahead takes it off the player, so any later collection has
            // to come from the dash rather than the original overlap.
            unstable.transform.position += new Vector3(0f, 0f, 6f);
            EngineLoop.RunFrames(2);

            // The dash meteor reaches the stored comet. It is then destroyed, the count becomes 1,
            // and the unstable moon model appears in the orbit.
            DashMeteor();
            EngineLoop.RunFrames(2);
            Assert.True(unstable == null);
            Assert.Equal(1, Character3.numberOfMoons);
            Assert.NotNull(player.MoonPattern.transform.Find("MoonUnstable(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void Job6_TheSingularityDissolveTurnsItselfOffAfterItsTimerAndClearsItsDissolve()
        {
            // The Singularity level is 3 here, so Spell3 has a spell to cast and keeps its own
            // timer running.
            var player = World(("Singularity", 3));
            GameObject dissolve = player.singularityObject; // the scene's object is named so
            dissolve.name = "SingularityDissolve1";
            // With Timer at 1 s, the two runs of 0.8 s and 0.3 s bracket it: the object is still
            // active at 0.8 s and inactive at 1.1 s.
            dissolve.AddComponent<DisableScript>().Timer = 1f;
            // Renderer.material gives this renderer's own material instance, so the value set and
            // read below belongs to the dissolve object alone.
            Material material = dissolve.GetComponent<Renderer>().material;

            Press("Spell3");
            Assert.True(dissolve.activeSelf);
            // The amount is set away from zero first, so the later check for 0 can only pass if
            // the object reset it when it turned itself off.
            material.SetFloat("_amount", 0.8f); // as its dissolve drives it
            EngineLoop.RunSeconds(0.8f);
            Assert.True(dissolve.activeSelf);
            EngineLoop.RunSeconds(0.3f);
            // The spell's timer is still positive at this point, which shows the object was turned
            // off by the 1 s DisableScript timer and not by the spell ending.
            Assert.True(Character3.singularityTimer > 0f); // the spell alone would keep it on
            Assert.False(dissolve.activeSelf);
            Assert.Equal(0f, material.GetFloat("_amount"));
            NoScriptExceptions();
        }

        /// <summary>The Moon1 prefab: a MoonShot group (a trigger enemy beams hit) holding one spinning comet.</summary>
        static MoonShot MoonGroup(string name)
        {
            // The group is created at the origin; the player's copy is placed in the orbit when
            // the prefab is instantiated.
            var group = Thing(name, Vector3.zero);
            var shot = group.AddComponent<MoonShot>();
            shot.Moon1 = true;
            var comet = new GameObject("Comet1");
            comet.transform.SetParent(group.transform, false);
            // The comet sits 3 units out from the group's centre, so spinning the group moves it
            // in a circle of radius 3.
            comet.transform.localPosition = new Vector3(3f, 0f, 0f);
            comet.AddComponent<MoonRotation>();
            // The comet child is both spun by MoonRotation and registered as the shot's
            // MoonObject1; the beam test later finds a shot at exactly this comet's position.
            shot.MoonObject1 = comet;
            shot.Beam1 = Placeholders.Prefab("MoonBeam");
            shot.Shard = Placeholders.Prefab("MoonShard");
            Placeholders.Fill(shot);
            // The group is made an asset, so what the player receives is a copy, which the test
            // finds by the name "Moon1(Clone)".
            EngineLoop.MakeAsset(group);
            return shot;
        }

        [Fact]
        public void Job8_ACollectedCometOrbitsFiresWithTheBeamAndEnemyBeamsBreakIt()
        {
            // ShootingMoons and ParticleBeam level 3 make Spell2 fire from the orbit. MoonShield
            // changes both the number of shots and the number of lives the group has.
            var player = World(("Moon", 1), ("MoonShield", 1), ("ParticleBeam", 3), ("ShootingMoons", 1));
            player.MoonPattern.transform.SetParent(player.transform, false);
            // The orbit pivot is raised 5 units above the player as a child of it, so it follows
            // the player's movement.
            player.MoonPattern.transform.localPosition = new Vector3(0f, 5f, 0f);
            player.MoonPattern.AddComponent<MoonPattern>();
            // Collecting a comet instantiates the player's Moon1 prefab, so it is replaced here
            // with the MoonShot group built above.
            player.Moon1 = MoonGroup("Moon1").gameObject;
            var hud = new GameObject("MoonHud").AddComponent<MoonShieldTest>();
            Placeholders.Fill(hud);
            Thing("MoonArtifact(Clone)", player.transform.position, "Moon");
            EngineLoop.RunFrames(3);
            Assert.Equal(1, Character3.numberOfMoons);
            Transform group = player.MoonPattern.transform.Find("Moon1(Clone)");
            Transform comet = group.Find("Comet1");
            Assert.True(hud.MoonShield.activeSelf);
            Assert.False(hud.CorruptedComet.activeSelf);

            // Both the pivot's turn and the comet's own spin are recorded, because each rotates
            // independently and both are checked below.
            float turn = player.MoonPattern.transform.eulerAngles.y, spin = comet.localEulerAngles.y;
            EngineLoop.RunFrames(6); // 0.1 s
            // Six frames add 30 degrees: 30 / 6 = 5 degrees a frame. The modulo 360 matches
            // eulerAngles, which wrap into 0 to 360. The check is to 2 decimal places.
            Assert.Equal((turn + 30f) % 360f, player.MoonPattern.transform.eulerAngles.y, 2);
            Assert.Equal((spin + 30f) % 360f, comet.localEulerAngles.y, 2); // 5 degrees a frame

            Press("Spell2");
            var shots = Object.FindObjectsOfType<Transform>().Where(t => t.name == "MoonBeam(Clone)").ToList();
            // The shield adds a second shot, so there are two MoonBeam clones instead of one.
            Assert.Equal(2, shots.Count); // the shield adds a shot from halfway to the group
            // One of the two shots must start at the comet's position, to within 0.01 units.
            Assert.Contains(shots, s => Vector3.Distance(s.position, comet.position) < 0.01f);
            Vector3 aim = (Character3.targetPosition - shots[0].position).normalized;
            // A dot product above 0.99 allows about 8 degrees between the shot's forward direction
            // and the direction to Character3.targetPosition.
            Assert.True(Vector3.Dot(aim, shots[0].forward) > 0.99f);

            // The group must survive hits 1 to 5 and break on the sixth: 3 lives doubled by the
            // shield gives 6.
            for (int hit = 1; hit <= 6; hit++) // the shield doubles its 3 lives
            {
                Assert.True(group != null);
                // Each enemy beam is spawned on the group's current position, so it overlaps the
                // orbiting group wherever it has turned to.
                var enemyBeam = Thing("EnemyBeamRED(Clone)", group.position, "Breakable");
                EngineLoop.RunFrames(2);
                // The beam is destroyed after it hits, and one more frame is run, so every loop
                // starts without an overlapping beam. Each hit is then a fresh contact.
                Object.Destroy(enemyBeam);
                EngineLoop.RunFrames(1);
            }
            Assert.True(group == null);
            // There is one hit effect per enemy beam, 6 in all, and a single destroy effect for
            // the break itself.
            Assert.Equal(6, Count("HitEffect(Clone)"));
            Assert.Equal(1, Count("DestroyEffect(Clone)"));
            Assert.Equal(0, Character3.numberOfMoons);
            NoScriptExceptions();
        }

        [Fact]
        public void Job8_TheMoonSpawnerRespawnsAPickupOnlyAfterTheLastMoonIsLost()
        {
            var player = World(("Moon", 1));
            // MoonSpanwerScript is spelled as the type is named.
            var spawner = new GameObject("MoonSpawner").AddComponent<MoonSpanwerScript>();
            spawner.SpawnPoint = new GameObject("SpawnPoint");
            // The spawn point is 0.5 units above the player, so a spawned pickup lands on the
            // player and is collected at once.
            spawner.SpawnPoint.transform.position = Character3.playerPosition + new Vector3(0f, 0.5f, 0f);
            // The fourth argument to Thing is the radius, as the named radius: argument in the
            // Asterism tests shows. The pickup asset therefore has a radius of 5.
            spawner.MoonToSpawn = EngineLoop.MakeAsset(Thing("MoonArtifact", Vector3.zero, "Moon", 5f));
            var boxes = new GameObject("MoonBoxes").AddComponent<MoonRandomizedContainer>();
            // All three boxes start inactive, so the assertion below proves that the container
            // turns exactly one of them on.
            for (int i = 0; i < 3; i++) { var box = new GameObject("MoonBox" + i); box.SetActive(false); boxes.MoonBoxes.Add(box); }
            EngineLoop.RunFrames(10);
            Assert.Equal(1, boxes.MoonBoxes.Count(b => b.activeSelf));
            Assert.Equal(1, Character3.numberOfMoons); // spawned on the player and collected
            // The pickup was collected as soon as it appeared, so no clone is left in the scene.
            Assert.Equal(0, Count("MoonArtifact(Clone)"));

            Press("Meteor");
            EngineLoop.RunFrames(2);
            Assert.Equal(0, Character3.numberOfMoons);
            // Losing the last moon does not respawn a pickup at once.
            Assert.Equal(0, Count("MoonArtifact(Clone)")); // not before 7 s from the last one
            // The spot is moved 3 units below and 30 units ahead of the player. A pickup spawned
            // there would not be collected, so the clone count shows spawns directly.
            spawner.SpawnPoint.transform.position += new Vector3(0f, -3f, 30f);
            EngineLoop.RunSeconds(7f, 0.05f);
            Assert.Equal(0, Count("MoonArtifact(Clone)")); // nor while the spot is below the player
            // Raising the spot by 6 leaves it 3 units above the player, and a pickup appears
            // within three frames.
            spawner.SpawnPoint.transform.position += new Vector3(0f, 6f, 0f);
            EngineLoop.RunFrames(3);
            Assert.Equal(1, Count("MoonArtifact(Clone)"));
            EngineLoop.RunSeconds(8f, 0.05f);
            // The pickup stays 30 units away and is never collected, so no moon is held and the
            // count stays at one over 8 more seconds.
            Assert.Equal(1, Count("MoonArtifact(Clone)")); // one until a moon is held again
            NoScriptExceptions();
        }

        [Fact]
        public void Job8_TheCometShowerRainsShardsForThreeSecondsAndTheSceneMoonsFollowThePlayer()
        {
            // EnergyTotal is set to 100 so that Spell4, with the Armband, can cast the shower.
            var player = World(("Armband", 1), ("EnergyTotal", 100));
            var shower = Placeholders.Blank("CometShower");
            Placeholders.Fill(shower.AddComponent<CometShowerScript>());
            player.CometShower = EngineLoop.MakeAsset(shower);
            var mark = new GameObject("ShardRain").AddComponent<GroundTargetMark>();
            mark.GroundTargetObject = Placeholders.Prefab("GroundWarning");
            // Both rains share the same warning prefab, yet only one GroundWarning clone exists at
            // the end.
            new GameObject("ShardRain2").AddComponent<GroundTargetMark>().GroundTargetObject = mark.GroundTargetObject;
            var moons = new List<GameObject>();
            for (int i = 0; i < 2; i++) moons.Add(new GameObject("SceneMoon" + i));
            // Both scene moons hold the same list, so each can see the other.
            foreach (var m in moons) m.AddComponent<MoonScript3>().MoonList = moons;
            var sphere = new GameObject("Sphere").AddComponent<SphereScript>();
            // The sphere is placed 20 units ahead of the player; its moon is checked relative to
            // the sphere's own position.
            sphere.transform.position = player.transform.position + new Vector3(0f, 0f, 20f);
            Placeholders.Fill(sphere);
            sphere.Beam = Placeholders.Prefab("SphereBeam");

            Press("Spell4");
            Assert.Equal(1, Count("CometShower(Clone)"));
            // The camera shake is checked partway through the shower, at 2 s.
            EngineLoop.RunSeconds(2f);
            Assert.True(Character3.ShakeCamera);
            EngineLoop.RunSeconds(1.1f);
            int shards = Count("Shards(Clone)");
            // At 3.1 s the shower has run its 3 s: 3 / 0.2 = 15 shards. The range 14 to 16 allows
            // one shard either way for frame rounding.
            Assert.InRange(shards, 14, 16); // one every 0.2 s
            // Every shard has exactly one MiniBlast.
            Assert.Equal(shards, Count("MiniBlast(Clone)"));
            var far = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Shards(Clone)")
                .Max(t => Mathf.Abs(t.position.x - player.transform.position.x));
            // The farthest shard's sideways offset from the player must fall between 1 and 20
            // units on x.
            Assert.InRange(far, 1f, 20f); // 10 / 0.5 with no moons
            EngineLoop.RunSeconds(1f);
            // One more second adds no shards, which shows the rain stopped after three seconds.
            Assert.Equal(shards, Count("Shards(Clone)"));

            // One ground warning for all the rains, kept under the player.
            Assert.Equal(1, Count("GroundWarning(Clone)"));
            // The warning is expected exactly 4.9 units below the player's position.
            Vector3 under = Character3.playerPosition + new Vector3(0f, -4.9f, 0f);
            Assert.Equal(under, Character3.IncomingShardWarning.transform.position);
            // The scene's moons sit 5 above the player; the sphere's moon 5 along x fires on Fire2.
            foreach (var m in moons) Assert.True(Mathf.Abs(m.transform.position.y - Character3.playerPosition.y - 5f) < 1f);
            // The sphere's moon is exactly 5 units along x from the sphere.
            Assert.Equal(sphere.transform.position + new Vector3(5f, 0f, 0f), sphere.Moon.transform.position);
            Press("Fire2");
            var beam = Object.FindObjectsOfType<Transform>().Single(t => t.name == "SphereBeam(Clone)");
            // Fire2 spawns the sphere's beam at the moon's position, not at the sphere's centre.
            Assert.Equal(sphere.Moon.transform.position, beam.position);
            NoScriptExceptions();
        }
    }
}
