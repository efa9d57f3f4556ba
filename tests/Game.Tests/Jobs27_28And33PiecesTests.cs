/*
 * Scene-level tests for trail, container, chest and story pieces: each test builds GameObjects in
 * code, steps the engine with EngineLoop, then asserts on positions, clone counts, PlayerPrefs
 * values and static fields of Character3 and CameraFollow3. Asset and At make the prefabs and
 * plain anchors the pieces point at. WorldWith registers an "Ergosphere" scene builder that runs
 * its callback before Example.Scenes.BuildWorld, and the tests that use it call it before World().
 * Static and saved state such as Character3.EnergyDashList, PlayerPrefs and Time.timeScale
 * persists across scene reloads, so several tests set it just before reloading to choose what the
 * next load shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 27, 28 and 33, their scene pieces: the dash-energy trail, the
    /// pickup containers, the chest spawner and retrieval spot, and the story's waiting pieces and
    /// eye-catchers.</summary>
    public class Jobs27_28And33PiecesTests : WorldTest
    {
        /// <summary>
        /// Wraps a blank placeholder into a prefab through EngineLoop.MakeAsset; a positive radius
        /// adds a trigger sphere so the player can touch its clones, while zero or a negative
        /// radius leaves it without a collider.
        /// </summary>
        static GameObject Asset(string name, float radius = 0f)
        {
            var go = Example.Placeholders.Blank(name);
            if (radius > 0f) { var s = go.AddComponent<SphereCollider>(); s.isTrigger = true; s.radius = radius; }
            return EngineLoop.MakeAsset(go);
        }

        /// <summary>
        /// Makes a bare GameObject at a world position, used as a spot, an anchor or a host for a
        /// component under test.
        /// </summary>
        static GameObject At(string name, Vector3 at)
        {
            var go = new GameObject(name);
            go.transform.position = at;
            return go;
        }

        /// <summary>The world scene with the given objects placed before the player and camera.</summary>
        static void WorldWith(System.Action place) =>
            EngineLoop.RegisterScene("Ergosphere", () => { place(); Example.Scenes.BuildWorld(); });

        // ---- Job 27 ----

        [Fact]
        public void ADashTrailIsLaidAlongTheSpotsCarriesThePlayerAndIsLaidAnewOnReturn()
        {
            var player = World(("AccretionDisk", 1));
            Vector3 start = player.transform.position;
            // The filler sits at the player's start, so its first segment begins 20 ahead along z.
            var filler = At("EnergySpotsFiller", start).AddComponent<EnergySpotsFiller>();
            filler.dashEnergy = true;
            filler.EnergyDash = Asset("EnergyDash", 1f);
            filler.Spots.Add(At("SpotA", start + new Vector3(0f, 0f, 20f)));
            filler.Spots.Add(At("SpotB", start + new Vector3(0f, 0f, 68f)));
            // A second filler with no dashEnergy flag and only EnergyStill set, used to show how a
            // still trail behaves beside a dash trail.
            var still = At("EnergySpotsFiller", start).AddComponent<EnergySpotsFiller>(); // a still trail beside it
            still.EnergyStill = Asset("EnergyStill");
            still.Spots.Add(At("SpotC", start + new Vector3(30f, 0f, 20f)));
            still.Spots.Add(At("SpotD", start + new Vector3(30f, 0f, 68f)));
            EngineLoop.RunFrames(5);                                  // one drop a frame, 16 apart

            var drops = Character3.EnergyDashList.ToList();
            // Spots at 20 and 68 make a 48-long segment; stepping 16 gives drops at 20, 36 and 52,
            // and the end spot at 68 gets none here.
            Assert.Equal(new[] { 20f, 36f, 52f }, drops.Select(d => d.transform.position.z - start.z));
            // The first drop faces along its segment, here straight down +z.
            Assert.True(Vector3.Angle(Vector3.forward, drops[0].transform.forward) < 0.1f);

            // Moving 60 back and then returning makes the dash trail be laid again: the old drops
            // are destroyed and a fresh three are listed.
            player.transform.position = start - new Vector3(0f, 0f, 60f); // away, then back: a new trail
            EngineLoop.RunFrames(2);
            player.transform.position = start;
            EngineLoop.RunFrames(5);
            // Unity's overloaded == makes a destroyed object compare equal to null, so this proves
            // every earlier drop was removed.
            Assert.True(drops.All(d => d == null));
            Assert.Equal(3, Character3.EnergyDashList.Count);
            Assert.Equal(3, Count("EnergyDash(Clone)"));
            Assert.Equal(6, Count("EnergyStill(Clone)"));             // the still drops stay, and are laid anew too

            // Placing the player on the first listed drop is what triggers the carry along the
            // trail.
            player.transform.position = Character3.EnergyDashList[0].transform.position; // the player reaches the first drop
            EngineLoop.RunFrames(6);
            Assert.Empty(Character3.EnergyDashList);                  // carried along all three
            // Past 52 means the player was moved beyond the last drop, not just onto it.
            Assert.True(player.transform.position.z - start.z > 52f);
            NoScriptExceptions();
        }

        [Fact]
        public void ASegmentShorterThanOneStepGetsNoDropsAndTheTrailGoesOnToTheLastSpot()
        {
            var player = World(("AccretionDisk", 1));
            Vector3 start = player.transform.position;
            var filler = At("EnergySpotsFiller", start).AddComponent<EnergySpotsFiller>();
            filler.dashEnergy = true;
            filler.EnergyDash = Asset("EnergyDash", 1f);
            // The segments are 10, 48 and 48 long; the first is shorter than the 16 step.
            foreach (float z in new[] { 20f, 30f, 78f, 126f })
                filler.Spots.Add(At("Spot", start + new Vector3(0f, 0f, z)));
            EngineLoop.RunFrames(10);

            // The 20-to-30 segment gets no drop, so dropping starts at 30: 30, 46, 62 for the
            // second segment and 78, 94, 110 for the third. Neither 126 nor the spots at 20 and 78
            // in front of a too-short or ending segment appear beyond these.
            Assert.Equal(new[] { 30f, 46f, 62f, 78f, 94f, 110f }, Character3.EnergyDashList.Select(d => d.transform.position.z - start.z));
            NoScriptExceptions();
        }

        [Fact]
        public void ContainersShowOneVariantAndTakenOrUnlockedItemsShowOnTheNextLoad()
        {
            GameObject armband = null, panelText = null;
            // These pieces must exist while the world is built, so they go in the WorldWith
            // callback, not after World().
            WorldWith(() =>
            {
                armband = At("ArmBand", new Vector3(0f, 500f, 0f));
                armband.tag = "ArmBand";
                var box = armband.AddComponent<BoxCollider>();
                box.isTrigger = true;
                armband.AddComponent<ArmbandContainer>();
                // The panel text starts inactive and only a saved SpeedingStar flag turns it on
                // during a load.
                panelText = Example.Placeholders.Blank("SpeedingStarMove");
                new GameObject("AccretionDiskMoves").AddComponent<SpeedingStarText>().text = panelText;
            });
            var player = World();
            Assert.False(armband == null);
            Assert.False(panelText.activeSelf);

            // Random containers: each roll keeps one variant (39 leaves them as they were).
            Random.InitState(5);
            // Random.Range with ints excludes the upper bound, so each roll is 0 to 40.
            var rolls = Enumerable.Range(0, 60).Select(_ => Random.Range(0, 41)).ToArray();
            Random.InitState(5);
            var boxes = rolls.Select(_ => Example.Placeholders.Fill(new GameObject("EnergyBoxRandomized").AddComponent<EnergyBoxRandomizedContainer>())).ToArray();
            // One frame lets every container apply its roll.
            EngineLoop.Frame();
            for (int i = 0; i < rolls.Length; i++)
            {
                // Roll 39 leaves a container unchanged, so it has no expected variant.
                if (rolls[i] == 39) continue;
                // The mapping checked: 0 to 5 shows DarkSpike, 6 to 38 ContainerRed, 40
                // ContainerBigRed; for example a roll of 12 shows only ContainerRed.
                Assert.Equal(rolls[i] <= 5, boxes[i].DarkSpike.activeSelf);
                Assert.Equal(rolls[i] > 5 && rolls[i] < 39, boxes[i].ContainerRed.activeSelf);
                Assert.Equal(rolls[i] == 40, boxes[i].ContainerBigRed.activeSelf);
            }

            // Moving the armband onto the player picks it up, which saves Armband as 1.
            armband.transform.position = player.transform.position;
            EngineLoop.RunFrames(2);
            Assert.Equal(1, PlayerPrefs.GetInt("Armband"));
            PlayerPrefs.SetInt("SpeedingStar", 1);                    // as the Vulpecula dodge unlocks it
            // Normal time is restored before the reload so the following frames advance the new
            // scene.
            Time.timeScale = 1f;
            SceneManager.LoadScene("Ergosphere");
            EngineLoop.RunFrames(2);
            // After the reload the saved Armband flag keeps the armband out of the scene and
            // SpeedingStar shows the panel text.
            Assert.True(armband == null);
            Assert.True(panelText.activeSelf);
            NoScriptExceptions();
        }

        // ---- Job 28 ----

        [Fact]
        public void EachChestSpawnerRollsOneChestWhereItStandsAndBlueNeedsTwoSpells()
        {
            var player = World(("AccretionDisk", 1));
            // The test relies on the player holding a single spell, which is why no blue chest may
            // appear below.
            Assert.Equal(1, Character3.numberOfSpells);
            var prefabs = new[] { "Chest", "ChestRED", "ChestBLUE", "ChestGREEN" }.Select(n => Asset(n)).ToArray();
            var spawners = Enumerable.Range(0, 40).Select(i =>
            {
                // Forty spawners 30 apart along x and 200 ahead in z, so every spot has a distinct
                // x.
                var s = At("ChestSpawner", player.transform.position + new Vector3(30f * i, 0f, 200f)).AddComponent<ChestSpawner>();
                s.Chest = prefabs[0]; s.ChestRED = prefabs[1]; s.ChestBLUE = prefabs[2]; s.ChestGREEN = prefabs[3];
                return s;
            }).ToArray();
            var spots = spawners.Select(s => s.transform.position).ToList();
            EngineLoop.RunFrames(2);

            // Each spawner destroys itself once it has spawned.
            Assert.All(spawners, s => Assert.True(s == null));
            var chests = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Chest") && t.name.EndsWith("(Clone)")).ToList();
            Assert.Equal(40, chests.Count);
            // Sorting both lists by x compares spots to chests without relying on the order
            // FindObjectsOfType returns them in.
            Assert.Equal(spots.OrderBy(p => p.x), chests.Select(c => c.position).OrderBy(p => p.x));
            Assert.Equal(0, Count("ChestBLUE(Clone)"));
            // With forty rolls each non-blue kind is expected at least once.
            Assert.True(Count("ChestRED(Clone)") > 0 && Count("ChestGREEN(Clone)") > 0 && Count("Chest(Clone)") > 0);
            NoScriptExceptions();
        }

        [Fact]
        public void TheRetrievalChestAppearsAfterADefeatWithExtrasAndIsEmptyOnceRetrieved()
        {
            var player = World(("AccretionDisk", 1));
            var effect = new GameObject("ChestExtraEffectRetrieval");
            var retrieval = effect.AddComponent<ChestExtraEffectScript>();
            retrieval.Retrieval = true;
            retrieval.ContextObject = Asset("Context");
            // The effect becomes a prefab the chest script instantiates, with Retrieval set so it
            // shows the retrieval context object.
            EngineLoop.MakeAsset(effect);
            var chest = Example.Placeholders.Blank("chestRetrieval");
            var box = chest.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6f, 4f, 6f);
            chest.transform.position = player.transform.position + new Vector3(100f, 0f, 0f);
            // The buck spot is parented to the chest so it moves with it when the chest is
            // repositioned later.
            var buckSpot = At("BuckSpot", chest.transform.position + new Vector3(0f, 0f, -2.5f));
            buckSpot.transform.SetParent(chest.transform);
            var script = chest.AddComponent<ChestScript>();
            script.RetrivalChest = true;
            script.ChestVisualEffect = effect;
            script.buckSpot = buckSpot;
            Example.Placeholders.Fill(script);
            var spot = new GameObject("ChestRetrievalSpot").AddComponent<ChestRetrievalSpot>();
            spot.Chest = chest;
            spot.ChestEmpty = Example.Placeholders.Blank("ChestEmpty");
            EngineLoop.RunFrames(2);
            // Before any defeat with extras the retrieval chest stays hidden and the empty chest
            // is shown in its place.
            Assert.False(chest.activeSelf);
            Assert.True(spot.ChestEmpty.activeSelf);

            // Picking up a horseshoe gives the player extras; holding them alone does not show the
            // chest.
            Thing("Horseshoe(Clone)", player.transform.position, "Horseshoe", 2f);
            EngineLoop.RunFrames(2);
            Assert.False(chest.activeSelf);                           // extras held, none lost yet
            // Clearing the lid rotation first lets the later assertion prove that showing the
            // chest resets it.
            script.Upper.transform.localRotation = Quaternion.identity;

            // Touching a Limit counts as a defeat while extras are held; destroying it afterwards
            // keeps it from defeating the player again.
            var limit = Thing("Limit", player.transform.position, "Limit", 2f);
            EngineLoop.RunFrames(2);
            Object.Destroy(limit);
            EngineLoop.RunFrames(2);
            Assert.True(chest.activeSelf);
            Assert.False(spot.ChestEmpty.activeSelf);
            Assert.Equal(Quaternion.Euler(-90f, 0f, 0f), script.Upper.transform.localRotation); // reset on showing

            // Waits out the respawn in 0.1 s steps before moving the chest next to the player.
            EngineLoop.RunSeconds(2.4f, 0.1f);                        // the respawn
            chest.transform.position = player.transform.position + new Vector3(0f, 0f, 3f);
            EngineLoop.RunFrames(2);
            // Bucking at the chest retrieves the extras, sets the context message and clears the
            // availability flag.
            Buck(player);
            Assert.Equal("Horizon's Extras Retrieved", Character3.context);
            // The value 5 comes from the horseshoe pickup and is not increased by the retrieval.
            Assert.Equal(5, Character3.extraLifePoints);              // the horseshoe's, kept: nothing stacked on it
            Assert.False(Character3.extrasRetrivalAvailable);
            // The collider is still present right after retrieval; hiding the chest and showing
            // the empty one take one more frame.
            Assert.NotNull(chest.GetComponent<Collider>());
            EngineLoop.Frame();
            Assert.False(chest.activeSelf);
            Assert.True(spot.ChestEmpty.activeSelf);

            // The retrieval message left time changed, so it is restored before testing another
            // defeat.
            Time.timeScale = 1f;                                      // the message closed, the extras still held
            script.Upper.transform.localRotation = Quaternion.identity;
            limit = Thing("Limit", player.transform.position, "Limit", 2f);
            EngineLoop.RunFrames(2);
            // A second defeat shows the chest again with its lid reset to -90 degrees about x.
            Assert.True(chest.activeSelf);                            // the next defeat resets it anew
            Assert.Equal(Quaternion.Euler(-90f, 0f, 0f), script.Upper.transform.localRotation);
            NoScriptExceptions();
        }

        // ---- Job 33 ----

        [Fact]
        public void AStoryInstanceWaitsForTheToldPartAndWhatFollowsWaitsForTheWholeStory()
        {
            var player = World();
            GiveStoryBox(player);
            var nextHint = new GameObject("NextHint");
            // Each hint object hides on its own button: the next hint on Next, the jump hint on
            // Jump.
            nextHint.AddComponent<HideOnButtonPress>().nextButtonToHide = true;
            var jumpHint = new GameObject("JumpHint");
            jumpHint.AddComponent<HideOnButtonPress>().jumpButtonToHide = true;
            // The instance shares the player's Context2 and only tells part 2, so it waits until
            // part 1 has been told.
            var instance = new GameObject("StoryInstance").AddComponent<StoryInstance>();
            instance.Context2 = player.Context2;
            instance.storyPart = 2;
            var after = At("ShowAfterStoryTelling", player.transform.position + new Vector3(0f, 0f, 40f)).AddComponent<ShowAfterStoryTelling>();
            after.ObjectToSpawn = Asset("Reward");

            // Starts story part 1 directly; sixty frames let it save StoryPart as 1.
            player.StoryPart(1);
            EngineLoop.RunFrames(60);
            Assert.Equal(1, PlayerPrefs.GetInt("StoryPart"));

            Tap("Next");
            // Tapping Next hides the next hint but leaves the jump hint, whose button was not
            // pressed.
            Assert.False(nextHint.activeSelf);
            Assert.True(jumpHint.activeSelf);
            EngineLoop.RunFrames(30);
            // The second Next ends part 1, and the waiting instance then starts part 2, saving
            // StoryPart 2 and setting TellingStory.
            Tap("Next");                                              // part 1 ends, part 2 starts
            EngineLoop.RunFrames(60);
            Assert.Equal(2, PlayerPrefs.GetInt("StoryPart"));
            Assert.True(Character3.TellingStory);
            Assert.Equal("Ashes: Who awoken me!?", Object.FindObjectOfType<ContextScript>().ContextTextObject.GetComponent<Text>().text);
            // The reward is held back while any part of the story is still being told.
            Assert.Equal(0, Count("Reward(Clone)"));

            // Cancel ends the story; one frame later the reward is spawned at the spawner's spot
            // and the spawner has destroyed itself.
            Tap("Cancel");
            EngineLoop.Frame();
            var reward = GameObject.Find("Reward(Clone)");
            Assert.Equal(after.transform.position, reward.transform.position);
            Assert.True(after == null);
            // The instance stays enabled, yet five more frames neither spawn a second reward nor
            // raise StoryPart.
            Assert.True(instance.enabled);
            EngineLoop.RunFrames(5);
            Assert.Equal(1, Count("Reward(Clone)"));
            Assert.Equal(2, PlayerPrefs.GetInt("StoryPart"));         // the instance told its part once
            NoScriptExceptions();
        }

        [Fact]
        public void EyeCatchersFocusTheCameraOnTheirSpotsAsTheGameReachesThem()
        {
            var focus = Asset("EyeCatcherSpot");
            focus.AddComponent<EyeCatcherSpotScript>();
            EyeCatcherScript story = null, puzzle = null, first = null, tower = null;
            WorldWith(() =>
            {
                // Placed before the player, so they see a contact's showPuzzle before the player's
                // Update clears it while an eye-catcher plays.
                EyeCatcherScript Make(string name, float x)
                {
                    // Each eye-catcher stands 40 up at its own x, so spawned focus spots are told
                    // apart by x alone.
                    var e = At(name, new Vector3(x, 40f, 0f)).AddComponent<EyeCatcherScript>();
                    e.Eyecatcher = focus;
                    return e;
                }
                story = Make("StoryEyeCatcher", 100f);
                // This one belongs to story part 3, and the player is created with StoryPart 3
                // below.
                story.PartOfStory = true;
                story.storyPart = 3;
                puzzle = Make("PuzzleEyeCatcher", 200f);
                first = Make("FirstEyeCatcher", 300f);
                first.firstEyecatcher = true;
                tower = Make("HiddenTowerEyeCatcher", 400f);
                tower.HiddenTowerEyeCatcher = true;
            });
            var player = World(("StoryPart", 3));
            // Returns the x of every spawned focus spot in ascending order.
            float[] Spawned() => Object.FindObjectsOfType<EyeCatcherSpotScript>().Select(s => s.transform.position.x).OrderBy(x => x).ToArray();

            // On a fresh start only the first eye-catcher at 300 fires and the camera's
            // eye-catcher timer runs.
            Assert.Equal(new[] { 300f }, Spawned());                  // a new game, not restarted at the tower
            Assert.True(CameraFollow3.EyecatcherTimer > 0f);

            // Touching ShowAshes fires the story and puzzle eye-catchers, advances StoryPart to 4
            // and leaves showPuzzle false.
            Thing("ShowAshes", player.transform.position, radius: 2f);
            EngineLoop.RunFrames(2);
            Assert.Equal(new[] { 100f, 200f, 300f }, Spawned());
            Assert.Equal(4, PlayerPrefs.GetInt("StoryPart"));
            Assert.False(Character3.showPuzzle);
            // Four more seconds in 0.1 s steps spawn nothing further.
            EngineLoop.RunSeconds(4f, 0.1f);
            Assert.Equal(3, Spawned().Length);                        // each came once

            // A saved start z and music flag make the reloaded game fire only the hidden tower
            // eye-catcher at 400.
            PlayerPrefs.SetFloat("StartPositionZ", 796f);             // restarted at the hidden tower,
            PlayerPrefs.SetInt("Music", 1);                           // past the music trigger
            SceneManager.LoadScene("Ergosphere");
            EngineLoop.RunFrames(2);
            Assert.Equal(new[] { 400f }, Spawned());
            NoScriptExceptions();
        }
    }
}
