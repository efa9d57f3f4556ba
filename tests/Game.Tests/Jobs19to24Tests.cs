/*
 * Plays out world puzzles in a saved game built by Scenes.BuildWorld: the mineral pedestal and the
 * weapons it unlocks, the Monoceros keys and pit, the spell trial and the wall-breaker quick-time
 * game, the platform marker, the pattern breaker and breakable obstacles. Each scene is put
 * together from plain GameObjects with the Child, Collider and Placeholders helpers. Input is
 * driven through Input's setters and time through EngineLoop. Results are read from Character3's
 * statics, PlayerPrefs and counts of (Clone) objects by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 19-24: mineral pedestal, Monoceros keys and pit, ruin trials, platform puzzle,
    /// pattern breaker, breakable obstacles.</summary>
    public class Jobs19to24Tests : GameTest
    {
        /// <summary>A saved game (no first-launch wipe) in the world the example builds, the player idle at the origin.</summary>
        static Character3 World()
        {
            // The version pref marks a saved game, so prefs set before World survive the build.
            PlayerPrefs.SetInt("thisVersion", 244);
            var player = Scenes.BuildWorld();
            EngineLoop.RunFrames(2);
            return player;
        }

        /// <summary>
        /// Counts active objects named as the given name plus (Clone), the name Unity gives
        /// instantiated copies. FindObjectsOfType does not return inactive ones.
        /// </summary>
        static int Clones(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

        // ---- job 19 ----

        static GameObject MineralPrefab()
        {
            var m = new GameObject("Mineral");
            Collider<BoxCollider>(m, 1f, false);
            // There are eleven children in order: 0 is Activated, 1 to 5 are the colour rings that
            // become Minerals (green, aqua, red, white, yellow), then four more rings and Glow.
            string[] rings = { "Activated", "green", "aqua", "red", "white", "yellow", "Ring6", "Ring7", "Ring8", "Ring9", "Glow" };
            var children = rings.Select(n => Child(n, m.transform, n != "Activated")).ToList();
            var mineral = m.AddComponent<Mineral>();
            mineral.Minerals = children.GetRange(1, 5);
            mineral.Activated = children[0];
            mineral.DetroyEffect = Placeholders.Prefab("MineralBreak");
            return EngineLoop.MakeAsset(m);
        }

        static MineralPuzzle Pedestal(Vector3 at, GameObject mineral, List<GameObject> weapons)
        {
            // The pedestal hangs under a Cliff root at the given spot. The four slot positions and
            // eight weapon spots are its siblings under that root.
            var cliff = new GameObject("Cliff");
            cliff.transform.position = at;
            var go = Child("Pedestal", cliff.transform);
            // This is the 10-unit trigger that items are carried into.
            Collider<BoxCollider>(go, 10f, true);
            var puzzle = go.AddComponent<MineralPuzzle>();
            puzzle.MineralToBring = mineral;
            puzzle.Weapons = weapons;
            for (int i = 0; i < 4; i++) puzzle.Positions.Add(Child("Position" + i, cliff.transform));
            for (int i = 0; i < 8; i++) puzzle.WeaponSpots.Add(Child("WeaponSpot" + i, cliff.transform));
            for (int i = 0; i < 8; i++) puzzle.NewEnemyList.Add(Placeholders.Prefab("NewEnemy" + i));
            return Placeholders.Fill(puzzle);
        }

        /// <summary>Carries the item into the pedestal's trigger and lets it settle.</summary>
        static void Bring(GameObject item, MineralPuzzle pedestal)
        {
            // Placing the item in the trigger and running four frames lets the pedestal take it.
            item.transform.position = pedestal.transform.position;
            EngineLoop.RunFrames(4);
        }

        [Fact]
        public void MineralsBroughtToThePedestalCountTheirColourAndUnlockTheWeapon()
        {
            var player = World();
            var mineral = MineralPrefab();
            // There are eight weapon prefabs. Cliff 3 unlocks weapons[2] and cliff 8 weapons[7],
            // as the clone count and the randomizer check show.
            var weapons = Enumerable.Range(0, 8).Select(i => Placeholders.Prefab("Weapon" + i)).ToList();

            // Cliff 3: four red minerals.
            PlayerPrefs.SetInt("Cliff", 3);
            var red = Pedestal(new Vector3(300f, 0f, 0f), mineral, weapons);
            EngineLoop.RunFrames(2);
            for (int i = 0; i < 4; i++)
            {
                // Each mineral spawns 50 along Z from the pedestal and gets one frame before its
                // rings are set.
                var m = Object.Instantiate(mineral, new Vector3(300f, 0f, 50f), Quaternion.identity);
                EngineLoop.RunFrames(1);
                m.GetComponent<Mineral>().DisableMinerals();
                // All rings are turned off, then child 3, the red ring, is turned on, so the
                // mineral counts as red.
                m.transform.GetChild(3).gameObject.SetActive(true);
                Bring(m, red);
                Assert.Equal(i + 1, PlayerPrefs.GetInt("red"));
            }
            // The fourth mineral unlocks the weapon and moves the story to part 33.
            Assert.Equal(1, Clones("Weapon2"));
            Assert.Equal(33, PlayerPrefs.GetInt("StoryPart"));

            // The story screens close; the player picks up a corrupted comet (its screens seen before).
            Character3.TellingStory = false;
            Time.timeScale = 1f;
            // The first pedestal is removed with its whole cliff so it cannot take the comets
            // brought next.
            Object.Destroy(red.transform.root.gameObject);
            PlayerPrefs.SetInt("Moon", 1);
            PlayerPrefs.SetInt("CorruptedComet", 1);
            // With the Moon and CorruptedComet prefs set, the pickup is tagged Moon and named like
            // a spawned corrupted artifact. Touching it sets hasCorruptedComet.
            var pickup = new GameObject("MoonArtifactCorrupted(Clone)") { tag = "Moon" };
            Collider<SphereCollider>(pickup, 1f, true);
            pickup.transform.position = player.transform.position;
            EngineLoop.RunFrames(4);
            Assert.True(Character3.hasCorruptedComet);

            // Cliff 8: four corrupted artifacts.
            PlayerPrefs.SetInt("Cliff", 8);
            var corrupted = Pedestal(new Vector3(-300f, 0f, 0f), mineral, weapons);
            EngineLoop.RunFrames(2);
            for (int i = 0; i < 4; i++)
            {
                var comet = new GameObject("MoonArtifactCorrupted(Clone)");
                // The comets have plain, non-trigger sphere colliders, and each one lands in the
                // next Positions slot.
                Collider<SphereCollider>(comet, 1f, false);
                Bring(comet, corrupted);
                Assert.Same(corrupted.Positions[i].transform, comet.transform.parent); // the brought comet is slotted
            }
            Assert.Equal(4, PlayerPrefs.GetInt("MoonArtifactCorrupted"));

            // A weapon randomizer now offers both unlocked weapons and spawns one of them.
            var randomizer = new GameObject("WeaponRandomizer").AddComponent<WeaponRandomizer>();
            randomizer.Weapons = weapons;
            randomizer.ExtraLife = Placeholders.Prefab("ExtraLife");
            EngineLoop.RunFrames(1);
            // Both weapons unlocked so far are offered, in index order.
            Assert.Equal(new[] { weapons[2], weapons[7] }, randomizer.WeaponsAvailable);
            NoScriptExceptions();
        }
        // ---- job 20 ----

        [Fact]
        public void KeysTouchedAndAStarCarriedToThePitOpenItsEyeCatcher()
        {
            var player = World();
            var pit = new GameObject("Pit");
            // The pit stands 150 ahead in Z. The keys at Z 25, 50 and 75 lie on the player's path
            // to it, and the star sits 5 ahead.
            pit.transform.position = new Vector3(0f, 0f, 150f);
            var puzzle = pit.AddComponent<MonocerosPuzzle>();
            puzzle.EyecatcherSpawner = Child("EyecatcherSpawner", pit.transform);
            puzzle.Eyecatcher = Placeholders.Prefab("Eyecatcher");
            puzzle.Dissolve = Placeholders.Prefab("Dissolve");
            for (int i = 0; i < 4; i++) puzzle.lightEffect.Add(Child("Light" + i, pit.transform));
            pit.AddComponent<PitScript>().EnemyWithKey = Placeholders.Prefab("EnemyWithKey");
            // The broadcaster gives Character3 the pit's position and sets the Pit flag that is
            // seen after two frames.
            new GameObject("PitBroadcast").AddComponent<BroadcastPitPosition>().Pit = pit;
            for (int i = 1; i <= 3; i++)
            {
                var key = new GameObject("MonocerosKey") { tag = "MonocerosKey" };
                Collider<SphereCollider>(key, 2f, true);
                key.transform.position = new Vector3(0f, 0f, 25f * i);
            }
            var star = new GameObject("StarKey");
            star.AddComponent<InfuseToGrab>();
            star.transform.position = new Vector3(0f, 2f, 5f);
            EngineLoop.RunFrames(2);
            Assert.True(Character3.Pit);
            Assert.Equal(pit.transform.position, Character3.pitPosition);
            Assert.False(puzzle.lightEffect[0].activeSelf);

            // Dash + Meteor grabs the star; the player walks through the keys toward the pit.
            Input.SetButton("Dash", true);
            // Dash and Meteor pressed together on one frame grab the InfuseToGrab star as the
            // carried item.
            Input.SetButton("Meteor", true);
            EngineLoop.RunFrames(1);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
            Assert.Same(star, Character3.ItemPlayerCarry);
            Input.SetAxis("Vertical", 1f);
            // The player walks forward for up to 300 frames, until three keys are counted.
            for (int i = 0; i < 300 && Character3.monocerosKeys < 3; i++) EngineLoop.RunFrames(1);
            Assert.Equal(3, Character3.monocerosKeys);
            Assert.True(puzzle.lightEffect[2].activeSelf);
            // Three keys light the first three lights and leave the fourth off.
            Assert.False(puzzle.lightEffect[3].activeSelf);
            Assert.Equal(0, Clones("Eyecatcher"));

            // Within reach of the pit the star is the fourth key: the eye-catcher spawns and the pit closes.
            for (int i = 0; i < 300 && puzzle != null; i++) EngineLoop.RunFrames(1);
            Input.SetAxis("Vertical", 0f);
            EngineLoop.RunFrames(2);
            // Closing the pit destroys the puzzle and the carried star, spawns one eye-catcher and
            // resets the key count and the Pit flag.
            Assert.True(puzzle == null);
            Assert.True(star == null);
            Assert.Equal(1, Clones("Eyecatcher"));
            Assert.Equal(0, Character3.monocerosKeys);
            Assert.False(Character3.Pit);
            NoScriptExceptions();
        }
        // ---- job 21 ----

        static readonly string[] Prompts = { "ButtonUp", "ButtonDown", "ButtonLeft", "ButtonRight" };

        /// <summary>Waits for the trial's next prompt and presses the direction it shows.</summary>
        static void AnswerPrompt()
        {
            // Polls up to 100 frames of 0.05 s, or 5 s, for any of the four prompt copies. Finding
            // none throws, so a missing prompt fails the test rather than leaving it waiting.
            for (int i = 0; i < 100; i++)
            {
                EngineLoop.RunFrames(1, 0.05f);
                var prompt = Prompts.Select(p => GameObject.Find(p + "(Clone)")).FirstOrDefault(p => p != null);
                if (prompt == null) continue;
                // The prompt is destroyed before it is answered so the next call cannot find it
                // again. Destroy takes effect at the end of the frame, so its name can still be
                // read.
                Object.Destroy(prompt);
                if (prompt.name.StartsWith("ButtonUp")) Input.SetAxis("Vertical", 1f);
                if (prompt.name.StartsWith("ButtonDown")) Input.SetAxis("Vertical", -1f);
                if (prompt.name.StartsWith("ButtonLeft")) Input.SetAxis("Horizontal", -1f);
                if (prompt.name.StartsWith("ButtonRight")) Input.SetAxis("Horizontal", 1f);
                // One frame with the axis held lets the trial read the answer. Both axes are then
                // released, so the next answer starts from zero.
                EngineLoop.RunFrames(1);
                Input.SetAxis("Vertical", 0f);
                Input.SetAxis("Horizontal", 0f);
                return;
            }
            throw new Exception("no prompt shown");
        }

        [Fact]
        public void RuinTrialAnsweredSavesRuin1ActivatesTheRewardAndLightsTheRuinOnTheNextStart()
        {
            World();
            var spot = new GameObject("RuinSpot");
            Collider<BoxCollider>(spot, 6f, true);
            spot.AddComponent<AudioSource>();
            var trial = spot.AddComponent<MiniGameScript>();
            // SpellTrial with Ruin1 makes a trial whose success saves the Ruin1 pref.
            trial.SpellTrial = true;
            trial.Ruin1 = true;
            // Reward and Infusable start inactive under the spot, and success must switch the
            // reward on.
            trial.Reward = Child("Reward", spot.transform, false);
            trial.Infusable = Child("Infusable", spot.transform, false);
            trial.ButtonUp = Placeholders.Prefab("ButtonUp");
            trial.ButtonDown = Placeholders.Prefab("ButtonDown");
            trial.ButtonLeft = Placeholders.Prefab("ButtonLeft");
            trial.ButtonRight = Placeholders.Prefab("ButtonRight");
            trial.WrongEffect = Placeholders.Prefab("WrongEffect");
            Placeholders.Fill(trial);
            EngineLoop.RunFrames(2);

            // Dash held and Meteor pressed inside the spot's trigger starts the trial, also on a
            // frame that has no physics step.
            Input.SetButton("Dash", true);
            Input.SetButton("Meteor", true);
            EngineLoop.Frame(0.005f);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
            Assert.True(Character3.miniGame);

            // Four prompts answered in turn complete the trial.
            for (int i = 0; i < 4; i++) AnswerPrompt();
            EngineLoop.RunFrames(2);
            Assert.Equal(1, PlayerPrefs.GetInt("Ruin1"));
            Assert.True(Character3.ruin1Saved);
            Assert.True(trial.Reward.activeSelf);
            Assert.False(Character3.miniGame);

            // On the next load the ruin's fire starts lit.
            Load("Ergosphere");
            var light = new GameObject("RuinFire").AddComponent<LightUp>();
            light.fire = Placeholders.Prefab("Fire").GetComponent<ParticleSystem>();
            EngineLoop.RunFrames(2);
            Assert.True(light.win1);
            // win1 is set and exactly one Fire copy is spawned.
            Assert.Equal(1, Clones("Fire"));
            NoScriptExceptions();
        }

        /// <summary>MiniGame2 reads its answers by Unity key name ("up", "left", ...).</summary>
        [Fact]
        public void WallBreakerQuickTimeAnsweredWithItsKeyNamesBreaksTheBarrier()
        {
            World();
            var barrier = new GameObject("EnemyBarrier");
            var breaker = Child("WallBreaker", barrier.transform);
            Collider<BoxCollider>(breaker, 6f, true);
            breaker.AddComponent<AudioSource>();
            var game = breaker.AddComponent<MiniGame2>();
            string[] keys = { "up", "left", "right" };
            // ButtonPressed holds the answers as key names and Button holds the matching prompt
            // prefabs, index for index.
            game.ButtonPressed = keys.ToList();
            game.Button = keys.Select(k => Placeholders.Prefab("Prompt-" + k)).ToList();
            game.ToDestroy = barrier;
            game.DestroyEffect = Placeholders.Prefab("BarrierBreak");
            game.EnergyBig = Placeholders.Prefab("EnergyBig");
            // Three frames let the breaker's trigger see the player, who stands inside it at the
            // origin.
            EngineLoop.RunFrames(3);

            // Inside the wall breaker, Dash + Meteor starts the quick-time game, also when pressed
            // on a frame that has no physics step.
            Input.SetButton("Dash", true);
            Input.SetButton("Meteor", true);
            EngineLoop.Frame(0.005f);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
            EngineLoop.Frame(0.02f);                                 // the next physics step takes the press
            Assert.True(Character3.extraMiniGame);

            // Key names map to the arrow keys pressed for each shown prompt.
            var codes = new Dictionary<string, KeyCode> { ["up"] = KeyCode.UpArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow };
            // Four rounds are drawn from three keys, so a prompt may repeat. Single fails unless
            // exactly one prompt is shown in each round.
            for (int i = 0; i < 4; i++)
            {
                EngineLoop.Frame(0.02f);
                string shown = keys.Single(k => GameObject.Find("Prompt-" + k + "(Clone)") != null);
                // Removing the shown prompt keeps the next round's lookup to the new one.
                Object.Destroy(GameObject.Find("Prompt-" + shown + "(Clone)"));
                var key = codes[shown];
                Input.SetKey(key, true);
                EngineLoop.Frame(0.02f);
                Input.SetKey(key, false);
            }
            EngineLoop.RunFrames(2);
            Assert.True(barrier == null);
            // Breaking the barrier destroys ToDestroy and spawns six EnergyBig copies.
            Assert.Equal(6, Clones("EnergyBig"));
            Assert.False(Character3.miniGame);
            NoScriptExceptions();
        }

        // ---- job 22 ----

        [Fact]
        public void PlatformPuzzleMarkerMovesOnAsEachPlatformIsReachedThenRewardsShow()
        {
            World();
            var go = new GameObject("PlatformPuzzle");
            // PlatformPuzzle is not public: the scene holds it like any component, its public fields set.
            var type = typeof(Character3).Assembly.GetType("PlatformPuzzle");
            var puzzle = go.AddComponent(type);
            var platforms = Enumerable.Range(1, 3).Select(i => new GameObject("Platform" + i)).ToList();
            // The platforms stand at (2, 0, 40), (2, 3, 80) and (2, 6, 120).
            for (int i = 0; i < 3; i++) platforms[i].transform.position = new Vector3(2f, 3f * i, 40f * (i + 1));
            var rewards = new List<GameObject> { Child("Reward0", go.transform), Child("Reward1", go.transform) };
            type.GetField("Platforms").SetValue(puzzle, platforms);
            type.GetField("Rewards").SetValue(puzzle, rewards);
            type.GetField("EyeCatcher").SetValue(puzzle, Placeholders.Prefab("EyeCatcher"));
            EngineLoop.RunFrames(2);
            Assert.False(rewards[0].activeSelf);
            var marker = GameObject.Find("EyeCatcher(Clone)");
            // The marker starts 10 above the first platform, at (2, 10, 40).
            Assert.Equal(platforms[0].transform.position + new Vector3(0f, 10f, 0f), marker.transform.position);

            // The player runs along the platforms; the marker goes to each next one in turn.
            var marked = new List<Vector3> { marker.transform.position };
            Input.SetAxis("Vertical", 1f);
            // The player runs forward for up to 400 frames, until the puzzle object switches off,
            // and each new marker position is recorded.
            for (int i = 0; i < 400 && go.activeSelf; i++)
            {
                EngineLoop.RunFrames(1);
                if (marker.transform.position != marked.Last()) marked.Add(marker.transform.position);
            }
            // The recorded positions must be exactly the three platform markers in order, with no
            // stops in between.
            Assert.Equal(platforms.Select(p => p.transform.position + new Vector3(0f, 10f, 0f)), marked);
            Assert.False(go.activeSelf);
            Assert.False(marker.activeSelf);
            // The rewards are shown and detached from the puzzle, so they stay active after it is
            // switched off.
            Assert.True(rewards.All(r => r.activeInHierarchy && r.transform.parent == null));
            NoScriptExceptions();
        }
        // ---- job 23 ----

        [Fact]
        public void PatternBreakerFiresOnARepeatedOrInOrderRoundOfAreasAndNotOnAnotherOne()
        {
            var player = World();
            var breaker = new GameObject("PatternBreaker").AddComponent<PatternBreaker>();
            breaker.PatternBreakerObject = Placeholders.Prefab("Breaker");
            // Index 0 is left empty so area numbers 1 to 4 match the array indices.
            var areas = new Transform[5];
            for (int i = 1; i <= 4; i++)
            {
                var area = new GameObject("Area" + i);
                area.transform.position = new Vector3(30f * i, 0f, 30f);
                Collider<BoxCollider>(area, 6f, true);
                var trigger = area.AddComponent<PatternAreaTrigger>();
                // Each trigger gets the one area flag that matches its number.
                trigger.area1 = i == 1; trigger.area2 = i == 2; trigger.area3 = i == 3; trigger.area4 = i == 4;
                areas[i] = area.transform;
            }
            // The player steps into each area of a round, and back out between them.
            Action<int[]> round = sequence =>
            {
                // The player spends three frames inside an area, then three at the origin, outside
                // every 6-unit area, so each entry counts as a separate visit.
                foreach (int a in sequence)
                {
                    player.transform.position = areas[a].position;
                    EngineLoop.RunFrames(3);
                    player.transform.position = Vector3.zero;
                    EngineLoop.RunFrames(3);
                }
            };
            EngineLoop.RunFrames(2);

            // A first round on its own fires nothing.
            round(new[] { 1, 3, 2, 4 });
            Assert.Equal(0, Clones("Breaker"));
            round(new[] { 1, 3, 2, 4 });
            Assert.Equal(1, Clones("Breaker"));      // a round repeated: one burst
            round(new[] { 2, 4, 1, 3 });
            Assert.Equal(1, Clones("Breaker"));      // another round, not in order: nothing
            round(new[] { 1, 2, 3, 4 });
            Assert.Equal(2, Clones("Breaker"));      // in order
            // A first run of 1, 2, 1, 3 fires nothing, since it neither repeats the round before
            // it nor goes in order.
            round(new[] { 1, 2, 1, 3 });
            Assert.Equal(2, Clones("Breaker"));
            round(new[] { 1, 2, 1, 3 });
            Assert.Equal(6, Clones("Breaker"));      // repeated with a return to an area: four bursts
            NoScriptExceptions();
        }
        // ---- job 24 ----

        [Fact]
        public void SlashOnATargetObstacleBreaksItAndTheBrokenFormRisesIntoPlace()
        {
            // Two spells are owned before the world is built.
            PlayerPrefs.SetInt("AccretionDisk", 1);
            PlayerPrefs.SetInt("ParticleBeam", 1);
            var player = World();
            var slash = new GameObject("slash2") { tag = "PlayerAttack" };
            Collider<BoxCollider>(slash, 2f, true);
            // The slash is a 2-unit trigger tagged PlayerAttack, given to the player as
            // AccretionDisk1b.
            player.AccretionDisk1b = EngineLoop.MakeAsset(slash);

            var prefab = new GameObject("targetObstacle");
            // The obstacle stands at (0, 1, 3), in front of the player at the origin, and its
            // 4-unit collider is solid.
            prefab.transform.position = new Vector3(0f, 1f, 3f);
            Collider<BoxCollider>(prefab, 4f, false);
            var obstacle = prefab.AddComponent<targetObstacle>();
            obstacle.target = Child("target", prefab.transform);
            obstacle.phasingTarget = Child("phasingTarget", prefab.transform);
            // The children come in order: 0 target, 1 phasingTarget, then 2 to 8 the seven broken
            // forms, each inactive and carrying an ObstacleRise.
            var forms = new[] { "hole", "ZigZag1", "ZigZag2", "ZigZagHole1", "ZigZagHole2", "ZigZagPhasing1", "ZigZagPhasing2" }
                .Select(n => { var f = Child(n, prefab.transform, false); f.AddComponent<ObstacleRise>(); return f; }).ToArray();
            obstacle.hole = forms[0]; obstacle.ZigZag1 = forms[1]; obstacle.ZigZag2 = forms[2]; obstacle.ZigZagHole1 = forms[3];
            obstacle.ZigZagHole2 = forms[4]; obstacle.ZigZagPhasing1 = forms[5]; obstacle.ZigZagPhasing2 = forms[6];
            obstacle.targetDissolveEffect = Placeholders.Prefab("TargetDissolve");
            EngineLoop.MakeAsset(prefab);
            var path = new GameObject("Red_targetPath");
            // The copy is placed under a Red_targetPath parent.
            var placed = Object.Instantiate(prefab, path.transform);
            EngineLoop.RunFrames(2);
            var target = placed.transform.GetChild(0).gameObject;
            Assert.True(target.activeSelf);

            // The third hit of the combo (its animation event) lays a slash over the obstacle.
            player.Slash2();
            EngineLoop.RunFrames(4);
            // The hit hides the target, disables the obstacle's collider and spawns one dissolve
            // effect.
            Assert.False(target.activeSelf);
            Assert.False(placed.GetComponent<Collider>().enabled);
            Assert.Equal(1, Clones("TargetDissolve"));
            // Range(2, 7) covers children 2 to 8, the seven forms, and exactly one of them must be
            // active.
            var broken = Enumerable.Range(2, 7).Select(i => placed.transform.GetChild(i).gameObject).Where(f => f.activeSelf).ToList();
            Assert.Single(broken);

            // The broken form comes up from far below, overshoots and settles where the obstacle stands.
            var rise = broken[0].GetComponent<ObstacleRise>();
            Assert.True(broken[0].transform.position.y < -900f);
            float peak = float.MinValue;
            // Steps of 0.05 s run for up to 10 s, until the ObstacleRise component is gone. peak
            // keeps the highest y reached.
            for (int i = 0; i < 200 && rise != null; i++)
            {
                EngineLoop.RunFrames(1, 0.05f);
                peak = Math.Max(peak, broken[0].transform.position.y);
            }
            Assert.True(rise == null);
            // Rising more than 1 above the obstacle is the overshoot. The form must then rest
            // exactly on the obstacle's position.
            Assert.True(peak > placed.transform.position.y + 1f);
            Assert.Equal(placed.transform.position, broken[0].transform.position);
            NoScriptExceptions();
        }
    }
}
