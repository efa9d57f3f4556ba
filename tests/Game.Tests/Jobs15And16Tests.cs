/*
 * Scene tests for the ending and the modular enemy. Each test assembles its own objects with Make,
 * EnemyWorld and Placeholders, steps EngineLoop frame by frame, and asserts on positions, clone
 * counts and static flags such as Character3.TellingStory. The Ashes test follows one chain: exit
 * and final-area setup, the falling object hitting the crash trigger, the spawned AshesDown held
 * above the exit, the story, and a timed dissolve once the story ends. The other tests cover
 * Growth scaling and when HideConstellation may hide, the AI enemy's approach, arm use and being
 * flung, and a star slot and trap.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 15 and 16: Ashes' fall and the ending's pieces; the AI-driven modular
    /// enemy and the star slots.</summary>
    public class Jobs15And16Tests : WorldTest
    {
        /// <summary>
        /// Builds a bare GameObject at a world position and returns the newly added component, so
        /// the setup can configure it directly.
        /// </summary>
        static T Make<T>(string name, Vector3 at) where T : Component
        {
            var go = new GameObject(name);
            go.transform.position = at;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Single throws unless exactly one Transform in the scene has the name, so each lookup
        /// also shows that no duplicate clone was spawned.
        /// </summary>
        static Transform Find(string name) => Object.FindObjectsOfType<Transform>().Single(t => t.name == name);

        [Fact]
        public void FallingAshesCrashesAtTheCliffThenFadesAfterTheLastStory()
        {
            var player = EnemyWorld.Player();
            Character3.checkOnAshes = true;  // the last trial is won
            Vector3 cliff = player.transform.position + new Vector3(0f, 0f, 60f);
            var exit = Make<FinalAreaPosition>("ExitPoint", cliff + new Vector3(10f, 3f, 0f));
            // sendPosition and setPosition pair up: after two frames the asserts expect the exit's
            // position to be copied into Character3.ExitPosition and onto the final area.
            exit.sendPosition = true;
            var area = Make<FinalAreaPosition>("FinalArea", Vector3.zero);
            area.setPosition = area.worldForward = true;
            // The area starts facing Vector3.right so the later assert can show that worldForward
            // turned it to Vector3.forward.
            area.transform.forward = Vector3.right;
            var crash = EnemyWorld.Trigger("AshesCrashSpot", cliff, 4f);
            crash.AddComponent<AshesCrashPosition>();
            var fallTrigger = Placeholders.Fill(crash.AddComponent<AshesFallTrigger>());
            var stage3 = EnemyWorld.Trigger("AshesStage3", Vector3.zero, 6f);
            var down = Placeholders.Fill(stage3.AddComponent<AshesDown>());
            down.DestroyEffect = Placeholders.Prefab("AshesDissolve");
            down.Spike = Placeholders.Prefab("Spike");
            down.Spike3 = Placeholders.Prefab("Spike3");
            // The Ashes stage is handed to the trigger as a prefab, so the crash spawns a fresh
            // AshesDown, which is found afterwards with FindObjectOfType.
            fallTrigger.AshesStage3 = EngineLoop.MakeAsset(stage3);
            // The faller starts 300 units above the cliff at speed 5 with a 2-radius collider. The
            // loop below allows up to 80 frames for it to reach the crash spot.
            var fall = Make<MoveTowards>("AshesDestroy", cliff + new Vector3(0f, 300f, 0f));
            fall.gameObject.AddComponent<SphereCollider>().radius = 2f;
            fall.ashes = true;
            fall.speed = 5f;
            EngineLoop.RunFrames(2);
            Assert.Equal(exit.transform.position, Character3.ExitPosition);
            Assert.Equal(exit.transform.position, area.transform.position);
            Assert.Equal(Vector3.forward, area.transform.forward);

            // The loop ends early as soon as Unity's == reports the destroyed faller as null.
            for (int i = 0; i < 80 && fall != null; i++) EngineLoop.Frame();
            // The impact is expected to destroy both the faller and the crash trigger, leaving
            // exactly one DestroyEffect clone.
            Assert.True(fall == null && crash == null);
            var ashes = Object.FindObjectOfType<AshesDown>();
            Assert.Equal(1, Count("DestroyEffect(Clone)"));
            EngineLoop.Frame();  // kept above the exit, in line with it
            // Checked to 3 decimal places: the Ashes must sit one unit above the exit height and
            // at the exit's x.
            Assert.Equal(Character3.ExitPosition.y + 1f, ashes.transform.position.y, 3);
            Assert.Equal(Character3.ExitPosition.x, ashes.transform.position.x, 3);

            // Moving the player onto the Ashes starts the story. The asserts expect StoryPart 29,
            // one Context2 clone, TellingStory on and checkOnAshes cleared.
            player.transform.position = ashes.transform.position;
            EngineLoop.RunFrames(3);
            Assert.Equal((29, 1), (PlayerPrefs.GetInt("StoryPart"), Count("Context2(Clone)")));
            Assert.True(Character3.TellingStory && !Character3.checkOnAshes);
            ContextScript.spikes = true;  // the story's "alri..." line
            // Three seconds in 0.05 steps with spikes set must spawn one Spike in the scene and
            // one Spike3 under the Ashes, while the Ashes stay.
            EngineLoop.RunSeconds(3f, 0.05f);
            Assert.True(ashes != null);  // waits for the story to end
            Assert.Equal(1, Count("Spike(Clone)"));
            Assert.Equal(1, ashes.GetComponentsInChildren<Transform>().Count(t => t.name == "Spike3(Clone)"));

            // Clearing TellingStory starts a timed dissolve. The Ashes are still there after 1.5
            // seconds and are gone, with one AshesDissolve clone, by 2.5 seconds.
            Character3.TellingStory = false;
            EngineLoop.RunSeconds(1.5f, 0.05f);
            Assert.True(ashes != null);
            EngineLoop.RunSeconds(1f, 0.05f);
            Assert.True(ashes == null && Count("AshesDissolve(Clone)") == 1);
            NoScriptExceptions();
        }

        [Fact]
        public void ConstellationGrowsShowsItsDarkStarDuringTheStoryAndHidesAfterwards()
        {
            var constellation = new GameObject("PhoenixConstellation");
            var darkStar = new GameObject("DarkStar");
            darkStar.transform.SetParent(constellation.transform, false);
            darkStar.SetActive(false);
            // The asserts pin the first-frame values: rate 0.1 takes the glow's x scale to 0.11,
            // and rate -0.1 takes the implosion's to 0.9.
            var grow = Make<Growth>("Glow", Vector3.zero);
            grow.rate = 0.1f;
            var shrink = Make<Growth>("Implosion", Vector3.zero);
            shrink.rate = -0.1f;
            // After fifteen more frames the shrinking object is expected between 0.4 and 0.5,
            // around this originalScaleX, and the growing one between 1 and 1.1.
            shrink.originalScaleX = 0.5f;
            var hide = constellation.AddComponent<HideConstellation>();
            hide.phoenix = true;
            hide.timer = 2f;
            hide.ReferenceObject = new GameObject("AshesEyeCatcher");
            // Both TellingStory and Ashes.darkspike are set before the first frame, and with them
            // the DarkStar child is expected to be active.
            Character3.TellingStory = true;
            Ashes.darkspike = true;
            EngineLoop.Frame();
            Assert.Equal(0.11f, grow.transform.localScale.x, 3);
            Assert.Equal(0.9f, shrink.transform.localScale.x, 3);
            EngineLoop.RunFrames(15);
            Assert.InRange(grow.transform.localScale.x, 1f, 1.1f);
            Assert.InRange(shrink.transform.localScale.x, 0.4f, 0.5f);
            Assert.True(darkStar.activeSelf);

            EngineLoop.RunSeconds(3f);  // held while the eye-catcher is shown
            hide.ReferenceObject.SetActive(false);
            // After the eye-catcher is hidden, 2.5 seconds pass, which is more than the 2-second
            // timer, yet the constellation stays active while a story is being told.
            EngineLoop.RunSeconds(2.5f);
            Assert.True(constellation.activeSelf);  // the story keeps it
            Character3.TellingStory = false;
            // Once TellingStory is cleared, a single frame is enough for the constellation to be
            // hidden.
            EngineLoop.Frame();
            Assert.False(constellation.activeSelf);
        }

        [Fact]
        public void AiControlledEnemyClosesInUsesItsArmsAndIsFlungAwayWhenHit()
        {
            // This is the same thisVersion value that World writes before loading a scene.
            PlayerPrefs.SetInt("thisVersion", 244);
            var factory = Scenes.BuildModularEnemies().GetComponent<EnemyFactory>();
            var player = Object.FindObjectOfType<Character3>();
            // The factory sits 100 units behind the player on z, so the enemy's approach shows up
            // as a rising z.
            factory.transform.position = player.transform.position + new Vector3(0f, 0f, -100f);
            // The controller prefab is replaced by one carrying AIController, so the spawned body
            // is driven by it.
            factory.Controller = EngineLoop.MakeAsset(new GameObject("AIController"));
            factory.Controller.AddComponent<AIController>();
            // The first equip gets grab components so the assert below can check that neither of
            // them ends up on the enemy's arms.
            factory.Equips[0].AddComponent<Infusable>();
            factory.Equips[0].AddComponent<InfuseToGrab>();
            EngineLoop.RunFrames(3);
            var body = Object.FindObjectOfType<EnemyBody>();
            // The cast to Component lets ?? join the two component types. The assert passes only
            // when both lookups come back null.
            Assert.Null(body.Arms.GetComponent<Infusable>() ?? (Component)body.Arms.GetComponent<InfuseToGrab>());  // not the player's to grab

            // Counters fed by the arms' Equip UnityEvents: uses of the equipment and restarts of
            // its delay timer.
            int used = 0, restarted = 0;
            var equip = body.Arms.GetComponent<Equip>();
            equip.OnEquipmentUse.AddListener(() => used++);
            equip.RestartDelayTimer.AddListener(() => restarted++);
            Vector3 before = body.transform.position;
            // In half a second the body must gain more than 20 on z and fire its arms at least 25
            // times.
            EngineLoop.RunSeconds(0.5f);
            Assert.True(body.transform.position.z - before.z > 20f);
            Assert.True(used >= 25, $"used {used}");
            // After two more seconds it is expected to hold between 40 and 50 units from the
            // player.
            EngineLoop.RunSeconds(2f);
            Assert.InRange(Vector3.Distance(body.transform.position, Character3.playerPosition), 40f, 50f);  // stops within 50

            // Playing the fling clip directly is how the test lands the player's hit on the body.
            body.anim.Play("Armature|fling");  // the player's fling lands
            before = body.transform.position;
            EngineLoop.Frame();
            // used is reset after the hit frame, so only arm use during the following half second
            // counts.
            used = 0;
            EngineLoop.RunSeconds(0.5f);
            // Within half a second the body must be in the Hit state, have restarted its use
            // delay, not have used its arms, and have moved back more than 20 on z.
            Assert.Equal(EnemyBody.BodyState.Hit, body.bodyState);
            Assert.True(restarted > 0 && used == 0);
            Assert.True(before.z - body.transform.position.z > 20f);
            NoScriptExceptions();
        }

        [Fact]
        public void CarriedStarLocksIntoItsSlotAndDropsOutWhenPulledAway()
        {
            var player = World();
            var star = Thing("Star", player.transform.position + new Vector3(0f, 2f, 5f));
            star.AddComponent<InfuseToGrab>();
            var slot = Placeholders.Fill(Make<StarTrigger>("StarTrigger", Vector3.zero));
            // The slot is placed 120 units ahead of the player and 5 up, far enough that it is
            // reached only by walking.
            slot.StarSlot.transform.position = player.transform.position + new Vector3(0f, 5f, 120f);
            slot.keepStarAfterTrigger = true;
            var refill = Placeholders.Blank("StarRefill");
            Placeholders.Blank("Shine", refill.transform);
            Placeholders.Fill(refill.AddComponent<StarScript>());
            // The refill template has a Shine child and a StarScript. It becomes the prefab that
            // replaces the carried star in the slot.
            slot.StarRefill = EngineLoop.MakeAsset(refill);
            slot.Reward = Placeholders.Prefab("Reward");
            int placed = 0, removed = 0;
            slot.OnStarPlaced.AddListener(() => placed++);
            slot.OnStarRemoved.AddListener(() => removed++);
            // The trap is placed 200 units to the side, well away from the slot's path.
            Vector3 trapSpot = player.transform.position + new Vector3(-200f, 0f, 0f);
            var trap = Placeholders.Fill(Make<StarTrigger>("StarTrap", trapSpot));
            // Unlike the slot, which keeps its star, the trap destroys the star and plays a
            // dissolve effect.
            trap.destroyStarAfterTrigger = true;
            trap.StarSlot.transform.position = trapSpot;
            trap.StarRefill = Placeholders.Prefab("StarRefill");
            trap.DissolveEffect = Placeholders.Prefab("EnemyFactoryDissolve");
            EngineLoop.RunFrames(2);
            // Glow starts off. It is the slot's lit signal, checked after the star is placed and
            // again after it is removed.
            Assert.False(slot.Glow.activeSelf);

            DashMeteor();  // the player picks up the star
            EngineLoop.Frame();
            Assert.Same(star, Character3.ItemPlayerCarry);
            // Holding Vertical at 1 walks the player toward the slot. Up to 300 frames are
            // allowed, and the loop stops once the carried star is destroyed.
            Input.SetAxis("Vertical", 1f);  // carried up to the slot
            for (int i = 0; i < 300 && star != null; i++) EngineLoop.Frame();
            Input.SetAxis("Vertical", 0f);
            Assert.True(star == null);
            Assert.Null(Character3.ItemPlayerCarry);
            var set = Find("StarRefill(Clone)");
            // The carried star is replaced by a StarRefill clone fixed at the slot, with the
            // Reward clone at the same spot.
            Assert.Equal(slot.StarSlot.transform.position, set.position);
            Assert.Equal(set.position, Find("Reward(Clone)").position);
            Assert.Null(set.GetComponent<StarScript>());  // fixed in the slot
            // Its first child, the Shine from the refill template, is expected to be hidden.
            Assert.False(set.GetChild(0).gameObject.activeSelf);
            Assert.True(slot.Glow.activeSelf && placed == 1);

            set.position += new Vector3(0f, 0f, 100f);  // blasted away: dropped
            EngineLoop.Frame();
            Assert.False(slot.Glow.activeSelf);
            Assert.Equal(1, removed);

            // Setting ItemPlayerCarry directly at the trap skips the walk. Two frames later the
            // trap must be gone and one dissolve effect must sit at its spot.
            Character3.ItemPlayerCarry = Thing("Star", trapSpot);  // a second star carried to the trap
            EngineLoop.RunFrames(2);
            Assert.True(trap == null);
            Assert.Equal(trapSpot, Find("EnemyFactoryDissolve(Clone)").position);
            NoScriptExceptions();
        }
    }
}
