using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 17: carried weapons.</summary>
    public class Job17CarriedWeaponTests : Issue5World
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
            cannon.GetType().GetField("isCannon").SetValue(cannon, true);
            var icicle = Example.Placeholders.Prefab("Icicle");
            Wire(equip, "OnEquipmentUse", cannon, "PlayerFire", icicle);
            Wire(equip, "OnEquipAim", cannon, "Aim");
            EngineLoop.RunFrames(2);

            DashMeteor();
            EngineLoop.RunFrames(2);
            Assert.Same(item, Character3.ItemPlayerCarry);
            Assert.Equal(1, PlayerPrefs.GetInt("CannonDescription"));
            Assert.Equal(0f, Time.timeScale); // the cannon's description is up
            Object.FindObjectOfType<PauseGameScript>().ResumeGame();

            Input.SetButton("Spell2", true);
            EngineLoop.RunSeconds(0.5f);
            Assert.Equal(0, Count("Icicle(Clone)"));
            EngineLoop.RunSeconds(1f); // the 1 s cooldown has run out once
            Input.SetButton("Spell2", false);
            Assert.Equal(1, Count("Icicle(Clone)"));
            NoScriptExceptions();
        }
    }
}
