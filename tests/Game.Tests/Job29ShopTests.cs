/*
 * Exercises the energy shop on the trade screen: asterism levels, next spells, Star Blast, random
 * effect draws, the deflect shard, and putting energy into spells and stocks through EnergyTrade2.
 * OpenShop loads the Ergosphere scene as a saved game, adds EnergyTrade to the trade screen and
 * places a trigger on the player so the shop opens and stops time. Levels, grants and energy live
 * in Character3's statics and PlayerPrefs, and labels in the shop's text objects. Tests therefore
 * set those statics directly between purchase calls and check the totals left after each one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 29: the energy shop's asterism, star blast, effect draw, next spell and deflect
    /// buttons, and the EnergyTrade2 upgrades that lead to Character3's Upgrade* announcements.</summary>
    public class Job29ShopTests : GameTest
    {
        /// <summary>The world as the example builds it, past the first-launch reset, with the shop
        /// (EnergyTrade and EnergyTrade2) on the trade screen, opened by walking into the TradePoint.</summary>
        static (Character3 player, EnergyTrade shop) OpenShop()
        {
            // The version pref marks this as a saved game, so the prefs set before OpenShop
            // survive the scene load.
            PlayerPrefs.SetInt("thisVersion", 244);
            SceneManager.LoadScene("Ergosphere");
            var player = Object.FindObjectOfType<Character3>();
            // EnergyTrade is added to the scene's trade screen. EnergyTrade2 is expected to be
            // there already, since the stock test reads it from the same object.
            var shop = Example.Placeholders.Fill(player.tradeScreen.AddComponent<EnergyTrade>());
            EngineLoop.RunFrames(2);
            // A 4-unit trigger is placed at the player's own position. Two frames later the shop
            // has opened and the time scale is 0.
            var point = new GameObject("TradePoint");
            var box = point.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * 4f;
            point.transform.position = player.transform.position;
            EngineLoop.RunFrames(2);
            Assert.Equal(0f, Time.timeScale);
            return (player, shop);
        }

        static void FourSpells()
        {
            // Owning four spells lets asterism reach its cap of 8 and allows four effect draws
            // before numberOfEffects refuses more.
            foreach (var spell in new[] { "AccretionDisk", "ParticleBeam", "EventHorizon", "Singularity" })
                PlayerPrefs.SetInt(spell, 1);
            Character3.numberOfSpells = 4;                           // as counted in the scene before (the shop wakes first)
        }


        [Fact]
        public void AsterismIsBoughtAtItsPriceAndRefusedWhenShortCappedOrPastTheSpellCount()
        {
            FourSpells();
            var (_, shop) = OpenShop();
            // Asterism costs 9000 per next level: 9000 for level 1, 18000 for level 2, 27000 for
            // level 3 and 72000 for level 8.
            Assert.Equal("9000", TextOf(shop.AsterismCostObject));
            Character3.energyTotal = 30000;

            // 30000 − 9000 leaves 21000, and the level becomes 1.
            shop.AsterismLevelUp();
            Assert.Equal(1, Character3.asterismLevel);
            Assert.Equal(21000, Character3.energyTotal);
            Assert.Equal("1", TextOf(shop.AsterismLevelObject));
            Assert.Equal("18000", TextOf(shop.AsterismCostObject));

            shop.AsterismLevelUp();                                  // 18000 of 21000: level 2, 3000 left
            Assert.Equal(2, Character3.asterismLevel);
            Assert.Equal(3000, Character3.energyTotal);
            Assert.Equal("-", TextOf(shop.AsterismCostObject));     // level 3 is out of reach
            // With 3000 left, the 27000 step is refused and nothing changes.
            shop.AsterismLevelUp();
            Assert.Equal(2, Character3.asterismLevel);
            Assert.Equal(3000, Character3.energyTotal);

            Character3.energyTotal = 27000;                          // the open shop refreshes the price
            EngineLoop.RunFrames(1);
            // The next frame rewrites both labels from the statics.
            Assert.Equal("2", TextOf(shop.AsterismLevelObject));
            Assert.Equal("27000", TextOf(shop.AsterismCostObject));

            // From level 7 one purchase costs 9000 × 8 = 72000. The second call meets the cap and
            // charges nothing.
            Character3.asterismLevel = 7;
            Character3.energyTotal = 200000;
            shop.AsterismLevelUp();
            shop.AsterismLevelUp();                                  // capped at 8
            Assert.Equal(8, Character3.asterismLevel);
            Assert.Equal(200000 - 72000, Character3.energyTotal);
            Assert.Equal("Max", TextOf(shop.AsterismLevelObject));
            Assert.Equal("-", TextOf(shop.AsterismCostObject));

            Character3.numberOfSpells = 2;                           // with two spells asterism stops at 2
            Character3.asterismLevel = 2;
            // Stale texts are written so that the next frame's refresh must replace them. The cost
            // shows - because level 3 would exceed the two spells.
            shop.AsterismCostObject.GetComponent<Text>().text = "27000";
            shop.AsterismLevelObject.GetComponent<Text>().text = "1";
            EngineLoop.RunFrames(1);
            Assert.Equal("-", TextOf(shop.AsterismCostObject));
            shop.AsterismLevelUp();
            Assert.Equal(2, Character3.asterismLevel);
            NoScriptExceptions();
        }

        [Fact]
        public void AShopOpenedWithAsterismAtEightAndTheShardOwnedSellsNeither()
        {
            FourSpells();
            // Both the saved Asterism pref and the static level are 8, and the deflect shard is
            // already owned.
            PlayerPrefs.SetInt("Asterism", 8);
            PlayerPrefs.SetInt("DeflectShard", 1);
            Character3.asterismLevel = 8;                            // carried from the scene before
            var (_, shop) = OpenShop();
            Assert.Equal("Max", TextOf(shop.AsterismLevelObject));
            Assert.Equal("-", TextOf(shop.AsterismCostObject));
            // The effect cost shows - as well, so neither a draw nor the shard is on sale.
            Assert.Equal("-", TextOf(shop.EffectCostTextObject));
            Character3.energyTotal = 1000000;

            // Even with a million energy, neither call charges or raises the level.
            shop.AsterismLevelUp();
            shop.GiveDeflectShard();
            Assert.Equal(8, Character3.asterismLevel);
            Assert.Equal(1000000, Character3.energyTotal);
            NoScriptExceptions();
        }

        [Fact]
        public void NextSpellsAreBoughtStepByStepUntilStarBlastAndThenRefused()
        {
            PlayerPrefs.SetInt("HorizonLevel", 1);
            var (_, shop) = OpenShop();
            // At HorizonLevel 1 the next spell is Mass Ejection, unlocked at 5 and priced 10000 ×
            // (5 − 1) = 40000.
            Assert.Equal("Mass Ejection Spell", TextOf(shop.NextSpellNameObject));
            Assert.Equal("40000", TextOf(shop.StarBlastCostObject));  // 10000 per level short of 5
            Character3.energyTotal = 39999;

            shop.PurchaseNextCombo();                                // short by one
            // HorizonSpellLevel already reads 5 before any purchase, and the refused buy leaves
            // the energy untouched.
            Assert.Equal(5, Character3.HorizonSpellLevel);
            Assert.Equal(39999, Character3.energyTotal);

            Character3.energyTotal = 50000;
            // 50000 − 40000 leaves 10000. The spell level jumps to 15, and the next spell, Charged
            // Beam, costs 10000 × (15 − 1) = 140000.
            shop.PurchaseNextCombo();
            Assert.Equal(15, Character3.HorizonSpellLevel);
            Assert.Equal(10000, Character3.energyTotal);
            Assert.Equal("Mass Ejection Spell Achieved!\n", Character3.context);
            // The shop shows the announcement by placing a copy of its ContextObject.
            Assert.NotNull(GameObject.Find(shop.ContextObject.name + "(Clone)"));
            Assert.Equal("Charged Beam Spell", TextOf(shop.NextSpellNameObject));
            Assert.Equal("Learn It At Level 15\n or \n Put Energy into it", TextOf(shop.NextSpellLevelObject));
            Assert.Equal("140000", TextOf(shop.StarBlastCostObject));

            Character3.HorizonLevel = 70;                            // past the unlock level: flat 10000
            Character3.energyTotal = 70000;
            // Six steps at 10000 each take 70000 down to 10000, passing levels 25, 30, 40, 55, 68
            // and 80. The ShiftBeam pref is set along the way and the last step grants Star Blast.
            foreach (var step in new[] { 25, 30, 40, 55, 68, 80 })
            {
                shop.PurchaseNextCombo();
                Assert.Equal(step, Character3.HorizonSpellLevel);
            }
            Assert.Equal(10000, Character3.energyTotal);
            Assert.Equal(1, PlayerPrefs.GetInt("ShiftBeam"));
            Assert.True(Character3.starBlastGot);
            Assert.Equal(1, PlayerPrefs.GetInt("StarBlast"));
            Assert.Equal("Star Blast Spell Achieved!\n", Character3.context);
            Assert.Equal("Supermassive Artifact", TextOf(shop.NextSpellNameObject));

            shop.PurchaseNextCombo();                                // nothing past 80
            Assert.Equal(10000, Character3.energyTotal);
            NoScriptExceptions();
        }

        [Fact]
        public void StarBlastNeedsTheSingularityAndTheShownPriceAndIsChargedOnce()
        {
            PlayerPrefs.SetInt("HorizonLevel", 1);
            var (_, shop) = OpenShop();
            Character3.energyTotal = 100000;

            shop.StarBlastPurchase();                                // no singularity yet
            Assert.False(Character3.starBlastGot);
            Assert.Equal(100000, Character3.energyTotal);

            // With the Singularity owned, 39999 is one short of the price and is refused.
            Character3.singularityGot = true;
            Character3.energyTotal = 39999;
            shop.StarBlastPurchase();                                // the shown price is 40000
            Assert.False(Character3.starBlastGot);

            Character3.energyTotal = 100000;
            // The second call must not charge again: 100000 − 40000 leaves 60000 after both.
            shop.StarBlastPurchase();
            shop.StarBlastPurchase();
            Assert.True(Character3.starBlastGot);
            Assert.Equal(60000, Character3.energyTotal);
            Assert.Equal(1, PlayerPrefs.GetInt("StarBlast"));
            // Once Star Blast is owned, its price label shows -.
            Assert.Equal("-", TextOf(shop.StarBlastCostObject));
            NoScriptExceptions();
        }

        [Fact]
        public void EffectDrawsCostTheirShownPriceOnePerSpellThenTheDeflectShardIsSoldOnce()
        {
            FourSpells();
            var (player, shop) = OpenShop();
            // One draw costs 200000.
            Assert.Equal("200000", TextOf(shop.EffectCostTextObject));
            int magic = Character3.playerMaxMagic;
            Character3.energyTotal = 5 * 200000;

            // Five draws with 1000000 of energy: four succeed, leaving 1000000 − 4 × 200000 =
            // 200000.
            for (int i = 0; i < 5; i++) shop.RandomEffectGenerator();
            Assert.Equal(4, Character3.numberOfEffects);             // the fifth draw is refused
            Assert.Equal(200000, Character3.energyTotal);
            Assert.Equal("-", TextOf(shop.EffectCostTextObject));

            Character3.energyTotal = 200000 * 41;                    // more rounds, asterism capped halfway
            for (int i = 0; i < 40; i++)
            {
                // Setting asterism to 8 from round 20 on covers draws made when asterism can no
                // longer rise.
                if (i == 20) Character3.asterismLevel = 8;
                // numberOfEffects is reset every round so the per-spell limit never refuses a draw
                // in this loop.
                Character3.numberOfEffects = 0;
                // The extraEffectsToRetrieve totals before and after each draw show that the draw
                // added something.
                int gains = Character3.extraEffectsToRetrieve.Sum();
                shop.RandomEffectGenerator();                        // every draw grants something
                Assert.True(Character3.extraEffectsToRetrieve.Sum() > gains);
                Assert.EndsWith("!\n", Character3.context);
            }
            // 41 × 200000 minus 40 draws leaves 200000.
            Assert.Equal(200000, Character3.energyTotal);
            // Over the 40 draws max magic must have grown, the hot flag been set and extraAsterism
            // become positive.
            Assert.True(Character3.playerMaxMagic > magic);
            Assert.Equal(3, Character3.extraDamage);                 // damage stops at 3, energy is given instead
            Assert.True(Character3.hot);
            Assert.True(Character3.extraAsterism > 0);

            Character3.numberOfEffects = 0;
            // 199999 is one short of the draw price, so no effect is counted.
            Character3.energyTotal = 199999;
            shop.RandomEffectGenerator();                            // short of 200000
            Assert.Equal(0, Character3.numberOfEffects);

            Character3.energyTotal = 199999;
            shop.GiveDeflectShard();                                 // short of 200000
            Assert.Equal(0, PlayerPrefs.GetInt("DeflectShard"));
            Character3.energyTotal = 500000;
            // The shard costs 200000 and is sold once: 500000 − 200000 leaves 300000 after both
            // calls, and the effect label then shows -.
            shop.GiveDeflectShard();
            shop.GiveDeflectShard();
            Assert.Equal(1, PlayerPrefs.GetInt("DeflectShard"));
            Assert.Equal(300000, Character3.energyTotal);
            Assert.Equal("Enemy Shards Will Always Be Deflected!\n", Character3.context);
            Assert.Equal("-", TextOf(shop.EffectCostTextObject));
            NoScriptExceptions();
        }

        [Fact]
        public void PuttingEnergyIntoSpellsAndStocksGrantsThemAnnouncesThemAndTakesTheStock()
        {
            PlayerPrefs.SetInt("HorizonLevel", 1);
            // Prefs for seven spells and the Available flags of eight stocks are set before the
            // shop opens.
            string[] spells = { "MassEjection", "ShiftBeam", "Wormhole", "AirDash", "MonocerosRage", "MonocerosSummon", "StarBlast" };
            foreach (var pref in spells) PlayerPrefs.SetInt(pref, 1);
            string[] stocks = { "Magic", "Damage", "Orbit", "Turret", "ComboTimeout", "Reduction", "Deflect", "Asterism" };
            foreach (var stock in stocks) PlayerPrefs.SetInt(stock + "Available", 1);
            var (player, _) = OpenShop();
            var trade = player.tradeScreen.GetComponent<EnergyTrade2>();
            // ShiftBeam's button is named ChargedBeam. Each button's child 0 is its Cost label,
            // and child 1 of its row is the Increment label.
            string[] names = { "MassEjection", "ChargedBeam", "Wormhole", "AirDash", "MonocerosRage", "MonocerosSummon", "StarBlast",
                               "Magic", "Damage", "Orbit", "Turret", "ComboTimeout", "Reduction", "Deflect", "Asterism" };
            foreach (var name in names)
            {
                var row = new GameObject(name + "Row");
                var button = new GameObject(name);
                button.transform.SetParent(row.transform, false);
                Example.Placeholders.Blank("Cost", button.transform);
                Example.Placeholders.Blank("Increment", row.transform);
                trade.Buttons.Add(button);
            }
            Character3.HorizonLevel = 2;                             // the open shop rereads its stock
            EngineLoop.RunFrames(1);
            // After the refresh every row is shown, and the first, MassEjection, costs 3000.
            Assert.True(trade.Buttons.TrueForAll(b => b.activeSelf));
            Assert.Equal("3000", TextOf(trade.Buttons[0].transform.GetChild(0).gameObject));
            int orbits = Character3.orbitingMoons, magic = Character3.playerMaxMagic;

            // 2999 is one short of 3000, so nothing is granted or charged.
            Character3.energyTotal = 2999;
            trade.PutEnergy("MassEjection");                         // short of 3000
            Assert.False(Character3.massEjectionGot);
            Assert.Equal(2999, Character3.energyTotal);

            Character3.energyTotal = 1000000;
            string lastContext = "";
            foreach (var name in names)
            {
                // Each announcing purchase stops time, so the scale is put back to 1 before every
                // call to tell a new pause from an old one.
                Time.timeScale = 1f;
                trade.PutEnergy(name);
                Assert.False(trade.Buttons.Find(b => b.name == name).activeSelf);
                if (name != "Magic" && name != "Damage")             // these two only sound and redraw
                {
                    Assert.Equal(0f, Time.timeScale);
                    // Each announcement must differ from the one before it.
                    Assert.NotEqual(lastContext, Character3.context);
                    lastContext = Character3.context;
                }
            }
            // Asterism is last in names, so its announcement is the context left at the end.
            Assert.Equal("Asterism Spell Level Up!\nHorizon Can Warp Towards More Targets In Sequence!", Character3.context);
            Assert.True(Character3.massEjectionGot && Character3.chargedBeamGot && Character3.wormholeGot && Character3.airDashGot
                        && Character3.monocerosRageGot && Character3.monocerosSummonGot && Character3.starBlastGot);
            // Each stock grants one step: +1 max magic, +1 orbiting moon, and 1 each for damage,
            // shooting moons, cost reduction, deflect and asterism level.
            Assert.Equal(magic + 1, Character3.playerMaxMagic);
            Assert.Equal(orbits + 1, Character3.orbitingMoons);
            Assert.Equal((1, 1, 1, 1, 1), (Character3.extraDamage, Character3.shootingMoons, Character3.magicCostReduction,
                                           Character3.deflectAllProjectiles, Character3.asterismLevel));
            // ComboTimeout adds one second to the combo screen timer.
            Assert.Equal(1f, Character3.extraComboScreenTimer);
            // Seven spells at 3000 plus eight stock amounts make 290110 in all, leaving 709890.
            Assert.Equal(1000000 - 7 * 3000 - 3000 - 10 - 100 - 1000 - 5000 - 10000 - 50000 - 200000, Character3.energyTotal);
            // Buttons[11] is ComboTimeout. Child 1 of its row is the Increment label, which now
            // shows +0s.
            Assert.Equal("+0s", TextOf(trade.Buttons[11].transform.parent.GetChild(1).gameObject));

            trade.PutEnergy("Orbit");                                // the stock is spent: nothing granted
            Assert.Equal(orbits + 1, Character3.orbitingMoons);

            // The checkpoint trigger sits just beside the player, named like a spawned
            // CheckPointObject copy and tagged Checkpoint.
            var checkpoint = new GameObject("CheckPointObject(Clone)");
            checkpoint.tag = "Checkpoint";
            var box = checkpoint.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * 4f;
            checkpoint.transform.position = player.transform.position + new Vector3(1f, 0f, 1f);
            // Time is set running again so the trigger is processed.
            Time.timeScale = 1f;
            EngineLoop.RunFrames(2);
            // Passing the checkpoint sets every stock's Available flag back to 0 and saves
            // asterism level 1 in the Asterism pref.
            foreach (var stock in stocks) Assert.Equal(0, PlayerPrefs.GetInt(stock + "Available"));
            Assert.Equal(1, PlayerPrefs.GetInt("Asterism"));
            NoScriptExceptions();
        }
    }
}
