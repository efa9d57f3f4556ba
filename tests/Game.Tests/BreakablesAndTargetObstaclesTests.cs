/*
 * Checks how breakable objects and target obstacles react to the player's beam and to attack
 * triggers, counting the clones their effects leave by name. Each test first builds the world
 * through World, which saves the version and any spell names before the scene exists; beam tests
 * then give the player a Beam1 asset through GiveBeam and shoot it with Fire, while trigger tests
 * drop a named attack onto a target with Hit. Breakable and Obstacle build the targets by hand, so
 * each test controls life totals, sizes and the effect prefabs it later counts.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 6, 13 and 24: breakables (DestroyObject) and target obstacles (targetObstacle)
    /// hit by the player's beam particles and attack triggers.</summary>
    public class BreakablesAndTargetObstaclesTests : GameTest
    {
        /// <summary>
        /// Each spell name is saved as 3 before BuildWorld, so the values are in place while the
        /// world is built; two frames then run the new scene before a test adds to it.
        /// </summary>
        static Character3 World(params string[] spells)
        {
            PlayerPrefs.SetInt("thisVersion", 244);
            foreach (var s in spells) PlayerPrefs.SetInt(s, 3);
            var player = Scenes.BuildWorld();
            EngineLoop.RunFrames(2);
            return player;
        }

        /// <summary>The Beam1 prefab the player fires on Spell2: a moving particle beam tagged PlayerAttack
        /// whose particles collide. Its collider stands for the particles, which in Unity do not collide
        /// with the player's own body, so the spell point is set just clear of the body.</summary>
        static void GiveBeam(Character3 player)
        {
            var beam = Placeholders.Blank("Beam1");
            beam.tag = "PlayerAttack";
            beam.GetComponent<ParticleSystem>().collision.enabled = true;
            beam.AddComponent<SphereCollider>().radius = 1f;
            var move = beam.AddComponent<BeamCollision>();
            move.moveItSelf = true;
            Placeholders.Fill(move);
            player.Beam1 = EngineLoop.MakeAsset(beam);
            player.spellPoint.transform.localPosition = new Vector3(0f, 1f, 5f);
        }

        static void Fire()
        {
            // Spell2 is held for one frame only, a single press; the 60 frames after it give the
            // beam time to reach a target 40 ahead and for the hit to play out.
            Input.SetButton("Spell2", true); EngineLoop.Frame(); Input.SetButton("Spell2", false);
            EngineLoop.RunFrames(60);
        }

        /// <summary>
        /// The box is 4 wide and depth deep and high, so the default makes a 4-unit cube; a deeper
        /// box gives a fast shot more chance to be inside it on some frame.
        /// </summary>
        static DestroyObject Breakable(string name, Vector3 at, int life, float depth = 4f)
        {
            var go = Placeholders.Blank(name);
            go.tag = "Breakable";
            go.AddComponent<BoxCollider>().size = new Vector3(4f, depth, depth);
            go.transform.position = at;
            var b = Placeholders.Fill(go.AddComponent<DestroyObject>());
            b.lifeTotal = life;
            // The three effect prefabs are set after Fill, with the names whose clones the tests
            // count.
            b.Shards = Placeholders.Prefab("CrateShards");
            b.Pieces = Placeholders.Prefab("Pieces");
            b.Energy = Placeholders.Prefab("Energy");
            return b;
        }

        static GameObject Hit(string name, Vector3 at, float radius = 3f)
        {
            // Instantiate adds "(Clone)" to the copy's name, so the name is set back to the one
            // given, for example "slash2(Clone)" rather than "slash2(Clone)(Clone)".
            var hit = Object.Instantiate(EnemyWorld.Attack(name, radius), at, Quaternion.identity);
            hit.name = name;
            // Three frames inside the target, then one more so the destroy takes effect before the
            // next Hit; the returned object is already destroyed.
            EngineLoop.RunFrames(3);
            Object.Destroy(hit);
            EngineLoop.RunFrames(1);
            return hit;
        }


        [Fact]
        public void BeamParticlesChipABreakableOnceEachThenBreakItDroppingPiecesAndEnergyOnce()
        {
            var player = World("ParticleBeam");
            GiveBeam(player);
            var crate = Breakable("Crate", player.transform.position + new Vector3(0f, 1f, 40f), 2, 20f);  // deep enough for the fast beam
            EngineLoop.RunFrames(10);

            // With a life of 2 the first beam only chips the crate: one shard clone and no pieces.
            Fire();
            Assert.True(crate != null);
            Assert.Equal(1, Count("CrateShards(Clone)"));
            Assert.Equal(0, Count("Pieces(Clone)"));

            // The second hit uses up the life: the crate is gone, one Pieces and one Energy clone
            // appear, and the shard count stays at 1.
            Fire();
            Assert.True(crate == null);
            Assert.Equal(1, Count("CrateShards(Clone)"));
            Assert.Equal(1, Count("Pieces(Clone)"));
            Assert.Equal(1, Count("Energy(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void AttackTriggersCountByKindAndWallsTakeDoubleFromAllButSlash2()
        {
            World();
            // Crate life 4, a wall of life 6 marked WallOrPillar and a plain box of life 6 for
            // comparison, each 50 apart so a Hit of radius 3 reaches only one of them.
            var crate = Breakable("Crate", new Vector3(0f, 5f, 100f), 4);
            var wall = Breakable("Wall", new Vector3(50f, 5f, 100f), 6);
            wall.WallOrPillar = true;
            var box = Breakable("Box", new Vector3(-50f, 5f, 100f), 6);
            EngineLoop.RunFrames(2);

            Hit("MineAttack(Clone)", crate.transform.position);        // mines add nothing
            Assert.Equal(0, Count("CrateShards(Clone)"));
            Hit("AscensionAttack(Clone)", crate.transform.position);   // 1 hit of 4
            Assert.True(crate != null);
            Assert.Equal(1, Count("CrateShards(Clone)"));
            Hit("slash2(Clone)", crate.transform.position);            // 3 more: broken
            Assert.True(crate == null);
            Assert.Equal(1, Count("Pieces(Clone)"));
            Assert.Equal(1, Count("Energy(Clone)"));

            Hit("Slash2(Clone)", wall.transform.position);             // 3 of 6 on a wall
            Assert.True(wall != null);
            Hit("Slash2(Clone)", box.transform.position);              // 3 of 6 on a box
            Hit("AccretionDisk(Clone)", wall.transform.position);      // 3 + 3 on a wall
            // The wall's 6 is used up, 3 from Slash2 and 3 from the disk, while the box stays at 3
            // of 6; the two energy clones are the crate's and the wall's.
            Assert.True(wall == null);
            Assert.True(box != null);
            Assert.Equal(2, Count("Energy(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void AnEnemyBeamHitInCounterRangeIsCounteredAndDeflectedButOneFarAwayStays()
        {
            var player = World();
            Vector3 p = Character3.playerPosition;
            int xp = Character3.experiencePoints;
            // Each shot is a breakable of life 1 marked as an enemy beam, facing +x across the
            // player's line, with the counter and deflect prefabs the test counts.
            GameObject Shot(string name, Vector3 at)
            {
                var b = Breakable(name, at, 1);
                b.EnemyBeam = true;
                b.DeflectedShard = Placeholders.Prefab("DeflectedShard");
                b.CounterEffect = Placeholders.Prefab("CounterEffect");
                b.transform.forward = Vector3.right;
                return b.gameObject;
            }
            // Near sits 15 ahead of the player and far 80 ahead; each is then hit on its own spot
            // by an AccretionDisk, of radius 10 and 20.
            var near = Shot("EnemyBeamGREEN(Clone)", p + new Vector3(0f, 0f, 15f));
            var far = Shot("EnemyBeamGREEN(Clone)", p + new Vector3(0f, 0f, 80f));
            EngineLoop.RunFrames(1);
            Object.Instantiate(EnemyWorld.Attack("AccretionDisk", 10f), near.transform.position, Quaternion.identity);
            Object.Instantiate(EnemyWorld.Attack("AccretionDisk", 20f), far.transform.position, Quaternion.identity);
            EngineLoop.RunFrames(3);

            // Only the near shot is countered, so the combo and experience each rise by exactly 1.
            Assert.True(near == null);
            Assert.Equal(1, Character3.counterComboAmount);
            Assert.Equal(xp + 1, Character3.experiencePoints);
            Assert.Equal(1, Count("DeflectedShard(Clone)"));
            Assert.True(far != null);   // out of counter range: hit, but never destroyed
            NoScriptExceptions();
        }

        [Fact]
        public void ProjectilesShatterOnThePlayerAndOnGroundAndTheLevelLimitAndMoonsEndBreakables()
        {
            World();
            Vector3 p = Character3.playerPosition;
            // Each shot is an enemy beam of life 1 with a trigger collider, faced the given way.
            DestroyObject Shot(Vector3 at, Vector3 forward)
            {
                var b = Breakable("EnemyBeamGREEN(Clone)", at, 1, 12f);   // long enough not to skip past in a step
                b.EnemyBeam = true;
                b.GetComponent<Collider>().isTrigger = true;
                b.transform.forward = forward;
                return b;
            }
            // This shot starts 25 ahead facing back at the player; the next starts 15 to the
            // right, facing a ground block centred 25 to the right with radius 10.
            Shot(p + new Vector3(0f, 0f, 25f), Vector3.back);
            var groundShot = Shot(p + new Vector3(15f, 0f, 0f), Vector3.right);
            var ground = EnemyWorld.Trigger("Ground", p + new Vector3(25f, 0f, 0f), 10f, "Structure");
            // Turned solid, so the shot meets a collider that is not a trigger.
            ground.GetComponent<Collider>().isTrigger = false;
            EngineLoop.RunFrames(8);
            Assert.True(groundShot == null);  // on ground: pieces, gone after 0.1 s
            Assert.Equal(2, Count("Pieces(Clone)"));   // and one shattered on the player

            // A crate 200 below inside a Limit trigger and a Sphere-flagged breakable under a
            // moon1 clone, both with a life of 10 that no hit here uses up.
            var fallen = Breakable("Crate", new Vector3(0f, -200f, 300f), 10);
            EnemyWorld.Trigger("Limit", fallen.transform.position, 20f, "Limit");
            var sphere = Breakable("Sphere", new Vector3(100f, 5f, 300f), 10);
            sphere.Sphere = true;
            EnemyWorld.Trigger("moon1(Clone)", sphere.transform.position, 3f);
            EngineLoop.RunSeconds(0.3f);
            Assert.True(fallen == null && sphere == null);
            Assert.Equal(1, Count("Energy(Clone)"));   // the limit leaves energy; the moon only pieces
            // The 2 earlier pieces plus the moon's one make 3.
            Assert.Equal(3, Count("Pieces(Clone)"));
            NoScriptExceptions();
        }

        // ---- job 24 ----

        static targetObstacle Obstacle(string path, Vector3 at)
        {
            // The prefab is built by hand: a 6 by 6 by 20 box, the target and phasing target shown
            // and seven broken-state children hidden; it is made an asset, and a copy placed under
            // a new parent named by path is what the method returns.
            var prefab = new GameObject("targetObstacle");
            prefab.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 20f);
            var o = prefab.AddComponent<targetObstacle>();
            // Child appends to the prefab's children, so creation order fixes the indexes: target
            // 0, phasingTarget 1, hole 2 and so on to ZigZagPhasing2 at 8; Broken relies on this
            // order.
            GameObject Child(string n, bool on) { var c = new GameObject(n); c.transform.SetParent(prefab.transform, false); c.SetActive(on); return c; }
            o.target = Child("target", true);
            o.phasingTarget = Child("phasingTarget", true);
            o.hole = Child("hole", false); o.ZigZag1 = Child("ZigZag1", false); o.ZigZag2 = Child("ZigZag2", false);
            o.ZigZagHole1 = Child("ZigZagHole1", false); o.ZigZagHole2 = Child("ZigZagHole2", false);
            o.ZigZagPhasing1 = Child("ZigZagPhasing1", false); o.ZigZagPhasing2 = Child("ZigZagPhasing2", false);
            o.targetDissolveEffect = Placeholders.Prefab("TargetDissolve");
            EngineLoop.MakeAsset(prefab);
            return Object.Instantiate(prefab, at, Quaternion.identity, new GameObject(path).transform).GetComponent<targetObstacle>();
        }

        /// <summary>
        /// Range(2, 7) covers indexes 2 to 8, the seven broken-state children; the count is how
        /// many are shown, 0 while intact.
        /// </summary>
        static int Broken(targetObstacle o) =>
            Enumerable.Range(2, 7).Count(i => o.transform.GetChild(i).gameObject.activeSelf);

        [Fact]
        public void BeamBreaksATargetObstacleOnlyOnceThePlayerHasTwoSpells()
        {
            var player = World("ParticleBeam");
            GiveBeam(player);
            // With one spell the beam hit must leave the obstacle whole.
            Character3.numberOfSpells = 1;
            var o = Obstacle("Red_targetPath", player.transform.position + new Vector3(0f, 1f, 40f));
            EngineLoop.RunFrames(10);

            Fire();
            Assert.True(o.target.activeSelf);
            Assert.Equal(0, Broken(o));

            // With two spells the same shot breaks it: target hidden, one broken piece shown,
            // collider off and one dissolve effect.
            Character3.numberOfSpells = 2;
            Fire();
            Assert.False(o.target.activeSelf);
            Assert.Equal(1, Broken(o));
            Assert.False(o.GetComponent<Collider>().enabled);
            Assert.Equal(1, Count("TargetDissolve(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void CenterTargetBreaksIntoAHoleUnderBeam1OrLoadsBrokenOnceRuin4IsSaved()
        {
            var player = World("ParticleBeam");
            GiveBeam(player);
            // The parent's name differs from the first obstacle test by Center, and after starting
            // the obstacle must report center.
            var o = Obstacle("Red_targetCenterPath", player.transform.position + new Vector3(0f, 1f, 40f));
            EngineLoop.RunFrames(10);
            Assert.True(o.center && o.target.activeSelf);

            Fire();
            Assert.True(o.hole.activeSelf);
            Assert.False(o.target.activeSelf);
            Assert.Equal(1, Broken(o));
            Assert.False(o.GetComponent<Collider>().enabled);

            // Ruin4 is saved before the second copy is made; that copy, 300 away and never hit,
            // must start in the broken state.
            PlayerPrefs.SetInt("Ruin4", 1);
            var saved = Obstacle("Red_targetCenterPath", new Vector3(0f, 5f, 300f));
            EngineLoop.RunFrames(2);
            Assert.True(saved.hole.activeSelf);
            Assert.False(saved.target.activeSelf);
            Assert.False(saved.GetComponent<Collider>().enabled);
            NoScriptExceptions();
        }
    }
}
