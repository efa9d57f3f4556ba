/*
 * Runs the puzzle and terrain pieces through what a player would do: slashes, the Dash+Meteor
 * infusion, held spell buttons, story input and elapsed time. Static helpers build each piece from
 * named children, placeholder prefabs and reflection on public fields, so the scripts see the
 * field names they look for. Results are read mostly by counting active clones by name, by
 * comparing positions, and by reading static fields on Character3 and the other scripts. Tests
 * step frames with set delta times, so the seconds in the test names match RunSeconds calls and
 * frame counts, and each ends with NoScriptExceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The puzzle pieces of jobs 19-24 and the generated terrain pieces of job 26, run from their
    /// entries.</summary>
    public class PuzzleAndTerrainPiecesTests : WorldTest
    {
        /// <summary>
        /// Finds objects named name + "(Clone)". FindObjectsOfType skips inactive objects, so a
        /// hidden clone is not counted.
        /// </summary>
        static GameObject[] Clones(string name) =>
            Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();

        /// <summary>Dash and Meteor pressed together, on a frame with a physics step.</summary>
        static void DashAndMeteor()
        {
            // Both buttons are released straight after this frame, so they are held for exactly
            // one frame.
            Input.SetButton("Dash", true);
            Input.SetButton("Meteor", true);
            EngineLoop.Frame(0.04f);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
        }

        /// <summary>The disk of the combo's second hit: a PlayerAttack trigger held ahead of the player.</summary>
        static void GiveSlash(Character3 player)
        {
            // The 12-unit trigger sphere and the 0.05 s countdown make each disk a brief, wide
            // hit. MakeAsset turns it into the object that Slash2 clones.
            var slash = Placeholders.Blank("AccretionDisk1b");
            slash.tag = "PlayerAttack";
            Collider<SphereCollider>(slash, 12f, true);
            Placeholders.Fill(slash.AddComponent<AccretionDiskAttack>());
            slash.AddComponent<DestroyCountDown>().countDown = 0.05f;
            player.AccretionDisk1b = EngineLoop.MakeAsset(slash);
        }

        /// <summary>The Infusion object: the player's wide trigger, shown for a second by Dash+Meteor.</summary>
        static void GiveInfusion(Character3 player, float size)
        {
            // The infusion stays on the player as an inactive PlayerAttack trigger. Its size sets
            // the local scale and so its reach: 50 in the mine test and 10 in the tile test.
            player.Infusion.tag = "PlayerAttack";
            player.Infusion.transform.SetParent(player.transform, false);
            player.Infusion.AddComponent<SphereCollider>().isTrigger = true;
            player.Infusion.transform.localScale = Vector3.one * size;
            player.Infusion.SetActive(false);
        }

        // ---- job 19: Mine, MineralConversor ----

        static readonly string[] Colours = { "green", "aqua", "red", "white", "yellow" };

        /// <summary>The mineral prefab: its rings (one colour shown at random), the glow, and the grab script.</summary>
        static GameObject MineralPrefab()
        {
            var m = new GameObject("Mineral");
            Collider<BoxCollider>(m, 1f, false);
            // Children come in this order: Activated, the five colour names, Ring6 to Ring9, and
            // Glow. The third Child argument is false only for Activated. The colour names are
            // also used for the comet prefabs, as Comet-<colour>.
            var names = new[] { "Activated" }.Concat(Colours).Concat(new[] { "Ring6", "Ring7", "Ring8", "Ring9", "Glow" });
            var children = names.Select(n => Child(n, m.transform, n != "Activated")).ToList();
            var mineral = m.AddComponent<Mineral>();
            // Indices 1 to 5 are the five colour rings and index 0 is Activated. The extra rings
            // and Glow are assigned to no field.
            mineral.Minerals = children.GetRange(1, 5);
            mineral.Activated = children[0];
            mineral.DetroyEffect = Placeholders.Prefab("MineralBreak");
            m.AddComponent<InfuseToGrab>();
            return EngineLoop.MakeAsset(m);
        }

        [Fact]
        public void Job19_TenSlashesOnAMineDropAMineralThatTheConversorTurnsIntoTheCometOfItsColour()
        {
            var player = World();
            GiveSlash(player);
            GiveInfusion(player, 50f);
            Vector3 start = player.transform.position;
            var rock = new GameObject("MineRock");
            // The mine rock sits 12 ahead, with its mineral spawn point 6 along x and 1 up from
            // the rock.
            rock.transform.position = start + new Vector3(0f, 0f, 12f);
            Collider<BoxCollider>(rock, 2f, false);
            var mine = rock.AddComponent<Mine>();
            mine.Shards = Placeholders.Prefab("MineShards");
            mine.mineralSpawnPoint = Child("MineralSpawnPoint", rock.transform);
            mine.mineralSpawnPoint.transform.localPosition = new Vector3(6f, 1f, 0f);
            mine.Mineral = MineralPrefab();

            // The conversor is an 8-unit trigger box 300 ahead. Its mineral spot is 2 above it and
            // its spawner spot 6 above it.
            var conversor = new GameObject("MineralConversor");
            conversor.transform.position = start + new Vector3(0f, 0f, 300f);
            Collider<BoxCollider>(conversor, 8f, true);
            var script = conversor.AddComponent<MineralConversor>();
            script.MineralSpot = Child("MineralSpot", null);
            script.MineralSpot.transform.position = conversor.transform.position + new Vector3(0f, 2f, 0f);
            script.SpawnerSpot = Child("SpawnerSpot", null);
            script.SpawnerSpot.transform.position = conversor.transform.position + new Vector3(0f, 6f, 0f);
            script.MineralConvertedEffect = Placeholders.Prefab("Converted");
            script.CometBoxes = Colours.Select(c => Placeholders.Prefab("Comet-" + c)).ToList();
            script.convertMineralToComet = true;
            EngineLoop.RunFrames(2);

            void Slash() { player.Slash2(); EngineLoop.RunFrames(6); }
            // Nine slashes each leave a shard effect but no mineral; the tenth slash drops it.
            for (int i = 0; i < 9; i++) Slash();
            Assert.Equal(9, Clones("MineShards").Length);
            Assert.Empty(Clones("Mineral"));
            Slash();
            var mineral = Assert.Single(Clones("Mineral"));
            Near(mine.mineralSpawnPoint.transform.position, mineral.transform.position);
            // The mineral faces from the rock toward the player's position.
            Near((Character3.playerPosition - rock.transform.position).normalized, mineral.transform.forward);
            Slash();   // ignored while the mineral is out
            Assert.Equal(10, Clones("MineShards").Length);
            // Single also proves that exactly one colour ring is shown.
            string colour = Colours.Single(c => mineral.transform.Find(c).gameObject.activeSelf);

            // Dash+Meteor grabs the mineral; the player carries it into the conversor, which keeps it.
            DashMeteor();
            // Seventy frames after Dash+Meteor, the mineral is the item the player carries.
            EngineLoop.RunFrames(70);
            Assert.Same(mineral, Character3.ItemPlayerCarry);
            // The player is placed so that the carried mineral, kept at the same offset from the
            // player, ends up at the conversor's centre.
            Vector3 held = mineral.transform.position - player.transform.position;
            player.transform.position = conversor.transform.position - held;
            EngineLoop.RunFrames(3);
            // Both Mineral and InfuseToGrab must be gone from the kept mineral. The ?? falls
            // through to InfuseToGrab only when Mineral is not found.
            Assert.Null(mineral.GetComponent<Mineral>() ?? (Component)mineral.GetComponent<InfuseToGrab>());
            Vector3 kept = mineral.transform.position;
            // Walking 5 away leaves the mineral where the conversor holds it, and no comet has
            // been made yet.
            player.transform.position += new Vector3(0f, 0f, -5f);
            EngineLoop.RunFrames(3);
            Assert.Equal(kept, mineral.transform.position);
            Assert.Empty(Clones("Comet-" + colour));

            // The infusion touching the conversor turns the mineral into the comet of its colour.
            DashMeteor();
            // A second Dash+Meteor within the conversor's reach destroys the mineral within two
            // frames.
            EngineLoop.RunFrames(2);
            Assert.True(mineral == null);
            // There must be exactly one comet across all colours, and its name must match the ring
            // that was shown.
            var comet = Assert.Single(Colours.SelectMany(c => Clones("Comet-" + c)));   // the mineral's colour
            Assert.Equal("Comet-" + colour + "(Clone)", comet.name);
            Near(script.SpawnerSpot.transform.position, comet.transform.position);
            Assert.Single(Clones("Converted"));

            // With the mineral gone, the mine counts hits again.
            player.transform.position = start;
            // Back at the start with the mineral gone, one more slash adds an eleventh shard
            // effect.
            EngineLoop.RunFrames(3);
            Slash();
            Assert.Equal(11, Clones("MineShards").Length);
            NoScriptExceptions();
        }

        // ---- job 20: MonocerosPuzzleSpawner, ChangeMonocerosDescriptionScript, MonocerosAsterismOnStory ----

        [Fact]
        public void Job20_TheKeyPuzzleSendsOneCarrierAtATimeToAKeySpotAndClearsUpAfterTheFourthKey()
        {
            var player = World();
            Vector3 start = player.transform.position;
            // The key spot carries MonocerosKeyScript from creation and stands 60 along x and 120
            // ahead of the start.
            var spot = new GameObject("KeySpot", typeof(MonocerosKeyScript));
            spot.transform.position = start + new Vector3(60f, 0f, 120f);
            var spawner = new GameObject("MonocerosPuzzleSpawner").AddComponent<MonocerosPuzzleSpawner>();
            spawner.transform.position = start + new Vector3(0f, 0f, 100f);
            // The carrier prefab comes from EnemyWorld and is renamed, so its clones can be
            // counted as EnemyWithKey.
            var carrier = EnemyWorld.EnemyPrefab();
            carrier.name = "EnemyWithKey";
            spawner.EnemyWithKey = carrier;

            // There is no carrier at 6.5 s and one by 7.5 s, found within 1 unit of the key spot.
            EngineLoop.RunSeconds(6.5f, 0.05f);
            Assert.Empty(Clones("EnemyWithKey"));
            EngineLoop.RunSeconds(1f, 0.05f);
            var first = Assert.Single(Clones("EnemyWithKey"));
            Near(spot.transform.position, first.transform.position, 1f);

            // The player moves on; no second carrier while the first is out.
            player.transform.position = start + new Vector3(0f, 0f, -30f);
            // Eight more seconds with the player moved 30 back still leave a single carrier.
            EngineLoop.RunSeconds(8f, 0.05f);
            Assert.Single(Clones("EnemyWithKey"));

            // Four keys picked up: five seconds later the carriers and the spawner are gone.
            for (int i = 0; i < 4; i++) Thing("MonocerosKey", player.transform.position, "MonocerosKey", 1f);
            // At 4.5 s the count is 4 but the spawner and carrier remain. By 5.5 s both are
            // destroyed and RuinSpawner.RespawnKeySpots is empty.
            EngineLoop.RunSeconds(4.5f, 0.05f);
            Assert.Equal(4, Character3.monocerosKeys);
            Assert.True(spawner != null && first != null);
            EngineLoop.RunSeconds(1f, 0.05f);
            Assert.True(spawner == null);
            Assert.True(first == null);
            Assert.Empty(RuinSpawner.RespawnKeySpots);
            NoScriptExceptions();
        }

        [Fact]
        public void Job20_DuringThePitTheDescriptionTellsOfItAndTheStorysSpikesShowTheMonocerosAsterism()
        {
            var player = World();
            // The pit is placed 1000 ahead. Two frames are enough for Character3.Pit to be set and
            // for the asterism's renderer to be off.
            var pit = new GameObject("Pit").AddComponent<PitScript>();
            pit.transform.position = player.transform.position + new Vector3(0f, 0f, 1000f);
            // The description panel starts inactive, with Text1 shown and Text2 hidden. Enabling
            // it while Pit is set swaps the two.
            var panel = Child("MonocerosDescription", null, false);
            var description = panel.AddComponent<ChangeMonocerosDescriptionScript>();
            description.mainText1 = Child("Text1", panel.transform);
            description.mainText2 = Child("Text2", panel.transform, false);
            var asterism = Placeholders.Blank("MonocerosAsterism");
            asterism.AddComponent<MonocerosAsterismOnStory>();
            var render = asterism.GetComponent<Renderer>();
            EngineLoop.RunFrames(2);
            Assert.True(Character3.Pit);
            Assert.False(render.enabled);
            panel.SetActive(true);
            EngineLoop.Frame();
            Assert.True(!description.mainText1.activeSelf && description.mainText2.activeSelf);

            // Story part 29: its third line ("Are you alri...") brings the spikes; the asterism shows
            // while the story is told.
            GiveStoryBox(player);
            player.StoryPart(29);
            // Sixty frames let the story open. The first Next leaves the asterism hidden, the
            // second sets ContextScript.spikes and shows it, and Cancel hides it again.
            EngineLoop.RunFrames(60);
            Press("Next");
            EngineLoop.RunFrames(40);
            Assert.False(render.enabled);
            Press("Next");
            EngineLoop.Frame();
            Assert.True(ContextScript.spikes);
            Assert.True(render.enabled);
            Press("Cancel");
            EngineLoop.Frame();
            Assert.False(render.enabled);
            NoScriptExceptions();
        }

        // ---- job 21: MainArtifact, TorchMiniGame, RuinLight, PillarStatue, DestroyOnButtonRelease ----

        static readonly string[] Prompts = { "ButtonUp", "ButtonDown", "ButtonLeft", "ButtonRight" };

        /// <summary>
        /// Lists every active prompt clone of the four directions.
        /// </summary>
        static GameObject[] PromptsShown() => Prompts.SelectMany(Clones).ToArray();

        /// <summary>Waits for the trial's next prompt and pushes the direction it shows.</summary>
        static void AnswerNextPrompt(HashSet<GameObject> seen)
        {
            // Polls up to 100 frames of 0.05 s, five seconds in all, for a prompt not already in
            // seen, and throws if none appears.
            for (int i = 0; i < 100; i++)
            {
                EngineLoop.RunFrames(1, 0.05f);
                var prompt = PromptsShown().FirstOrDefault(p => !seen.Contains(p));
                if (prompt == null) continue;
                // Recording the prompt in seen keeps a prompt that lingers for a frame from being
                // answered twice.
                seen.Add(prompt);
                // Up and Down map to the Vertical axis, and Left and Right to Horizontal. Up and
                // Right push +1, Down and Left push -1, for one frame.
                string axis = prompt.name.StartsWith("ButtonUp") || prompt.name.StartsWith("ButtonDown") ? "Vertical" : "Horizontal";
                Input.SetAxis(axis, prompt.name.StartsWith("ButtonUp") || prompt.name.StartsWith("ButtonRight") ? 1f : -1f);
                EngineLoop.RunFrames(1);
                Input.SetAxis(axis, 0f);
                return;
            }
            throw new System.Exception("no prompt shown");
        }

        static MainArtifact Artifact(string name, bool ruin2, bool lastRuin)
        {
            var artifact = new GameObject(name).AddComponent<MainArtifact>();
            artifact.Ruin2 = ruin2;
            artifact.lastRuin = lastRuin;
            artifact.TransitionScreen = Placeholders.Prefab("TransitionScreen");
            // Each part is assigned by reflection to the public field of the same name. The Child
            // flag is true only for Decoder.
            foreach (var part in new[] { "activatedEffect", "floatingObjects", "HiddenObject", "Decoder" })
                typeof(MainArtifact).GetField(part).SetValue(artifact, Child(part, artifact.transform, part == "Decoder"));
            return artifact;
        }

        [Fact]
        public void Job21_TheLastRuinsTrialLightsItsArtifactRestartsTheWorldAndTheRuinsShowAllFourOnReload()
        {
            // Ruins 1, 3 and 4 are saved as done, so completing this trial fills the set.
            var player = World(("Ruin1", 1), ("Ruin3", 1), ("Ruin4", 1));
            var spot = new GameObject("RuinSpot");
            spot.transform.position = player.transform.position;
            Collider<BoxCollider>(spot, 6f, true);
            spot.AddComponent<AudioSource>();
            var trial = spot.AddComponent<MiniGameScript>();
            trial.SpellTrial = true;
            trial.Ruin2 = true;
            // Each prompt prefab gets DestroyOnButtonRelease with destroyWithMiniGameFail set, and
            // is assigned by reflection to the MiniGameScript field named after it.
            trial.Infusable = Child("Infusable", spot.transform, false);
            foreach (var name in Prompts)
            {
                var prompt = Placeholders.Blank(name);
                prompt.AddComponent<DestroyOnButtonRelease>().destroyWithMiniGameFail = true;
                typeof(MiniGameScript).GetField(name).SetValue(trial, EngineLoop.MakeAsset(prompt));
            }
            Placeholders.Fill(trial);
            var artifact = Artifact("Ruin2Artifact", true, false);
            var last = Artifact("LastRuinArtifact", false, true);
            EngineLoop.RunFrames(2);
            // After two frames the Ruin2 artifact shows none of its decoder, effect or hidden
            // object, and the last ruin's floating objects are hidden.
            Assert.False(artifact.Decoder.activeSelf || artifact.activatedEffect.activeSelf || artifact.HiddenObject.activeSelf);
            Assert.False(last.floatingObjects.activeSelf);

            // Dash + Meteor in the spot starts the trial; its artifact shows the decoder while it runs.
            DashAndMeteor();
            var seen = new HashSet<GameObject>();
            // Four prompts answered in turn complete the trial, and the decoder shows after the
            // first one.
            AnswerNextPrompt(seen);
            Assert.True(artifact.Decoder.activeSelf);
            for (int i = 0; i < 3; i++) AnswerNextPrompt(seen);
            EngineLoop.RunFrames(2);
            // Completion saves Ruin2 as 1, removes the prompts, swaps the decoder for the
            // activated effect and hidden object, shows the last ruin's floating objects, and
            // spawns a transition.
            Assert.Equal(1, PlayerPrefs.GetInt("Ruin2"));
            Assert.Empty(PromptsShown());          // the prompts go when the trial ends
            Assert.False(artifact.Decoder.activeSelf);
            Assert.True(artifact.activatedEffect.activeSelf && artifact.HiddenObject.activeSelf);
            Assert.True(last.floatingObjects.activeSelf);
            Assert.NotEmpty(Clones("TransitionScreen"));

            // Two seconds on, the world restarts.
            EngineLoop.RunSeconds(2.2f, 0.02f);
            // After 2.2 s the ruin spot has been destroyed and StartPositionX has been saved as
            // 1339.4.
            Assert.True(spot == null);
            Assert.Equal(1339.4f, PlayerPrefs.GetFloat("StartPositionX"));
            EngineLoop.RunFrames(2);

            // The reloaded ruins: the restored artifact without a new transition, lights, statue and torch.
            artifact = Artifact("Ruin2Artifact", true, false);
            var light2 = new GameObject("Ruin2Light").AddComponent<RuinLight>();
            var light3 = new GameObject("Ruin3Light").AddComponent<RuinLight>();
            light2.ruin2Related = light3.ruin3Related = true;
            light2.LightObject = Child("Light", light2.transform, false);
            light3.LightObject = Child("Light", light3.transform);
            var statue = new GameObject("PillarStatue").AddComponent<PillarStatue>();
            var statues = new[] { "EarthPony", "Pegasus", "Unicorn", "Alicorn" }.Select(n => Child(n, statue.transform)).ToArray();
            statue.EarthPony = statues[0]; statue.Pegasus = statues[1]; statue.Unicorn = statues[2]; statue.Alicorn = statues[3];
            var torch = new GameObject("RuinTorch").AddComponent<TorchMiniGame>();
            torch.ruinMiniGame = true;
            torch.Fire = Child("Fire", torch.transform);
            torch.HideObject = Child("HideObject", torch.transform, false);
            // After three frames: the artifact is lit without a new transition, the Ruin2 light
            // turns on, the Ruin3 light turns off, the statue shows its Alicorn child alone, and
            // the torch shows its fire and hidden object.
            EngineLoop.RunFrames(3, 0.02f);
            Assert.True(artifact.activatedEffect.activeSelf && artifact.HiddenObject.activeSelf);
            Assert.Empty(Clones("TransitionScreen"));
            Assert.True(light2.LightObject.activeSelf);
            Assert.False(light3.LightObject.activeSelf);
            Assert.Equal(new[] { false, false, false, true }, statues.Select(s => s.activeSelf));
            Assert.True(torch.Fire.activeSelf && torch.HideObject.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void Job21_ThePlayersBeamLightsATorchAndGoesWhenSpell2IsReleased()
        {
            // The world is saved with ParticleBeam set to 3. Particles builds a tagged object with
            // particle collision on and a 2-unit sphere collider.
            var player = World(("ParticleBeam", 3));
            GameObject Particles(string name, string tag)
            {
                var go = Placeholders.Blank(name);
                go.tag = tag;
                go.GetComponent<ParticleSystem>().collision.enabled = true;
                go.AddComponent<SphereCollider>().radius = 2f;
                return go;
            }
            var beam = Particles("Beam1", "PlayerAttack");
            beam.AddComponent<DestroyOnButtonRelease>();
            player.Beam1 = EngineLoop.MakeAsset(beam);
            TorchMiniGame Torch(string name, Vector3 at)
            {
                var torch = new GameObject(name).AddComponent<TorchMiniGame>();
                torch.transform.position = at;
                Collider<BoxCollider>(torch.gameObject, 1f, false);
                torch.Fire = Child("Fire", torch.transform);
                torch.HideObject = Child("HideObject", torch.transform, false);
                return torch;
            }
            // The lit torch stands 2 ahead of the spell point. The other torch is 500 along x with
            // an Enemy-tagged particle object on it, and must stay unlit.
            Vector3 ahead = player.spellPoint.transform.position + player.transform.forward * 2f;
            var lit = Torch("Torch", ahead);
            var other = Torch("OtherTorch", ahead + new Vector3(500f, 0f, 0f));
            Particles("EnemyBeam", "Enemy").transform.position = other.transform.position;
            EngineLoop.RunFrames(10);
            Assert.False(lit.Fire.activeSelf || other.Fire.activeSelf);

            // Holding Spell2 for five frames fires one Beam1 clone, which lights the near torch.
            Input.SetButton("Spell2", true);
            EngineLoop.RunFrames(5);
            Assert.Single(Clones("Beam1"));
            Assert.True(lit.Fire.activeSelf && lit.HideObject.activeSelf);
            // Two frames after Spell2 is released the beam is gone, yet the torch stays lit.
            Input.SetButton("Spell2", false);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Empty(Clones("Beam1"));
            Assert.True(lit.Fire.activeSelf);
            Assert.False(other.Fire.activeSelf);
            NoScriptExceptions();
        }

        // ---- job 22: MovablePlatform ----

        [Fact]
        public void Job22_AStarSetInItsSlotRaisesThePlatformAndTakenAwayLowersItAgain()
        {
            var player = World();
            Vector3 start = player.transform.position;
            var platform = new GameObject("MovablePlatform").AddComponent<MovablePlatform>();
            // The platform starts 1 below and 80 ahead. OnStarPlaced is wired to raise it to 20
            // above that height, and OnStarRemoved to reset it.
            Vector3 low = start + new Vector3(0f, -1f, 80f);
            platform.transform.position = low;
            // The star slot's events are wired in the scene to the platform's height setters.
            var slot = new GameObject("StarSlotTrigger");
            // The slot sits 40 ahead. StarTrigger is added by type name, and its StarSlot and
            // StarRefill fields are set by reflection.
            slot.transform.position = start + new Vector3(0f, 0f, 40f);
            var trigger = Add(slot, "StarTrigger");
            trigger.GetType().GetField("StarSlot").SetValue(trigger, slot);
            var refill = Placeholders.Blank("StarRefill");
            refill.AddComponent<InfuseToGrab>();
            trigger.GetType().GetField("StarRefill").SetValue(trigger, EngineLoop.MakeAsset(refill));
            Placeholders.Fill(trigger);
            Wire(trigger, "OnStarPlaced", platform, "SetPlatformHeight", low.y + 20f);
            Wire(trigger, "OnStarRemoved", platform, "ResetPlatformHeight");
            var star = new GameObject("StarKey");
            star.AddComponent<InfuseToGrab>();
            // The star is 5 ahead and 2 up, and thirty frames leave the platform at its starting
            // position.
            star.transform.position = start + new Vector3(0f, 2f, 5f);
            EngineLoop.RunFrames(30);
            Assert.Equal(low, platform.transform.position);

            // The carried star comes within reach of the slot: the platform glides up, slowing as it nears.
            DashMeteor();
            // After Dash+Meteor the star object is destroyed within three frames.
            EngineLoop.RunFrames(3);
            Assert.True(star == null);
            EngineLoop.RunSeconds(1f);
            // After 1 s the platform has risen 10 to 15 of its 20 units. After 6 s it is within
            // 0.2 of the top, with x and z unchanged, so it slows as it nears the height.
            Assert.InRange(platform.transform.position.y - low.y, 10f, 15f);
            EngineLoop.RunSeconds(5f);
            Assert.InRange(platform.transform.position.y - low.y, 19.8f, 20f);
            Assert.Equal((low.x, low.z), (platform.transform.position.x, platform.transform.position.z));

            // The star is grabbed again and carried off: the platform goes back down.
            player.transform.position = slot.transform.position;
            // The player stands on the slot for 70 frames, takes the star back with Dash+Meteor,
            // and is moved 100 behind the start. Eight seconds then bring the platform to within
            // 0.1 above its low height.
            EngineLoop.RunFrames(70);
            DashMeteor();
            player.transform.position = start + new Vector3(0f, 0f, -100f);
            EngineLoop.RunSeconds(8f);
            Assert.InRange(platform.transform.position.y, low.y, low.y + 0.1f);
            NoScriptExceptions();
        }

        // ---- job 24: PathFrontPillars ----

        static PathFrontPillars Pillars(Vector3 at, Transform path)
        {
            // The pillars object hangs under path, with a 10-unit trigger box.
            var go = new GameObject("PathFrontPillars");
            go.transform.SetParent(path, false);
            go.transform.position = at;
            Collider<BoxCollider>(go, 10f, true);
            var pillars = go.AddComponent<PathFrontPillars>();
            foreach (var side in new[] { "Left", "Right" })
            {
                var pillar = Placeholders.Blank(side + "Pillar");
                // Each pillar has two materials, and the second slot is where the glow material is
                // expected once the pillars start.
                pillar.GetComponent<Renderer>().materials = new[] { new Material { name = "Stone" }, new Material { name = "Dull" } };
                // Each side gets point1 20 below and point2 level, both 15 to that side and 10
                // ahead. The fields are set by names such as leftpoint1.
                float x = side == "Left" ? -15f : 15f;
                var p1 = Child(side.ToLower() + "point1", go.transform);
                p1.transform.localPosition = new Vector3(x, -20f, 10f);
                var p2 = Child(side.ToLower() + "point2", go.transform);
                p2.transform.localPosition = new Vector3(x, 0f, 10f);
                foreach (var (field, value) in new[] { (side + "Pillar", pillar), (p1.name, p1), (p2.name, p2) })
                    typeof(PathFrontPillars).GetField(field).SetValue(pillars, value);
            }
            // The Infusable child starts hidden; showing it is the other way to start the pillars.
            pillars.Infusable = Child("Infusable", go.transform, false);
            pillars.StepDust = Placeholders.Prefab("StepDust");
            pillars.pillarGlowMaterial = new Material { name = "Glow" };
            return pillars;
        }

        [Fact]
        public void Job24_DashMeteorAtThePathFrontSlidesItsPillarsUpWithDustAndGlow()
        {
            var player = World();
            var path = new GameObject("RuinPath").transform;
            var front = Pillars(player.transform.position, path);
            var infused = Pillars(player.transform.position + new Vector3(500f, 0f, 0f), path);
            EngineLoop.RunFrames(5);
            front.LeftPillar.transform.position += Vector3.up;   // held at the first points until started
            EngineLoop.RunFrames(2);
            Assert.Equal(front.leftpoint1.transform.position, front.LeftPillar.transform.position);

            // Dash+Meteor inside the first front's trigger starts that front alone. It leaves the
            // path, and its pillars take the Glow material in slot 1, while the distant front
            // stays parented.
            DashAndMeteor();
            Assert.Null(front.transform.parent);
            Assert.Same(path, infused.transform.parent);
            Assert.All(new[] { front.LeftPillar, front.RightPillar }, p => Assert.Equal("Glow", p.GetComponent<Renderer>().materials[1].name));
            // In 5 s the pillars come within 0.9 to 1 of their second points. There must be 20 to
            // 40 dust clones, an even number, all at the front's height.
            EngineLoop.RunSeconds(5f);
            Assert.InRange(Vector3.Distance(front.LeftPillar.transform.position, front.leftpoint2.transform.position), 0.9f, 1f);
            Assert.InRange(Vector3.Distance(front.RightPillar.transform.position, front.rightpoint2.transform.position), 0.9f, 1f);
            var dust = Clones("StepDust");
            Assert.InRange(dust.Length, 20, 40);
            Assert.Equal(0, dust.Length % 2);
            Assert.All(dust, d => Assert.Equal(front.transform.position.y, d.transform.position.y));
            Assert.Equal(infused.leftpoint1.transform.position, infused.LeftPillar.transform.position);

            // The other front starts when its Infusable is shown.
            infused.Infusable.SetActive(true);
            // Showing Infusable starts the second front too, and that front then leaves the path.
            EngineLoop.RunSeconds(5f);
            Assert.True(Vector3.Distance(infused.LeftPillar.transform.position, infused.leftpoint2.transform.position) <= 1f);
            Assert.Null(infused.transform.parent);
            NoScriptExceptions();
        }

        // ---- job 26: TileScript, HexPlate, PlateScript ----

        static GameObject Breakable<T>(string name, float size) where T : MonoBehaviour
        {
            // The script's DestroyEffect is set by reflection to a prefab named name + "Break", so
            // each break can be counted through that name's clones.
            var go = new GameObject(name);
            Collider<BoxCollider>(go, size, true);
            var script = go.AddComponent<T>();
            script.GetType().GetField("DestroyEffect").SetValue(script, Placeholders.Prefab(name + "Break"));
            return EngineLoop.MakeAsset(go);
        }

        [Fact]
        public void Job26_GeneratedTilesAndHexPlatesBreakOnceUnderThePlayersAttacksOrAshes()
        {
            // A saved game starting at the origin, where the tile makers lay their tiles.
            PlayerPrefs.SetInt("thisVersion", 244);
            // The thisVersion pref is set before BuildWorld, and forty frames pass before the
            // slash and infusion are given.
            var player = Scenes.BuildWorld();
            EngineLoop.RunFrames(40);
            GiveSlash(player);
            GiveInfusion(player, 10f);
            // disk marks a point 5 below and 10 ahead of the player, and the hex maker goes 300
            // along x from it.
            Vector3 disk = Character3.playerPosition + new Vector3(0f, -5f, 10f);
            TileMaker Tiles(string name, Vector3 at, bool playerCanDestroy)
            {
                var maker = new GameObject(name + "Maker").AddComponent<TileMaker>();
                maker.transform.position = at;
                // One line and one row give each maker a single tile. The soft tile and the hard
                // tile both sit at the origin.
                maker.lines = 1; maker.rows = 1;
                maker.Tile = Breakable<TileScript>(name, 10f);
                maker.Tile.GetComponent<TileScript>().playerCanDestroy = playerCanDestroy;
                return maker;
            }
            Tiles("Tile", Vector3.zero, true);
            Tiles("HardTile", Vector3.zero, false);
            var hex = new GameObject("HexTileMaker").AddComponent<HexTileMaker>();
            hex.transform.position = disk + new Vector3(300f, 0f, 0f);
            hex.HexPlate = Breakable<HexPlate>("HexPlate", 20f);
            EngineLoop.RunFrames(10);
            // The hex maker lays out seven plates.
            Assert.Equal(7, Clones("HexPlate").Length);

            // The infusion and a slash reach the tiles in the same step: the tile breaks once, the hard tile stays.
            DashMeteor();
            // The infusion and the slash reach the tile in the same step. A single TileBreak at
            // the origin shows that it broke once.
            player.Slash2();
            EngineLoop.RunFrames(3);
            Assert.Empty(Clones("Tile"));
            Assert.Equal(Vector3.zero, Assert.Single(Clones("TileBreak")).transform.position);
            Assert.Single(Clones("HardTile"));

            // The player goes over to the plates; Ashes' attack breaks what the player's cannot.
            EngineLoop.RunSeconds(1.5f);
            // After 1.5 s the player moves 300 along x toward the plates. The untagged AshesAttack
            // sphere placed on the hard tile breaks it where the player's attacks did not.
            player.transform.position += new Vector3(300f, 0f, 0f);
            var ashes = new GameObject("AshesAttack");
            Collider<SphereCollider>(ashes, 1f, true);
            ashes.transform.position = Clones("HardTile")[0].transform.position;
            EngineLoop.RunFrames(3);
            Assert.Empty(Clones("HardTile"));
            Assert.Single(Clones("HardTileBreak"));
            // Moved 30 ahead of the hex maker, the ashes break one plate, so seven become six with
            // one break effect.
            ashes.transform.position = hex.transform.position + new Vector3(0f, 0f, 30f);
            EngineLoop.RunFrames(3);
            Object.Destroy(ashes);
            Assert.Equal(6, Clones("HexPlate").Length);
            Assert.Single(Clones("HexPlateBreak"));

            // A slash and the infusion at once on the centre plate: one more break.
            DashMeteor();
            // The infusion and a slash together on the centre plate add exactly one more break,
            // two in all.
            player.Slash2();
            EngineLoop.RunFrames(3);
            Assert.Equal(2, Clones("HexPlateBreak").Length);
            NoScriptExceptions();
        }

        [Fact]
        public void Job26_GeneratedPlatesDriftTowardTheirPointAndGoAfterFiftySecondsOrAtALimit()
        {
            // The generator sits 100 up, and frames of 0.05 s run until its first plate appears.
            var generator = new GameObject("PlateGenerator").AddComponent<PlateGeneratorScript>();
            generator.transform.position = new Vector3(0f, 100f, 0f);
            var plate = new GameObject("Plate");
            Collider<BoxCollider>(plate, 2f, true);
            plate.AddComponent<PlateScript>();
            generator.Plate = EngineLoop.MakeAsset(plate);
            while (Clones("Plate").Length == 0) EngineLoop.Frame(0.05f);
            var first = Clones("Plate").Single();
            // After 10 s the first plate must be nearer the point (500, -10, 0) than when it was
            // found.
            Vector3 target = new Vector3(500f, -10f, 0f);
            float away = Vector3.Distance(first.transform.position, target);
            EngineLoop.RunSeconds(10f, 0.05f);
            Assert.True(Vector3.Distance(first.transform.position, target) < away);

            // A limit put where another plate is removes it at once.
            var other = Clones("Plate").Last();
            // A Limit-tagged trigger put on the newest plate removes it within two frames.
            var limit = new GameObject("Limit") { tag = "Limit" };
            Collider<BoxCollider>(limit, 1f, true);
            limit.transform.position = other.transform.position;
            EngineLoop.RunFrames(2, 0.05f);
            Assert.True(other == null);
            Object.Destroy(limit);

            generator.gameObject.SetActive(false);   // switched off: the plates made go on alone
            // Counted from when the first plate was found, 10 + 0.1 + 39 = 49.1 s have passed and
            // the plate is still there. After 1.5 s more, at 50.6 s, it is gone.
            EngineLoop.RunSeconds(39f, 0.1f);
            Assert.True(first != null);
            EngineLoop.RunSeconds(1.5f, 0.05f);
            Assert.True(first == null);
            NoScriptExceptions();
        }
    }
}
