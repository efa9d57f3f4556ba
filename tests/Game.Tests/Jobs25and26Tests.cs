/*
 * Exercises level generator scripts by running them in a simulated engine loop: obstacle courses,
 * temple and cliff spawners, tile and hex makers, ruin spawners and a collectables curve. Helpers
 * build each generator on its own object with an AudioSource and placeholder references, leaving
 * named fields unfilled when a test wants to assign its own prefabs. Tests then advance frames
 * through EngineLoop and inspect the scene by finding objects named after a prefab plus "(Clone)".
 * Several tests share state through PlayerPrefs keys such as Temples, Cliff and RuinTrial, and
 * through statics like Character3.playerPosition, so each test writes the keys it relies on before
 * creating generators. Each test ends with NoScriptExceptions, which checks the frames it ran.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 25 and 26: obstacle courses, temples and cliffs; terrain and decor generators.</summary>
    public class Jobs25and26Tests : GameTest
    {
        /// <summary>A generator as a scene holds it: its own object, blank placeholders for what it instantiates.</summary>
        static T Generator<T>(Vector3 position, params string[] skip) where T : MonoBehaviour
        {
            // The object gets its name from the script type and its position before the script is
            // added, so the script starts at its scene position.
            var go = new GameObject(typeof(T).Name);
            go.transform.position = position;
            go.AddComponent<AudioSource>();
            // Fields whose names are in skip are passed to Placeholders.Fill so the test can
            // assign them itself, as with TempleCaller and CliffJoint in the Job 25 test.
            return Placeholders.Fill(go.AddComponent<T>(), skip);
        }

        /// <summary>A prefab holding the given script, its references filled with placeholders.</summary>
        static T ScriptPrefab<T>(string name) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            var script = Placeholders.Fill(go.AddComponent<T>());
            // MakeAsset turns the object into an asset, so the script's object can be assigned to
            // a generator field and its copies found as "name(Clone)".
            EngineLoop.MakeAsset(go);
            return script;
        }

        /// <summary>
        /// Builds count placeholder prefabs with indexed names, so a clone's name shows which list
        /// entry a generator picked; Prefabs("Cliff", 8) gives Cliff0 to Cliff7.
        /// </summary>
        static List<GameObject> Prefabs(string name, int count) =>
            Enumerable.Range(0, count).Select(i => Placeholders.Prefab(name + i)).ToList();

        /// <summary>The scene's clones of a prefab, in the order they were made.</summary>
        static GameObject[] Clones(string name) =>
            Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();

        /// <summary>
        /// Adds a cube trigger of the given edge length centred on the generator, so the player can
        /// enter it; size 10 reaches 5 units out on each axis.
        /// </summary>
        static void Trigger(Component generator, float size)
        {
            var box = generator.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * size;
        }

        /// <summary>How many pieces the course has placed: clones of the prefabs it holds, within 500 of it along x.</summary>
        static int Pieces(MonoBehaviour course)
        {
            // Every public GameObject field of the course counts as a piece prefab, and its clones
            // are looked for under the prefab name plus "(Clone)".
            var names = course.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject))
                .Select(f => ((GameObject)f.GetValue(course)).name + "(Clone)").ToList();
            // The 500 limit along x keeps pieces from a second course out of the count; in the
            // contact test the two courses are 2000 apart.
            return Object.FindObjectsOfType<Transform>().Count(t => names.Contains(t.name) && Mathf.Abs(t.position.x - course.transform.position.x) < 500f);
        }


        /// <summary>The world scene of a saved game, with the player standing at the saved start.</summary>
        static GameObject World()
        {
            // The version key is written before Load so it is already in place when the scene
            // starts.
            PlayerPrefs.SetInt("thisVersion", 244);
            Load("Ergosphere");
            return GameObject.FindGameObjectWithTag("Player");
        }

        static void DashMeteor()
        {
            // Dash and Meteor are held together for a single 0.04 s frame and then released.
            Input.SetButton("Dash", true);
            Input.SetButton("Meteor", true);
            EngineLoop.Frame(0.04f);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
        }

        [Fact]
        public void Job25_DashMeteorAtTheCourseLaysItThenCallsATempleAtItsEnd()
        {
            var player = World();
            PlayerPrefs.SetInt("Temples", 2);
            PlayerPrefs.SetInt("RuinTrial", 3);
            var temples = Generator<TempleSpawner>(Vector3.zero);
            temples.Cliffs = Prefabs("Cliff", 8);
            var course = Generator<ObstaclePathScript5b>(player.transform.position, "TempleCaller", "CliffJoint");
            course.TempleCaller = ScriptPrefab<TempleCaller>("TempleCaller").gameObject;
            var joint = ScriptPrefab<CliffJointScript>("CliffJoint");
            course.CliffJoint = joint.gameObject;
            Trigger(course, 10f);
            // After three frames, the start position is the loaded one, the Temples and RuinTrial
            // values set above have both been reset to 0, and no cliff or platform exists yet.
            EngineLoop.RunFrames(3);
            Assert.Equal(1339.4f, PlayerPrefs.GetFloat("StartPositionX"));
            Assert.Equal(796f, PlayerPrefs.GetFloat("StartPositionZ"));
            Assert.Equal(0, PlayerPrefs.GetInt("Temples") + PlayerPrefs.GetInt("RuinTrial"));
            Assert.Empty(Clones("Cliff0"));
            Assert.Empty(Clones("Plataform"));

            Random.InitState(6); // a short course that ends heading right
            DashMeteor();
            // Allows at most 900 frames of 1/30 s, or 30 s of game time, and stops once the
            // destroyed course compares equal to null under Unity's null check; the extra frame
            // lets the last spawns settle.
            for (int i = 0; i < 900 && course != null; i++) EngineLoop.Frame(1f / 30f);
            EngineLoop.Frame();

            Assert.True(course == null);
            Assert.NotEmpty(Clones("Plataform"));
            Assert.Equal(5, PlayerPrefs.GetInt("RuinTrial"));
            // The joint's forward vector is the course's final heading. The test expects exactly
            // one door switched off, chosen by that heading: left gives doorRight, right gives
            // doorLeft, and anything else gives doorFront.
            Vector3 heading = Clones("CliffJoint").Single().transform.forward;
            var closed = heading == Vector3.left ? joint.doorRight : heading == Vector3.right ? joint.doorLeft : joint.doorFront;
            Assert.Single(new[] { joint.doorFront, joint.doorLeft, joint.doorRight }, door => !door.activeSelf);
            Assert.False(closed.activeSelf);
            Assert.True(joint.floorRed.activeSelf && !joint.floorBlue.activeSelf && !joint.redPathJoint.activeSelf);
            // The TempleCaller clone marks the course end. Temples going from 0 to 1 and Cliff
            // becoming 1 show that the temple spawner answered it, placing Cliff0 and a Checkpoint
            // at that spot.
            Vector3 end = Clones("TempleCaller").Single().transform.position;
            Assert.Equal(1, PlayerPrefs.GetInt("Temples"));
            Assert.Equal(1, PlayerPrefs.GetInt("Cliff"));
            Near(end, Clones("Cliff0").Single().transform.position);
            Near(end, Clones("Checkpoint").Single().transform.position);
            NoScriptExceptions();
        }

        [Fact]
        public void CoursesThreeAndFourStartOnlyOnThePlayersContact()
        {
            var player = World();
            // The two courses are 2000 apart, so each lies outside the other's 6-unit trigger and
            // outside the 500 range Pieces counts.
            var three = Generator<ObstaclePathScript3>(new Vector3(0f, 0f, 40f));
            var four = Generator<ObstaclePathScript4>(new Vector3(2000f, 0f, 40f));
            Trigger(three, 6f);
            Trigger(four, 6f);
            // While the player is away, 30 frames must place no pieces and leave ObjectToHide
            // visible.
            EngineLoop.RunFrames(30);
            Assert.Equal(0, Pieces(three) + Pieces(four));
            Assert.True(three.ObjectToHide.activeSelf);

            // Moving the player onto a course puts it inside that course's trigger. Only that
            // course may start, and it hides its ObjectToHide.
            player.transform.position = three.transform.position;
            EngineLoop.RunFrames(30);
            Assert.True(Pieces(three) > 0);
            Assert.Equal(0, Pieces(four));
            Assert.False(three.ObjectToHide.activeSelf);

            player.transform.position = four.transform.position;
            EngineLoop.RunFrames(30);
            Assert.True(Pieces(four) > 0);
            NoScriptExceptions();
        }

        [Fact]
        public void TheNextPieceAfterATurnStartsAtTheTurnsExitAndFacesTheNewHeading()
        {
            // No trigger is added, so this course builds by itself; up to 150 s of 0.1 s frames
            // are allowed for it to finish and destroy itself.
            var course = Generator<ObstaclePathScript5>(Vector3.zero);
            for (int i = 0; i < 1500 && course != null; i++) EngineLoop.Frame(0.1f);
            Assert.True(course == null);

            // Skip after a turn's index yields the pieces made after that turn.
            var made = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name.EndsWith("(Clone)")).ToList();
            var turns = made.Where(g => g.name.StartsWith("Turn")).ToList();
            Assert.NotEmpty(turns);
            foreach (var turn in turns)
            {
                // side is -1 for TurnLeft and 1 otherwise, so sideways is the turn's forward
                // rotated 90 degrees toward the turn. For a TurnRight facing +z, sideways is +x,
                // and the next EnergyStill must lie 147.1 along +z, 93 along +x and 8 up from the
                // turn.
                int side = turn.name.StartsWith("TurnLeft") ? -1 : 1;
                Vector3 f = turn.transform.forward, sideways = Quaternion.Euler(0f, 90f * side, 0f) * f;
                var after = made.Skip(made.IndexOf(turn) + 1);
                Near(turn.transform.position + f * 147.1f + sideways * 93f + new Vector3(0f, 8f, 0f), after.First(g => g.name == "EnergyStill(Clone)").transform.position);
                // The first piece after the turn that is not energy must face the new heading.
                Near(sideways, after.First(g => g.name != "EnergyStill(Clone)").transform.forward);
            }
            NoScriptExceptions();
        }

        [Fact]
        public void TempleCallsCycleTheCliffPrefsAndStopAtTheSecondTemple()
        {
            PlayerPrefs.SetFloat("StartPositionZ", 3000f);
            PlayerPrefs.SetInt("Temples", 1);
            // With Cliff starting at 8, the test expects it to read 1 after one frame, with a
            // single Cliff0 placed.
            PlayerPrefs.SetInt("Cliff", 8);
            var temples = Generator<TempleSpawner>(Vector3.zero);
            temples.Cliffs = Prefabs("Cliff", 8);
            EngineLoop.RunFrames(1);
            Assert.Equal(1, PlayerPrefs.GetInt("Cliff"));
            Assert.Single(Clones("Cliff0"));

            var caller = ScriptPrefab<TempleCaller>("TempleCaller");
            caller.transform.position = new Vector3(5f, 6f, 7f);
            // Instantiating the caller prefab stands in for a course reaching its end. Temples and
            // Cliff must rise to 2, and Cliff1 must appear at the caller's position.
            Object.Instantiate(caller.gameObject);
            EngineLoop.RunFrames(1);
            Assert.Equal(2, PlayerPrefs.GetInt("Temples"));
            Assert.Equal(2, PlayerPrefs.GetInt("Cliff"));
            Near(new Vector3(5f, 6f, 7f), Clones("Cliff1").Single().transform.position);

            // A further call with Temples already at 2 must leave the counter unchanged and place
            // no Cliff2.
            Object.Instantiate(caller.gameObject);
            EngineLoop.RunFrames(2);
            Assert.Equal(2, PlayerPrefs.GetInt("Temples"));
            Assert.Empty(Clones("Cliff2"));

            // CliffSpawner keeps its own cycle, 1 to 7 then 0, straight into its list.
            PlayerPrefs.SetInt("Cliff", 7);
            var cliffs = Generator<CliffSpawner>(Vector3.zero);
            cliffs.cliffs = Prefabs("Rock", 8);
            EngineLoop.RunFrames(1);
            Assert.Equal(0, PlayerPrefs.GetInt("Cliff"));
            Assert.Single(Clones("Rock0"));
            NoScriptExceptions();
        }

        [Fact]
        public void StraightCoursesAndSimpleSpawnsPlaceTheirPiecesOnce()
        {
            var one = Generator<ObstaclePathScript>(Vector3.zero);
            var two = Generator<ObstaclePathScript2>(new Vector3(500f, 0f, 0f));
            // With PathLength 400, the loop below waits until this course has moved its EndObject
            // off the origin, or until 600 frames of 0.1 s have passed.
            two.PathLength = 400;
            var spawn = Generator<SimpleSpawn>(new Vector3(1f, 2f, 3f));
            var never = Generator<SimpleSpawn>(Vector3.zero);
            never.spawnProbabilityPercentage = 0f;
            var cliff = Generator<SimpleSpawn>(Vector3.zero);
            cliff.cliff = true;
            // The cliff spawn reads this static player position; from (10, 50, 20) the test
            // expects LastCliffPosition at (10, 500, 1020), with y set to 500 and z moved on by
            // 1000.
            Character3.playerPosition = new Vector3(10f, 50f, 20f);
            for (int i = 0; i < 600 && two.EndObject.transform.position == Vector3.zero; i++) EngineLoop.Frame(0.1f);

            Assert.True(one.EndObject.transform.position.z >= 36f);
            Assert.NotEmpty(Clones("Plataform").Concat(Clones("HolePlataform")).Concat(Clones("HardBlock")).Concat(Clones("wallJumpSideways")));
            Assert.NotEqual(Vector3.zero, two.EndObject.transform.position);
            // Pieces beyond x 250 are taken as the second course's, since it starts at x 500 and
            // the first course starts at the origin.
            var course = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)") && t.position.x > 250f).ToList();
            Assert.All(course, t => Assert.True(Vector3.Angle(Vector3.forward, t.forward) < 91f)); // no piece is turned twice
            var blocks = course.Where(t => t.name == "DestructableBlock(Clone)").ToList();
            Near(blocks[0].position + new Vector3(0f, 0f, 12f), blocks[1].position);       // a block right after a block sits one length on
            // The plain spawn places its object at its own (1, 2, 3). The one with 0 percent
            // probability places nothing at the origin, and all three spawn objects switch
            // themselves off afterwards.
            Near(new Vector3(1f, 2f, 3f), spawn.ObjectToSpawn.transform.position);
            Assert.Single(Clones("ObjectToSpawn"), g => g.transform.position == new Vector3(1f, 2f, 3f));
            Assert.DoesNotContain(Clones("ObjectToSpawn"), g => g.transform.position == Vector3.zero);
            Near(new Vector3(10f, 500f, 1020f), Character3.LastCliffPosition);
            Assert.False(spawn.gameObject.activeSelf || never.gameObject.activeSelf || cliff.gameObject.activeSelf);
            NoScriptExceptions();
        }

        /// <summary>A hex plate: a Structure box with six InstantiatorScript markers on its neighbours' centres.</summary>
        static GameObject HexPlate()
        {
            var plate = new GameObject("HexPlate");
            plate.tag = "Structure";
            // The Structure tag and 20 by 20 box give other generators something solid to detect.
            plate.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
            for (int k = 0; k < 6; k++)
            {
                var marker = new GameObject("Marker");
                marker.transform.SetParent(plate.transform, false);
                // The six markers sit 26 from the centre at 30, 90, ... 330 degrees; the first is
                // at about (13, 0, 22.5), since 26·sin30 = 13 and 26·cos30 ≈ 22.5.
                marker.transform.localPosition = Quaternion.Euler(0f, 30f + 60f * k, 0f) * new Vector3(0f, 0f, 26f);
                var sphere = marker.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = 1f;
                marker.AddComponent<InstantiatorScript>();
            }
            return EngineLoop.MakeAsset(plate);
        }

        [Fact]
        public void Job26_TerrainGeneratorsPlaceTilesPlatesAndRuinsAroundTheOrigin()
        {
            var tiles = Generator<TileMaker>(Vector3.zero);
            // A 3 by 3 grid with spacing 10 should give 9 distinct tile positions.
            tiles.lines = 3; tiles.rows = 3; tiles.tileSpacing = 10;
            var tiles2 = Generator<TileMaker2>(Vector3.zero, "Tile");
            tiles2.Tile = Placeholders.Prefab("Tile2");
            tiles2.lines = 2; tiles2.rows = 2;
            Generator<HexTileMaker>(Vector3.zero);
            // Placing this maker at y -50 separates its plates from those of HexTileMaker at y 0.
            // The test expects exactly 7 plates at y 0 and more than 7 at y -50.
            var hex2 = Generator<HexTileMaker2>(new Vector3(0f, -50f, 0f), "HexPlate");
            hex2.HexPlate = HexPlate();
            hex2.maxTilesTotal = 40; hex2.maxRange = 60f;
            Generator<PlateGeneratorScript>(Vector3.zero);
            var ruins = Generator<RuinSpawner>(Vector3.zero, "Ruin");
            // Sixteen spots and four ruin prefabs, each holding a KeySpot child with
            // MonocerosKeyScript. The test expects 16 ruins in total, 1 to 4 KeyObject clones, and
            // RuinSpawner.KeySpots empty at the end.
            ruins.Spot = Enumerable.Repeat(Vector3.zero, 16).ToList();
            ruins.Ruin = Enumerable.Range(0, 4).Select(i =>
            {
                var ruin = Placeholders.Blank("Ruin" + i);
                new GameObject("KeySpot", typeof(MonocerosKeyScript)).transform.SetParent(ruin.transform, false);
                return EngineLoop.MakeAsset(ruin);
            }).ToList();
            // A Plate-tagged target 500 along z, taken to be what the ruin generators aim for.
            var plate = new GameObject("Target") { tag = "Plate" };
            plate.transform.position = new Vector3(0f, 0f, 500f);
            var pathSpawner = Generator<RuinPathSpawner>(Vector3.zero, "RuinPath");
            pathSpawner.RuinPath = ScriptPrefab<RuinPath>("RuinPath").gameObject;
            Generator<RuinsPillarsScript>(Vector3.zero);
            Generator<SkyRuins>(new Vector3(0f, 100f, 1000f)).Object = Prefabs("SkyBlock", 3);
            Generator<RandomMegalithSpawn>(Vector3.zero).Megaliths = Prefabs("Megalith", 3);
            // Runs 30 frames of 0.02 s before every result is checked at once.
            EngineLoop.RunFrames(30, 0.02f);

            Assert.Equal(9, Clones("Tile").Select(t => t.transform.position).Distinct().Count());
            Assert.Equal(4, Clones("Tile2").Length);
            Near(Vector3.zero, Clones("Tile2")[0].transform.position); // the first tile on the first slot
            Assert.Equal(7, Clones("HexPlate").Count(g => g.transform.position.y == 0f));
            Assert.True(Clones("HexPlate").Count(g => g.transform.position.y == -50f) > 7);
            Assert.InRange(Clones("Plate").Length, 3, 5);
            Assert.Equal(16, Enumerable.Range(0, 4).Sum(i => Clones("Ruin" + i).Length));
            Assert.Single(Clones("ExitStatuePillar"));
            Assert.InRange(Clones("KeyObject").Length, 1, 4);
            Assert.Empty(RuinSpawner.KeySpots);
            Assert.Single(Clones("RuinPath"));
            Assert.Single(Enumerable.Range(1, 4).SelectMany(i => Clones("pillar" + i)));
            Assert.Equal(2, Enumerable.Range(0, 3).Sum(i => Clones("SkyBlock" + i).Length));
            Assert.Single(Enumerable.Range(0, 3).SelectMany(i => Clones("Megalith" + i)));
            Assert.Equal(8, Clones("MegalithDebris").Length);
            NoScriptExceptions();
        }

        [Fact]
        public void CollectablesCurveLaysItsCollectablesAlongItsCurveFacingTheNextOne()
        {
            // Collectable and TargetEndObject are skipped so the test sets them. The route runs
            // from (0, 10, 0) through two guides to (60, 10, 120), all at the same height.
            var curve = Generator<CollectablesCurve>(new Vector3(0f, 10f, 0f), "Collectable", "TargetEndObject");
            curve.Collectable = Placeholders.Prefab("Collectable");
            curve.GuideObjects.Add(new GameObject("Guide1") { transform = { position = new Vector3(0f, 10f, 60f) } });
            curve.GuideObjects.Add(new GameObject("Guide2") { transform = { position = new Vector3(60f, 10f, 60f) } });
            curve.TargetEndObject = new GameObject("End") { transform = { position = new Vector3(60f, 10f, 120f) } };
            curve.distanceBetweenCollectables = 10f;
            curve.pointTowardsOneAnother = true;
            EngineLoop.RunFrames(3);

            var laid = Clones("Collectable").Select(g => g.transform).ToArray();
            Assert.InRange(laid.Length, 11, 16); // the curve is longer than the 120 between its ends
            // The first collectable sits on the curve's own position, and the last one lies within
            // one spacing of the end object.
            Near(curve.transform.position, laid[0].position);
            Assert.True((laid[^1].position - curve.TargetEndObject.transform.position).magnitude < 10f);
            // Each gap must be 10 within 0.5, and with pointTowardsOneAnother set, each
            // collectable must face the next one.
            for (int i = 0; i + 1 < laid.Length; i++)
            {
                Assert.InRange((laid[i + 1].position - laid[i].position).magnitude, 9.5f, 10.5f);
                Near((laid[i + 1].position - laid[i].position).normalized, laid[i].forward);
            }
            NoScriptExceptions();
        }

        [Fact]
        public void HexTileMaker2BuildsAtEachFreeMarkerInRangeAndSkipsOneAStructureTouched()
        {
            // blocked is the first marker's centre, about (13, 0, 22.5); a 10-unit Structure box
            // placed there should stop a plate from being built on it.
            Vector3 blocked = Quaternion.Euler(0f, 30f, 0f) * new Vector3(0f, 0f, 26f);
            var ruin = new GameObject("Ruin") { tag = "Structure" };
            ruin.AddComponent<BoxCollider>().size = Vector3.one * 10f;
            ruin.transform.position = blocked;
            var maker = Generator<HexTileMaker2>(Vector3.zero, "HexPlate");
            maker.HexPlate = HexPlate();
            // With range 30 the test expects exactly 6 plates, none at the blocked marker and no
            // two within 1 unit of each other.
            maker.maxTilesTotal = 40; maker.maxRange = 30f;
            EngineLoop.RunFrames(10, 0.02f);

            var plates = Clones("HexPlate").Select(g => g.transform.position).ToList();
            Assert.Equal(6, plates.Count);
            Assert.DoesNotContain(plates, p => (p - blocked).magnitude < 1f);
            Assert.All(plates, p => Assert.Single(plates, q => (q - p).magnitude < 1f));
            NoScriptExceptions();
        }

        [Fact]
        public void RuinPathsWaitForDashMeteorAndStayLevelTowardALevelTarget()
        {
            var player = World();
            Vector3 start = player.transform.position;
            // The same four entries are given to both paths as RuinHeigDistProb.
            var steps = new List<Vector3> { new Vector3(0f, 50f, 0f), new Vector3(-36f, 50f, 0f), new Vector3(0f, 50f, 0f), new Vector3(36f, 50f, 0f) };
            var plate = new GameObject("Target") { tag = "Plate" };
            plate.transform.position = start + new Vector3(0f, 0f, 600f);
            var path = Generator<RuinPath>(start, "RuinObstacle");
            path.RuinObstacle = Prefabs("Ruin", 4);
            path.RuinHeigDistProb = steps;
            var path2 = Generator<RuinPath2>(start, "RuinObstacle");
            path2.RuinObstacle = Prefabs("RuinB", 4);
            path2.RuinHeigDistProb = steps;
            // The second path's main target is offset 300 to the side, which tests that the path
            // itself travels to that target.
            path2.MainTarget.transform.position = start + new Vector3(300f, 0f, 600f);
            foreach (var pillar in new[] { path.LeftPillar, path.RightPillar, path2.LeftPillar, path2.RightPillar })
                pillar.GetComponent<Renderer>().materials = new Material[2];
            Trigger(path, 10f);
            Trigger(path2, 10f);
            var tiles = Generator<TileMaker>(Vector3.zero);
            // With delayTiles set, the test expects the 2 by 2 grid's 4 tiles only after the
            // meteor, along with RuinPath2.addTiles.
            tiles.delayTiles = true; tiles.lines = 2; tiles.rows = 2;
            EngineLoop.RunFrames(10);
            // Before Dash and Meteor are pressed, neither path has placed a ruin of index 0 or 2.
            Assert.Empty(Clones("Ruin0").Concat(Clones("Ruin2")).Concat(Clones("RuinB0")).Concat(Clones("RuinB2")));

            DashMeteor();
            EngineLoop.RunFrames(60);
            // After the press, only ruins of index 0 and 2 appear. The first path stays at the
            // player's starting height toward its level target, and the second path ends on its
            // main target.
            Assert.NotEmpty(Clones("Ruin0").Concat(Clones("Ruin2")));
            Assert.Empty(Clones("Ruin1").Concat(Clones("Ruin3")).Concat(Clones("RuinB1")).Concat(Clones("RuinB3")));
            Assert.Equal(start.y, path.transform.position.y);
            Assert.True(RuinPath2.addTiles);
            Near(path2.transform.position, path2.MainTarget.transform.position);
            Assert.Equal(4, Clones("Tile").Length);
            NoScriptExceptions();
        }
    }
}
