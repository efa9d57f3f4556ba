/*
 * Drives boss fights and arena hazards frame by frame, then checks what the game leaves behind:
 * stars lost, the boss destroyed, story progress and pref counters, clone counts, positions and
 * rotations. Boss scenes are built through EnemyWorld. The Frame helper advances the engine by
 * 0.05 s and plays the animation events an attack clip would fire. Stars are hurt by BeamShift2
 * copies. A copy is placed on a live star only when none exists and BossScript.HiddenStar is off,
 * so one beam hits at a time. Most tests finish by requiring that no script threw.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 14: boss fights; Scutum's platform, walls and shields, falling ground, the seals and
    /// megaliths, and the upgrades won by turning a boss star into an item.</summary>
    public class BossFightTests : WorldTest
    {
        /// <summary>Runs the boss's frames as its clips would: each attack clip calls its animation event and
        /// ends back in idle.</summary>
        static void Frame(BossScript boss)
        {
            // The fixed 0.05 s step sets the time base for the rates checked later: 100 units or
            // degrees a second come to 5 per frame.
            EngineLoop.Frame(0.05f);
            // Unity's overloaded null check is true once the boss object has been destroyed, so
            // after a defeat only the engine step runs.
            if (boss == null) return;
            var anim = boss.GetComponent<Animator>();
            var state = anim.GetCurrentAnimatorStateInfo(0);
            // The two attack states are matched by their full names, so a renamed state would get
            // no event call here.
            if (state.IsName("Armature|attack1")) boss.NonDeflectableAttack1();
            if (state.IsName("Armature|attack3")) boss.DeflectableAttack1();
            // Any state other than idle is played back to idle in the same frame it is seen,
            // whether or not it matched one of the attacks above.
            if (!state.IsName("Armature|idle")) anim.Play("Armature|idle");
        }

        [Fact]
        public void VulpeculaLosesItsStarsToPlayerAttacksAndIsDefeated()
        {
            PlayerPrefs.SetInt("RuinTrial", 2);  // the second trial: Vulpecula, then the second ruin
            var player = EnemyWorld.Player();
            var boss = EnemyWorld.Boss("Vulpecula", player.transform.position, 5);
            boss.vulpecula = true;
            // The list gives a fixed order to aim at. A destroyed star compares equal to null
            // through Unity's operator, which is how the loop moves on to the next one.
            var stars = boss.InitialBossStars.ToList();
            // Copies of this beam are counted by the name Unity gives them, BeamShift2(Clone), and
            // a new one is placed only when that count is zero.
            var beam = EnemyWorld.Attack("BeamShift2", 1f);
            Frame(boss);
            Assert.Equal(5, BossScript.Star.Count);
            Assert.Equal(2000, stars[0].GetComponent<StarScript>().starLifePoints);

            int lowest = 5;
            // The loop runs for at most 1000 frames of 0.05 s, or 50 s of game time, and stops as
            // soon as the boss is destroyed.
            for (int frame = 0; frame < 1000 && boss != null; frame++)
            {
                Frame(boss);
                // lowest keeps the fewest live stars seen. Ending at 0 shows every star was broken
                // before the boss went, and not just that the boss was removed.
                lowest = System.Math.Min(lowest, BossScript.Star.Count(s => s != null));
                var target = stars.FirstOrDefault(s => s != null);
                // No beam is placed while the stars are hidden, so hits land only while they are
                // shown.
                if (!BossScript.HiddenStar && target != null && Count("BeamShift2(Clone)") == 0)
                    Object.Instantiate(beam, target.transform.position, Quaternion.identity);
            }
            Assert.True(boss == null);
            Assert.Equal(0, lowest);
            // The defeat is expected to count five enemies, move the story to part 13 and spawn
            // exactly one Ruin2 copy.
            Assert.Equal(5, PlayerPrefs.GetInt("EnemiesDefeated"));
            Assert.Equal(13, PlayerPrefs.GetInt("StoryPart"));
            Assert.Equal(1, Count("Ruin2(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void ThePhoenixsLastStageRaisesNewStarsOnItsSpotsOnceItsStarsAreGone()
        {
            var player = EnemyWorld.Player();
            // The phoenix's last stage starts with one star. The two spots are made children of
            // the boss, so their world positions follow it.
            var boss = EnemyWorld.Boss("AshesBossStage4", player.transform.position, 1);
            boss.phoenix = true;
            foreach (float x in new[] { -30f, 30f })
            {
                var spot = Placeholders.Blank("PhoenixStarSpot", boss.transform);
                // The local offsets are -30 and +30 in X at height 20, one spot on each side above
                // the boss.
                spot.transform.localPosition = new Vector3(x, 20f, 0f);
                boss.PhoenixStarsSpots.Add(spot);
            }
            var star = boss.InitialBossStars[0];
            var beam = EnemyWorld.Attack("BeamShift2", 1f);
            Frame(boss);
            // The loop ends when the first spot gets a child, that is, a star raised there, or
            // after 1000 frames. It calls EngineLoop.Frame directly, so no attack events are
            // played in this test.
            for (int frame = 0; frame < 1000 && boss.PhoenixStarsSpots[0].transform.childCount == 0; frame++)
            {
                EngineLoop.Frame(0.05f);
                // Only the original star is aimed at. Once it is gone, no further beams are
                // placed.
                if (!BossScript.HiddenStar && star != null && Count("BeamShift2(Clone)") == 0)
                    Object.Instantiate(beam, star.transform.position, Quaternion.identity);
            }
            // Each spot's first child must sit exactly on the spot. A spot with no child would
            // throw from GetChild and fail the test.
            Assert.All(boss.PhoenixStarsSpots, spot => Assert.Equal(spot.transform.position, spot.transform.GetChild(0).position));
            NoScriptExceptions();
        }

        [Fact]
        public void ScutumRidesItsPlatformUntilItsStarIsDestroyed()
        {
            PlayerPrefs.SetInt("RuinTrial", 4);  // the fourth trial: Scutum
            var player = EnemyWorld.Player();
            var boss = EnemyWorld.Boss("Scutum", player.transform.position, 1);
            boss.scutum = true;
            var platform = new GameObject("ScutumPlatform");  // its effects, lower parts, a wall of 10 variants, a shield
            // The parent of Effects is moved under the platform, so it becomes part of the asset
            // made below and is copied into each spawned platform.
            var movement = Placeholders.Fill(platform.AddComponent<ScutumPlatformMovement>());
            movement.Effects.transform.parent.SetParent(platform.transform);
            var wall = Placeholders.Blank("ScutumWall", platform.transform);
            // There are ten variants, Wall0 to Wall9, under one ScutumWall container.
            for (int i = 0; i < 10; i++) Placeholders.Blank("Wall" + i, wall.transform);
            wall.AddComponent<ScutumWall>();
            Placeholders.Blank("Shield", platform.transform).AddComponent<ShieldRotation>().scutum = true;
            // The boss spawns from this asset. Two frames pass before the spawned copy is looked
            // up.
            boss.ScutumPlatform = EngineLoop.MakeAsset(platform);
            var star = boss.InitialBossStars[0];
            var beam = EnemyWorld.Attack("BeamShift2", 1f);
            Frame(boss);
            Frame(boss);

            // Single requires exactly one ScutumPlatformMovement in the scene after those two
            // frames.
            var ride = Object.FindObjectsOfType<ScutumPlatformMovement>().Single();
            Vector3 from = ride.transform.position;
            // The name filter matches Wall0 to Wall9 but not their container ScutumWall.
            // GetComponentsInChildren skips inactive objects, so one match means nine variants
            // were removed or switched off.
            Assert.Single(ride.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Wall")));
            var spin = ride.GetComponentInChildren<ShieldRotation>().transform;
            float angle = spin.eulerAngles.z;
            Frame(boss);
            // One frame gives 0.05 s × 100 = 5 along Z, checked to three decimals. The static
            // scutumPlatformPosition must match the moved transform in the same frame.
            Assert.Equal(5f, ride.transform.position.z - from.z, 3);  // 100 a second towards +Z
            Assert.Equal(ride.transform.position, ScutumPlatformMovement.scutumPlatformPosition);
            // While the platform rides, effects are on and lower parts off. Breaking the star
            // reverses both, as the check after the loop shows.
            Assert.True(ride.Effects.activeSelf && !ride.LowerParts.activeSelf);
            // One frame gives 0.05 s × 100 = 5 degrees. The subtraction only holds while the Z
            // angle has not wrapped past 360 during the frame.
            Assert.Equal(5f, spin.eulerAngles.z - angle, 2);  // 100 degrees a second about Z

            // This allows up to 400 frames, or 20 s of game time, to break the single star and
            // defeat the boss.
            for (int frame = 0; frame < 400 && boss != null; frame++)
            {
                Frame(boss);
                if (!BossScript.HiddenStar && star != null && Count("BeamShift2(Clone)") == 0)
                    Object.Instantiate(beam, star.transform.position, Quaternion.identity);
            }
            Assert.True(boss == null);
            Assert.True(!ride.Effects.activeSelf && ride.LowerParts.activeSelf);
            NoScriptExceptions();
        }

        [Fact]
        public void TwinTailShotSpinsAboutItsAxisUnlessPaused()
        {
            var shot = new GameObject("TwinTailShot").AddComponent<TwinTailShot>();
            // Two 0.01 s frames plus one 0.05 s frame make 0.07 s. At 1000 degrees a second that
            // is 70 degrees about Y.
            EngineLoop.RunFrames(2, 0.01f);
            EngineLoop.Frame(0.05f);
            Assert.Equal(70f, shot.transform.eulerAngles.y, 2);  // 1000 degrees a second
            // With the time scale at zero, a further 0.05 s frame must leave the angle unchanged,
            // so the spin depends on scaled time.
            Time.timeScale = 0f;
            EngineLoop.Frame(0.05f);
            Assert.Equal(70f, shot.transform.eulerAngles.y, 2);
        }

        [Fact]
        public void SkyGroundTheHeroLandsOnShakesThenFallsAway()
        {
            var player = EnemyWorld.Player();
            var ground = new GameObject("SkyGround");
            // The box is 1 thick, so its top is at y 20. The player placed at y 22 drops onto it
            // within the half second run below.
            ground.tag = "UnstableGround";
            ground.transform.position = new Vector3(300f, 19.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
            var unstable = Placeholders.Fill(ground.AddComponent<UnstableGround2>());
            // The warning is switched off first, so seeing it active later shows that the landing
            // turned it on.
            unstable.WarningEffect.SetActive(false);
            player.transform.position = new Vector3(300f, 22f, 0f);
            EngineLoop.RunSeconds(0.5f);
            Assert.True(unstable.playerOnIt && unstable.WarningEffect.activeSelf);
            Assert.Equal(2, Count("unstableGroundDust(Clone)"));  // two puffs for the new piece

            // After 2 s more in 0.05 s steps the piece still exists and its height stays between
            // 14 and 25, around its start of 19.5.
            EngineLoop.RunSeconds(2f, 0.05f);
            Assert.True(ground != null);
            Assert.InRange(ground.transform.position.y, 14f, 25f);  // shaking in place
            // After 1.5 s more, 4 s after placement in all, the piece has been destroyed.
            EngineLoop.RunSeconds(1.5f, 0.05f);
            Assert.True(ground == null);  // fell to y 0 and is gone

            // In a boss arena the ground gives way by itself once the boss's stars have been shown
            // and hidden again: 10 s after they hide the second time.
            var collapse = new GameObject("SkyArena").AddComponent<UnstableGround2>();
            // The arena piece has no collider and no player on it. Its playerOnIt flag is read as
            // the sign that it has given way.
            collapse.transform.position = new Vector3(-300f, 40f, 0f);
            // Two frames per value let the script see each change: hidden, shown, then hidden
            // again. The 10 s count starts from the second hide.
            foreach (bool hidden in new[] { true, false, true })
            {
                BossScript.HiddenStar = hidden;
                EngineLoop.RunFrames(2);
            }
            // After 9.5 s from the second hide the flag is still off. After 10.5 s it is on.
            EngineLoop.RunSeconds(9.5f, 0.05f);
            Assert.False(collapse.playerOnIt);
            EngineLoop.RunSeconds(1f, 0.05f);
            Assert.True(collapse.playerOnIt);
            NoScriptExceptions();
        }

        [Fact]
        public void SealsRiseOnTheStorysCueAndWornMegalithsFallToTheGround()
        {
            // The player starts at height 300. The seals begin 30 below their resting place and
            // inactive.
            PlayerPrefs.SetFloat("StartPositionY", 300f);
            var player = EnemyWorld.Player();
            var reveal = new GameObject("MegalithSeals").AddComponent<MegalithSealsReveal>();
            reveal.SealsToReveal = Placeholders.Blank("Seals", reveal.transform);
            reveal.SealsToReveal.transform.localPosition = new Vector3(0f, -30f, 0f);
            reveal.SealsToReveal.SetActive(false);
            EngineLoop.RunFrames(2);

            Character3.bringMegalithsUp = true;  // as the story's "cherished" line does
            EngineLoop.RunFrames(2);
            // The cue flag is consumed, set back to false once the seals are shown, so one cue
            // reveals them once.
            Assert.True(reveal.SealsToReveal.activeSelf && !Character3.bringMegalithsUp);
            // The seals rise over about 5 s. They are still moving at 4.5 s and at their resting
            // local position SealsPosition by 5.5 s.
            EngineLoop.RunSeconds(4.5f, 0.05f);
            Assert.NotEqual(reveal.SealsPosition, reveal.SealsToReveal.transform.localPosition);
            EngineLoop.RunSeconds(1f, 0.05f);
            Assert.Equal(reveal.SealsPosition, reveal.SealsToReveal.transform.localPosition);

            var worn = new GameObject("WornMegalithFallingSpawn");
            var seal = worn.AddComponent<SealMegaliths>();
            // Three megaliths and the seal's containers are built under one object, which is then
            // made an asset, so the copy below carries its own children.
            for (int i = 0; i < 3; i++) seal.Megaliths.Add(Placeholders.Blank("Megalith" + i, worn.transform));
            Placeholders.Fill(seal).DustContainer.transform.parent.SetParent(worn.transform);
            EngineLoop.MakeAsset(worn);
            // The copy is dropped 150 above the player and 100 to the side.
            var fall = Object.Instantiate(worn, player.transform.position + new Vector3(100f, 150f, 0f), Quaternion.identity).GetComponent<SealMegaliths>();
            EngineLoop.Frame();
            // Assert.Same requires the very StoneMaterial object on each megalith's renderer.
            Assert.All(fall.Megaliths, m => Assert.Same(seal.StoneMaterial, m.GetComponent<Renderer>().material));
            Assert.False(fall.GalaxyContainer.activeSelf || fall.SealMarksContainer.activeSelf || fall.DustContainer.activeSelf);
            // After one frame it is already more than 10 below where it started, so the fall
            // begins on its first frame.
            Assert.True(fall.transform.position.y < player.transform.position.y + 140f);
            // Fifteen frames later it has reached the player's height, from 25 below to 5 above,
            // and its dust is showing.
            EngineLoop.RunFrames(15);
            Assert.True(fall.DustContainer.activeSelf);
            Assert.InRange(fall.transform.position.y, Character3.playerPosition.y - 25f, Character3.playerPosition.y + 5f); // at the player's height
            Vector3 landed = fall.transform.position;
            // Five more frames must leave it exactly where it landed.
            EngineLoop.RunFrames(5);
            Assert.Equal(landed, fall.transform.position);
            NoScriptExceptions();
        }

        [Theory]
        [InlineData("Vulpecula", "vulpecula", "SpeedingStar")]
        [InlineData("AshesBossStage1", "phoenix", "MoonShield")]
        public void ABossStarDodgedAndTurnedIntoAnItemGrantsItsUpgrade(string bossName, string kind, string upgrade)
        {
            // Only two spells are given: AccretionDisk and EventHorizon.
            var player = World(("AccretionDisk", 1), ("EventHorizon", 1));
            var shadow = EngineLoop.MakeAsset(new GameObject("ShadowPose"));
            shadow.AddComponent<SphereCollider>().isTrigger = true;
            // The shadow is a trigger sphere with TriggerOnEnemyEnter in shadow mode, set as the
            // player's ShadowPose.
            shadow.AddComponent<TriggerOnEnemyEnter>().shadow = true;
            player.ShadowPose = shadow;
            Vector3 start = player.transform.position;
            var boss = EnemyWorld.Boss(bossName, start, 2);
            // The boss kind is a public bool field looked up by name through reflection, so each
            // Theory row can switch on vulpecula or phoenix.
            typeof(BossScript).GetField(kind).SetValue(boss, true);
            EngineLoop.RunFrames(2);

            // Dash is held for 0.15 s before W is pressed, and stays held until the star has hit.
            Input.SetButton("Dash", true);
            EngineLoop.RunSeconds(0.15f);
            Input.SetKey(KeyCode.W, true);  // Dash+W: the player dashes off, leaving a shadow
            Input.SetAxis("Vertical", 1f);
            EngineLoop.Frame();
            Input.SetKey(KeyCode.W, false);
            Input.SetAxis("Vertical", 0f);
            // Moving the first boss star to the dash start puts it inside the shadow left there,
            // which counts as the dodge.
            boss.InitialBossStars[0].transform.position = start;  // the boss's star strikes the shadow
            EngineLoop.RunFrames(4);
            Input.SetButton("Dash", false);
            Assert.Same(boss.gameObject, Character3.EnemyDodged);
            // The dodge alone grants nothing. The upgrade pref rises only after the down input
            // below.
            Assert.Equal(0, PlayerPrefs.GetInt(upgrade));

            Push("Vertical", -1f);  // down: Itemfy
            Assert.Equal(1, PlayerPrefs.GetInt(upgrade));
            // Turning the star into an item pauses the game and shows one message copy and one
            // Itemfier copy.
            Assert.Equal(0f, Time.timeScale);  // paused for the message
            Assert.Equal((1, 1), (Count("Context(Clone)"), Count("Itemfier(Clone)")));
            NoScriptExceptions();
        }
    }
}
