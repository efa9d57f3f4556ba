/*
 * Checks how the player script and its spell objects react to input fed frame by frame, with one
 * scenario per test. Each test gets a player from SavedWorld, sometimes naming the spell prefabs
 * it needs, and wires any extra objects by hand. It then sets buttons, axes, keys or joystick
 * pointer events, advances the engine with EngineLoop, and asserts on positions, animator bools
 * and states, static Character3 fields, PlayerPrefs and RenderSettings. Press and Solid are the
 * shared helpers, and every test closes with NoScriptExceptions once all its frames have run.
 */
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 2-7: player movement, camera, Accretion Disk, Particle Beam, Singularity,
    /// Event Horizon; each from the world scene the example builds.</summary>
    public class Jobs2to7Tests : GameTest
    {
        /// <summary>
        /// The button is down only for the one Frame call and is released before the next, so
        /// scripts see a single press; tests that need a held button pair SetButton calls around
        /// RunFrames instead.
        /// </summary>
        static void Press(string button) { Input.SetButton(button, true); EngineLoop.Frame(); Input.SetButton(button, false); }

        /// <summary>
        /// Builds a tagged box obstacle or volume whose BoxCollider has the given size, centred on
        /// the given position; callers vary only the tag ("Structure", "Limit", "Breakable",
        /// "Untagged") and set isTrigger themselves when needed.
        /// </summary>
        static GameObject Solid(string name, string tag, Vector3 at, Vector3 size)
        {
            var go = Placeholders.Blank(name);
            go.tag = tag;
            go.AddComponent<BoxCollider>().size = size;
            go.transform.position = at;
            return go;
        }

        [Fact]
        public void Job2_WalkingAndJumpingMoveThePlayerAndSetTheAnimatorBools()
        {
            var player = SavedWorld();
            // Both checks are attached before any frame runs, because the reflection read below
            // expects Character3's private safeDashLeft to be the very component added here.
            player.SafeDashTestLeft.AddComponent<SafeDashCheck>();
            player.SafeDashTestRight.AddComponent<SafeDashCheck>();
            var anim = player.GetComponent<Animator>();
            // Ten frames let the player settle onto the ground before grounded is asserted.
            EngineLoop.RunFrames(10);
            Assert.True(anim.GetBool("grounded"));
            var left = typeof(Character3).GetField("safeDashLeft", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
            Assert.Same(player.SafeDashTestLeft.GetComponent<SafeDashCheck>(), left);

            Vector3 start = player.transform.position;
            Input.SetAxis("Vertical", 1f);
            EngineLoop.RunFrames(30);
            // With Vertical held at 1 for 30 frames, the forward (z) travel must land between 20
            // and 30 units.
            Assert.InRange(player.transform.position.z - start.z, 20f, 30f);
            Assert.True(anim.GetBool("moving"));
            Assert.Equal("Armature|Run", anim.CurrentState);
            Input.SetAxis("Vertical", 0f);
            EngineLoop.RunFrames(2);
            Assert.False(anim.GetBool("moving"));
            // The static playerPosition is expected to be the player's transform raised by 5 on y,
            // the same point the other test file aims objects at.
            Assert.Equal(player.transform.position + new Vector3(0f, 5f, 0f), Character3.playerPosition);

            // Jump stays held through 20 frames of 0.02 s each, which is 0.4 s. Each frame records
            // whether the jump bool was ever true and the highest y reached, so a bool that is set
            // only briefly is still caught.
            Input.SetButton("Jump", true);
            bool jumpSeen = false;
            float top = start.y;
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.Frame(0.02f);
                jumpSeen |= anim.GetBool("jump");
                top = Mathf.Max(top, player.transform.position.y);
            }
            Input.SetButton("Jump", false);
            Assert.True(jumpSeen);
            Assert.False(anim.GetBool("grounded"));
            // The apex must exceed the start height by more than 8 units.
            Assert.True(top > start.y + 8f);
            // Ninety more frames allow the landing; y must then match the start to 2 decimal
            // places.
            EngineLoop.RunFrames(90);
            Assert.True(anim.GetBool("grounded"));
            Assert.Equal(start.y, player.transform.position.y, 2);
            NoScriptExceptions();
        }

        [Fact]
        public void Job2_DoubleTapDashesAndTheJumpJoystickKicksOffAWall()
        {
            var player = SavedWorld();
            var anim = player.GetComponent<Animator>();
            EngineLoop.RunFrames(10);

            Vector3 start = player.transform.position;
            // W is down for 2 frames, up for 2, then down for 1: a double tap. The z jump of more
            // than 10 is read right after the second tap's frame.
            Input.SetKey(KeyCode.W, true); EngineLoop.RunFrames(2);
            Input.SetKey(KeyCode.W, false); EngineLoop.RunFrames(2);
            Input.SetKey(KeyCode.W, true); EngineLoop.Frame();
            Input.SetKey(KeyCode.W, false);
            Assert.True(player.transform.position.z - start.z > 10f);
            Assert.Contains("Armature|AttackPose", anim.StatesPlayed);

            // Thirty frames pass before the wall exists, so the dash has ended first.
            EngineLoop.RunFrames(30);
            // The wall is 3 units to the player's +x side, centred 10 units up, 2 thick and 40
            // tall and deep, so the player meets it after jumping and pushing right.
            Solid("Wall", "Structure", player.transform.position + new Vector3(3f, 10f, 0f), new Vector3(2f, 40f, 40f));
            // Jump held for 10 frames gets the player airborne; Horizontal at 1 for 5 frames then
            // presses into the wall, which must leave the walljumpPoseR state playing.
            Input.SetButton("Jump", true); EngineLoop.RunFrames(10); Input.SetButton("Jump", false);
            Input.SetAxis("Horizontal", 1f);
            EngineLoop.RunFrames(5);
            Input.SetAxis("Horizontal", 0f);
            Assert.Equal("Armature|walljumpPoseR", anim.CurrentState);
            float atWall = player.transform.position.x;
            // One frame of joystick press makes the kick: x must end more than 5 units below the x
            // at the wall, which is away from the wall on the +x side.
            player.JumpJoystick.OnPointerDown(new PointerEventData());
            EngineLoop.Frame();
            player.JumpJoystick.OnPointerUp(new PointerEventData());
            EngineLoop.RunFrames(10);
            Assert.Contains("Armature|Leap", anim.StatesPlayed);
            Assert.True(player.transform.position.x < atWall - 5f);
            NoScriptExceptions();
        }

        [Fact]
        public void Job2_ALimitVolumeDefeatsThePlayer()
        {
            var player = SavedWorld();
            EngineLoop.RunFrames(10);
            int lives = Character3.extraLife;
            // The 10-unit trigger cube is centred on the player, so the player is inside it from
            // its first frame.
            var limit = Solid("Limit", "Limit", player.transform.position, new Vector3(10f, 10f, 10f));
            limit.GetComponent<BoxCollider>().isTrigger = true;
            EngineLoop.RunFrames(3);
            // After 3 frames exactly one life is gone, and the saved ExtraLife pref matches the
            // static count.
            Assert.Equal(lives - 1, Character3.extraLife);
            Assert.Equal(lives - 1, PlayerPrefs.GetInt("ExtraLife"));
            NoScriptExceptions();
        }

        [Fact]
        public void Job3_TheCameraRigFollowsThePlayerAndTurnsWithMouseAndSwipe()
        {
            var player = SavedWorld();
            var rig = Object.FindObjectOfType<CameraFollow3>().transform;
            var camera = Camera.main;
            // Both post-process components are added disabled; after 10 frames
            // CameraSettingsControl is expected to have enabled both.
            camera.gameObject.AddComponent<PostProcessVolume>().enabled = false;
            camera.gameObject.AddComponent<PostProcessLayer>().enabled = false;
            camera.gameObject.AddComponent<CameraSettingsControl>();
            EngineLoop.RunFrames(10);
            Assert.True(camera.GetComponent<PostProcessVolume>().enabled && camera.GetComponent<PostProcessLayer>().enabled);

            // Sixty frames moving and sixty idle let the rig catch up to within 0.5 units of the
            // player. The camera itself must sit more than 10 units behind on z.
            Input.SetAxis("Vertical", 1f);
            EngineLoop.RunFrames(60);
            Input.SetAxis("Vertical", 0f);
            EngineLoop.RunFrames(60);
            Assert.True(Vector3.Distance(rig.position, player.transform.position) < 0.5f);
            Assert.True(camera.transform.position.z < player.transform.position.z - 10f);

            // Mouse X at 3 for 30 frames must turn the rig to a yaw of 90, within 1 decimal place.
            Input.SetAxis("Mouse X", 3f);
            EngineLoop.RunFrames(30);
            Input.SetAxis("Mouse X", 0f);
            Assert.Equal(90f, rig.eulerAngles.y, 1);
            // After that turn, forward input must move the player more than 20 units along +x, so
            // movement follows the rig's yaw.
            Vector3 before = player.transform.position;
            Input.SetAxis("Vertical", 1f);
            EngineLoop.RunFrames(30);
            Input.SetAxis("Vertical", 0f);
            Assert.True(player.transform.position.x - before.x > 20f);

            var swipe = rig.GetComponent<CameraRotation3>().CameraSwipeArea;
            // The swipe area is activated and given a frame before any pointer events reach it.
            swipe.gameObject.SetActive(true);
            EngineLoop.Frame();
            swipe.OnPointerDown(new PointerEventData());
            // A drag to x = -40 followed by 10 frames must bring the yaw from 90 to 20.
            swipe.OnDrag(new PointerEventData { position = new Vector2(-40f, 0f) });
            EngineLoop.RunFrames(10);
            swipe.OnPointerUp(new PointerEventData());
            Assert.Equal(20f, rig.eulerAngles.y, 1);
            NoScriptExceptions();
        }


        [Fact]
        public void Job4_Spell1CombosThroughItsStatesAndASlashCountsItsHits()
        {
            var player = SavedWorld("AccretionDisk");
            var anim = player.GetComponent<Animator>();
            GiveAccretionDisk(player);
            // The combo text component is attached to the player's hitComboScreen and pointed back
            // at that same object, with isHitScreen set.
            var comboText = player.hitComboScreen.AddComponent<ComboScreen>();
            comboText.isHitScreen = true; comboText.text1Object = player.hitComboScreen;
            EngineLoop.RunFrames(10);

            var played = new System.Collections.Generic.List<string>();
            // Each press's state is read in the press frame itself, and the 15-frame gap before
            // the next press is the spacing under which the chain must run lead1, lead2, lead3,
            // swing.
            for (int i = 0; i < 4; i++)
            {
                Press("Spell1");
                played.Add(anim.CurrentState);
                EngineLoop.RunFrames(15);
            }
            Assert.Equal(new[] { "Armature|lead1", "Armature|lead2", "Armature|lead3", "Armature|swing" }, played);

            // Two enemies stand 10 units ahead at x ±1 and are given 5 frames before Slash1 is
            // called directly rather than through input.
            Enemy(player.transform.position + new Vector3(-1f, 1f, 10f));
            Enemy(player.transform.position + new Vector3(1f, 1f, 10f));
            EngineLoop.RunFrames(5);
            player.Slash1();
            EngineLoop.RunFrames(5);
            // One slash must leave one disk clone and count both enemies: combo 2, saved as
            // MaxCombo, and text starting "2 Hits!".
            Assert.Equal(1, Count("AccretionDisk(Clone)"));
            Assert.Equal(2, Character3.hitComboAmount);
            Assert.Equal(2, PlayerPrefs.GetInt("MaxCombo"));
            Assert.StartsWith("2 Hits!", player.hitComboScreen.GetComponent<UnityEngine.UI.Text>().text);
            NoScriptExceptions();
        }

        [Fact]
        public void Job5_Spell2FiresABeamThatAWallRemovesAndDashChargesAShiftBeam()
        {
            var player = SavedWorld("ParticleBeam", "ShiftBeam");
            // The beam prefab is built by hand: a self-moving BeamCollision, plus a WallCheck
            // child carrying BeamWallHit, turned into an asset for Beam1.
            var beam = Placeholders.Blank("Beam1");
            var move = beam.AddComponent<BeamCollision>();
            move.moveItSelf = true;
            Placeholders.Fill(move);
            Placeholders.Fill(Placeholders.Blank("WallCheck", beam.transform).AddComponent<BeamWallHit>());
            player.Beam1 = EngineLoop.MakeAsset(beam);
            player.ShiftBeam1 = Placeholders.Prefab("BeamShift1");
            // A 40 by 40 wall, 2 thick, stands 80 units ahead on z in the beam's path.
            Solid("Wall", "Structure", player.transform.position + new Vector3(0f, 0f, 80f), new Vector3(40f, 40f, 2f));
            EngineLoop.RunFrames(10);

            // One Spell2 press must spawn exactly one beam in that same frame and leave
            // playerMagicTotal at 46.
            Press("Spell2");
            Assert.Equal(1, Count("Beam1(Clone)"));
            Assert.Equal(46, Character3.playerMagicTotal);
            // The beam must survive 5 frames and be gone 10 frames later, after reaching the wall.
            EngineLoop.RunFrames(5);
            Assert.Equal(1, Count("Beam1(Clone)"));
            EngineLoop.RunFrames(10);
            Assert.Equal(0, Count("Beam1(Clone)"));

            // Sixty frames pass first. Holding Dash and Spell2 for 60 frames must spawn no shift
            // beam; releasing Spell2 while Dash is still held for one more frame must spawn
            // exactly one.
            EngineLoop.RunFrames(60);
            Input.SetButton("Dash", true); Input.SetButton("Spell2", true);
            EngineLoop.RunFrames(60);
            Assert.Equal(0, Count("BeamShift1(Clone)"));
            Input.SetButton("Spell2", false);
            EngineLoop.Frame();
            Input.SetButton("Dash", false);
            Assert.Equal(1, Count("BeamShift1(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void Job6_TheSingularityBreaksBreakablesAndDrainsAnEnergyWall()
        {
            var player = SavedWorld("Singularity");
            // The singularity object is built with a 10-radius trigger sphere and left inactive;
            // only the player's reference to it is set.
            var singularity = Placeholders.Blank("singularity");
            var field = singularity.AddComponent<SphereCollider>();
            field.isTrigger = true; field.radius = 10f;
            Placeholders.Fill(singularity.AddComponent<SingularityScript>());
            singularity.SetActive(false);
            player.singularityObject = singularity;
            // The breakable crate sits 25 ahead with lifeTotal 3, and the energy wall 15 ahead as
            // a 6-unit cube.
            var crate = Solid("Crate", "Breakable", player.transform.position + new Vector3(0f, 5f, 25f), new Vector3(2f, 2f, 2f));
            var pieces = Placeholders.Fill(crate.AddComponent<DestroyObject>());
            pieces.lifeTotal = 3;
            var wall = Solid("EnergyWall", "Untagged", player.transform.position + new Vector3(0f, 5f, 15f), new Vector3(6f, 6f, 6f));
            var energyWall = Placeholders.Fill(wall.AddComponent<EnergyWall>());
            // The wall's starting life is sampled here so the drain can be measured against it.
            int life = energyWall.enemyLifeTotal;
            EngineLoop.RunFrames(10);

            // Spell3 must activate the singularity and drain the player's magic to 0 in the same
            // frame.
            Press("Spell3");
            Assert.True(singularity.activeSelf);
            Assert.Equal(0, Character3.playerMagicTotal);
            EngineLoop.RunFrames(20);
            // The == null checks rely on Unity's equality for destroyed objects. After 20 frames
            // the crate must be gone, the wall must have lost life without dying, and Energy
            // clones must exist.
            Assert.True(crate == null);
            Assert.InRange(energyWall.enemyLifeTotal, 1, life - 1);
            Assert.True(Count("Energy(Clone)") > 0);
            // Two hundred more frames must finish the wall and deactivate the singularity again.
            EngineLoop.RunFrames(200);
            Assert.True(wall == null);
            Assert.False(singularity.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void Job7_EventHorizonSwitchesPhasingObjectsTheSkyAndTheFog()
        {
            var player = SavedWorld("EventHorizon");
            // The ghost at z 50 is flagged appearWithEventHorizon and the solid at z 60 is not;
            // before the ability is used the ghost must have both renderer and collider off.
            var ghost = Solid("Ghost", "Untagged", new Vector3(0f, 0f, 50f), Vector3.one);
            ghost.AddComponent<Phasing>().appearWithEventHorizon = true;
            var solid = Solid("Solid", "Untagged", new Vector3(0f, 0f, 60f), Vector3.one);
            solid.AddComponent<Phasing>();
            EngineLoop.RunFrames(10);
            Assert.False(ghost.GetComponent<Renderer>().enabled || ghost.GetComponent<Collider>().enabled);

            // The Special press must turn eventHorizonValue on, swap which object is present, set
            // the blackhole skybox and turn fog off.
            Press("Special");
            EngineLoop.RunFrames(2);
            Assert.True(Character3.eventHorizonValue);
            Assert.True(ghost.GetComponent<Renderer>().enabled && ghost.GetComponent<Collider>().enabled);
            Assert.False(solid.GetComponent<Renderer>().enabled || solid.GetComponent<Collider>().enabled);
            Assert.Same(player.BlackholeSkybox, RenderSettings.skybox);
            Assert.False(RenderSettings.fog);

            // Thirty frames later, a 3-frame joystick press must reverse every change: the ghost
            // is hidden, the solid returns, the sun-day skybox is set and fog is back on.
            EngineLoop.RunFrames(30);
            player.EventHorizonJoystick.OnPointerDown(new PointerEventData());
            EngineLoop.RunFrames(3);
            player.EventHorizonJoystick.OnPointerUp(new PointerEventData());
            EngineLoop.RunFrames(2);
            Assert.False(Character3.eventHorizonValue);
            Assert.False(ghost.GetComponent<Renderer>().enabled || ghost.GetComponent<Collider>().enabled);
            Assert.True(solid.GetComponent<Renderer>().enabled && solid.GetComponent<Collider>().enabled);
            Assert.Same(player.SunDaySkybox, RenderSettings.skybox);
            Assert.True(RenderSettings.fog);
            NoScriptExceptions();
        }
    }
}
