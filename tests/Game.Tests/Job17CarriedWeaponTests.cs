/*
 * Tests carried weapons. An item with InfuseToGrab is picked up by a dash meteor and becomes
 * Character3.ItemPlayerCarry, and its Equip events are wired with Wire to the weapon's methods.
 * The Spear builder assembles a spear item with its spots, jab colliders and light-path assets,
 * and wires it for the player unless it is built for an enemy. The tests check the cannon's
 * cooldown, the spear's single light path, jab, torch lighting and rest on release, and a carried
 * shield turning to the camera. The last test checks a modular enemy aiming its shield and dashing
 * its spear to a point past the player.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 17: carried weapons; the spear and its light path (the player's, a modular enemy's),
    /// shields and torches.</summary>
    public class Job17CarriedWeaponTests : WorldTest
    {
        [Fact]
        public void ACarriedCannonFiresOnSpell2AfterItsCooldown()
        {
            var player = World();
            // The cannon item as the scene has it: Equip's use event wired to Cannon.PlayerFire.
            var item = Thing("EquipCannon", player.transform.position + new Vector3(0f, 2f, 8f));
            item.AddComponent<InfuseToGrab>();
            var equip = Add(item, "Equip");
            var cannon = Example.Placeholders.Fill(Add(item, "Cannon"));
            // isCannon is set by looking up the field by name.
            cannon.GetType().GetField("isCannon").SetValue(cannon, true);
            var icicle = Example.Placeholders.Prefab("Icicle");
            // PlayerFire is wired with the icicle prefab as its argument, so each shot appears as
            // an Icicle clone.
            Wire(equip, "OnEquipmentUse", cannon, "PlayerFire", icicle);
            Wire(equip, "OnEquipAim", cannon, "Aim");
            EngineLoop.RunFrames(2);

            DashMeteor();
            EngineLoop.RunFrames(2);
            Assert.Same(item, Character3.ItemPlayerCarry);
            Assert.Equal(1, PlayerPrefs.GetInt("CannonDescription"));
            // The first pickup sets CannonDescription to 1 and pauses the game, so the test
            // resumes it before firing.
            Assert.Equal(0f, Time.timeScale); // the cannon's description is up
            Object.FindObjectOfType<PauseGameScript>().ResumeGame();

            Input.SetButton("Spell2", true);
            EngineLoop.RunSeconds(0.5f);
            // With Spell2 held for 0.5 s, nothing has fired yet.
            Assert.Equal(0, Count("Icicle(Clone)"));
            EngineLoop.RunSeconds(1f); // the 1 s cooldown has run out once
            Input.SetButton("Spell2", false);
            // At 1.5 s of holding, exactly one icicle has fired, which shows the 1 s cooldown
            // passed once.
            Assert.Equal(1, Count("Icicle(Clone)"));
            NoScriptExceptions();
        }

        /// <summary>A spear item as its prefab holds it: Equip (wired for the player), its parts, the jab
        /// colliders (PlayerAttack triggers) and the light path prefabs.</summary>
        static JoustSpear Spear(GameObject item, bool enemy = false)
        {
            var equip = item.AddComponent<Equip>();
            var spear = item.AddComponent<JoustSpear>();
            spear.SpearOriginalSpot = Placeholders.Blank("SpearSpot", item.transform);
            spear.ActualSpear = Placeholders.Blank("Spear", item.transform);
            // Each name here must match a public field on JoustSpear, because the collider is
            // stored by looking up that field by name.
            foreach (var name in new[] { "JoustCollider", "EnemyJoustCollider" })
            {
                // Each jab collider is a 3-unit PlayerAttack object placed under the item and left
                // inactive until a jab turns it on.
                var collider = Thing(name, Vector3.zero, "PlayerAttack", 3f);
                collider.transform.SetParent(item.transform, false);
                collider.SetActive(false);
                typeof(JoustSpear).GetField(name).SetValue(spear, collider);
            }
            spear.JoustEffect = Placeholders.Blank("JoustEffect", item.transform);
            spear.JoustEffect.SetActive(false);
            spear.LightPathObject = LightPath("PlayerLightPath");
            // Both light-path assets are always built, the player's one and the enemy's one.
            spear.LightPathObjectEnemy = LightPath("EnemyLightPath");
            // An enemy spear is not wired here. The paladin test wires its events after the enemy
            // has been created.
            if (!enemy)
            {
                Wire(equip, "OnEquipmentUse", spear, "PlayerUseSpear");
                Wire(equip, "OnEquipAim", spear, "Aim");
                Wire(equip, "OnEquipmentButtonRelease", spear, "EnableLightPathGeneration");
            }
            return spear;
        }

        static GameObject LightPath(string name)
        {
            var path = new GameObject(name);
            // Every light path spawns LightMark copies as its marks.
            path.AddComponent<LightPathGenerator>().LightPathParticle = Placeholders.Prefab("LightMark");
            return EngineLoop.MakeAsset(path);
        }


        [Fact]
        public void Job17_ACarriedSpearDrawsOneLightPathJabsAndLightsATorchThenRestsOnRelease()
        {
            // JoustDescription starts at 1, and unlike the cannon test, no ResumeGame call follows
            // this pickup.
            var player = World(("JoustDescription", 1));
            var item = Thing("EquipJoust", player.transform.position + new Vector3(0f, 2f, 8f));
            item.AddComponent<InfuseToGrab>();
            var spear = Spear(item);
            EngineLoop.RunFrames(2);
            DashMeteor();
            EngineLoop.RunFrames(2);
            Assert.Same(item, Character3.ItemPlayerCarry);

            // A torch in reach of the jab, and one lit by an attack's particles.
            FirePoint Torch(Vector3 at, float size)
            {
                var torch = new GameObject("Torch").AddComponent<FirePoint>();
                torch.transform.position = at;
                var box = torch.gameObject.AddComponent<BoxCollider>();
                box.size = Vector3.one * size;
                // Only a torch larger than one unit is a trigger: the 20-unit torch at the item is
                // a trigger, while the 1-unit far torch is solid.
                box.isTrigger = size > 1f;
                torch.Fire = Placeholders.Blank("Fire", torch.transform);
                torch.Fire.SetActive(false);
                return torch;
            }
            // This torch surrounds the carried spear, so the jab reaches it.
            var fire = Torch(item.transform.position, 20f);
            var far = Torch(player.transform.position + new Vector3(500f, 0f, 0f), 1f);
            var sparks = Placeholders.Blank("Sparks");
            sparks.tag = "PlayerAttack";
            // The sparks sit on the far torch, 500 units away, and their particle collision is
            // turned on. That torch can then be lit only by the attack's particles.
            sparks.transform.position = far.transform.position;
            sparks.AddComponent<BoxCollider>();
            sparks.GetComponent<ParticleSystem>().collision.enabled = true;
            // The spear's rest position is recorded before the jab, so the jab's displacement can
            // be measured from it.
            Vector3 rest = spear.SpearOriginalSpot.transform.position;

            Input.SetButton("Spell2", true);
            EngineLoop.RunFrames(4);
            var path = Named("PlayerLightPath(Clone)").Single();
            // The light path is drawn 4 units below the player, to 2 decimal places.
            Assert.Equal(Character3.playerPosition.y - 4f, path.position.y, 2);
            var marks = Named("LightMark(Clone)");
            Assert.Equal(52, marks.Length); // capped: the path runs 1000 ahead with no target
            // Every mark is parented to the path.
            Assert.All(marks, m => Assert.Same(path, m.parent));
            Assert.True(Vector3.Dot(path.forward, Camera.main.transform.forward) > 0.9f);
            Assert.True(spear.JoustEffect.activeSelf);
            Assert.True(spear.JoustCollider.activeSelf);
            Assert.True(Vector3.Distance(spear.ActualSpear.transform.position, rest) > 5f); // jabbed forward
            Assert.True(fire.Fire.activeSelf);
            // Both torches are lit: the near one by the jab and the far one by the sparks.
            Assert.True(far.Fire.activeSelf);
            EngineLoop.RunFrames(10);
            // After ten more frames of holding, there is still only one path.
            Assert.Single(Named("PlayerLightPath(Clone)"));

            Input.SetButton("Spell2", false);
            // A single frame after release, the effect and the collider are off and the spear is
            // back at its rest spot.
            EngineLoop.Frame();
            Assert.False(spear.JoustEffect.activeSelf);
            Assert.False(spear.JoustCollider.activeSelf);
            Assert.Equal(spear.SpearOriginalSpot.transform.position, spear.ActualSpear.transform.position);
            NoScriptExceptions();
        }

        [Fact]
        public void Job17_ACarriedShieldTurnsToTheCamerasAim()
        {
            var player = World(("ShieldDescription", 1));
            var item = Thing("EquipShield", player.transform.position + new Vector3(0f, 2f, 8f));
            // The item starts facing sideways, so a turn toward the camera's forward direction can
            // be measured.
            item.transform.forward = Vector3.right;
            item.AddComponent<InfuseToGrab>();
            Wire(item.AddComponent<Equip>(), "OnEquipAim", item.AddComponent<Shield>(), "Aim");
            EngineLoop.RunFrames(2);
            DashMeteor();
            // Sixty frames give the shield time to finish turning.
            EngineLoop.RunFrames(60);
            Assert.Same(item, Character3.ItemPlayerCarry);
            Assert.True(Vector3.Dot(item.transform.forward, Camera.main.transform.forward) > 0.99f); // no target locked
            NoScriptExceptions();
        }

        [Fact]
        public void Job17_AModularPaladinAimsItsShieldAndDashesItsSpearPastThePlayer()
        {
            PlayerPrefs.SetInt("thisVersion", 244);
            // The factory's equipment is replaced with the lance alone, and its controller with a
            // bare AIController, so the enemy it creates carries the spear and the shield plate.
            var factory = Scenes.BuildModularEnemies().GetComponent<EnemyFactory>();
            var arms = new GameObject("JoustLance1");
            Spear(arms, enemy: true);
            Placeholders.Blank("ShieldPlate", arms.transform).AddComponent<Shield>();
            factory.Equips.Clear();
            factory.Equips.Add(EngineLoop.MakeAsset(arms));
            var ai = new GameObject("AIController");
            ai.AddComponent<AIController>();
            factory.Controller = EngineLoop.MakeAsset(ai);
            EngineLoop.RunFrames(1);
            // The clone's events call the clone's scripts, as the prefab's Inspector wiring does
            // (the stand-in's events hold no serialized calls to remap).
            var body = Object.FindObjectOfType<EnemyBody>();
            var equip = body.Arms.GetComponent<Equip>();
            Wire(equip, "OnEquipmentUse", body.Arms.GetComponent<JoustSpear>(), "EnemyUseSpear");
            Wire(equip, "OnEquipAim", body.Arms.GetComponent<JoustSpear>(), "Aim");
            Wire(equip, "OnEquipAim", body.Arms.GetComponentInChildren<Shield>(), "Aim");
            // The loop steps at most 300 frames, stopping as soon as the body enters the Dash
            // state.
            for (int i = 0; i < 300 && body.bodyState != EnemyBody.BodyState.Dash; i++) EngineLoop.Frame(); // turns, then uses it
            // start is where the body stands when the dash begins; the hold and dash checks below
            // are measured from it.
            Vector3 start = body.transform.position;

            Assert.Equal(EnemyBody.BodyState.Dash, body.bodyState);
            var path = Named("EnemyLightPath(Clone)").Single();
            Assert.Equal(Character3.playerPosition.y - 4f, path.position.y, 2);
            // The dash target lies 5 units beyond the player along the line from start: past =
            // player + unit(player - start) × 5.
            Vector3 past = Character3.playerPosition + (Character3.playerPosition - start).normalized * 5f;
            Assert.True(Vector3.Distance(body.Controller.GetComponent<AIController>().DashTarget, past) < 0.01f);
            EngineLoop.RunFrames(30); // it holds still, aiming, before the dash
            Transform plate = body.Arms.transform.Find("ShieldPlate");
            Assert.True(Vector3.Dot(plate.forward, (Character3.playerPosition - plate.position).normalized) > 0.95f);
            // During the aiming hold, the body has not moved from start.
            Assert.Equal(start, body.transform.position);
            // There is one mark per whole unit from the path's origin to the dash target, with the
            // distance truncated to an int.
            Assert.Equal((int)Vector3.Distance(path.position, past), Named("LightMark(Clone)").Length); // one a unit
            EngineLoop.RunSeconds(1.5f);
            // After 1.5 s, the body has moved more than 10 units toward -z from start, the side
            // where the player stands.
            Assert.True(body.transform.position.z < start.z - 10f); // dashed at the player
            NoScriptExceptions();
        }

    }
}
