/*
 * Runs an energy shop where the player's stored energy total (Character3.energyTotal) buys
 * upgrades: Asterism and Chaining levels, the Star Blast, the next Horizon spell, a random bonus
 * effect and a one-time Deflect Shard. Awake reads saved PlayerPrefs values into the static
 * Character3 fields and fills every price and level label. Update refreshes the Asterism and
 * next-spell labels only while Time.timeScale is 0. The public purchase methods check that enough
 * energy is available, subtract the price, change Character3 state and rewrite the matching
 * labels. Several buttons are gated by whether their cost label reads "-", so the label text
 * doubles as the enabled state.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class EnergyTrade : MonoBehaviour {
    /// <summary>
    /// Scratch values: effect holds the last 1 to 6 roll and amount holds the last bonus size. Both
    /// are overwritten by each Give* helper.
    /// </summary>
    private int effect;
    private int amount;
    /// <summary>
    /// Last HorizonSpellLevel and HorizonLevel seen by UpdateNextSpell; Update compares against
    /// them so the next-spell labels are rebuilt only when either value changes.
    /// </summary>
    int lastSpellLevel = 0;
    int lastLevel = 0;

    public GameObject ChainingScreen;
    public GameObject AsterismLevelObject;
    public GameObject AsterismCostObject;
    public GameObject ChainingLevelObject;
    public GameObject ChainingCostObject;
    public GameObject NextSpellNameObject;
    public GameObject NextSpellLevelObject;
    public GameObject StarBlastCostObject;
    public GameObject EffectCostTextObject;

    public GameObject ContextObject;
    public AudioClip LevelUpSound;

    Text AsterismLevelText, AsterismCostText, ChainingLevelText, ChainingCostText, NextSpellNameText, NextSpellLevelText, StarBlastCostText,EffectCost;

    /// <summary>
    /// Per-level price multipliers. The cost of the next level is (current level + 1) times the
    /// base, so Asterism from level 2 costs 3 * 9000 = 27000.
    /// </summary>
    int asterismBaseValue = 9000;
    int chainingBaseValue = 2000;
    /// <summary>
    /// Also the Star Blast price. UpdateNextSpell overwrites it with the level-gap price, so
    /// StarBlastPurchase charges whatever was stored last and only charges 20000 before the first
    /// refresh.
    /// </summary>
    int starBlastBaseValue = 20000;
    int deflectShardCost = 200000;
    int effectBaseValue = 200000;


    AudioSource audioSource;
    
    GameObject player;
    /// <summary>
    /// The player's Character3 instance, used by the Give* helpers to call instance methods; the
    /// totals and levels are static members of Character3.
    /// </summary>
    Character3 character3;


    void Awake () {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) {
            character3 = player.GetComponent<Character3>();
        }
        else {
            player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) {
                character3 = player.GetComponent<Character3>();
            }
        }
        audioSource = GetComponent<AudioSource>();

        // Level labels start from saved PlayerPrefs values, not the static fields, which are only
        // loaded from PlayerPrefs further down.
        AsterismLevelText = AsterismLevelObject.GetComponent<Text>();
        AsterismLevelText.text = PlayerPrefs.GetInt("Asterism").ToString();

        AsterismCostText = AsterismCostObject.GetComponent<Text>();
        AsterismCostText.text = ((PlayerPrefs.GetInt("Asterism") + 1) * asterismBaseValue).ToString();

        if (Character3.asterismLevel >= 8) {
            AsterismLevelText.text = "Max".ToString();
            AsterismCostText.text = "-".ToString();
        }

        ChainingLevelText = ChainingLevelObject.GetComponent<Text>();
        ChainingLevelText.text = PlayerPrefs.GetInt("Chaining").ToString();

        ChainingCostText = ChainingCostObject.GetComponent<Text>();
        ChainingCostText.text = ((PlayerPrefs.GetInt("Chaining") + 1) * chainingBaseValue).ToString();

        NextSpellNameText = NextSpellNameObject.GetComponent<Text>();
        NextSpellLevelText = NextSpellLevelObject.GetComponent<Text>();

        StarBlastCostText = StarBlastCostObject.GetComponent<Text>();

        // HorizonSpellLevel is clamped up to 5, the first key in the PurchaseNextCombo and
        // UpdateNextSpell switches. The clamped value is saved before being copied into
        // Character3.
        if (PlayerPrefs.GetInt("HorizonSpellLevel") < 5) {
            PlayerPrefs.SetInt("HorizonSpellLevel", 5);
        }
        Character3.HorizonSpellLevel = PlayerPrefs.GetInt("HorizonSpellLevel");
        Character3.asterismLevel = PlayerPrefs.GetInt("Asterism");

        UpdateNextSpell();

        EffectCost = EffectCostTextObject.GetComponent<Text>();
        EffectCost.text = effectBaseValue.ToString();

        // The random-effect price is hidden when every spell already has an effect or when the
        // player has fewer than 4 spells. A bought Deflect Shard hides it as well, below.
        if (Character3.numberOfEffects >= Character3.numberOfSpells || Character3.numberOfSpells < 4) {
            EffectCost.text = "-".ToString();
        }

        if (PlayerPrefs.GetInt("Asterism") > 7) {
            AsterismCostText.text = "-".ToString();
        }

        if (PlayerPrefs.GetInt("DeflectShard") == 1) {
            EffectCost.text = "-".ToString();
        }

    }

    /// <summary>
    /// Labels refresh only while Time.timeScale is 0, so changes made while the game runs appear
    /// the next time time is stopped.
    /// </summary>
    void Update () {

        if (Time.timeScale == 0) {

            // A label reading "Max" is never rebuilt. Any other mismatch with the level, including
            // a " + n" suffix added by UpdateAsterism, triggers another refresh.
            if ((AsterismLevelText.text != Character3.asterismLevel.ToString()) && (AsterismLevelText.text != "Max".ToString())) {
                UpdateAsterism();
            }
            if ((lastSpellLevel != Character3.HorizonSpellLevel) || (lastLevel != Character3.HorizonLevel)) {
                UpdateNextSpell();
            }

        }
    }

    /// <summary>
    /// Level 0 to 1 costs 9000 and level 7 to 8 costs 72000; 8 is the cap.
    /// </summary>
    public void AsterismLevelUp () {

        // A "-" cost label blocks the purchase even when energy suffices, which is how
        // UpdateAsterism's spell-count and affordability rules take effect.
        if (AsterismCostText.text != "-" && Character3.energyTotal >= (Character3.asterismLevel + 1) * asterismBaseValue) {
            if (Character3.asterismLevel < 8) {
                Character3.energyTotal -= (Character3.asterismLevel + 1) * asterismBaseValue;
                Character3.asterismLevel += 1;

                audioSource.PlayOneShot(LevelUpSound, 1);

                // UpdateAsterism only shows a new price when the next level is also affordable;
                // otherwise it writes "-", which blocks the next click until a refresh shows a
                // price again.
                UpdateAsterism();
            }
        }
    }

    /// <summary>
    /// Same pricing as Asterism with base 2000: from level 3 the next level costs 4 * 2000 = 8000,
    /// capped at 8.
    /// </summary>
    public void ChainingLevelUp () {

        if (ChainingCostText.text != "-" && Character3.energyTotal >= (Character3.chainingLevel + 1) * chainingBaseValue) {
            if (Character3.chainingLevel < 8) {
                Character3.energyTotal -= (Character3.chainingLevel + 1) * chainingBaseValue;
                Character3.chainingLevel += 1;

                audioSource.PlayOneShot(LevelUpSound, 1);

                // The labels are updated directly here, since Update has no chaining refresh.
                ChainingLevelText.text = Character3.chainingLevel.ToString();
                ChainingCostText.text = ((Character3.chainingLevel + 1) * chainingBaseValue).ToString();
                if (Character3.chainingLevel >= 8) {
                    ChainingLevelText.text = "Max".ToString();
                    ChainingCostText.text = "-".ToString();
                }
            }
        }
    }

    public void StarBlastPurchase () {
        // The purchase is allowed only when the Singularity is owned, either in this session or as
        // saved in PlayerPrefs.
        if (Character3.singularityGot || PlayerPrefs.GetInt("Singularity") > 0) {
            if (Character3.energyTotal >= starBlastBaseValue && !Character3.starBlastGot) {
                Character3.energyTotal -= starBlastBaseValue;
                Character3.starBlastGot = true;
                // The flag is saved so the purchase survives between sessions, and starBlastGot
                // prevents paying twice.
                PlayerPrefs.SetInt("StarBlast", 1);
                StarBlastCostText.text = "-".ToString();
                audioSource.PlayOneShot(LevelUpSound, 1);
            }
        }

        // This runs on every click, so the label is also dashed when Star Blast was granted
        // elsewhere, such as the level-68 step of PurchaseNextCombo.
        if (Character3.starBlastGot) {
            StarBlastCostText.text = "-".ToString();
        }


    }

    public void RandomEffectGenerator () {

        // Each draw costs effectBaseValue, the price shown on the label.
        // Draws are limited to one per spell: numberOfEffects never passes numberOfSpells through
        // this path.
        if (Character3.energyTotal >= effectBaseValue && Character3.numberOfEffects < Character3.numberOfSpells) {
            Character3.energyTotal -= effectBaseValue;
            Character3.numberOfEffects += 1;

            // The integer overload of Random.Range excludes its upper bound, so effect is 1 to 6,
            // one value per branch below.
            effect = UnityEngine.Random.Range(1, 7);
            // The message is cleared once per draw. Each Give* helper appends a line and spawns
            // its own ContextObject, so a draw with two grants spawns two objects.
            Character3.context = "";

            // Effect 1 always grants bonus energy through GiveExtraLifePoints, plus magic points
            // with more than one spell or a second energy grant otherwise.
            if (effect == 1) {

                GiveExtraLifePoints();


                if (Character3.numberOfSpells > 1) {
                    GiveExtraMagicPoints();
                }
                else {
                    GiveExtraEnergy();
                }


            }
            // Effect 2 grants an attack point until extraDamage reaches 3 and energy after that,
            // followed by energy in every case.
            if (effect == 2) {

                if (Character3.extraDamage < 3) {
                    GiveExtraDamage();
                }
                else {
                    GiveExtraEnergy();
                }


                GiveExtraEnergy();


            }
            if (effect == 3) {

                if (Character3.extraDamage < 3) {
                    GiveExtraDamage();
                }
                else {
                    GiveExtraEnergy();
                }


                if (Character3.numberOfSpells > 1) {
                    GiveExtraMagicPoints();
                }
                else {
                    GiveExtraEnergy();
                }


            }
            // A shooting moon is given only with more than one spell, fewer than 3 shooting moons
            // and more orbiting moons than shooting moons; any failed test gives energy instead.
            if (effect == 4) {

                if (Character3.numberOfSpells > 1 && Character3.shootingMoons < 3 && Character3.orbitingMoons > Character3.shootingMoons) {
                    GiveShootingMoon();
                }
                else {
                    GiveExtraEnergy();
                }


                if (Character3.numberOfSpells > 1) {
                    GiveExtraMagicPoints();
                }
                else {
                    GiveExtraEnergy();
                }


            }
            // Effect 5 only. The extra Asterism level is offered only once Asterism has reached
            // its cap of 8.
            if (effect > 4 && effect < 6) {

                if (Character3.asterismLevel >= 8) {
                    GiveExtraAsterism();
                }
                else {
                    GiveExtraEnergy();
                    if (Character3.extraDamage < 3) {
                        GiveExtraDamage();
                    }
                    else {
                        GiveExtraEnergy();
                    }

                }


            }
            // Effect 6 gives the no-frost effect only when the player isn't hot, slot 5 of
            // extraEffectsToRetrieve is 0 and more than 2 spells are owned. Otherwise it falls
            // back to the moon or energy grant plus the damage or energy grant.
            if (effect > 5) {
                if (!Character3.hot && Character3.extraEffectsToRetrieve[5] == 0 && Character3.numberOfSpells > 2) {
                    GiveNoFrost();
                }
                else {

                    if (Character3.numberOfSpells > 1 && Character3.shootingMoons < 3 && Character3.orbitingMoons > Character3.shootingMoons) {
                        GiveShootingMoon();
                    }
                    else {
                        GiveExtraEnergy();
                    }

                    if (Character3.extraDamage < 3) {
                        GiveExtraDamage();
                    }
                    else {
                        GiveExtraEnergy();
                    }

                }


            }

            // The price is dashed once the last draw allowed by the spell count has been used.
            if (EffectCost != null && Character3.numberOfEffects >= Character3.numberOfSpells) {
                EffectCost.text = "-".ToString();
            }

        }
    }

    /// <summary>
    /// Price is 10000 for each level the player is below the next spell's level, with a minimum of
    /// 10000. At spell level 25 and HorizonLevel 20 it costs 50000; at HorizonLevel 30 it costs
    /// 10000.
    /// </summary>
    public void PurchaseNextCombo () {

        int starBlastValue = 10000;
        if (Character3.HorizonSpellLevel - Character3.HorizonLevel > 0) {
            starBlastValue = 10000 * (Character3.HorizonSpellLevel - Character3.HorizonLevel);
        }
        else {
            starBlastValue = 10000;
        }


        if (Character3.HorizonSpellLevel < 80) {
            if (Character3.energyTotal >= starBlastValue) {
                if (Character3.energyTotal >= starBlastValue) {
                    Character3.energyTotal -= starBlastValue;
                }

                // Each case names the spell just bought and moves HorizonSpellLevel to the next
                // tier: 5, 15, 25, 30, 40, 55, 68 and then 80, which ends purchases through the
                // guard above.
                switch (Character3.HorizonSpellLevel) {
                    case 5:
                        Character3.context = "Mass Ejection Spell Achieved!\n";
                        Character3.HorizonSpellLevel = 15;
                        break;
                    case 15:
                        Character3.context = "Charged Beam Spell Achieved!\n";
                        PlayerPrefs.SetInt("ShiftBeam", 1);
                        Character3.HorizonSpellLevel = 25;
                        break;
                    case 25:
                        Character3.context = "Air Dash Spell Achieved!\n";
                        Character3.HorizonSpellLevel = 30;
                        break;
                    case 30:
                        Character3.context = "Wormhole Spell Achieved!\n";
                        Character3.HorizonSpellLevel = 40;
                        break;
                    case 40:
                        Character3.context = "Monoceros Rage Spell Achieved!\n";
                        Character3.HorizonSpellLevel = 55;
                        break;
                    case 55:
                        Character3.context = "Monoceros Summon Spell Achieved!\n";
                        Character3.HorizonSpellLevel = 68;
                        break;
                    case 68:
                        Character3.context = "Star Blast Spell Achieved!\n";
                        Character3.starBlastGot = true;
                        PlayerPrefs.SetInt("StarBlast",1);
                        Character3.HorizonSpellLevel = 80;
                        break;
                }


                audioSource.PlayOneShot(LevelUpSound, 1);

                // Refreshes labels and price for the new tier and stores the new levels so Update
                // won't redo it.
                UpdateNextSpell();

                Instantiate(ContextObject);
            }
        }
    }

    /// <summary>
    /// Both Massive branches write the labels first. Below level 80 they are overwritten with the
    /// next spell's name, requirement and price, so the Massive text shows only after the last
    /// tier.
    /// </summary>
    void UpdateNextSpell () {
        if (PlayerPrefs.GetInt("Massive") < 1) {
            NextSpellNameText.text = "Supermassive Artifact".ToString();
            NextSpellLevelText.text = "Gain it at Level 100".ToString();
            StarBlastCostText.text = "-".ToString();
        }

        if (PlayerPrefs.GetInt("Massive") > 0) {
            NextSpellNameText.text = "-".ToString();
            NextSpellLevelText.text = "-".ToString();
            StarBlastCostText.text = "-".ToString();
        }

        if (Character3.HorizonSpellLevel < 80) {
            string nextSpell = "";
            // The keys match the tiers in PurchaseNextCombo. Any other value leaves the name
            // empty.
            switch (Character3.HorizonSpellLevel) {
                case 5:
                    nextSpell = "Mass Ejection Spell";
                    break;
                case 15:
                    nextSpell = "Charged Beam Spell";
                    break;
                case 25:
                    nextSpell = "Air Dash Spell";
                    break;
                case 30:
                    nextSpell = "Accretion Spin Spell";
                    break;
                case 40:
                    nextSpell = "Monoceros Rage Spell";
                    break;
                case 55:
                    nextSpell = "Monoceros Summon Spell";
                    break;
                case 68:
                    nextSpell = "Star Blast Spell";
                    break;

            }

            NextSpellNameText.text = nextSpell.ToString();
            if (Character3.HorizonSpellLevel > 5) {
                NextSpellLevelText.text = "Learn It At Level " + Character3.HorizonSpellLevel + "\n or \n Put Energy into it".ToString();
            }
            else {
                NextSpellLevelText.text = "Learn It At Level 5 \n or \n Put Energy into it".ToString();
            }


            // This price uses the same rule as PurchaseNextCombo and is stored in the field that
            // StarBlastPurchase charges.
            if (Character3.HorizonSpellLevel - Character3.HorizonLevel > 0) {
                starBlastBaseValue = 10000 * (Character3.HorizonSpellLevel - Character3.HorizonLevel);
            }
            else {
                starBlastBaseValue = 10000;
            }

            StarBlastCostText.text = starBlastBaseValue.ToString();


        }

        lastSpellLevel = Character3.HorizonSpellLevel;
        lastLevel = Character3.HorizonLevel;

    }
    /// <summary>
    /// Rebuilds the Asterism labels. A price is shown only when the next level is affordable, under
    /// 8 and, with fewer than 4 spells, below the spell count. Otherwise the cost reads "-".
    /// </summary>
    void UpdateAsterism () {

        // With 3 spells the level stops at 3 until a fourth spell is owned; from 4 spells on, only
        // the cap of 8 applies.
        if (Character3.numberOfSpells < 4 && Character3.asterismLevel >= Character3.numberOfSpells) {
            AsterismCostText.text = "-".ToString();
        }


        if (Character3.energyTotal >= (Character3.asterismLevel + 1) * asterismBaseValue && Character3.asterismLevel < 8) {
            AsterismLevelText.text = (Character3.asterismLevel).ToString();
            if (Character3.extraAsterism > 0) {
                // Bonus levels from GiveExtraAsterism appear as a suffix, for example "8 + 2".
                AsterismLevelText.text += (" + " + Character3.extraAsterism).ToString();
            }

            AsterismCostText.text = ((Character3.asterismLevel + 1) * asterismBaseValue).ToString();
            if (Character3.numberOfSpells < 4 && Character3.asterismLevel >= Character3.numberOfSpells) {
                AsterismCostText.text = "-".ToString();
            }

            if (Character3.asterismLevel >= 8) {
                AsterismLevelText.text = "Max".ToString();
                AsterismCostText.text = "-".ToString();
            }
        }
        else {


            // An unaffordable level below 8 keeps its old level text; only the cost changes to
            // "-".
            if (Character3.asterismLevel >= 8) {
                AsterismLevelText.text = "Max".ToString();
            }

            AsterismCostText.text = "-".ToString();
        }

    }

    /// <summary>
    /// The cost parameter is ignored here; this helper always grants bonus energy.
    /// </summary>
    void GiveExtraLifePoints (int cost = 0) {
        GiveExtraEnergy();
    }

    /// <summary>
    /// With cost above 0 the helper charges itself and uses one effect slot. If the charge fails,
    /// cost stays positive and nothing is granted, though a ContextObject is still spawned.
    /// RandomEffectGenerator passes 0, having already charged.
    /// </summary>
    void GiveExtraMagicPoints (int cost = 0) {

        if (cost > 0) {
            Character3.context = "";
            if (Character3.energyTotal >= cost && Character3.numberOfEffects < Character3.numberOfSpells) {
                Character3.energyTotal -= cost;
                Character3.numberOfEffects += 1;
                cost = 0;
            }
        }

        if (cost == 0) {
            // Magic bonus is 5 to 9 points, since the upper bound is excluded.
            amount = UnityEngine.Random.Range(5, 10);
            character3.ExtraMagicPoints(amount, false);
            Character3.context += "Horizon's Magic Total was increased by " + amount + " points!\n";
        }

        Instantiate(ContextObject);

    }
    void GiveExtraEnergy (int cost = 0) {
        if (cost > 0) {
            Character3.context = "";
            if (Character3.energyTotal >= cost && Character3.numberOfEffects < Character3.numberOfSpells) {
                Character3.energyTotal -= cost;
                Character3.numberOfEffects += 1;
                cost = 0;
            }
        }

        if (cost == 0) {
            // Energy bonus is 1 or 2, and the message picks singular or plural to match.
            amount = UnityEngine.Random.Range(1, 3);
            character3.ExtraEnergy(amount, false);
            if (amount == 1) {
                Character3.context += "Horizon will receive " + amount + " extra Energy when collecting Energy!\n";
            }
            else {
                Character3.context += "Horizon will receive " + amount + " extra Energies when collecting Energy!\n";

            }
        }

        Instantiate(ContextObject);


    }
    void GiveExtraDamage (int cost = 0) {
        if (cost > 0) {
            Character3.context = "";
            if (Character3.energyTotal >= cost && Character3.numberOfEffects < Character3.numberOfSpells) {
                Character3.energyTotal -= cost;
                Character3.numberOfEffects += 1;
                cost = 0;
            }
        }

        if (cost == 0) {


            // Always exactly one attack point; RandomEffectGenerator caps repeats by checking
            // extraDamage < 3.
            amount = 1;
            character3.ExtraDamage(amount, false);
            Character3.context += "Horizon received " + amount + " extra Attack Point!\n";
        }

        Instantiate(ContextObject);
    }
    void GiveExtraAsterism (int cost = 0) {
        if (cost > 0) {
            Character3.context = "";
            if (Character3.energyTotal >= cost && Character3.numberOfEffects < Character3.numberOfSpells) {
                Character3.energyTotal -= cost;
                Character3.numberOfEffects += 1;
                cost = 0;
            }
        }

        if (cost == 0) {
            // Adds 1 or 2 bonus Asterism levels through the instance method; UpdateAsterism shows
            // them as the " + n" suffix.
            amount = UnityEngine.Random.Range(1, 3);
            character3.ExtraAsterism(amount, false);
            if (amount == 1) {
                Character3.context += "Horizon received " + amount + " extra Level for Asterism!\n";

            }
            else {
                Character3.context += "Horizon received " + amount + " extra Levels for Asterism!\n";

            }
        }

        Instantiate(ContextObject);
    }
    void GiveNoFrost (int cost = 0) {
        if (cost > 0) {
            Character3.context = "";
            if (Character3.energyTotal >= cost && Character3.numberOfEffects < Character3.numberOfSpells) {
                Character3.energyTotal -= cost;
                Character3.numberOfEffects += 1;
                cost = 0;
            }
        }

        if (cost == 0) {

            character3.NoFrost();
            Character3.context += "Horizon won't stay Frozen!\n";

        }

        Instantiate(ContextObject);


    }
    /// <summary>
    /// Grants one shooting moon. The moon-count limits are checked by the callers, not here.
    /// </summary>
    void GiveShootingMoon (int cost = 0) {

        if (cost > 0) {
            Character3.context = "";
            if (Character3.energyTotal >= cost && Character3.numberOfEffects < Character3.numberOfSpells) {
                Character3.energyTotal -= cost;
                Character3.numberOfEffects += 1;
                cost = 0;
            }
        }

        if (cost == 0) {
            amount = 1;
            character3.ExtraShootingMoon(amount, false);
            Character3.context += "+1 Comet will cast Particle Beam!\n";
        }

        Instantiate(ContextObject);


    }

    /// <summary>
    /// One-time purchase recorded only in PlayerPrefs. It does not use an effect slot, and the flag
    /// blocks a second purchase.
    /// </summary>
    public void GiveDeflectShard () {

        int cost = deflectShardCost;

        // The outer test already ensures the charge below succeeds, so cost always reaches 0 and
        // the grant always follows.
        if (PlayerPrefs.GetInt("DeflectShard") == 0 && Character3.energyTotal >= cost) {
            if (cost > 0) {
                Character3.context = "";
                if (Character3.energyTotal >= cost && PlayerPrefs.GetInt("DeflectShard") == 0)
                {
                    Character3.energyTotal -= cost;
                    cost = 0;
                }
            }

            // The sound plays only after the charge has been made.
            audioSource.PlayOneShot(LevelUpSound, 1);

            if (cost == 0) {
                PlayerPrefs.SetInt("DeflectShard", 1);
                Character3.context += "Enemy Shards Will Always Be Deflected!\n";

                // Dashes the random-effect price, matching Awake, which also dashes it once
                // DeflectShard is 1.
                if (PlayerPrefs.GetInt("DeflectShard") == 1) {
                    EffectCost.text = "-".ToString();
                }

                Instantiate(ContextObject);
            }
        }


    }
}
