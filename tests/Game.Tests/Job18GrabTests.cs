/*
 * Drives the grab behaviour through whole frames. Each test builds a player and an item with World
 * and Thing, steps EngineLoop, presses DashMeteor, then reads Character3's static fields to see
 * what is carried and where. Both tests check the held spot the same way: 20 units along the
 * camera's forward plus 10 to its right, raised to at least 2 above playerPosition, within 0.1.
 * The first test grabs an infusable crystal and checks the magic cost and the effect. The second
 * lets a dropped orb scatter and fly in, then grabs a mineral. In both, a second DashMeteor leaves
 * nothing carried.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 18: grab and infuse items, and the pickups that fly in or are carried.</summary>
    public class Job18GrabTests : WorldTest
    {
        [Fact]
        public void DashMeteorInfusesAndCarriesAnItemInFrontOfTheCamera()
        {
            var player = World();
            // The Infusion object is the player's wide trigger, shown by Dash+Meteor.
            player.Infusion.transform.SetParent(player.transform, false);
            player.Infusion.AddComponent<SphereCollider>().isTrigger = true;
            // The default SphereCollider radius of 0.5 times a scale of 50 gives a radius of 25.
            // That reaches the crystal, which is about 7.1 units away at an offset of (5, 1, 5).
            player.Infusion.transform.localScale = Vector3.one * 50f;
            player.Infusion.SetActive(false);
            var item = Thing("Crystal", player.transform.position + new Vector3(5f, 1f, 5f));
            item.AddComponent<InfuseToGrab>();
            var infusable = Example.Placeholders.Fill(item.AddComponent<Infusable>());
            // The effect starts hidden so the later assert can show that the infusion switched it
            // on.
            infusable.ActiveEffect.SetActive(false);
            EngineLoop.RunFrames(2);

            DashMeteor();
            EngineLoop.RunFrames(2);
            Assert.Same(item, Character3.ItemPlayerCarry);
            Assert.Equal(40, Character3.playerMagicTotal); // 10 for the infusion
            Assert.True(infusable.ActiveEffect.activeSelf);
            Transform camera = Camera.main.transform;
            // The expected hold point starts at playerPosition and goes 20 along the camera's
            // forward and 10 along its right.
            Vector3 held = Character3.playerPosition + camera.forward * 20f + camera.right * 10f;
            held.y = Mathf.Max(held.y, Character3.playerPosition.y + 2f); // never below the eyes
            Assert.True(Vector3.Distance(held, item.transform.position) < 0.1f);

            EngineLoop.RunFrames(30);
            DashMeteor(); // again: let go
            Assert.Null(Character3.ItemPlayerCarry);
            NoScriptExceptions();
        }

        [Fact]
        public void Job18_ADropScattersThenFliesInAndAMineralIsCarriedBeforeTheCamera()
        {
            var player = World();
            // The drop is a tagged Energy object 30 units to the side, which is then made into a
            // prefab and instantiated later.
            var drop = Thing("Energy", player.transform.position + new Vector3(30f, 0f, 0f), "Energy", 4.5f);
            drop.AddComponent<EnergyFollow>();
            var prefab = EngineLoop.MakeAsset(drop);
            var mineral = Thing("Mineral", player.transform.position + new Vector3(5f, 1f, 5f));
            // isMineral marks this EnergyFollow as one that gets carried rather than collected, as
            // the assert on ItemPlayerCarry below expects.
            mineral.AddComponent<EnergyFollow>().isMineral = true;
            EngineLoop.RunFrames(2);

            var flying = Object.Instantiate(prefab); // as an enemy drops it
            EngineLoop.RunFrames(1);
            Assert.False(flying.GetComponent<Collider>().enabled); // not collectable mid-scatter
            Assert.True(flying.transform.position.y > prefab.transform.position.y); // drops first rise
            // Within 1.5 seconds the scattered drop must have flown in and been destroyed, adding
            // exactly one to energyTotal.
            EngineLoop.RunSeconds(1.5f);
            // Unity's overloaded == is used because a destroyed object is not a plain C# null.
            Assert.True(flying == null);
            Assert.Equal(1, Character3.energyTotal);

            DashMeteor();
            // Thirty frames give the grab time to bring the mineral in front of the camera before
            // its position is checked.
            EngineLoop.RunFrames(30);
            Assert.Same(mineral, Character3.ItemPlayerCarry);
            Transform camera = Camera.main.transform;
            Vector3 held = Character3.playerPosition + camera.forward * 20f + camera.right * 10f;
            held.y = Mathf.Max(held.y, Character3.playerPosition.y + 2f);
            Assert.True(Vector3.Distance(held, mineral.transform.position) < 0.1f);
            DashMeteor(); // again: let go
            Assert.Null(Character3.ItemPlayerCarry);
            NoScriptExceptions();
        }
    }
}
