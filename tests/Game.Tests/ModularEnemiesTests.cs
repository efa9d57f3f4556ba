/*
 * Drives one factory-built modular enemy through its scene and checks each part in turn. It first
 * confirms the legs prefab and that the controller is parented under the body. It then holds
 * movement and UseEquipment input together, checks that flying legs stop gaining height once Jump
 * is released, and presses UseEquipment again after the arms are dismantled. Finally it destroys
 * the core and expects the factory to build a replacement at its own x position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 16: modular enemies in the ModularEnemies scene.</summary>
    public class ModularEnemiesTests : GameTest
    {
        [Fact]
        public void FactoryAssemblesABodyThatMovesUsesItsEquipmentAndIsRebuiltWhenGone()
        {
            Load("MainMenu");
            // The main menu is left through the pause script's ExtraButtonMainMenu call, and three
            // frames pass before the factory and the body are looked up.
            Object.FindObjectOfType<PauseGameScript>().ExtraButtonMainMenu();
            EngineLoop.RunFrames(3);
            var factory = Object.FindObjectOfType<EnemyFactory>();
            var body = Object.FindObjectOfType<EnemyBody>();
            Assert.NotNull(body);
            Assert.Equal("Vehicle2(Clone)", body.Legs.name);
            Assert.Same(body.transform, body.Controller.transform.parent);

            int used = 0;
            body.Arms.GetComponent<Equip>().OnEquipmentUse.AddListener(() => used++);
            Vector3 before = body.transform.position;
            Input.SetAxis("Horizontal", 1f);
            Input.SetButton("UseEquipment", true);
            // Both inputs stay held for the same 30 frames, so movement and equipment use are
            // measured together. The threshold of 29 uses out of 30 frames allows for one frame
            // without a use.
            EngineLoop.RunFrames(30);
            Input.SetAxis("Horizontal", 0f);
            Input.SetButton("UseEquipment", false);
            Assert.True(body.transform.position.x - before.x > 10f, $"moved {body.transform.position - before}");
            Assert.True(used >= 29, $"equipment used {used} times");

            body.Legs.GetComponent<Vehicle>().canFly = true;   // flying legs keep the jump's height
            Input.SetButton("Jump", true);
            EngineLoop.RunFrames(10);
            Input.SetButton("Jump", false);
            EngineLoop.Frame();
            // Height is sampled one frame after Jump is released, and sixty more frames must not
            // raise it.
            float height = body.transform.position.y;
            EngineLoop.RunFrames(60);
            Assert.True(body.transform.position.y <= height, "the body climbs on after Jump was let go");

            body.DismantleEquip();                            // no arms left: UseEquipment does nothing
            Input.SetButton("UseEquipment", true);
            EngineLoop.RunFrames(2);
            Input.SetButton("UseEquipment", false);
            NoScriptExceptions();

            Object.Destroy(body.Core);
            EngineLoop.RunFrames(3);
            Assert.True(body == null);
            var next = Object.FindObjectOfType<EnemyBody>();
            Assert.NotNull(next);
            Assert.NotNull(next.Core);
            // The old body must be gone, so the new one has to be built at the factory's x,
            // compared to three decimal places.
            Assert.Equal(factory.transform.position.x, next.transform.position.x, 3);
            NoScriptExceptions();
        }
    }
}
