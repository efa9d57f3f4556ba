/*
 * Tests the pause menu and its option toggles, the story box, the HUD and enemy readouts, the
 * challenge keys, the typed cheat, and a set of small generic and debug behaviours. Each test
 * starts in scenes loaded through MainMenu, either the Ergosphere world via World or the Challenge
 * scene reached from the menu. Tests stage state by writing static Character3 fields and
 * PlayerPrefs directly, or by building objects with Make and Trigger. They then step EngineLoop by
 * frames or seconds and read Time.timeScale, PlayerPrefs, UI text, active flags and transforms.
 * Type presses a key for one frame and releases it for another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 31 and 33-38: pause menu and settings, story, HUD, challenge, cheat, generic
    /// behaviours and the debug scripts, in the world the example builds.</summary>
    public class Jobs31And33To38Tests : GameTest
    {
        /// <summary>First launch on the menu (prefs at defaults), then the world scene.</summary>
        static Character3 World()
        {
            Load("MainMenu");
            Load("Ergosphere", 3);
            return Object.FindObjectOfType<Character3>();
        }

        /// <summary>
        /// The release gets its own frame, so repeated letters such as the two T's in STARLIGHT
        /// register as separate presses.
        /// </summary>
        static void Type(KeyCode key)
        {
            Input.SetKey(key, true); EngineLoop.Frame();
            Input.SetKey(key, false); EngineLoop.Frame();
        }


        [Fact]
        public void SubmitPausesResumeGameResumesAndOptionTogglesFlipTheirPrefs()
        {
            World();
            var pause = Object.FindObjectOfType<PauseGameScript>();
            Tap("Submit");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.pauseScreen.activeSelf);

            // In the options panel, ShakeCameraEnabled starts at 1 and BeamShoulderEnabled at 0
            // from the launch defaults; each toggle must flip its own pref, and AutoQteEnabled
            // must end at 1.
            pause.OptionsButton();
            Assert.Equal(1, PlayerPrefs.GetInt("ShakeCameraEnabled"));
            pause.toggleShakeCamera();
            Assert.Equal(0, PlayerPrefs.GetInt("ShakeCameraEnabled"));
            Assert.Equal(0, PlayerPrefs.GetInt("BeamShoulderEnabled"));
            pause.toggleAimCloser();
            Assert.Equal(1, PlayerPrefs.GetInt("BeamShoulderEnabled"));
            pause.toggleAutoQte();
            Assert.Equal(1, PlayerPrefs.GetInt("AutoQteEnabled"));

            pause.ResumeGame();   // out of the options panel, back to the pause menu
            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.pauseScreen.activeSelf);
            // The second ResumeGame needs one frame before timeScale is back to 1 and the pause
            // screen is hidden.
            pause.ResumeGame();
            EngineLoop.Frame();
            Assert.Equal(1f, Time.timeScale);
            Assert.False(pause.pauseScreen.activeSelf);

            // A second of play separates each Submit tap, which must pause and then resume.
            EngineLoop.RunSeconds(1f);
            Tap("Submit");
            Assert.Equal(0f, Time.timeScale);
            EngineLoop.RunSeconds(1f);
            Tap("Submit");                // resumes too, with the scene's on-screen pause button assigned
            Assert.Equal(1f, Time.timeScale);
            NoScriptExceptions();
        }

        [Fact]
        public void StoryPartShowsItsFirstLineAndNextAdvancesThenEndsIt()
        {
            var player = World();
            // GiveStoryBox is given the player before StoryPart is called.
            GiveStoryBox(player);

            // Sixty frames after StoryPart(1), the box must show the first line, the StoryPart
            // pref must be 1 and TellingStory must be set.
            player.StoryPart(1);
            EngineLoop.RunFrames(60);
            var box = Object.FindObjectOfType<ContextScript>();
            Assert.Equal("Horizon: So this is what is left from the expedition", TextOf(box.ContextTextObject));
            Assert.Equal(1, PlayerPrefs.GetInt("StoryPart"));
            Assert.True(Character3.TellingStory);

            // Next must advance the text in the same call, with no frame in between.
            Tap("Next");
            Assert.Equal("Horizon: I must find my way to the Artifacts", TextOf(box.ContextTextObject));
            EngineLoop.RunFrames(30);
            // A second Next plus one frame must destroy the box and clear TellingStory, so part 1
            // ends after two lines here.
            Tap("Next");
            EngineLoop.Frame();
            Assert.True(box == null);
            Assert.False(Character3.TellingStory);
            NoScriptExceptions();
        }

        [Fact]
        public void HudShowsLifeMagicLevelTheTargetsLevelAndAnArrowToIt()
        {
            Load("MainMenu");
            // HorizonLevel is written between the two loads, so the world starts at level 12 while
            // the menu's defaults are still in place.
            PlayerPrefs.SetInt("HorizonLevel", 12);
            Load("Ergosphere", 3);
            var player = Object.FindObjectOfType<Character3>();
            Assert.Equal(12, TextOf(player.LifeBarObject).Length);   // one symbol per 4 of the 50 points
            Assert.Equal(12, TextOf(player.MagicBarObject).Length);
            // The level readout and the static enemyLevel must both follow the pref value of 12.
            Assert.Equal("Lv. 12  |  30 XP", TextOf(player.HorizonLevelObject));
            Assert.Equal(12, Character3.enemyLevel);

            var pause = Object.FindObjectOfType<PauseGameScript>();
            pause.OptionsButton();
            player.NumericHUDToggle.isOn = true;   // the toggle flips, then calls its handler
            // With the toggle on, the bars switch from symbols to numeric text in the form "Health
            // 50 / 50".
            pause.toggleNumericHUD();
            Assert.Equal("Health   50 / 50", TextOf(player.LifeBarObject));
            Assert.Equal("Magic    50 / 50", TextOf(player.MagicBarObject));
            // Two resumes are needed: the first leaves the options panel and the second leaves the
            // pause menu.
            pause.ResumeGame();
            pause.ResumeGame();

            // The enemy readout is built by hand: a panel with a Text child, which EnemyLevelHUD
            // receives as enemyLevelObject.
            var panel = new GameObject("EnemyPanel");
            var label = new GameObject("EnemyLevel");
            label.AddComponent<Text>();
            label.transform.SetParent(panel.transform);
            new GameObject("EnemyLevelHUD").AddComponent<EnemyLevelHUD>().enemyLevelObject = label;
            // EnemyLevelText gets two groups, each with ten children named 0 to 9. For level 12,
            // group 0's child 1 and group 1's child 2 must be active and group 1's child 0
            // inactive, so each group shows one digit.
            var digits = new GameObject("EnemyLevelText");
            for (int group = 0; group < 2; group++)
            {
                var g = new GameObject("Group" + group);
                g.transform.SetParent(digits.transform);
                for (int d = 0; d < 10; d++) new GameObject(d.ToString()).transform.SetParent(g.transform);
            }
            digits.AddComponent<EnemyLevelText>();

            // The enemy is placed 20 units along the camera's forward and added to enemyList. Its
            // name and health are then written to the statics directly.
            var enemy = new GameObject("Fracture");
            enemy.transform.position = player.MainCamera.position + player.MainCamera.forward * 20f;
            Character3.enemyList.Add(enemy);
            Character3.enemyName = "Fracture";      // as the targeted EnemyScript reports itself
            Character3.currentEnemyHealth = 120;
            EngineLoop.RunFrames(20);
            // After 20 frames the label must read "Fracture Lv.12 | 120 HP" and the panel must be
            // active.
            Assert.Equal("Fracture Lv.12 | 120 HP", TextOf(label));
            Assert.True(panel.activeSelf);
            Assert.True(digits.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
            Assert.True(digits.transform.GetChild(1).GetChild(2).gameObject.activeSelf);
            Assert.False(digits.transform.GetChild(1).GetChild(0).gameObject.activeSelf);

            // The arrow prefab gets two children, ToEnemy first and ToStar second; the assertions
            // below index them by that order.
            var arrow = Example.Placeholders.Prefab("Arrow");
            Example.Placeholders.Blank("ToEnemy", arrow.transform);
            Example.Placeholders.Blank("ToStar", arrow.transform);
            player.ArrowGuideToEnemy = EngineLoop.MakeAsset(arrow);
            // Moving the enemy 10 units behind the camera is what must bring the arrow clone into
            // view.
            enemy.transform.position = player.MainCamera.position - player.MainCamera.forward * 10f;
            EngineLoop.RunFrames(3);
            var shown = GameObject.Find("Arrow(Clone)");
            Assert.True(shown.transform.GetChild(0).gameObject.activeSelf);
            // The ToEnemy child must be active, and the arrow's -up must point from the player
            // toward the enemy: a dot product above 0.99 means within about 8 degrees.
            Assert.True(Vector3.Dot(-shown.transform.up, (enemy.transform.position - player.transform.position).normalized) > 0.99f);
            NoScriptExceptions();
        }

        [Fact]
        public void ChallengeKeysAt50RaiseTheDefaultsAndUnlockTheChallenge()
        {
            Load("MainMenu");
            // The menu's challenge button must load the Challenge scene within 3 frames and pause
            // time; Jump then dismisses the rules.
            Object.FindObjectOfType<PauseGameScript>().ChallengeButtonMainMenu();
            EngineLoop.RunFrames(3);
            var player = Object.FindObjectOfType<Character3>();
            Assert.Equal("Challenge", SceneManager.GetActiveScene().name);
            Assert.Equal(0f, Time.timeScale);      // the rules are shown
            Tap("Jump");
            Assert.Equal(1f, Time.timeScale);

            // Starting at 47 keys, the three pickups below bring the count to exactly 50.
            Character3.monocerosKeys = 47;
            // About 2.2 seconds of play must produce three challenge enemies.
            EngineLoop.RunSeconds(2.2f, 0.1f);
            Assert.Equal(3, Character3.ChallengeEnemyList.Count);
            for (int i = 0; i < 3; i++)
            {
                // Each key is a trigger dropped on the player's position and given 3 frames to be
                // collected.
                var key = new GameObject("Key");
                key.tag = "MonocerosKey";
                key.AddComponent<SphereCollider>().isTrigger = true;
                key.transform.position = player.transform.position;
                EngineLoop.RunFrames(3);
            }
            // Reaching 50 must raise the default health and magic to 70, set EnergyTotal to 20000,
            // store Challenge as 1 and pause the game.
            Assert.Equal(50, Character3.monocerosKeys);
            Assert.Equal(70, PlayerPrefs.GetInt("DefaultHealthTotal"));
            Assert.Equal(70, PlayerPrefs.GetInt("DefaultMagicTotal"));
            Assert.Equal(20000, PlayerPrefs.GetInt("EnergyTotal"));
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge"));
            Assert.Equal(0f, Time.timeScale);

            // Jump plus one frame must return to MainMenu, where the challenge button is now
            // active.
            Tap("Jump");
            EngineLoop.Frame();
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.True(Object.FindObjectOfType<PauseGameScript>().ChallengeButton.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void TypingStarlightRefillsThePlayerAndLSpawnsAhead()
        {
            var player = World();
            // Cheat and GenericSpawn share one object, with GenericSpawn given a "Spawned" prefab.
            var spawner = new GameObject("Cheats");
            spawner.AddComponent<Cheat>();
            spawner.AddComponent<GenericSpawn>().ObjectToSpawn = Example.Placeholders.Prefab("Spawned");
            EngineLoop.Frame();
            // Life is lowered to 10 so the refill to playerMaxLife can be seen.
            Character3.playerLifeTotal = 10;

            // The keys spell STARLIGHT. Afterwards starlight must be set, life full, both spells
            // enabled, and a Spawned clone must exist more than 40 units beyond the player's z.
            foreach (var key in new[] { KeyCode.S, KeyCode.T, KeyCode.A, KeyCode.R, KeyCode.L, KeyCode.I, KeyCode.G, KeyCode.H, KeyCode.T })
                Type(key);
            Assert.True(Character3.starlight);
            Assert.Equal(Character3.playerMaxLife, Character3.playerLifeTotal);
            Assert.True(player.accretionDisk && player.particleBeam);
            var spawned = GameObject.Find("Spawned(Clone)");
            Assert.NotNull(spawned);
            Assert.True(spawned.transform.position.z > player.transform.position.z + 40f);
            NoScriptExceptions();
        }

        static GameObject Make(string name, Vector3 position, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            // SetParent with worldPositionStays true keeps the world position just given, so
            // children land at the requested point rather than relative to the parent.
            if (parent != null) go.transform.SetParent(parent, true);
            return go;
        }

        static T Trigger<T>(GameObject go) where T : Component
        {
            // The trigger BoxCollider is added before the behaviour component is attached.
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.AddComponent<T>();
        }

        [Fact]
        public void GenericBehavioursDestroyShowMoveAndTurnTheirObjects()
        {
            var player = World();
            // Objects at away sit 500 units ahead, clear of the player, while objects placed at at
            // overlap the player.
            Vector3 at = player.transform.position, away = at + new Vector3(0f, 0f, 500f);
            PlayerPrefs.SetInt("ShieldDescription", 1);

            // countDown is put into enemyList, and after the first frame it must already be
            // missing from the list.
            var countDown = Make("CountDown", away);
            countDown.AddComponent<DestroyCountDown>().countDown = 0.5f;
            Character3.enemyList.Add(countDown);
            var childless = Make("Childless", away);
            var onlyChild = Make("OnlyChild", away, childless.transform);
            childless.AddComponent<DestroyChildless>();
            var parentless = Make("Parentless", away, Make("Holder", away).transform);
            parentless.AddComponent<DestroyParentless>().delay = 0.1f;
            // The spawner sits 1 unit above away, and its FollowUp clone must appear at the
            // spawner's position.
            var spawner = Make("Spawner", away + Vector3.up);
            var afterSpawn = spawner.AddComponent<DestroyAfterSpawn>();
            afterSpawn.countDown = 0.2f;
            afterSpawn.Spawn = Example.Placeholders.Prefab("FollowUp");
            var pickup = Trigger<DestroyOnPlayerTrigger>(Make("Pickup", at));
            var dissolve = Make("Dissolve", away);
            dissolve.AddComponent<MeshRenderer>().material = new Material();
            dissolve.AddComponent<DissolveMaterialTimer>();
            var hidden = Make("Hidden", away);
            var delayed = Make("Delayed", away).AddComponent<delayToAppear>();
            delayed.delay = 0.3f; delayed.hiddenObject = hidden;
            var reference = Make("Reference", away);
            var alternate = Make("Alternate", away).AddComponent<AlternateActiveState>();
            alternate.ReferenceObject = reference; alternate.ObjectToHide = Make("Alternated", away); alternate.cyclic = true;
            var unparent = Make("Unparent", away, Make("Carrier", away).transform);
            unparent.AddComponent<UnparentScript>().Timer = 0.1f;
            var zeroed = Make("Zeroed", away + Vector3.one, Make("Anchor", away).transform);
            zeroed.AddComponent<PositionZero>();
            var spinner = Make("Spinner", away).AddComponent<RotationScript>();
            // The bobber starts 5 units above playerPosition and must end below it after 45
            // frames.
            var bobber = Make("Bobber", Character3.playerPosition + Vector3.up * 5f).AddComponent<UpDownMovement>();
            var turner = Make("Turner", at + new Vector3(30f, 0f, 30f)).AddComponent<TurnTo>();
            var shaker = Make("Shaker", away).AddComponent<ShakeScript>();
            var shown = Make("Shown", away);
            var reveal = Trigger<ShowOnTrigger>(Make("Reveal", away));
            reveal.objectToShow = shown;
            var sky = new Material { name = "SkyOne" };
            Make("Sky", away).AddComponent<ChangeSkybox>().skyOne = sky;
            var sun = Make("Sun", away);
            sun.transform.rotation = Quaternion.Euler(50f, 30f, 0f);
            sun.AddComponent<ChangeSunScript>();
            // The shield, 3 to the side and 5 up, is set as the carried item and must end facing
            // away from playerPosition.
            var shield = Make("Shield", at + new Vector3(3f, 5f, 0f)).AddComponent<Weapon>();
            Character3.ItemPlayerCarry = shield.gameObject;

            // One frame checks the start-up effects. The hidden and shown objects must begin
            // inactive, zeroed must reach local origin, and the skybox must be set. _SunDirection
            // must equal the sun's forward as a Vector4 with w at 0.
            EngineLoop.Frame();
            Assert.False(hidden.activeSelf);
            Assert.False(shown.activeSelf);
            Assert.Equal(Vector3.zero, zeroed.transform.localPosition);
            Assert.Same(sky, RenderSettings.skybox);
            Assert.Equal((Vector4)sun.transform.forward, Shader.Globals["_SunDirection"]);
            Assert.DoesNotContain(countDown, Character3.enemyList);

            // These changes come before the 45-frame run: the only child is destroyed, parentless
            // is detached, the reference is deactivated and the reveal trigger is moved onto the
            // player.
            Object.Destroy(onlyChild);
            parentless.transform.SetParent(null);
            reference.SetActive(false);
            reveal.transform.position = at;
            EngineLoop.RunFrames(45);
            Assert.True(countDown == null && childless == null && parentless == null && spawner == null && pickup == null);
            Assert.Equal(spawner.transform.position, GameObject.Find("FollowUp(Clone)").transform.position);
            Assert.InRange(dissolve.GetComponent<Renderer>().material.GetFloat("_amount"), 0.5f, 0.7f);
            Assert.True(hidden.activeSelf && shown.activeSelf && alternate.ObjectToHide.activeSelf);
            Assert.Null(unparent.transform.parent);
            Assert.NotEqual(Quaternion.identity, spinner.transform.rotation);
            Assert.True(bobber.transform.position.y < Character3.playerPosition.y);
            Assert.True(Vector3.Dot(turner.transform.forward, (Character3.playerPosition - turner.transform.position).normalized) > 0.99f);
            // The shaker must have moved, but by at most 1 unit from away.
            Assert.InRange(Vector3.Distance(shaker.transform.position, away), 0.0001f, 1f);
            Assert.True(Vector3.Dot(shield.transform.forward, (shield.transform.position - Character3.playerPosition).normalized) > 0.99f);
            // Reactivating the reference must hide ObjectToHide again within one frame.
            reference.SetActive(true);
            EngineLoop.Frame();
            Assert.False(alternate.ObjectToHide.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void DebugScriptsLogSpawnAndRotateWhatTheyCompute()
        {
            var player = World();
            // Everything is built 200 units up and 300 ahead so it stays clear of the scene.
            Vector3 high = player.transform.position + new Vector3(0f, 200f, 300f);

            // The probe's overlap must log Crate, 6 units away, and never FarCrate, 30 units away.
            Make("Probe", high).AddComponent<SphereOverlapTest1>();
            Make("Crate", high + new Vector3(6f, 0f, 0f)).AddComponent<BoxCollider>();
            Make("FarCrate", high + new Vector3(30f, 0f, 0f)).AddComponent<BoxCollider>();
            // VectorTest1's Effect clones must sit at its own position, at playerPosition and at
            // the midpoint of the two, in that order.
            var vectors = Make("Vectors", high).AddComponent<VectorTest1>();
            vectors.Effect = EngineLoop.MakeAsset(new GameObject("Effect"));
            var timed = Make("Timed", high).AddComponent<rotationTest>();
            timed.y = 90f;
            // The shard test must create 1000 Shard clones whose x values give min 0, smallest
            // positive 100 and max 1098.
            var shards = Make("Shards", high).AddComponent<testPerformShards>();
            shards.shard = EngineLoop.MakeAsset(new GameObject("Shard"));
            var taps = Make("Taps", high).AddComponent<DoubleTapTest>();
            var tapType = typeof(DoubleTapTest);
            // The private ready flag of DoubleTapTest is read through reflection.
            bool Ready() => (bool)tapType.GetField("ready", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(taps);

            EngineLoop.Frame();
            Assert.Contains(Debug.Logs, l => l.StartsWith("hitCollider: Crate (") && l.EndsWith("total: UnityEngine.Collider[]"));
            Assert.DoesNotContain(Debug.Logs, l => l.Contains("FarCrate"));
            var effects = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Effect(Clone)").Select(t => t.position).ToList();
            Assert.Equal(new[] { high, Character3.playerPosition, (high + Character3.playerPosition) / 2f }, effects);
            var shardXs = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Shard(Clone)").Select(t => t.position.x).ToList();
            Assert.Equal(1000, shardXs.Count);
            Assert.Equal(new[] { 0f, 100f, 1098f }, new[] { shardXs.Min(), shardXs.Where(x => x > 0f).Min(), shardXs.Max() });
            // The shard, effect and Vectors objects are destroyed before the tap checks run.
            foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.name == "Shard(Clone)" || t.name == "Effect(Clone)" || t.name == "Vectors"))
                Object.Destroy(t.gameObject);

            // One Horizontal tap, down for a frame and up for a frame, must set ready; after 2.1
            // seconds it must be clear again.
            Input.SetAxis("Horizontal", 1f); EngineLoop.Frame();
            Input.SetAxis("Horizontal", 0f); EngineLoop.Frame();
            Assert.True(Ready());
            EngineLoop.RunSeconds(2.1f, 0.05f);
            Assert.False(Ready());
            // rotationTest with y = 90 must leave the object's forward at Vector3.right, within
            // 0.001.
            Assert.True(Vector3.Distance(Vector3.right, timed.transform.forward) < 0.001f);
            NoScriptExceptions();
        }
    }
}
