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
            PlayerPrefs.SetInt("thisVersion", 244);
            var player = Scenes.BuildWorld();
            player.GetComponent<Animator>().Play("Armature|Still");   // the controller's entry state
            EngineLoop.RunFrames(2);
            return player;
        }

        static GameObject Child(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static T Collider<T>(GameObject go, float size, bool trigger) where T : Collider
        {
            var c = go.AddComponent<T>();
            if (c is BoxCollider box) box.size = Vector3.one * size; else if (c is SphereCollider sphere) sphere.radius = size / 2f;
            c.isTrigger = trigger;
            return c;
        }

        static int Clones(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

        // ---- job 19 ----

        static GameObject MineralPrefab()
        {
            var m = new GameObject("Mineral");
            Collider<BoxCollider>(m, 1f, false);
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
            var cliff = new GameObject("Cliff");
            cliff.transform.position = at;
            var go = Child("Pedestal", cliff.transform);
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
            item.transform.position = pedestal.transform.position;
            EngineLoop.RunFrames(4);
        }

        [Fact]
        public void MineralsBroughtToThePedestalCountTheirColourAndUnlockTheWeapon()
        {
            var player = World();
            var mineral = MineralPrefab();
            var weapons = Enumerable.Range(0, 8).Select(i => Placeholders.Prefab("Weapon" + i)).ToList();

            // Cliff 3: four red minerals.
            PlayerPrefs.SetInt("Cliff", 3);
            var red = Pedestal(new Vector3(300f, 0f, 0f), mineral, weapons);
            EngineLoop.RunFrames(2);
            for (int i = 0; i < 4; i++)
            {
                var m = Object.Instantiate(mineral, new Vector3(300f, 0f, 50f), Quaternion.identity);
                EngineLoop.RunFrames(1);
                m.GetComponent<Mineral>().DisableMinerals();
                m.transform.GetChild(3).gameObject.SetActive(true);
                Bring(m, red);
                Assert.Equal(i + 1, PlayerPrefs.GetInt("red"));
            }
            Assert.Equal(1, Clones("Weapon2"));
            Assert.Equal(33, PlayerPrefs.GetInt("StoryPart"));

            // The story screens close; the player picks up a corrupted comet (its screens seen before).
            Character3.TellingStory = false;
            Time.timeScale = 1f;
            Object.Destroy(red.transform.root.gameObject);
            PlayerPrefs.SetInt("Moon", 1);
            PlayerPrefs.SetInt("CorruptedComet", 1);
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
                Collider<SphereCollider>(comet, 1f, false);
                Bring(comet, corrupted);
                Object.Destroy(comet);
            }
            Assert.Equal(4, PlayerPrefs.GetInt("MoonArtifactCorrupted"));

            // A weapon randomizer now offers both unlocked weapons and spawns one of them.
            var randomizer = new GameObject("WeaponRandomizer").AddComponent<WeaponRandomizer>();
            randomizer.Weapons = weapons;
            randomizer.ExtraLife = Placeholders.Prefab("ExtraLife");
            EngineLoop.RunFrames(1);
            Assert.Equal(new[] { weapons[2], weapons[7] }, randomizer.WeaponsAvailable);
            NoScriptExceptions();
        }
        // ---- job 20 ----

        [Fact]
        public void KeysTouchedAndAStarCarriedToThePitOpenItsEyeCatcher()
        {
            var player = World();
            var pit = new GameObject("Pit");
            pit.transform.position = new Vector3(0f, 0f, 150f);
            var puzzle = pit.AddComponent<MonocerosPuzzle>();
            puzzle.EyecatcherSpawner = Child("EyecatcherSpawner", pit.transform);
            puzzle.Eyecatcher = Placeholders.Prefab("Eyecatcher");
            puzzle.Dissolve = Placeholders.Prefab("Dissolve");
            for (int i = 0; i < 4; i++) puzzle.lightEffect.Add(Child("Light" + i, pit.transform));
            pit.AddComponent<PitScript>().EnemyWithKey = Placeholders.Prefab("EnemyWithKey");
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
            Input.SetButton("Meteor", true);
            EngineLoop.RunFrames(1);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
            Assert.Same(star, Character3.ItemPlayerCarry);
            Input.SetAxis("Vertical", 1f);
            for (int i = 0; i < 300 && Character3.monocerosKeys < 3; i++) EngineLoop.RunFrames(1);
            Assert.Equal(3, Character3.monocerosKeys);
            Assert.True(puzzle.lightEffect[2].activeSelf);
            Assert.False(puzzle.lightEffect[3].activeSelf);
            Assert.Equal(0, Clones("Eyecatcher"));

            // Within reach of the pit the star is the fourth key: the eye-catcher spawns and the pit closes.
            for (int i = 0; i < 300 && puzzle != null; i++) EngineLoop.RunFrames(1);
            Input.SetAxis("Vertical", 0f);
            EngineLoop.RunFrames(2);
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
            for (int i = 0; i < 300; i++)
            {
                EngineLoop.RunFrames(1);
                var prompt = Prompts.Select(p => GameObject.Find(p + "(Clone)")).FirstOrDefault(p => p != null);
                if (prompt == null) continue;
                Object.Destroy(prompt);
                if (prompt.name.StartsWith("ButtonUp")) Input.SetAxis("Vertical", 1f);
                if (prompt.name.StartsWith("ButtonDown")) Input.SetAxis("Vertical", -1f);
                if (prompt.name.StartsWith("ButtonLeft")) Input.SetAxis("Horizontal", -1f);
                if (prompt.name.StartsWith("ButtonRight")) Input.SetAxis("Horizontal", 1f);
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
            trial.SpellTrial = true;
            trial.Ruin1 = true;
            trial.Reward = Child("Reward", spot.transform, false);
            trial.Infusable = Child("Infusable", spot.transform, false);
            trial.ButtonUp = Placeholders.Prefab("ButtonUp");
            trial.ButtonDown = Placeholders.Prefab("ButtonDown");
            trial.ButtonLeft = Placeholders.Prefab("ButtonLeft");
            trial.ButtonRight = Placeholders.Prefab("ButtonRight");
            trial.WrongEffect = Placeholders.Prefab("WrongEffect");
            Placeholders.Fill(trial);
            EngineLoop.RunFrames(2);

            // Dash held and Meteor pressed inside the spot's trigger starts the trial.
            Input.SetButton("Dash", true);
            Input.SetButton("Meteor", true);
            EngineLoop.Frame(0.02f);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
            Assert.True(Character3.miniGame);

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
            Assert.Equal(1, Clones("Fire"));
            NoScriptExceptions();
        }
    }
}
