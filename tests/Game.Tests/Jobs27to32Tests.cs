/*
 * Scene-level tests that load the Ergosphere scene through World, drop trigger objects onto the
 * player with Touch, step EngineLoop, and then read Character3's static fields and PlayerPrefs.
 * Much of the state is seeded through PlayerPrefs before the load and read back afterwards, so the
 * prefs serve as both input and result. The sections cover pickups and level-up, chests opened by
 * bucking, the energy shop and its health trade, the equip screen and review panels, and
 * checkpoints, deaths and restarts, where a reload must bring back the checkpoint's values.
 * Time.timeScale is asserted too, at 0 while the shop or a chest's bonus text is up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 27-30 and 32: pickups and level-up, chests, energy shop, equip screen, checkpoints,
    /// death and restart.</summary>
    public class Jobs27to32Tests : GameTest
    {
        /// <summary>The world as the example builds it, past the first-launch reset.</summary>
        static Character3 World()
        {
            // Written before LoadScene, so whatever the scene reads at start already sees this
            // value.
            PlayerPrefs.SetInt("thisVersion", 244);
            SceneManager.LoadScene("Ergosphere");
            var player = Object.FindObjectOfType<Character3>();
            return player;
        }

        /// <summary>A trigger the player walks into: a scene object named and tagged as the code compares it.</summary>
        static GameObject Touch(Character3 player, string name, string tag = "Untagged", float size = 1f)
        {
            // The object is placed at the player's own position, so its trigger overlaps the
            // player at once. Tests that need the contact to wait move it afterwards.
            var go = new GameObject(name);
            // Assigning a tag that is not in the project's tag list makes Unity throw, so every
            // tag used here must exist.
            go.tag = tag;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * size;
            go.transform.position = player.transform.position;
            return go;
        }

        /// <summary>An energy orb prefab that flies to the player (its trigger reaches the player's body
        /// below Character3.playerPosition, which is 5 units above the feet).</summary>
        static GameObject FlyingEnergy(string name)
        {
            var go = new GameObject(name);
            go.tag = "Energy";
            var sphere = go.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 4.5f;
            // GoToThePlayer moves the orb, and MakeAsset turns it into a prefab that tests
            // instantiate or hand to chest effects.
            go.AddComponent<GoToThePlayer>();
            return EngineLoop.MakeAsset(go);
        }


        // ---- Job 27: pickups, energy, XP, level-up ----

        [Fact]
        public void EnergyPickupsCountUpAndARewardLevelsThePlayerUpPastTheBarrier()
        {
            // The seed is level 10 with 1000 XP and a 3000 barrier. The asserts expect the rewards
            // to raise XP to 5000, pass the barrier once to reach level 11, and move the barrier
            // to 3000 + 11 * 400 = 7400.
            PlayerPrefs.SetInt("HorizonLevel", 10);
            PlayerPrefs.SetInt("ExperiencePoints", 1000);
            PlayerPrefs.SetInt("ExperiencePointsBarrier", 3000);
            var player = World();
            EngineLoop.RunFrames(2);

            // A plain Energy contact, a flying big orb 15 units away and a RewardSpawner act
            // together. 2.2 seconds in 0.02 steps lets the orb arrive.
            Touch(player, "Energy(Clone)", "Energy");
            var big = Object.Instantiate(FlyingEnergy("EnergyBig"));
            big.transform.position = player.transform.position + new Vector3(15f, 0f, 0f);
            new GameObject("Reward").AddComponent<RewardSpawner>();
            EngineLoop.RunSeconds(2.2f, 0.02f);

            Assert.Equal(9, Character3.energyTotal);               // 1 + the big orb's 1 + 7
            Assert.Equal(9, PlayerPrefs.GetInt("MaxEnergy"));
            Assert.Equal(5000, Character3.experiencePoints);
            Assert.Equal(11, Character3.HorizonLevel);
            Assert.Equal(11, PlayerPrefs.GetInt("HorizonLevel"));
            Assert.Equal(5000, PlayerPrefs.GetInt("ExperiencePoints"));
            Assert.Equal(3000 + 11 * 400, PlayerPrefs.GetInt("ExperiencePointsBarrier"));
            Assert.InRange(PlayerPrefs.GetInt("HealthAvailable"), 1, 2);
            NoScriptExceptions();
        }

        [Fact]
        public void LifeHorseshoeKeyArmbandAndArtifactContactsGiveTheirGains()
        {
            var player = World();
            EngineLoop.RunFrames(2);
            // Snapshots taken before the loop, so gains are compared rather than absolute values.
            int lives = Character3.extraLife, maxLife = Character3.playerMaxLife;

            foreach (var (name, tag) in new[] { ("ExtraLife", "Untagged"), ("Horseshoe(Clone)", "Horseshoe"), ("Health(Clone)", "Life"),
                                                 ("MonocerosKey(Clone)", "MonocerosKey"), ("MoonArtifactRed(Clone)", "Moon"),
                                                 ("StarCluster(Clone)", "Untagged"), ("ArmBand(Clone)", "ArmBand") })
            {
                // timeScale is reset to 1 before every contact, so each pickup is handled at
                // normal speed whatever the previous one left.
                Time.timeScale = 1f;
                Touch(player, name, tag);
                EngineLoop.RunFrames(2);
            }

            Assert.Equal(lives + 1, Character3.extraLife);
            Assert.Equal(lives + 1, PlayerPrefs.GetInt("ExtraLife"));
            // Across all the contacts the maximum life is expected to rise by 5 + 1 in total.
            Assert.Equal(maxLife + 5 + 1, Character3.playerMaxLife);
            Assert.Equal(1, Character3.monocerosKeys);
            Assert.Equal(1, Character3.numberOfMoons);
            Assert.Equal(1, Character3.moonColor);
            Assert.Equal(1, PlayerPrefs.GetInt("StarCluster"));
            Assert.Equal(1, PlayerPrefs.GetInt("Armband"));
            // The armband is expected to appear as a single child under ArmbandSpot.
            Assert.Equal(1, player.ArmbandSpot.transform.childCount);

            Time.timeScale = 1f;
            Touch(player, "Energy(Clone)", "Energy");
            EngineLoop.RunFrames(2);
            Assert.Equal(10, Character3.energyTotal);               // with the star cluster an orb gives 10
            NoScriptExceptions();
        }

        [Fact]
        public void PickOnceRemovesOnlyTheArtifactsAlreadyTaken()
        {
            PlayerPrefs.SetInt("BinaryStar", 1);                    // the book of knowledge was taken
            var book = Placeholder("BookOfKnowledge");
            var bound = Placeholder("EnergyBound");
            // Instances are made from the PickOnce prefabs. After one frame only the book's clone,
            // whose pref is set, is destroyed, while EnergyBound stays.
            var bookClone = Object.Instantiate(book);
            var boundClone = Object.Instantiate(bound);
            EngineLoop.RunFrames(1);

            Assert.True(bookClone == null);
            Assert.False(boundClone == null);
        }

        /// <summary>
        /// A bare prefab carrying only PickOnce, where the name alone tells one placeholder from
        /// another.
        /// </summary>
        static GameObject Placeholder(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<PickOnce>();
            return EngineLoop.MakeAsset(go);
        }

        [Fact]
        public void TheWormholeOfStoryPart30IsGrantedOnce()
        {
            // With StoryPart 30 at load, three seconds later the game must be running again and
            // context must hold the wormhole line.
            PlayerPrefs.SetInt("StoryPart", 30);
            var player = World();
            EngineLoop.RunSeconds(3f);
            Assert.Equal(1f, Time.timeScale);
            // Assert.Single with a predicate counts the matching lines, so a repeated grant would
            // fail here.
            Assert.Single(Character3.context.Split('\n'), line => line == "Wormhole Spell Achieved!");
            NoScriptExceptions();
        }

        // ---- Job 28: chests ----

        static (GameObject chest, ChestScript script) Chest(Character3 player, GameObject effect)
        {
            var chest = Example.Placeholders.Blank("chest");
            var box = chest.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6f, 4f, 6f);
            // A 6 by 4 by 6 trigger 3 units ahead of the player, so it overlaps the player on
            // load.
            chest.transform.position = player.transform.position + new Vector3(0f, 0f, 3f);
            var spot = new GameObject("BuckSpot");
            spot.transform.SetParent(chest.transform, false);
            // BuckSpot sits 2.5 units back toward the player in the chest's local space, which is
            // 0.5 ahead of the player in world space.
            spot.transform.localPosition = new Vector3(0f, 0f, -2.5f);
            var script = chest.AddComponent<ChestScript>();
            // The effect prefab decides the chest's outcome: energy orbs in one test, bonus text
            // in the other.
            script.ChestVisualEffect = effect;
            script.buckSpot = spot;
            Example.Placeholders.Fill(script);
            return (chest, script);
        }

        [Fact]
        public void BuckingAChestOpensItsLidAndSpillsEnergyThatTheHorseCollects()
        {
            var player = World();
            var effect = new GameObject("ChestEnergies");
            var energies = effect.AddComponent<ChestEnergiesScript>();
            energies.EnergyChest = FlyingEnergy("EnergyChest");
            energies.EnergyBig = FlyingEnergy("EnergyBig");
            EngineLoop.MakeAsset(effect);
            var (chest, script) = Chest(player, effect);
            EngineLoop.RunFrames(2);
            // The closed lid rotation is captured so the test can show that the lid turned.
            Quaternion closed = script.Upper.transform.localRotation;

            Buck(player);
            EngineLoop.RunFrames(2);

            // After bucking, the player is expected to stand at BuckSpot in x and z, the chest's
            // collider to be removed and the lid to be rotated.
            Vector3 spot = chest.transform.Find("BuckSpot").position;
            Assert.Equal(spot.x, player.transform.position.x, 3);
            Assert.Equal(spot.z, player.transform.position.z, 3);
            Assert.Null(chest.GetComponent<Collider>());
            Assert.NotEqual(closed, script.Upper.transform.localRotation);
            int spilled = Object.FindObjectsOfType<GoToThePlayer>().Length;
            // Only a range, from 6 to 16 orbs, is asserted rather than an exact count.
            Assert.InRange(spilled, 2 + 4, 7 + 9);

            // Two seconds for every spilled orb to reach the player, and energyTotal must be at
            // least the number spilled.
            EngineLoop.RunSeconds(2f, 0.05f);
            Assert.Empty(Object.FindObjectsOfType<GoToThePlayer>());
            Assert.True(Character3.energyTotal >= spilled);
            NoScriptExceptions();
        }

        [Fact]
        public void AnEffectChestGrantsTwoBonusesAndTellsThem()
        {
            var player = World();
            var effect = new GameObject("ChestExtraEffect");
            effect.AddComponent<ChestExtraEffectScript>().ContextObject = Example.Placeholders.Prefab("Context");
            EngineLoop.MakeAsset(effect);
            Chest(player, effect);
            EngineLoop.RunFrames(2);

            // The asserts follow the buck directly, with no extra frames stepped.
            Buck(player);

            Assert.Equal(0f, Time.timeScale);
            // Only the first seven entries are summed, and a positive sum shows that some bonus
            // was granted.
            Assert.True(Character3.extraEffectsToRetrieve.Take(7).Sum() > 0);
            // Two newlines in context match the two bonuses that are told.
            Assert.Equal(2, Character3.context.Count(c => c == '\n'));
            Assert.NotNull(GameObject.Find("Context(Clone)"));
            NoScriptExceptions();
        }

        // ---- Job 29: energy shop ----

        [Fact]
        public void TheTradePointOpensTheShopWhereChainingIsBoughtUntilTheEnergyRunsShort()
        {
            var player = World();
            var shop = Example.Placeholders.Fill(player.tradeScreen.AddComponent<EnergyTrade>());
            EngineLoop.RunFrames(2);
            Character3.energyTotal = 5000;

            // TradePoint is matched by name with the default tag, and size 4 makes its box cover
            // the player.
            Touch(player, "TradePoint", size: 4f);
            EngineLoop.RunFrames(2);
            Assert.True(player.tradeScreen.activeInHierarchy);
            Assert.Equal(0f, Time.timeScale);
            // The cost reads 2000 at level 0 and 4000 at level 1, which is 2000 times the next
            // level.
            Assert.Equal("2000", TextOf(shop.ChainingCostObject));

            // 5000 - 2000 = 3000, and the labels move on to level 1 and the next cost.
            shop.ChainingLevelUp();
            Assert.Equal(1, Character3.chainingLevel);
            Assert.Equal(3000, Character3.energyTotal);
            Assert.Equal("1", TextOf(shop.ChainingLevelObject));
            Assert.Equal("4000", TextOf(shop.ChainingCostObject));

            shop.ChainingLevelUp();                                  // 4000 needed, 3000 held
            Assert.Equal(1, Character3.chainingLevel);
            Assert.Equal(3000, Character3.energyTotal);
            NoScriptExceptions();
        }

        [Fact]
        public void ChainingStopsAtLevelEightAndIsSavedAtTheNextCheckpoint()
        {
            var player = World();
            var shop = Example.Placeholders.Fill(player.tradeScreen.AddComponent<EnergyTrade>());
            EngineLoop.RunFrames(2);
            // From level 7 the next level costs 8 * 2000 = 16000, leaving 24000. The second call,
            // at level 8, must charge nothing.
            Character3.chainingLevel = 7;
            Character3.energyTotal = 40000;

            shop.ChainingLevelUp();
            shop.ChainingLevelUp();
            Assert.Equal(8, Character3.chainingLevel);
            Assert.Equal(40000 - 8 * 2000, Character3.energyTotal);
            Assert.Equal("Max", TextOf(shop.ChainingLevelObject));
            Assert.Equal("-", TextOf(shop.ChainingCostObject));

            var checkpoint = Touch(player, "CheckPointObject(Clone)", "Checkpoint", 4f);
            // Nudged 1 unit on x and z, still inside the 4-unit box, so it overlaps the player but
            // at a distinct position. The save test compares that position with the stored start
            // position.
            checkpoint.transform.position += new Vector3(1f, 0f, 1f);
            EngineLoop.RunFrames(2);
            Assert.Equal(8, PlayerPrefs.GetInt("Chaining"));
        }

        [Fact]
        public void PuttingEnergyIntoHealthRaisesItAndTheCheckpointTakesItOffTheStock()
        {
            // Level 1 with two health points in stock. One purchase should take the stock down to
            // 1 at the next checkpoint.
            PlayerPrefs.SetInt("HorizonLevel", 1);
            PlayerPrefs.SetInt("HealthAvailable", 2);
            var player = World();
            var trade = player.tradeScreen.GetComponent<EnergyTrade2>();
            // Touch places the trade point on the player, so it is lifted 50 units to keep the
            // shop closed until the button row exists. It is moved back onto the player two frames
            // later.
            Touch(player, "TradePoint", size: 4f).transform.position += Vector3.up * 50f;
            // HealthRow holds the Health button, with its Cost child, and an Increment text as its
            // second child, which is read later through GetChild(1).
            var row = new GameObject("HealthRow");
            var button = new GameObject("Health");
            button.transform.SetParent(row.transform, false);
            Example.Placeholders.Blank("Cost", button.transform);
            Example.Placeholders.Blank("Increment", row.transform);
            trade.Buttons.Add(button);
            EngineLoop.RunFrames(2);
            GameObject.Find("TradePoint").transform.position = player.transform.position;
            EngineLoop.RunFrames(2);                                 // the shop opens and reads its stock
            Character3.energyTotal = 25;
            int maxLife = Character3.playerMaxLife;

            // 25 - 10 = 15: here one health point costs 10 energy and raises playerMaxLife by 1,
            // and the increment text reads +1.
            trade.PutEnergy("Health");
            Assert.Equal(15, Character3.energyTotal);
            Assert.Equal(maxLife + 1, Character3.playerMaxLife);
            Assert.Equal("+1", TextOf(row.transform.GetChild(1).gameObject));
            // Jump held for one frame closes the shop and restores a timeScale of 1.
            Input.SetButton("Jump", true);                           // back to the game
            EngineLoop.RunFrames(1);
            Input.SetButton("Jump", false);
            Assert.Equal(1f, Time.timeScale);

            var checkpoint = Touch(player, "CheckPointObject(Clone)", "Checkpoint", 4f);
            checkpoint.transform.position += new Vector3(1f, 0f, 1f);
            EngineLoop.RunFrames(2);
            // The checkpoint commits the trade: the stock of 2 becomes 1 and the remaining 15
            // energy is saved.
            Assert.Equal(1, PlayerPrefs.GetInt("HealthAvailable"));
            Assert.Equal(15, PlayerPrefs.GetInt("EnergyTotal"));
            NoScriptExceptions();
        }

        // ---- Job 30: equip screen and review panels ----

        [Fact]
        public void TheEquipScreenShowsTheButtonsWhoseDescriptionIsSetAndTheReviewsOpen()
        {
            // Only the shield's description is set at load, so at first only its button, at index
            // 2, is shown.
            PlayerPrefs.SetInt("ShieldDescription", 1);
            World();
            var pause = Object.FindObjectOfType<PauseGameScript>();
            // The equip screen is deactivated before EquipScreenScript is added, and four
            // placeholder buttons are given for it to toggle.
            pause.EquipScreen.SetActive(false);
            var equip = pause.EquipScreen.AddComponent<EquipScreenScript>();
            for (int i = 0; i < 4; i++) equip.Buttons.Add(new GameObject("EquipButton" + i));
            EngineLoop.RunFrames(2);

            // Submit held for one frame opens the pause screen with its equip review panel.
            Input.SetButton("Submit", true);
            EngineLoop.RunFrames(1);
            Input.SetButton("Submit", false);
            Assert.True(pause.pauseScreen.activeSelf);
            Assert.True(pause.equipReview.activeSelf);

            pause.EquipReview();
            EngineLoop.RunFrames(1);
            Assert.Equal(new[] { false, false, true, false }, equip.Buttons.Select(b => b.activeSelf));
            PlayerPrefs.SetInt("SpearDescription", 1);   // a spear taken since the load
            // The game is resumed and Submit tapped again to reopen the screen, and the fourth
            // button now shows for the spear.
            pause.ResumeGame();
            Tap("Submit");
            pause.EquipReview();
            Assert.Equal(new[] { false, false, true, true }, equip.Buttons.Select(b => b.activeSelf));

            pause.ShieldReview();
            Assert.StartsWith("Hoplite's Shield", Character3.context);
            // AccretionDiskReview must switch on its own screen on the pause script.
            pause.AccretionDiskReview();
            Assert.True(pause.accretionDiskScreen.activeSelf);
            NoScriptExceptions();
        }

        // ---- Job 32: save, checkpoints, death, restart ----

        [Fact]
        public void ACheckpointSavesAndTheLastDeathReloadsTheSceneThere()
        {
            var player = World();
            EngineLoop.RunFrames(2);
            // 120 energy is held when the checkpoint is reached. That saved value, not the later
            // 500, must come back after the reload.
            Character3.energyTotal = 120;
            var checkpoint = Touch(player, "CheckPointObject(Clone)", "Checkpoint", 4f);
            checkpoint.transform.position += new Vector3(1f, 0f, 1f);
            Vector3 saved = checkpoint.transform.position;
            EngineLoop.RunFrames(2);

            Assert.Equal(1, PlayerPrefs.GetInt("Checkpoint"));
            Assert.Equal(saved, new Vector3(PlayerPrefs.GetFloat("StartPositionX"), PlayerPrefs.GetFloat("StartPositionY"), PlayerPrefs.GetFloat("StartPositionZ")));
            Assert.Equal(120, PlayerPrefs.GetInt("EnergyTotal"));

            Character3.energyTotal = 500;
            Character3.extraLife = 0;                                // no extra life left
            // Touching a Limit-tagged trigger kills the player, and the life total drops to 0.
            Touch(player, "Limit", "Limit", 4f);
            EngineLoop.RunFrames(2);
            Assert.Equal(0, Character3.playerLifeTotal);
            // 2.4 seconds in 0.1 steps gives the death time to reload the scene.
            EngineLoop.RunSeconds(2.4f, 0.1f);

            // A different Character3 instance shows that the scene was reloaded. Energy is back at
            // 120 and x and z match the checkpoint, while y is not compared.
            var reborn = Object.FindObjectOfType<Character3>();
            Assert.NotSame(player, reborn);
            Assert.Equal("Ergosphere", SceneManager.GetActiveScene().name);
            Assert.Equal(120, Character3.energyTotal);
            Assert.Equal(saved.x, reborn.transform.position.x, 3);
            Assert.Equal(saved.z, reborn.transform.position.z, 3);
            Assert.Equal(5, PlayerPrefs.GetInt("ExtraLife"));
            NoScriptExceptions();
        }

        [Fact]
        public void ADeathWithLivesLeftRespawnsInPlaceAndThePauseButtonsRestartOrEndTheRun()
        {
            var player = World();
            EngineLoop.RunFrames(2);
            // With lives left, the death costs one saved life and the same player object stays in
            // the scene.
            int lives = Character3.extraLife;
            Touch(player, "Limit", "Limit", 4f);
            EngineLoop.RunFrames(2);
            Assert.Equal(lives - 1, PlayerPrefs.GetInt("ExtraLife"));
            Assert.Same(player, Object.FindObjectOfType<Character3>());

            var pause = Object.FindObjectOfType<PauseGameScript>();
            // Checkpoint is set to 1 before RestartButton, which must reload the scene with a new
            // player at the x that the assert expects.
            PlayerPrefs.SetInt("Checkpoint", 1);
            pause.RestartButton();
            EngineLoop.RunFrames(1);
            Assert.NotSame(player, Object.FindObjectOfType<Character3>());
            Assert.Equal(1339.4f, Object.FindObjectOfType<Character3>().transform.position.x, 3);

            // ContinueReset must go to MainMenu and reset the checkpoint prefs: Checkpoint back to
            // 0 and StartPositionZ to the value asserted.
            Object.FindObjectOfType<PauseGameScript>().ContinueReset();
            EngineLoop.RunFrames(1);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(0, PlayerPrefs.GetInt("Checkpoint"));
            Assert.Equal(-5544.7f, PlayerPrefs.GetFloat("StartPositionZ"), 3);
            NoScriptExceptions();
        }

        [Fact]
        public void TheLastCheckpointMarksTheGameCompletedOnce()
        {
            var player = World();
            var last = new GameObject("LastCheckpoint");
            var sphere = last.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 4.5f;
            // LastCheckpoint gets a trigger of radius 4.5 and is left at the default position,
            // with no Touch helper involved.
            last.AddComponent<LastCheckpoint>();
            EngineLoop.RunFrames(3);

            Assert.Equal(1, PlayerPrefs.GetInt("Completed"));
            Assert.Equal(1, PlayerPrefs.GetInt("LastMiniGame"));
            Assert.Equal(1, PlayerPrefs.GetInt("Ruin4"));
            Assert.True(Character3.ruin4Saved);
            // Three more frames leave Completed at 1, so completion is not recorded again or
            // counted up.
            EngineLoop.RunFrames(3);
            Assert.Equal(1, PlayerPrefs.GetInt("Completed"));
        }
    }
}
