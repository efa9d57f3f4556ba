/*
 * Grants chest bonuses to the player when the chest is created: either a random pair of extras or
 * a return of extras saved before a defeat. Awake finds the Player-tagged object's Character3, and
 * each path pauses time and runs once. Each Give method picks an amount, applies it through
 * Character3 and appends a line to the shared Character3.context text. ContextObject is then
 * instantiated.
 */
using UnityEngine;
using System.Text;

public class ChestExtraEffectScript : MonoBehaviour
{
    bool done = false;

    public bool Retrieval;
	
	int effect, amount;

    public GameObject ContextObject;
    StringBuilder message               = new StringBuilder(100);

    GameObject player;
    Character3 character3;

    void Awake() {
        player = GameObject.FindGameObjectWithTag("Player");
        character3 = player.GetComponent<Character3>();

        if(!done) {
            done = true;
            if(!Retrieval)
                RandomEffectGenerator();
            else
                RetrievePreviousEffects();
        }
    }

    public void RandomEffectGenerator() {
        // Integer Random.Range excludes the upper bound, so effect is 1 to 6 and effects 5 and 6
        // take the last two branches.
        effect = Random.Range(1, 7);
        // context is reset so the Give methods append only this chest's lines.
        Character3.context = "";
            Time.timeScale = 0;

        // Each branch gives two rewards and falls back to extra energy when a cap or spell
        // requirement blocks a choice, e.g. effect 1 with playerMaxLife 400 gives energy instead
        // of life.
        if(effect == 1) {
            if(Character3.playerMaxLife < 400)
                GiveExtraLifePoints();
            else
                GiveExtraEnergy();
            if(Character3.numberOfSpells > 1 && Character3.playerMaxMagic < 400)
                GiveExtraMagicPoints();
            else
                GiveExtraEnergy();
        }
        if(effect == 2) {
            // Damage is given only while extraDamage is below 3; effect 2 always adds one more
            // energy.
            if(Character3.extraDamage < 3)
                GiveExtraDamage();
            else   
                GiveExtraEnergy();
            GiveExtraEnergy();
        }
        if(effect == 3) {
            if(Character3.extraDamage < 3)
                GiveExtraDamage();
            else   
                GiveExtraEnergy();
            if(Character3.numberOfSpells > 1 && Character3.playerMaxMagic < 400)
                GiveExtraMagicPoints();
            else
                GiveExtraEnergy();
        }
        if(effect == 4) {
            // A turret comet needs more than one spell, fewer than 3 shooting moons, and more
            // orbiting moons than shooting ones.
            if(Character3.numberOfSpells > 1 && Character3.shootingMoons < 3 && Character3.orbitingMoons > Character3.shootingMoons)
                GiveShootingMoon();
            else
                GiveExtraEnergy();
            if(Character3.numberOfSpells > 1 && Character3.playerMaxMagic < 400)
                GiveExtraMagicPoints();
            else
                GiveExtraEnergy();
        }
        // Only effect 5 lands here; asterism level 8 or more earns an extra level, otherwise
        // energy plus damage or a second energy.
        if(effect > 4 && effect < 6) {
            if(Character3.asterismLevel >= 8)
                GiveExtraAsterism();
            else {
                GiveExtraEnergy();
                if(Character3.extraDamage < 3)
                    GiveExtraDamage();
                else   
                    GiveExtraEnergy();
            }
        }
        if(effect > 5) {
            if(Character3.numberOfSpells > 1 && Character3.shootingMoons < 3 && Character3.orbitingMoons > Character3.shootingMoons)
                GiveShootingMoon();
            else
                GiveExtraEnergy();
            if(Character3.extraDamage < 3)
                GiveExtraDamage();
            else   
                GiveExtraEnergy();
        }
        Instantiate(ContextObject);
    }

    /// <summary>
    /// Gives back saved extras, minus what is still active, so bonuses are not stacked: a slot is
    /// given only where more was saved than is active. Needs at least 7 entries; index 5 is never
    /// read here.
    /// </summary>
    private void RetrievePreviousEffects() {
        Time.timeScale = 0;
        
        // Example: saved life 12 with 5 still active gives back 7.
        if(Character3.extraEffectsToRetrieve[0] - Character3.extraLifePoints > 0) // life
            GiveExtraLifePoints(Character3.extraEffectsToRetrieve[0] - Character3.extraLifePoints, true);
        if(Character3.extraEffectsToRetrieve[1] - Character3.extraMagicPoints > 0) // Magic
            GiveExtraMagicPoints(Character3.extraEffectsToRetrieve[1] - Character3.extraMagicPoints, true);
        if(Character3.extraEffectsToRetrieve[2] - Character3.extraEnergy > 0) // Energy
            GiveExtraEnergy(Character3.extraEffectsToRetrieve[2] - Character3.extraEnergy, true);
        if(Character3.extraEffectsToRetrieve[3] - Character3.extraDamage > 0) // Damage
			GiveExtraDamage(Character3.extraEffectsToRetrieve[3] - Character3.extraDamage, true);
        if(Character3.extraEffectsToRetrieve[4] - Character3.extraAsterism > 0) // Asterism
			GiveExtraAsterism(Character3.extraEffectsToRetrieve[4] - Character3.extraAsterism, true);
        if(Character3.extraEffectsToRetrieve[6] - Character3.shootingMoons > 0) // Turret Comet
			GiveShootingMoon(Character3.extraEffectsToRetrieve[6] - Character3.shootingMoons, true);

		// context is set to a single summary line before ContextObject is created.
		Character3.context = "Horizon's Extras Retrieved";
        Instantiate(ContextObject);
		// PlayerDefeated sets this flag again when extras are active at a defeat.
		Character3.extrasRetrivalAvailable = false;
    }

    // Horizon Life
    void GiveExtraLifePoints(int previousAmount = 0, bool isRetrieval = false) {
        if(previousAmount <= 0)
            amount = Random.Range(5, 10);
        else
            amount = previousAmount;

        if(Character3.playerMaxLife > amount * 100)
            amount = Character3.playerMaxLife / 100;
		
        character3.ExtraLifePoints(amount, isRetrieval);

        message.Clear();
        message.Append(Character3.context);
        message.Append("Horizon's Life Total was increased by ");
        message.Append(amount);
        message.Append(" points!\n");

        Character3.context = message.ToString();
    }
	

    /// <summary>
    /// Same amount rules as life, checked against playerMaxMagic.
    /// </summary>
    void GiveExtraMagicPoints(int previousAmount = 0, bool isRetrieval = false) {
        if(previousAmount <= 0)
            amount = Random.Range(5, 10);
        else
            amount = previousAmount;

        if(Character3.playerMaxMagic > amount * 100)
            amount = Character3.playerMaxMagic / 100;
        
        character3.ExtraMagicPoints(amount, isRetrieval);

        message.Clear();
        message.Append(Character3.context);
        message.Append("Horizon's Magic Total was increased by ");
        message.Append(amount);
        message.Append(" points!\n");
        
        Character3.context = message.ToString();
    }

    /// <summary>
    /// Energy defaults to 1. When context already equals exactly this line, as when a chest's two
    /// rewards both fall back to energy, the line is kept and a second one stating twice the amount
    /// follows it.
    /// </summary>
    void GiveExtraEnergy(int previousAmount = 0, bool isRetrieval = false) {
        if(previousAmount <= 0)
            amount = 1;
        else
            amount = previousAmount;

        character3.ExtraEnergy(amount, isRetrieval);
        string s = $"Horizon will receive {amount} extra Energy when collecting Energy!\n";
        if(Character3.context == s) {
            message.Clear();
            message.Append(Character3.context);
            message.Append("Horizon will receive ");
            message.Append(2 * amount);
            message.Append(" extra Energy when collecting Energy!\n");
            Character3.context = Character3.context = message.ToString();
        }
        else {
            message.Clear();
            message.Append(Character3.context);
            message.Append(s);
            Character3.context = message.ToString();
        }
    }

    /// <summary>
    /// Damage defaults to 1 or uses the retrieved amount, passed to ExtraDamage.
    /// </summary>
    void GiveExtraDamage(int previousAmount = 0, bool isRetrieval = false) {
        if(previousAmount <= 0)
            amount = 1;
        else
            amount = previousAmount;

        character3.ExtraDamage(amount, isRetrieval);

        message.Clear();
        message.Append(Character3.context);
        message.Append("Horizon received ");
        message.Append(amount);
        message.Append(" extra Attack Point!\n");
        Character3.context = message.ToString();
    }

    void GiveExtraAsterism(int previousAmount = 0, bool isRetrieval = false) {
        if(previousAmount <= 0)
            amount = 1;
        else
            amount = previousAmount;
        
        character3.ExtraAsterism(amount, isRetrieval);

        message.Clear();
        message.Append(Character3.context);
        message.Append("Horizon received ");
        message.Append(amount);
        message.Append(" extra Level for Asterism!\n");
        Character3.context = message.ToString();
    }

    /// <summary>
    /// Applies Character3.NoFrost and appends its line; this reward takes no amount.
    /// </summary>
    void GiveNoFrost() {
        character3.NoFrost();

        message.Clear();
        message.Append(Character3.context);
        message.Append("Horizon won't stay Frozen!\n");
        Character3.context = message.ToString();
    }

    /// <summary>
    /// Defaults to 1 comet or uses the retrieved count, passed to ExtraShootingMoon.
    /// </summary>
    void GiveShootingMoon(int previousAmount = 0, bool isRetrieval = false) {
        if(previousAmount <= 0)
            amount = 1;
        else
            amount = previousAmount;
        
        character3.ExtraShootingMoon(amount, isRetrieval);

        message.Clear();
        message.Append(Character3.context);
        message.Append("+1 Comet will cast Particle Beam!\n");
        Character3.context = message.ToString();
    }

}
