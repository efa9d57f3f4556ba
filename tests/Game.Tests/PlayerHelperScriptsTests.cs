/*
 * Exercises the player's helper scripts inside the saved example world, with one test for each
 * group of behaviours. Each test builds what it needs from small objects made by Box and Spot or
 * from placeholder prefabs. It then drives the engine with simulated input and stepped frames, and
 * checks positions, rotations, clone counts and static fields such as Character3.startPosition or
 * HelpSideWallJump.showSideJumpHelp right after the frames that set them. Every test ends with
 * NoScriptExceptions, so a script that throws during any frame fails the test even when its
 * assertions pass.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player's helper scripts of jobs 2, 3, 4, 31 and 34 (movement helpers,
    /// camera helpers, Accretion Disk effects, the spells help panel and the HUD panel shake), each
    /// in the world the example builds.</summary>
    public class PlayerHelperScriptsTests : GameTest
    {
        /// <summary>
        /// Makes a named, tagged object whose BoxCollider is size long on every side and places it
        /// at world position at. The trigger flag decides whether the box only reports overlaps or
        /// also collides.
        /// </summary>
        static GameObject Box(string name, string tag, Vector3 at, float size, bool trigger)
        {
            var go = new GameObject(name);
            go.tag = tag;
            var box = go.AddComponent<BoxCollider>();
            box.size = Vector3.one * size; box.isTrigger = trigger;
            go.transform.position = at;
            return go;
        }

        /// <summary>
        /// Makes an empty marker at a world position, turned yaw degrees about the vertical axis
        /// only. It serves as a target spot or as an orientation reference.
        /// </summary>
        static GameObject Spot(string name, Vector3 at, float yaw)
        {
            var go = new GameObject(name);
            go.transform.position = at;
            go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            return go;
        }

        /// <summary>
        /// Steps n frames of 0.02 s each, so 50 frames make one second. The frame counts below can
        /// be read as seconds this way.
        /// </summary>
        static void FixedFrames(int n) { for (int i = 0; i < n; i++) EngineLoop.Frame(0.02f); }

        // ---- Job 2: movement helpers ----

        [Fact]
        public void Job2_TriggersDisplaceThePlayerOrAnInfusionAndPositionFixSendsItBackToStart()
        {
            // The checkpoint and the start position X 20, Z -10 are saved before SavedWorld builds
            // the world, so Character3.startPosition comes out as (20, 0, -10).
            PlayerPrefs.SetInt("Checkpoint", 1);
            PlayerPrefs.SetFloat("StartPositionX", 20f);
            PlayerPrefs.SetFloat("StartPositionZ", -10f);
            var player = SavedWorld();
            var step = new GameObject("StepPrediction");
            step.transform.SetParent(player.transform, false);
            // The StepPrediction child sits 5 up and 10 ahead of the player. After one frame of
            // forward input, its world position is what StepPrediction.playerNextPosition must
            // report.
            step.transform.localPosition = new Vector3(0f, 5f, 10f);
            step.AddComponent<StepPrediction>();
            EngineLoop.RunFrames(10);
            Vector3 start = player.transform.position;
            Assert.Equal(new Vector3(20f, 0f, -10f), Character3.startPosition);

            // The displace trigger is a 10-unit box 20 ahead of the start, and its optional spot
            // lies 100 along x. Twenty frames of forward walking reach the box and leave the
            // player at the spot's x.
            var spot = Spot("DisplaceSpot", start + new Vector3(100f, 0f, 0f), 0f);
            var displace = Box("Displace", "Untagged", start + new Vector3(0f, 0f, 20f), 10f, true).AddComponent<DisplacePlayer>();
            displace.optionalSpot = spot;
            Input.SetAxis("Vertical", 1f);
            EngineLoop.Frame();
            Assert.Equal(step.transform.position, StepPrediction.playerNextPosition);
            EngineLoop.RunFrames(20);
            Input.SetAxis("Vertical", 0f);
            EngineLoop.RunFrames(2);
            Assert.Equal(spot.transform.position.x, player.transform.position.x, 1);
            // Once input stops and two frames pass, the prediction falls back to the player's
            // current position.
            Assert.Equal(Character3.playerPosition, StepPrediction.playerNextPosition);

            // An infusable one moves only Infusion objects, to its set position.
            var item = Box("Item", "Infusion", start + new Vector3(-30f, 2f, 0f), 1f, false);
            // This second trigger is first moved onto the player, whose x must stay at the
            // displace spot. Only then is it moved onto the Infusion-tagged item, which must land
            // exactly on PositionToSet.
            var infusable = Box("InfuseDisplace", "Untagged", item.transform.position, 4f, true).AddComponent<DisplacePlayer>();
            infusable.infusable = true; infusable.SetAPosition = true;
            infusable.PositionToSet = start + new Vector3(-30f, 2f, 40f);
            infusable.transform.position = player.transform.position;
            EngineLoop.RunFrames(3);
            Assert.Equal(spot.transform.position.x, player.transform.position.x, 1);
            infusable.transform.position = item.transform.position;
            EngineLoop.RunFrames(3);
            Assert.Equal(infusable.PositionToSet, item.transform.position);

            // A PlayerPositionFix box dropped on the player sends it back to the start x and z
            // read from the saved prefs, checked to one decimal.
            Box("PositionFix", "Untagged", player.transform.position, 10f, true).AddComponent<PlayerPositionFix>();
            EngineLoop.RunFrames(3);
            Assert.Equal(start.x, player.transform.position.x, 1);
            Assert.Equal(start.z, player.transform.position.z, 1);
            NoScriptExceptions();
        }

        [Fact]
        public void Job2_TheSideWallJumpHintLoopsItsShadowsUntilThePlayerTouchesAnyHint()
        {
            var player = SavedWorld();
            // The hint box lies 40 ahead, out of the player's reach, so its shadows keep looping
            // while the test waits.
            var hint = Box("HelpSideWallJump", "Untagged", player.transform.position + new Vector3(0f, 0f, 40f), 6f, true).AddComponent<HelpSideWallJump>();
            hint.LeftLeapShadow = Placeholders.Prefab("LeftLeapShadow");
            hint.RightLeapShadow = Placeholders.Prefab("RightLeapShadow");
            hint.PoseShadow = Placeholders.Prefab("PoseShadow");
            hint.LeftShadowSpot = Spot("LeftShadowSpot", new Vector3(-5f, 3f, 40f), 90f);
            hint.RightShadowSpot = Spot("RightShadowSpot", new Vector3(5f, 3f, 40f), -90f);
            hint.PoseShadowSpot = Spot("PoseShadowSpot", new Vector3(0f, 0f, 40f), 180f);
            // A second hint far behind the player, using one prefab for all three shadows, lets
            // the test check that touching one hint removes every hint.
            var other = Box("OtherHint", "Untagged", new Vector3(0f, 0f, -60f), 2f, true).AddComponent<HelpSideWallJump>();
            other.LeftLeapShadow = other.RightLeapShadow = other.PoseShadow = Placeholders.Prefab("OtherShadow");
            Placeholders.Fill(other);
            FixedFrames(105);   // 2.1 s: left, pose, right
            // After 2.1 s each of the three shadows has been spawned exactly once.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { Count("LeftLeapShadow(Clone)"), Count("PoseShadow(Clone)"), Count("RightLeapShadow(Clone)") });
            var left = GameObject.Find("LeftLeapShadow(Clone)").transform;
            // The left shadow takes both the position and the facing of LeftShadowSpot, which is
            // turned 90 degrees.
            Assert.Equal(hint.LeftShadowSpot.transform.position, left.position);
            Assert.True(Vector3.Angle(hint.LeftShadowSpot.transform.forward, left.forward) < 0.1f);
            FixedFrames(50);
            // One more second starts the next loop, so a second pose shadow appears.
            Assert.Equal(2, Count("PoseShadow(Clone)"));

            // Moving the hint onto the player ends the help. The static flag is cleared and both
            // hint components are destroyed, so a hundred more frames add no new left shadow.
            hint.transform.position = player.transform.position;
            FixedFrames(3);
            Assert.False(HelpSideWallJump.showSideJumpHelp);
            Assert.True(hint == null && other == null);
            FixedFrames(100);
            Assert.Equal(1, Count("LeftLeapShadow(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void Job2_SafeDashCheckKeepsTheLastStructureHitAlongItsPointsAndHelpersMoveOrIgnoreTouches()
        {
            var player = SavedWorld();
            var ground = GameObject.Find("Ground");
            // The three check points sit 10 along x from the player, at heights 5, -5 and -15
            // relative to it.
            var check = player.SafeDashTestRight.AddComponent<SafeDashCheck>();
            foreach (var y in new[] { 5f, -5f, -15f })
                check.Point.Add(Spot("Point", player.transform.position + new Vector3(10f, y, 0f), 0f));
            // MoveByTouch has to run ten frames with one touch at (100, 100) without throwing.
            var touch = new GameObject("MoveByTouch").AddComponent<MoveByTouch>();
            Input.touchList.Add(new Touch { position = new Vector2(100f, 100f) });
            EngineLoop.RunFrames(10);

            Assert.Equal(Character3.playerPosition, check.SafeToDash());   // an untagged floor is no dash spot
            ground.tag = "Structure";
            Vector3 spot = check.SafeToDash();
            // With the ground tagged Structure, the result is the point 10 along x at y -1.1,
            // checked to 0.01. The same value is stored in Character3.safeDashSpot.
            Assert.True(Vector3.Distance(new Vector3(player.transform.position.x + 10f, -1.1f, player.transform.position.z), spot) < 0.01f);
            Assert.Equal(spot, Character3.safeDashSpot);
            // Renaming the tagged ground to EnemyPlataform makes the check fall back to the
            // player's position again, so the name matters as well as the tag.
            ground.name = "EnemyPlataform";
            Assert.Equal(Character3.playerPosition, check.SafeToDash());

            // CharacterControllerMovement brings its CharacterController and moves by the displacement given.
            var mover = new GameObject("Mover").AddComponent<CharacterControllerMovement>();
            mover.transform.position = player.transform.position + new Vector3(-20f, 0f, 0f);
            // One frame is needed before the CharacterController is present. Move then takes
            // effect at once, with no further frame, shifting z by exactly 3.
            EngineLoop.Frame();
            Assert.NotNull(mover.GetComponent<CharacterController>());
            mover.Move(new Vector3(0f, 0f, 3f));
            Assert.Equal(player.transform.position.z + 3f, mover.transform.position.z, 3);
            NoScriptExceptions();
        }

        // ---- Job 3: camera helpers ----

        [Fact]
        public void Job3_CameraProximitySetsTheCameraDistanceAndAnEyeCatcherSpotHoldsTheRigForThreeSeconds()
        {
            var player = SavedWorld();
            var rig = Object.FindObjectOfType<CameraFollow3>().transform;
            // cameraCloser on the scene's CameraSpot brings the camera to 25 units behind the
            // player along z within 120 frames.
            GameObject.Find("CameraSpot").AddComponent<CameraProximity>().cameraCloser = true;
            EngineLoop.RunFrames(120);
            Assert.Equal(player.transform.position.z - 25f, Camera.main.transform.position.z, 1);

            var eye = Placeholders.Prefab("EyeCatcherSpot");
            eye.AddComponent<EyeCatcherSpotScript>();
            // The caller stands at (50, 20, 50), turned 135 degrees, and spawns the placeholder
            // EyeCatcherSpot prefab.
            var caller = Spot("EyeCatcher", new Vector3(50f, 20f, 50f), 135f).AddComponent<EyeCatcherScript>();
            caller.Eyecatcher = eye; caller.firstEyecatcher = true;
            EngineLoop.RunFrames(120);
            // While the eye-catcher holds, CameraFollow3 keeps the spawned spot's transform, and
            // the rig sits within 0.5 of the caller with its yaw at 135.
            Assert.Same(GameObject.Find("EyeCatcherSpot(Clone)").transform, CameraFollow3.EyecatcherTransform);
            Assert.True(Vector3.Distance(rig.position, caller.transform.position) < 0.5f);
            Assert.Equal(135f, rig.eulerAngles.y, 1);
            EngineLoop.RunFrames(120);
            // After another 120 frames the timer has run out, the yaw is back at 0, and the rig is
            // within 1 unit of the player again.
            Assert.True(CameraFollow3.EyecatcherTimer <= 0f);
            Assert.Equal(0f, rig.eulerAngles.y, 1);
            Assert.True(Vector3.Distance(rig.position, player.transform.position) < 1f);
            NoScriptExceptions();
        }

        [Fact]
        public void Job3_FollowRotationTracksTheCameraCopiesUpOrKeepsSpinningAsASlashEffect()
        {
            var player = SavedWorld();
            var rig = Object.FindObjectOfType<CameraFollow3>().transform;
            var pivot = rig.Find("CameraPivot");
            var aim = new GameObject("Aim").AddComponent<FollowRotation>();
            // Aim has no target of its own: FollowCamera makes the main camera its target, and
            // ForwardOnly means only the forward direction is compared.
            aim.FollowCamera = true; aim.ForwardOnly = true;
            var copy = new GameObject("Copy").AddComponent<FollowRotation>();
            copy.target = rig.gameObject;
            // Upper follows the CameraPivot's up vector. The later check that the pivot is tilted
            // more than 5 degrees is what makes this match meaningful.
            var upper = new GameObject("Upper").AddComponent<FollowRotation>();
            upper.target = pivot.gameObject; upper.FollowUp = true;
            var slash = new GameObject("Slash").AddComponent<FollowRotation>();
            slash.transform.SetParent(player.transform, false);
            slash.transform.localPosition = new Vector3(0f, 0f, 3f);
            // The slash effect starts as a child of the player, is expected to leave that parent,
            // and then spins by the target's 5 degrees about z each frame.
            slash.slashEffect = true;
            slash.target = Spot("Spin", Vector3.zero, 0f);
            slash.target.transform.localRotation = Quaternion.Euler(0f, 0f, 5f);
            EngineLoop.RunFrames(5);
            // Twenty frames of mouse input turn the rig and tilt the pivot, and thirty still
            // frames then let the followers settle.
            Input.SetAxis("Mouse X", 3f); Input.SetAxis("Mouse Y", 1f);
            EngineLoop.RunFrames(20);
            Input.SetAxis("Mouse X", 0f); Input.SetAxis("Mouse Y", 0f);
            EngineLoop.RunFrames(30);

            Assert.Same(Camera.main.gameObject, aim.target);
            Assert.True(Vector3.Angle(aim.transform.forward, Camera.main.transform.forward) < 1f);
            Assert.True(Mathf.Abs(rig.eulerAngles.y) > 10f);
            Assert.Equal(rig.localRotation, copy.transform.localRotation);
            Assert.True(Vector3.Angle(pivot.up, Vector3.up) > 5f);
            Assert.True(Vector3.Angle(upper.transform.up, pivot.up) < 1f);
            Assert.Null(slash.transform.parent);
            // The slash ran 5 + 20 + 30 = 55 frames at 5 degrees each, which is 275 degrees once
            // taken modulo 360.
            Assert.Equal(55 * 5f % 360f, slash.transform.eulerAngles.z, 1);
            NoScriptExceptions();
        }

        // ---- Job 4: Accretion Disk effects ----

        [Fact]
        public void Job4_TheChargeEffectSitsTiltedOnTheSpellPointAndSpinsOnlyAtFullOrSlowMotionTime()
        {
            // The world is saved with ParticleBeam and ShiftBeam. The placeholder charge prefab
            // carries both FollowSpellPoint and ChargingEffectRotation.
            var player = SavedWorld("ParticleBeam", "ShiftBeam");
            var charge = Placeholders.Prefab("ChargingEffect");
            charge.AddComponent<FollowSpellPoint>();
            charge.AddComponent<ChargingEffectRotation>();
            player.ChargingEffect = charge;
            EngineLoop.RunFrames(10);

            // Holding Dash with Spell2 for 20 frames charges, and exactly one effect clone must
            // exist afterwards.
            Input.SetButton("Dash", true); Input.SetButton("Spell2", true);
            EngineLoop.RunFrames(20);
            var effect = GameObject.Find("ChargingEffect(Clone)").transform;
            Assert.Equal(1, Count("ChargingEffect(Clone)"));
            Assert.Same(player.spellPoint.transform, effect.parent);
            // The effect must sit on the spell point, tilted -75 degrees about the spell point's
            // local x.
            Assert.True(Vector3.Angle(player.spellPoint.transform.rotation * Quaternion.Euler(-75f, 0f, 0f) * Vector3.forward, effect.forward) < 0.1f);
            // Turn measures how far the effect's up vector moves in one frame. It is 10 degrees at
            // time scale 1, 1 degree at 0.1, and none at 0.5.
            float Turn() { Vector3 up = effect.up; EngineLoop.Frame(); return Vector3.Angle(up, effect.up); }
            Assert.Equal(10f, Turn(), 1);
            Time.timeScale = 0.1f;
            Assert.Equal(1f, Turn(), 1);
            Time.timeScale = 0.5f;
            Assert.Equal(0f, Turn(), 1);
            // The time scale is put back to 1 before the buttons are released, so later frames run
            // at normal speed.
            Time.timeScale = 1f;
            Input.SetButton("Dash", false); Input.SetButton("Spell2", false);
            NoScriptExceptions();
        }

        [Fact]
        public void Job4_AnAccretionSlashStaysUntiltedOnTheSpellPointLeavesShardsTiltsItsArcAndPushesABlock()
        {
            var player = SavedWorld("AccretionDisk");
            GameObject.Find("Ground").tag = "Structure";
            // The first disk is a PlayerAttack with a 6-unit trigger sphere. Its Arc child tilts
            // the slash, Shards drops a trail along a downward ray, and Spin is a barrel-spin
            // trail.
            var disk = Placeholders.Prefab("Accretion1");
            disk.tag = "PlayerAttack";
            var trigger = disk.AddComponent<SphereCollider>();
            trigger.isTrigger = true; trigger.radius = 6f;
            disk.AddComponent<FollowSpellPoint>();
            Placeholders.Blank("Arc", disk.transform).AddComponent<TiltSlash>();
            var shards = Placeholders.Blank("Shards", disk.transform).AddComponent<ShardsTrail>();
            shards.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);   // its ray looks down from the flat disk
            shards.TrailOfShards = Placeholders.Prefab("TrailOfShards");
            var spin = Placeholders.Blank("Spin", disk.transform).AddComponent<ShardsTrail>();
            spin.barrelSpin = true;
            spin.TrailOfShards = Placeholders.Prefab("SpinShards");
            player.AccretionDisk1 = disk;
            var second = Placeholders.Prefab("Accretion1b");
            // keepRotation on the second disk is the setting under test when its clone is later
            // expected to hang from the player rather than the spell point.
            second.AddComponent<FollowSpellPoint>().keepRotation = true;
            player.AccretionDisk1b = second;
            // The block with CharacterController and MoveBlock stands 1 along x and 5 ahead of the
            // player.
            var block = new GameObject("Block");
            block.AddComponent<CharacterController>();
            block.AddComponent<MoveBlock>().Dust = Placeholders.Prefab("Dust");
            block.transform.position = player.transform.position + new Vector3(1f, 0f, 5f);
            EngineLoop.RunFrames(10);
            Vector3 blockStart = block.transform.position;

            player.Slash1();
            FixedFrames(10);
            var slash = GameObject.Find("Accretion1(Clone)").transform;
            Assert.Same(player.spellPoint.transform, slash.parent);
            // After ten 0.02 s frames the slash lies flat: its forward is the player's rotation
            // turned 90 degrees about x.
            Assert.True(Vector3.Angle(player.transform.rotation * Quaternion.Euler(90f, 0f, 0f) * Vector3.forward, slash.forward) < 0.1f);
            var arc = slash.Find("Arc");
            // The local z angle reads back between 0 and 360, so values above 180 are made
            // negative before the range and sign checks; for example, 350 becomes -10.
            float tilt = arc.localEulerAngles.z > 180f ? arc.localEulerAngles.z - 360f : arc.localEulerAngles.z;
            Assert.InRange(tilt, -60f, 59f);
            // A nonzero tilt must lean to the same side as the arc's local x offset.
            Assert.True(tilt == 0f || System.Math.Sign(tilt) == System.Math.Sign(arc.localPosition.x));
            // After ten frames there must be nine to eleven trail shards. The first one sits at y
            // -1.1, at the slash's z.
            Assert.InRange(Count("TrailOfShards(Clone)"), 9, 11);
            var shard = GameObject.Find("TrailOfShards(Clone)").transform;
            Assert.Equal(-1.1f, shard.position.y, 2);
            Assert.Equal(slash.position.z, shard.position.z, 2);
            Assert.Equal(2, Count("SpinShards(Clone)"));   // a barrel spin leaves shards every 0.1 s
            // The slash must throw the block up by more than 1 unit.
            Assert.True(block.transform.position.y > blockStart.y + 1f);
            player.Slash2();
            EngineLoop.Frame();
            Assert.Same(player.transform, GameObject.Find("Accretion1b(Clone)").transform.parent);

            // With the slash destroyed, 150 frames (3 s) let the block travel more than 10 along z
            // and settle back to its starting height, leaving 2 to 4 dust clones.
            Object.Destroy(slash.gameObject);
            FixedFrames(150);
            Assert.True(block.transform.position.z > blockStart.z + 10f);
            Assert.Equal(blockStart.y, block.transform.position.y, 2);
            Assert.InRange(Count("Dust(Clone)"), 2, 4);
            NoScriptExceptions();
        }

        // ---- Jobs 31 and 34: help panel and HUD shake ----

        [Fact]
        public void Job31_TheSpellsHelpPanelShowsTheHelpOfEachSpellNotYetSaved()
        {
            // With EventHorizon saved and Singularity set, their helps are hidden after one frame
            // while the particle help is shown.
            SavedWorld("EventHorizon");
            var panel = Placeholders.Fill(new GameObject("spellsHelpPainel").AddComponent<spellsHelpPainel>());
            PlayerPrefs.SetInt("Singularity", 1);
            EngineLoop.Frame();
            Assert.False(panel.EventHorizonHelp.activeSelf);
            Assert.False(panel.SingularityHelp.activeSelf);
            Assert.True(panel.ParticleHelp.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void Job34_AnEnemyHitShakesTheHitPanelAloneThenItEasesBack()
        {
            var player = SavedWorld("AccretionDisk");
            GiveAccretionDisk(player);
            // Both panels use PainelShake with different flags. Only the hit panel is expected to
            // move when the slash hits the enemy 10 ahead.
            var hitPanel = Placeholders.Blank("HitPanel");
            hitPanel.transform.position = new Vector3(100f, 50f, 0f);
            hitPanel.AddComponent<PainelShake>().HitPainel = true;
            var counterPanel = Placeholders.Blank("CounterPanel");
            counterPanel.transform.position = new Vector3(300f, 50f, 0f);
            counterPanel.AddComponent<PainelShake>().CounterPainel = true;
            Enemy(player.transform.position + new Vector3(0f, 1f, 10f));
            EngineLoop.RunFrames(10);

            player.Slash1();
            // farthest keeps the widest x offset of the hit panel from 100 over ten 0.02 s frames,
            // and it must land between 1 and 16.
            float farthest = 0f;
            for (int i = 0; i < 10; i++) { EngineLoop.Frame(0.02f); farthest = Mathf.Max(farthest, Mathf.Abs(hitPanel.transform.position.x - 100f)); }
            Assert.Equal(1, Character3.hitComboAmount);
            // By then the combo count is 1 and the shake flag has already been cleared, while the
            // counter panel has stayed exactly where it was.
            Assert.False(Character3.shakeHitPainel);
            Assert.InRange(farthest, 1f, 16f);
            Assert.Equal(new Vector3(300f, 50f, 0f), counterPanel.transform.position);
            // A further 1.2 s eases the hit panel back to within 0.01 of its start.
            FixedFrames(60);
            Assert.True(Vector3.Distance(hitPanel.transform.position, new Vector3(100f, 50f, 0f)) < 0.01f);
            NoScriptExceptions();
        }

    }
}
