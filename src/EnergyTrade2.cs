/*
 * Runs a shop where the player spends Character3.energyTotal on upgrades. Update rebuilds each
 * listed button's cost label, visibility and '+N' remaining label whenever Character3.HorizonLevel
 * differs from the level last recorded. The counts behind those labels come from
 * SetAvailabilityValues: stored PlayerPrefs totals minus what was bought since the last checkpoint
 * reset. PutEnergy is the purchase entry point. It prices the item by button name, applies the
 * matching upgrade to Character3's static state, updates the counters and labels through the
 * name-lookup helpers, then deducts the cost. Button names are the keys shared by the UI, the cost
 * table and the upgrade branches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class EnergyTrade2 : MonoBehaviour {
    /// <summary>
    /// Reused for every '+N' label and cleared before each build, so it holds only one label's text
    /// at a time.
    /// </summary>
    private StringBuilder increment = new StringBuilder(3);
    private string buttonUpgradeName;

    /// <summary>
    /// Costs are public, so values set in the Unity Inspector replace these defaults. Health and
    /// Magic share one price, and all eight spell buttons share spellUpgradeCost.
    /// </summary>
    public int healthMagicUpgradeCost = 10;
    public int damageUpgradeCost = 100;
    public int spellUpgradeCost = 3000;
    public int orbitUpgradeCost = 1000;
    public int turretCometUpgradeCost = 5000;
    public int comboTimeoutUpgradeCost = 10000;
    public int reductionUpgradeCost = 50000;
    public int deflectUpgradeCost = 200000;

    /// <summary>
    /// Remaining purchasable units per upgrade. Each is recomputed as the stored PlayerPrefs total
    /// minus the matching Purchased field, then lowered one at a time in PutEnergy.
    /// </summary>
    public int healthPointsAvailable;
    public int magicPointsAvailable;
    public int damagePointsAvailable;
    public int asterismLevelsAvailable;
    public int deflectAvailable;
    public int magicCostReductionAvailable;
    public int comboTimeoutAvailable;
    public int turretCometsAvailable;
    public int orbitsAvailable;

    /// <summary>
    /// Units bought since the last ResetPurchasedValuesOnCheckPoint. They are subtracted from the
    /// stored totals so a recompute does not offer them again.
    /// </summary>
    public int healthPointsPurchased;
    public int magicPointsPurchased;
    public int damagePointsPurchased;
    public int asterismLevelsPurchased;
    public int deflectPurchased;
    public int magicCostReductionPurchased;
    public int comboTimeoutPurchased;
    public int turretCometsPurchased;
    public int orbitsPurchased;

    /// <summary>
    /// Stays false until the first SetAvailabilityValues run, which forces that first computation
    /// whatever the level.
    /// </summary>
    public bool valuesSet;
    /// <summary>
    /// Horizon level the availability counts were last computed for; Update compares it with
    /// Character3.HorizonLevel to decide whether to refresh.
    /// </summary>
    private int lastHorizonLevel;

    /// <summary>
    /// Result of the most recent FindButton lookup, read back by SetButtonFalse and
    /// SetIncrementOnButton right after they call it.
    /// </summary>
    private GameObject currentButton;

    /// <summary>
    /// A button's name selects its upgrade. Its first child holds the cost Text, and its parent's
    /// second child, when present, holds the increment Text.
    /// </summary>
    public List<GameObject> Buttons = new List<GameObject>();
    /// <summary>
    /// incrementValue is reassigned per button in Update and in SetIncrementOnButton;
    /// SetIncrementTextWith writes to whichever was assigned last.
    /// </summary>
    private Text incrementValue, itemCost;

    /// <summary>
    /// Assigned in Update; the Upgrade calls in PutEnergy rely on it having been found there.
    /// </summary>
    private Character3 character3Script;

    void Update() {
        // Looks up the Player-tagged object once; later frames reuse the cached component.
        if (character3Script == null) {
            character3Script = GameObject.FindGameObjectWithTag("Player").GetComponent<Character3>();
        }
        // The whole refresh runs only on frames where the horizon level changed.
        // SetAvailabilityValues records the new level, so the next frame skips it.
        if (lastHorizonLevel != Character3.HorizonLevel) {
            SetAvailabilityValues();
            for (int i = 0; i < Buttons.Count; i++) {
                GameObject currentButton2 = Buttons[i];
                // The cost label is the button's first child. incrementValue is replaced only when
                // the parent has a second child.
                itemCost = currentButton2.transform.GetChild(0).GetComponent<Text>();
                if (currentButton2.transform.parent.transform.childCount > 1) {
                    incrementValue = currentButton2.transform.parent.transform.GetChild(1).GetComponent<Text>();
                }
                buttonUpgradeName = currentButton2.name;
                // Health is shown only while points remain and max life is under 400; Magic's 400
                // check sits on the outer condition, with the points check inside it.
                if (buttonUpgradeName == "Health" || buttonUpgradeName == "Magic") {
                    itemCost.text = healthMagicUpgradeCost.ToString();
                    if (buttonUpgradeName == "Health") {
                        if (healthPointsAvailable > 0 && Character3.playerMaxLife < 400) {
                            currentButton2.SetActive(true);
                            SetIncrementTextWith(healthPointsAvailable);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "Magic" && Character3.playerMaxMagic < 400) {
                        if (magicPointsAvailable > 0) {
                            currentButton2.SetActive(true);
                            SetIncrementTextWith(magicPointsAvailable);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                }
                if (buttonUpgradeName == "Damage") {
                    itemCost.text = damageUpgradeCost.ToString();

                    if (damagePointsAvailable > 0) {
                        currentButton2.SetActive(true);
                        SetIncrementTextWith(damagePointsAvailable);
                    } else {
                        currentButton2.SetActive(false);
                    }
                }
                // All spell buttons show the same spell price. Each of them except Asterism is a
                // one-time unlock.
                if (buttonUpgradeName == "MassEjection" || buttonUpgradeName == "ChargedBeam" || buttonUpgradeName == "Wormhole" ||
                    buttonUpgradeName == "MonocerosRage" || buttonUpgradeName == "MonocerosSummon" || buttonUpgradeName == "AirDash" || buttonUpgradeName == "Asterism" || buttonUpgradeName == "StarBlast") {
                    itemCost.text = spellUpgradeCost.ToString();
                    // Pattern for the one-time spells: a PlayerPrefs flag of 0, which is also what
                    // a missing key reads as, hides the whole row. A flag of 1 with the spell not
                    // yet got shows both row and button. Any other case hides only the button and
                    // leaves the row as it was.
                    if (buttonUpgradeName == "MassEjection") {
                        if (PlayerPrefs.GetInt("MassEjection") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("MassEjection") == 1 && Character3.massEjectionGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "ChargedBeam") {
                        // ChargedBeam reads the ShiftBeam key, the same key PutEnergy checks
                        // before selling it.
                        if (PlayerPrefs.GetInt("ShiftBeam") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("ShiftBeam") == 1 && Character3.chargedBeamGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "Wormhole") {
                        if (PlayerPrefs.GetInt("Wormhole") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("Wormhole") == 1 && Character3.wormholeGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "MonocerosRage") {
                        if (PlayerPrefs.GetInt("MonocerosRage") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("MonocerosRage") == 1 && Character3.monocerosRageGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "MonocerosSummon") {
                        if (PlayerPrefs.GetInt("MonocerosSummon") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("MonocerosSummon") == 1 && Character3.monocerosSummonGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "AirDash") {
                        if (PlayerPrefs.GetInt("AirDash") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("AirDash") == 1 && Character3.airDashGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "Asterism") {
                        // Asterism is levelled rather than unlocked. The row hides only when its
                        // flag and the current level are both 0, and a positive remaining count
                        // shows row and button again in the same pass.
                        if (PlayerPrefs.GetInt("Asterism") == 0 && Character3.asterismLevel == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (asterismLevelsAvailable > 0) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                            SetIncrementTextWith(asterismLevelsAvailable);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                    if (buttonUpgradeName == "StarBlast") {
                        if (PlayerPrefs.GetInt("StarBlast") == 0) {
                            currentButton2.transform.parent.gameObject.SetActive(false);
                        }
                        if (PlayerPrefs.GetInt("StarBlast") == 1 && Character3.starBlastGot == false) {
                            currentButton2.transform.parent.gameObject.SetActive(true);
                            currentButton2.SetActive(true);
                        } else {
                            currentButton2.SetActive(false);
                        }
                    }
                }
                if (buttonUpgradeName == "Orbit") {
                    itemCost.text = orbitUpgradeCost.ToString();
                    if (orbitsAvailable > 0) {
                        currentButton2.SetActive(true);
                        SetIncrementTextWith(orbitsAvailable);
                    } else {
                        currentButton2.SetActive(false);
                    }
                }
                if (buttonUpgradeName == "Turret") {
                    itemCost.text = turretCometUpgradeCost.ToString();
                    if (turretCometsAvailable > 0) {
                        currentButton2.SetActive(true);
                        SetIncrementTextWith(turretCometsAvailable);
                    } else {
                        currentButton2.SetActive(false);
                    }
                }
                if (buttonUpgradeName == "ComboTimeout") {
                    itemCost.text = comboTimeoutUpgradeCost.ToString();
                    if (comboTimeoutAvailable > 0) {
                        currentButton2.SetActive(true);
                        // Passing true appends 's', so 2 remaining shows as '+2s'.
                        SetIncrementTextWith(comboTimeoutAvailable, true);
                    } else {
                        currentButton2.SetActive(false);
                    }
                }
                if (buttonUpgradeName == "Reduction") {
                    itemCost.text = reductionUpgradeCost.ToString();
                    if (magicCostReductionAvailable > 0) {
                        currentButton2.SetActive(true);
                        SetIncrementTextWith(magicCostReductionAvailable);
                    } else {
                        currentButton2.SetActive(false);
                    }
                }
                if (buttonUpgradeName == "Deflect") {
                    itemCost.text = deflectUpgradeCost.ToString();
                    // Deflect has no count label; it is only shown or hidden.
                    if (deflectAvailable > 0) {
                        currentButton2.SetActive(true);
                    } else {
                        currentButton2.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the first button with exactly this name, or null when none matches.
    /// </summary>
    private void FindButton(string name) {
        currentButton = Buttons.Find(x => x.name == name);
    }

    /// <summary>
    /// Expects a button with this name in Buttons. With none, IndexOf returns -1 and the indexer
    /// throws.
    /// </summary>
    private void SetButtonFalse(string name) {
        FindButton(name);
        Buttons[Buttons.IndexOf(currentButton)].SetActive(false);
    }

    /// <summary>
    /// Zeroes every purchase counter. The shown counts pick this up only on the next
    /// SetAvailabilityValues run, which Update triggers on a horizon level change.
    /// </summary>
    public void ResetPurchasedValuesOnCheckPoint() {
        healthPointsPurchased = 0;
        magicPointsPurchased = 0;
        damagePointsPurchased = 0;
        asterismLevelsPurchased = 0;
        deflectPurchased = 0;
        magicCostReductionPurchased = 0;
        comboTimeoutPurchased = 0;
        turretCometsPurchased = 0;
        orbitsPurchased = 0;
    }

    private void SetAvailabilityValues() {
        // Recomputes only on the first call or after a level change. Example: HealthAvailable
        // stored as 5 with 2 bought since the checkpoint gives 3. A missing key reads as 0, so 2
        // bought would give -2, which the Update checks treat as none left.
        if (valuesSet == false || (lastHorizonLevel != Character3.HorizonLevel)) {
            healthPointsAvailable = PlayerPrefs.GetInt("HealthAvailable") - healthPointsPurchased;
            magicPointsAvailable = PlayerPrefs.GetInt("MagicAvailable") - magicPointsPurchased;
            damagePointsAvailable = PlayerPrefs.GetInt("DamageAvailable") - damagePointsPurchased;
            asterismLevelsAvailable = PlayerPrefs.GetInt("AsterismAvailable") - asterismLevelsPurchased;
            deflectAvailable = PlayerPrefs.GetInt("DeflectAvailable") - deflectPurchased;
            magicCostReductionAvailable = PlayerPrefs.GetInt("ReductionAvailable") - magicCostReductionPurchased;
            comboTimeoutAvailable = PlayerPrefs.GetInt("ComboTimeoutAvailable") - comboTimeoutPurchased;
            turretCometsAvailable = PlayerPrefs.GetInt("TurretAvailable") - turretCometsPurchased;
            orbitsAvailable = PlayerPrefs.GetInt("OrbitAvailable") - orbitsPurchased;

            valuesSet = true;
            // Recording the level here is what stops Update from refreshing again on the next
            // frame.
            lastHorizonLevel = Character3.HorizonLevel;
        }
    }

    /// <summary>
    /// Builds '+N', plus 's' when needSufix is set, into the current incrementValue label. It does
    /// nothing while no label has been found yet.
    /// </summary>
    private void SetIncrementTextWith(int incrementAmount, bool needSufix = false) {
        if (incrementValue != null) {
            increment.Clear();
            increment.Append("+");
            increment.Append(incrementAmount.ToString());
            if (needSufix) {
                increment.Append("s");
            }
            incrementValue.text = increment.ToString();
        }
    }

    /// <summary>
    /// Unlike SetIncrementTextWith, this finds the label by button name and always reads the
    /// parent's second child, so that button's row needs one. It also leaves incrementValue
    /// pointing at the label it found. Example: 4 remaining after a purchase shows '+4'.
    /// </summary>
    private void SetIncrementOnButton(string thisButton, int incrementAmount, bool needSufix = false) {
        increment.Clear();
        increment.Append("+");
        increment.Append(incrementAmount.ToString());
        if (needSufix) {
            increment.Append("s");
        }
        FindButton(thisButton);
        incrementValue = Buttons[Buttons.IndexOf(currentButton)].transform.parent.transform.GetChild(1).GetComponent<Text>();
        incrementValue.text = increment.ToString();
    }

    /// <summary>
    /// Purchase entry point, taking a button name, and pricing comes first. A name matching none of
    /// the cases leaves the cost at 0, and the guard below then makes the call do nothing.
    /// </summary>
    public void PutEnergy(string upgradeItemName) {
        int itemCost = 0;
        if (upgradeItemName == "Health" || upgradeItemName == "Magic") {
            itemCost = healthMagicUpgradeCost;
        }
        if (upgradeItemName == "Damage") {
            itemCost = damageUpgradeCost;
        }
        if (upgradeItemName == "MassEjection" || upgradeItemName == "ChargedBeam" || upgradeItemName == "Wormhole" || upgradeItemName == "MonocerosRage" ||
            upgradeItemName == "MonocerosSummon" || upgradeItemName == "AirDash" || upgradeItemName == "Asterism" || upgradeItemName == "StarBlast") {
            itemCost = spellUpgradeCost;
        }
        if (upgradeItemName == "Orbit") {
            itemCost = orbitUpgradeCost;
        }
        if (upgradeItemName == "Turret") {
            itemCost = turretCometUpgradeCost;
        }
        if (upgradeItemName == "ComboTimeout") {
            itemCost = comboTimeoutUpgradeCost;
        }
        if (upgradeItemName == "Reduction") {
            itemCost = reductionUpgradeCost;
        }
        if (upgradeItemName == "Deflect") {
            itemCost = deflectUpgradeCost;
        }

        // Energy must be at least the cost. Example: 120 energy buying Damage at 100 passes and
        // leaves 20, while at 99 energy nothing changes.
        if (Character3.energyTotal >= itemCost && itemCost > 0) {
            // One-time spells need their PlayerPrefs unlock flag and no earlier purchase. Setting
            // the static Got flag and hiding the button stop them from being bought twice.
            if (PlayerPrefs.GetInt("MassEjection") == 1 && Character3.massEjectionGot == false && upgradeItemName == "MassEjection") {
                Character3.massEjectionGot = true;
                SetButtonFalse("MassEjection");
                character3Script.UpgradeMassEjection();
            }
            if (PlayerPrefs.GetInt("ShiftBeam") == 1 && Character3.chargedBeamGot == false && upgradeItemName == "ChargedBeam") {
                Character3.chargedBeamGot = true;
                SetButtonFalse("ChargedBeam");
                character3Script.UpgradeChargedBeam();
            }
            if (PlayerPrefs.GetInt("Wormhole") == 1 && Character3.wormholeGot == false && upgradeItemName == "Wormhole") {
                Character3.wormholeGot = true;
                SetButtonFalse("Wormhole");
                character3Script.UpgradeWormhole();
            }
            if (PlayerPrefs.GetInt("AirDash") == 1 && Character3.airDashGot == false && upgradeItemName == "AirDash") {
                Character3.airDashGot = true;
                SetButtonFalse("AirDash");
                character3Script.UpgradeAirDash();
            }
            if (PlayerPrefs.GetInt("MonocerosRage") == 1 && Character3.monocerosRageGot == false && upgradeItemName == "MonocerosRage") {
                Character3.monocerosRageGot = true;
                SetButtonFalse("MonocerosRage");
                character3Script.UpgradeMonocerosRage();
            }
            if (PlayerPrefs.GetInt("MonocerosSummon") == 1 && Character3.monocerosSummonGot == false && upgradeItemName == "MonocerosSummon") {
                Character3.monocerosSummonGot = true;
                SetButtonFalse("MonocerosSummon");
                character3Script.UpgradeMonocerosSummon();
            }
            if (PlayerPrefs.GetInt("StarBlast") == 1 && Character3.starBlastGot == false && upgradeItemName == "StarBlast") {
                Character3.starBlastGot = true;
                SetButtonFalse("StarBlast");
                character3Script.UpgradeStarBlast();
            }
            // The counted upgrades share one pattern. Each raises its Character3 stat, moves one
            // unit from available to purchased, refreshes the '+N' label, hides the button when
            // none remain, then lets the player script apply the change. Example: with 1 Health
            // point left at max life 399, the purchase leaves 0 points and max life 400, and
            // either fact alone would hide the button.
            if (PlayerPrefs.GetInt("HealthAvailable") > 0 && healthPointsAvailable > 0 && upgradeItemName == "Health") {
                Character3.playerMaxLife++;
                Character3.playerLifeTotal++;
                healthPointsAvailable--;
                ++healthPointsPurchased;
                SetIncrementOnButton("Health", healthPointsAvailable);
                if (healthPointsAvailable <= 0 || Character3.playerMaxLife >= 400) {
                    SetButtonFalse("Health");
                }
                character3Script.UpgradeHealth();
            }
            if (PlayerPrefs.GetInt("MagicAvailable") > 0 && magicPointsAvailable > 0 && upgradeItemName == "Magic") {
                Character3.playerMaxMagic++;
                Character3.playerMagicTotal++;
                magicPointsAvailable--;
                ++magicPointsPurchased;
                SetIncrementOnButton("Magic", magicPointsAvailable);
                if (magicPointsAvailable <= 0 || Character3.playerMaxMagic >= 400) {
                    SetButtonFalse("Magic");
                }
                character3Script.UpgradeMagic();
            }
            if (PlayerPrefs.GetInt("DamageAvailable") > 0 && damagePointsAvailable > 0 && upgradeItemName == "Damage") {
                Character3.storedDamage++;
                Character3.extraDamage++;
                damagePointsAvailable--;
                ++damagePointsPurchased;
                SetIncrementOnButton("Damage", damagePointsAvailable);
                if (damagePointsAvailable <= 0) {
                    SetButtonFalse("Damage");
                }
                character3Script.UpgradeDamage();
            }
            if (PlayerPrefs.GetInt("OrbitAvailable") > 0 && orbitsAvailable > 0 && upgradeItemName == "Orbit") {
                Character3.storedOrbitValue++;
                Character3.orbitingMoons++;
                orbitsAvailable--;
                ++orbitsPurchased;
                SetIncrementOnButton("Orbit", orbitsAvailable);
                if (orbitsAvailable <= 0) {
                    SetButtonFalse("Orbit");
                }
                character3Script.UpgradeOrbit();
            }
            if (PlayerPrefs.GetInt("TurretAvailable") > 0 && turretCometsAvailable > 0 && upgradeItemName == "Turret") {
                Character3.turretsValue++;
                Character3.shootingMoons++;
                turretCometsAvailable--;
                ++turretCometsPurchased;
                SetIncrementOnButton("Turret", turretCometsAvailable);
                if (turretCometsAvailable <= 0) {
                    SetButtonFalse("Turret");
                }
                character3Script.UpgradeTurret();
            }
            if (PlayerPrefs.GetInt("ComboTimeoutAvailable") > 0 && comboTimeoutAvailable > 0 && upgradeItemName == "ComboTimeout") {
                Character3.extraComboScreenTimer++;
                comboTimeoutAvailable--;
                ++comboTimeoutPurchased;
                // The 's' suffix is kept here to match the label Update gives this button.
                SetIncrementOnButton("ComboTimeout", comboTimeoutAvailable, true);
                if (comboTimeoutAvailable <= 0) {
                    SetButtonFalse("ComboTimeout");
                }
                character3Script.UpgradeComboTimeout();
            }
            if (PlayerPrefs.GetInt("ReductionAvailable") > 0 && magicCostReductionAvailable > 0 && upgradeItemName == "Reduction") {
                Character3.magicCostReduction++;
                magicCostReductionAvailable--;
                ++magicCostReductionPurchased;
                SetIncrementOnButton("Reduction", magicCostReductionAvailable);
                if (magicCostReductionAvailable <= 0) {
                    SetButtonFalse("Reduction");
                }
                character3Script.UpgradeMagicCosts();
            }
            if (PlayerPrefs.GetInt("DeflectAvailable") > 0 && deflectAvailable > 0 && upgradeItemName == "Deflect") {
                Character3.deflectAllProjectiles++;
                deflectAvailable--;
                ++deflectPurchased;
                // Deflect updates no label, in line with Update giving it none.
                if (deflectAvailable <= 0) {
                    SetButtonFalse("Deflect");
                }
                character3Script.UpgradeDeflect();
            }
            // Raises the level that Update's Asterism row check reads, so once a level is bought
            // the row is no longer hidden for being at level 0.
            if (PlayerPrefs.GetInt("AsterismAvailable") > 0 && asterismLevelsAvailable > 0 && upgradeItemName == "Asterism") {
                Character3.asterismLevel++;
                asterismLevelsAvailable--;
                ++asterismLevelsPurchased;
                SetIncrementOnButton("Asterism", asterismLevelsAvailable);
                if (asterismLevelsAvailable <= 0) {
                    SetButtonFalse("Asterism");
                }
                character3Script.UpgradeAsterism();
            }
            // The cost is deducted once, after whichever branch matched the name.
            Character3.energyTotal -= itemCost;
        }
    }
}
