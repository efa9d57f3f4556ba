using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the ability prompts each frame: decides which prompt objects are active from saved
/// unlocks, Character3 state and the held Dash button, then tints the visible ones while their
/// input is held.
/// </summary>
public class RouletteButtonsScript : MonoBehaviour
{
    // Bool to check if the components have been gotten.
    private bool componentsGot;

    private int asterismValue;
    
    // Buttons for Roulette commands.
    public GameObject MoonBreakerButton;
    public GameObject SingularityButton;
    public GameObject StarBlastButton;
    public GameObject SingularityUsedImage;
    public GameObject EventHorizonButton;
    public GameObject CometShowerButton;
    public GameObject CometShowerUsed;
    public GameObject AsterismButton;
    public GameObject AsterismUsed;
    public GameObject ShiftBeam;
    public GameObject ShiftAccretion;
    public GameObject AccretionDisk;
    public GameObject ParticleBeam;
    public GameObject AirDashButton;
    public GameObject MonocerosSmashButton;
    public GameObject MonocerosRageButton;
    public GameObject MonocerosSummonButton;
    public GameObject InfusionsReminder;
    /// <summary>
    /// When true, only the four unlock-driven prompts are toggled, and no tinting or component
    /// caching happens.
    /// </summary>
    public bool DodgeRoulette = false;

    // Color buttons.
    private Color opaque = new Color(0, 255, 255, 1);
    private Color transparent = new Color(255, 255, 255, 0.4549f);
    private Color orangeOpaque = new Color(1, 0.3028f, 0, 1);
    private Color orangeTransparent = new Color(1, 0.30280f, 0, 0.4549f);
    public Material blueColor;
    public Material greyColor;
    private Material blueInstance;
    private Material greyInstance;

    // Buttons color.
    private RawImage AirDashButtonColor;
    private RawImage AccretionDiskColor;
    private RawImage ShiftAccretionColor;
    private RawImage ParticleBeamColor;
    private RawImage ShiftBeamColor;
    private RawImage MonocerosRageButtonColor;
    private RawImage MonocerosSmashButtonColor;
    private RawImage MonocerosSummonButtonColor;
    private RawImage InfusionsReminderColor;
    private RawImage SingularityButtonColor;
    private RawImage StarBlastButtonColor;
    private RawImage EventHorizonButtonColor;
    private RawImage MoonBreakerButtonColor;
    private RawImage CometShowerButtonColor;
    private RawImage AsterismButtonColor;
    /// <summary>
    /// Throttles tinting: colors are only re-evaluated once this drops to zero, then it is reset to
    /// 0.1 seconds.
    /// </summary>
    private float checkPressedTimer = 0.0f;
    
    // Spell name Text changers.
    private string meteorColorSpell = "";
    private Text asterismButtonText;
    private Text meteorButtonText;

    private void Awake()
    {
        GetImageComponentsFromButtons();
    }

    private void Update()
    {

        if (DodgeRoulette)
        {
            // In dodge mode each prompt is keyed to a different save entry than its own name, so
            // the rows cascade: AccretionDisk shows Singularity, ParticleBeam shows Comet Shower,
            // and so on.
            if (PlayerPrefs.GetInt("AccretionDisk") > 0)
            {
                SingularityButton.SetActive(true);
            }
            else
            {
                SingularityButton.SetActive(false);
            }

            if (PlayerPrefs.GetInt("ParticleBeam") > 0)
            {
                CometShowerButton.SetActive(true);
            }
            else
            {
                CometShowerButton.SetActive(false);
            }

            if(PlayerPrefs.GetInt("Singularity") > 0)
            {
                EventHorizonButton.SetActive(true);
            }
            else
            {
                EventHorizonButton.SetActive(false);
            }

            if (PlayerPrefs.GetInt("EventHorizon") > 0)
            {
                MoonBreakerButton.SetActive(true);
                SetMeteorColorSpellName();
            }
            else
            {
                MoonBreakerButton.SetActive(false);
            }
        }

        else
        {

            // Air dash button checker.
            if (Character3.airDashGot)
            {
                // There is no else branch on airDashGot, so a prompt already shown stays in its
                // last state if airDashGot later becomes false.
                if (Character3.notGrounded)
                {
                    AirDashButton.SetActive(true);
                }

                else
                {
                    AirDashButton.SetActive(false);

                }
            }

            // Infusions Reminder Checker.
            // I is permanntly showing.
            InfusionsReminder.SetActive(true);

            // Monoceros Smash checker.
            // Pressing dash makes it visible.
            // Releasing dash desables it.
            if (Input.GetButton("Dash"))
            {
                MonocerosSmashButton.SetActive(true);
            }
            else
            {
                MonocerosSmashButton.SetActive(false);
            }

            // The text child is looked up lazily here because the Asterism block below writes to
            // it every frame in this mode.
            if (asterismButtonText == null)
            {
                asterismButtonText = AsterismButton.transform.GetChild(0).GetComponent<Text>();
            }

            // Dash acts as a shift layer: while it is held, the base prompts are hidden and the
            // Monoceros prompts replace them.
            if (!Input.GetButton("Dash"))
            {
                MonocerosRageButton.SetActive(false);
                MonocerosSummonButton.SetActive(false);

                // Moon counter checker.
                // Displays only when player has moons to shoot.
                if (Character3.numberOfMoons > 0)
                {
                    MoonBreakerButton.SetActive(true);
                    SetMeteorColorSpellName();
                }
                else
                {
                    MoonBreakerButton.SetActive(false);
                }

                // Event Horizon checker.
                // Has been obtained.
                if (PlayerPrefs.GetInt("EventHorizon") > 0 || Character3.starlight)
                {
                    EventHorizonButton.SetActive(true);
                }
                else
                {
                    EventHorizonButton.SetActive(false);
                }

                // Comet Shower Checker.
                // Has been obtained and timer is zero.
                if (PlayerPrefs.GetInt("Armband") > 0 && Character3.armbandTimer <= 0)
                {
                    CometShowerButton.SetActive(true);
                }
                else
                {
                    CometShowerButton.SetActive(false);
                }

                // Comer Shower used.
                // Armband Is equiped.
                // Timer hasn't ended, visible only then.
                if (PlayerPrefs.GetInt("Armband") > 0 && Character3.armbandTimer > 0)
                {
                    CometShowerUsed.SetActive(true);
                }
                else
                {
                    CometShowerUsed.SetActive(false);
                }
            }
            else
            {
                MoonBreakerButton.SetActive(false);
                EventHorizonButton.SetActive(false);
                CometShowerButton.SetActive(false);
                CometShowerUsed.SetActive(false);

                // Monoceros Rage checker.
                // Has been obtained.
                if (Character3.starlight || Character3.monocerosRageGot)
                {
                    MonocerosRageButton.SetActive(true);
                }
                else
                {
                    MonocerosRageButton.SetActive(false);
                }

                // Monoceras Summon checker.
                // Has been obtained.
                if (Character3.monocerosSummonGot)
                {
                    MonocerosSummonButton.SetActive(true);
                }
                else
                {
                    MonocerosSummonButton.SetActive(false);
                }
            }

            // Singularity, Standard Star Blast and Star Blast Given times.
            // Obtained the Accretion Disk or is starlight property.
            // Singularity timer is zero, shows the singularity no matter if its star blast time or not.
            // Displays singularity when no matter what if dash button is not pressed
            // Only displays singularity while dash is pressed depending on if the player has the singularity or not.
            if(PlayerPrefs.GetInt("Singularity") > 0 || Character3.starlight)
            {
                // The Singularity prompt is only offered when its limit has counted down to zero;
                // a positive limit means it is still recharging.
                if(Character3.singularityLimit <= 0)
                {
                    // Without Star Blast the Singularity prompt stays up even while Dash is held,
                    // because there is nothing to swap it for.
                    if (!Input.GetButton("Dash") || !Character3.starBlastGot)
                    {
                        SingularityButton.SetActive(true);
                        StarBlastButton.SetActive(false);
                    }

                    if (Input.GetButton("Dash"))
                    {
                        // Star Blast counts as bought only at a saved value above 1, while the
                        // other unlocks here test above 0.
                        if (PlayerPrefs.GetInt("StarBlast") > 1 || Character3.starBlastGot)
                        {
                            SingularityButton.SetActive(false);
                            StarBlastButton.SetActive(true);
                        }
                    }
                }
                else
                {
                    SingularityButton.SetActive(false);
                    StarBlastButton.SetActive(false);
                }
            }
            else
            {
                SingularityButton.SetActive(false);
                StarBlastButton.SetActive(false);
            }

            


            // Displays singularity used if Star Blast is being used.
            // Hides Singularity
            // Displays Star Blast.
            if(Character3.starblastTimer > 0 && Input.GetButton("Dash"))
            {
                StarBlastButton.SetActive(false);
                SingularityUsedImage.SetActive(true);
            }

            // The Singularity Used Image.
            // Has the Singularity.
            // Has the Starlights property and has the star blast is not being used.
            bool singularityUsedShown = false;

            if (PlayerPrefs.GetInt("Singularity") > 0 || Character3.starlight)
            {
                // With a bool, this reduces to "not (starBlastGot and Dash held)"; the right-hand
                // clause is then always true.
                if (!(Character3.starBlastGot && Input.GetButton("Dash")) && (Character3.starBlastGot && !Input.GetButton("Dash") || !Character3.starBlastGot))
                {
                    if(Character3.singularityLimit > 0)
                    {
                        SingularityUsedImage.SetActive(true);
                        singularityUsedShown = true;
                    }
                    else
                    {
                        SingularityUsedImage.SetActive(false);
                    }
                }
                else
                {
                    SingularityUsedImage.SetActive(false);
                }
            }
            else
            {
                SingularityUsedImage.SetActive(false);
            }

            if (!singularityUsedShown)
            {
                // Checks if Star Blast has been bougth in the shop.
                // Shows when starblast has not been used.
                if(PlayerPrefs.GetInt("StarBlast") > 1 || Character3.starBlastGot)
                {
                    if (Input.GetButton("Dash"))
                    {
                        if (Character3.starblastTimer <= 0)
                        {
                            StarBlastButton.SetActive(true);
                        }
                    }
                }

                // Displays singularity used if Star Blast is being used
                // Hides Singularity
                // Displays Star Blast.
                if (Character3.starblastTimer > 0 && Input.GetButton("Dash"))
                {
                    StarBlastButton.SetActive(false);
                    SingularityUsedImage.SetActive(true);
                }
            }

            // Wormhole/Asterism Buttons.
            // Displays when right trigger is hold.
            // Displays "Wormhole" text instead of asterism when player has wormhole.
            // Only displays with the comsumable and without wormhole. Displays a number left depending on the additional asterism availale.
            // Hides when no extrabuttons are hold.
            if (Character3.wormholeGot && Input.GetButton("Dash"))
            {
                AsterismButton.SetActive(true);
                asterismButtonText.text = "Wormhole " + "\"F\"";
            }
            else if((Character3.asterismLevel > 0 || Character3.extraAsterism > 0) && !Input.GetButton("Dash"))
            {
                AsterismButton.SetActive(true);

                // Remaining uses are level plus extra minus the count already used, clamped at
                // zero; level 2, extra 1, used 4 shows 0, not -1.
                asterismValue = (Character3.asterismLevel + Character3.extraAsterism) - Character3.AsterismCount;

                if (asterismValue < 0)
                {
                    asterismValue = 0;
                }

                asterismButtonText.text = "Asterism " + asterismValue + " \"F\"";
            }
            else
            {
                AsterismButton.SetActive(false);
            }

            // Particle Beam Buttons.
            // Has Particle Beam.
            // Shows with Right Trigger.
            // When pressing right trigger, shows shift beam if has it.
            // If no shift beam is availble show asterism for obtaining it.
            // When shift beam displays hides regular beam.
            // Deactivates when ocnsumable is not equiped.
            if (PlayerPrefs.GetInt("ParticleBeam") > 0)
            {
                // Hides particle beam when not the extra button is pressed.
                // Displays particle beam only when player has more than one spell.
                if (!Input.GetButton("Dash") && Character3.numberOfSpells > 1)
                {
                    ParticleBeam.SetActive(true);
                }
                else
                {
                    ParticleBeam.SetActive(false);
                }

                if (PlayerPrefs.GetInt("ShiftBeam") > 1 || Character3.chargedBeamGot)
                {
                    if (Input.GetButton("Dash"))
                    {
                        ShiftBeam.SetActive(true);
                        ParticleBeam.SetActive(false);
                    }
                    else
                    {
                        ShiftBeam.SetActive(false);
                        ParticleBeam.SetActive(true);
                    }
                }
                else
                {
                    ShiftBeam.SetActive(false);
                }
            }

            // Accretion and Accretion ejection Buttons.
            // Hides Accretion button when RB is being pressed.
            // Same with ejection button.
            if (Character3.massEjectionGot)
            {
                if (Input.GetButton("Dash"))
                {
                    ShiftAccretion.SetActive(true);
                    AccretionDisk.SetActive(false);
                }
                else
                {
                    ShiftAccretion.SetActive(false);
                    AccretionDisk.SetActive(true);
                }
            }
            else
            {
                // Hides accretion disk when RB is being pressed.
                // Shows disk when has it, even if its a shadow graze buy upgrade.
                // Hides normal accretion when having the mass ejection shop unlocked.
                if ((PlayerPrefs.GetInt("AccretionDisk") > 0 || Character3.numberOfSpells > 0) && !Input.GetButton("Dash"))
                {

                    AccretionDisk.SetActive(true);

                }
                else
                {
                    AccretionDisk.SetActive(false);
                }

                ShiftAccretion.SetActive(false);


                
            }
        }

        // Runs in both modes, but ChangeColorOfButtonPressed returns at once when DodgeRoulette is
        // set.
        ChangeColorOfButtonPressed();
    }

    private void FixedUpdate()
    {
        // Counted down in FixedUpdate using Time.deltaTime, which Unity reports as the fixed step
        // there, so the 0.1 second throttle follows physics ticks.
        if (checkPressedTimer > 0)
        {
            checkPressedTimer -= Time.deltaTime;
        }
    }

    // Changes button color depending on if the buttons are pressed or not.
    private void ChangeColorOfButtonPressed()
    {

        // Only works when Dodge roulette is off.
        // Only works when the check timer has run out.
        if ((!DodgeRoulette) && checkPressedTimer <= 0)
        {
            ChangeButtonColor(AirDashButton, AirDashButtonColor, "Jump");
            ChangeButtonColor(AccretionDisk, AccretionDiskColor, "Spell1");
            ChangeButtonColor(ShiftAccretion, ShiftAccretionColor, "Spell1");
            ChangeButtonColor(ParticleBeam, ParticleBeamColor, "Spell2");
            ChangeButtonColor(ShiftBeam, ShiftBeamColor, "Spell2");
            ChangeButtonColor(MonocerosRageButton, MonocerosRageButtonColor, "Special");
            ChangeButtonColor(MonocerosSmashButton, MonocerosSmashButtonColor, "Meteor");
            ChangeButtonColor(MonocerosSummonButton, MonocerosSummonButtonColor, "Spell4");
            ChangeButtonColor(InfusionsReminder, InfusionsReminderColor, "Dash");
            ChangeButtonColor(SingularityButton, SingularityButtonColor, "Spell3");
            ChangeButtonColor(StarBlastButton, StarBlastButtonColor, "Spell3");
            ChangeButtonColor(EventHorizonButton, EventHorizonButtonColor, "Special");
            ChangeButtonColor(MoonBreakerButton, MoonBreakerButtonColor, "Meteor");
            ChangeButtonColor(CometShowerButton, CometShowerButtonColor, "Spell4");
            ChangeButtonColor(AsterismButton,AsterismButtonColor, "Asterism");

            checkPressedTimer = 0.1f;
        }

    }

    // Changes color of button depending of the bool of the button pressed.
    private void ChangeButtonColor(GameObject button, RawImage buttonColorAttribute, string checkButton)
    {
        // The button pressed.
        bool isButtonPressed = Input.GetButton(checkButton);

        // Gets the gameObject if the component is not loaded.
        if (buttonColorAttribute == null && !DodgeRoulette)
        {
            // This only assigns the local parameter, so the cached field stays null and the lookup
            // repeats on every call.
            buttonColorAttribute = button.GetComponent<RawImage>();
        }

        if (blueInstance == null)
        {
            // Material copies are made once and shared by all prompts, so editing them never
            // changes the project assets.
            blueInstance = Instantiate(blueColor);
        }

        if (greyInstance == null)
        {
            greyInstance = Instantiate(greyColor);
        }

        if (button.activeInHierarchy && buttonColorAttribute != null)
        {
            // The object with this name gets an orange tint and keeps whatever material it already
            // had.
            if(button.name == "ShiftInfusions")
            {
                buttonColorAttribute.color = (isButtonPressed) ? orangeOpaque : orangeTransparent;
                return;
            }

            buttonColorAttribute.material = (isButtonPressed) ? blueInstance : greyInstance;
            buttonColorAttribute.color = (isButtonPressed) ? opaque : transparent;
        }
    }

    // Set the spell name text depending on the moon color used.
    private void SetMeteorColorSpellName()
    {

        if(meteorButtonText == null)
        {
            meteorButtonText = MoonBreakerButton.transform.GetChild(0).GetComponent<Text>();
        }

        // Values other than 0, 1 and 2 keep the previous spell name, which starts as an empty
        // string.
        switch (Character3.moonColor)
        {
            case 0:
                meteorColorSpell = "Pass";
                break;

            case 1:
                meteorColorSpell = "Shards";
                break;

            case 2:
                meteorColorSpell = "Impact";
                break;
        }

        meteorButtonText.text = "Meteor " + meteorColorSpell + " " + "\"X\"";
    }

    // Gets the components of those buttons.
    private void GetImageComponentsFromButtons()
    {
        // Awake runs before Update, so these fields are set only when DodgeRoulette starts off; in
        // dodge mode they stay null.
        if (!DodgeRoulette && !componentsGot)
        {
            AirDashButtonColor = AirDashButton.GetComponent<RawImage>();
            AccretionDiskColor = AccretionDisk.GetComponent<RawImage>();
            ShiftAccretionColor = ShiftAccretion.GetComponent<RawImage>();
            ParticleBeamColor = ParticleBeam.GetComponent<RawImage>();
            ShiftBeamColor = ShiftBeam.GetComponent<RawImage>();
            MonocerosRageButtonColor = MonocerosRageButton.GetComponent<RawImage>();
            MonocerosSmashButtonColor = MonocerosSmashButton.GetComponent<RawImage>();
            MonocerosSummonButtonColor = MonocerosSummonButton.GetComponent<RawImage>();
            InfusionsReminderColor = InfusionsReminder.GetComponent<RawImage>();
            SingularityButtonColor = SingularityButton.GetComponent<RawImage>();
            StarBlastButtonColor = StarBlastButton.GetComponent<RawImage>();
            EventHorizonButtonColor = EventHorizonButton.GetComponent<RawImage>();
            MoonBreakerButtonColor = MoonBreakerButton.GetComponent<RawImage>();
            CometShowerButtonColor = CometShowerButton.GetComponent<RawImage>();
            AsterismButtonColor = AsterismButton.GetComponent<RawImage>();
            componentsGot = true;
        }
    }
}
