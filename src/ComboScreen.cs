/*
 * Shows a combo text for either hits or counters, reading Character3's static counts. The text is
 * rebuilt only when the count differs from previousValue, and the object turns itself off once the
 * count drops below the threshold for showing it.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ComboScreen : MonoBehaviour
{
    StringBuilder message = new StringBuilder(50);
    public bool isHitScreen;
    public bool isCounterScreen;
    public GameObject text1Object;

    int previousValue;
    int experienceAmount;
    int amount;

    Text Text1;

    void Start()
    {
        Text1 = text1Object.GetComponent<Text>();
        experienceAmount = 0;
        if (isHitScreen)
        {
            CheckExpAmount();
        }
        if (isCounterScreen)
        {
            message.Clear();
            message.Append(Character3.counterComboAmount);
            message.Append(" Counters!\n+");
            message.Append(1);
            message.Append(" XP");
            Text1.text = message.ToString();
            previousValue = Character3.counterComboAmount;
        }
    }
    void Update()
    {
        // && binds tighter than ||, so this hides a hit screen under 2 hits or a counter screen
        // under 1 counter; the rest of this Update still runs.
        if (isHitScreen && Character3.hitComboAmount < 2 || isCounterScreen && Character3.counterComboAmount < 1)
        {
            gameObject.SetActive(false);
        }
        if (isHitScreen && previousValue != Character3.hitComboAmount)
        {
            CheckExpAmount();
        }
        if (isCounterScreen && previousValue != Character3.counterComboAmount)
        {
            message.Clear();
            message.Append(Character3.counterComboAmount);
            message.Append(" Counters!\n+");
            // Counter screens always show +1 XP whatever the count.
            message.Append(1);
            message.Append(" XP");
            Text1.text = message.ToString();

            if (Character3.counterComboAmount > 50)
            {
                message.Clear();
                message.Append(Text1.text);
                message.Append("\nDeflected!");
                Text1.text = message.ToString();
            }
            previousValue = Character3.counterComboAmount;
        }
    }
    void CheckExpAmount()
    {
        experienceAmount = 1;
        // Integer math multiplies first, so 1500 hits give 4*1500/1000 = 6, while any count under
        // 1000 starts from 1.
        if (Character3.hitComboAmount >= 1000)
        {
            experienceAmount = 4 * Character3.hitComboAmount / 1000;
        }
        // For example, 15 hits start at 1 and gain 1 because 15 is over 10, giving 2. With no
        // BinaryStar, no moons, no extra damage and a multiplier of 1, the text reads 15 Hits! +2
        // XP.
        if (Character3.hitComboAmount % 1000 > 10)
        {
            experienceAmount += 1;
        }
        if (Character3.hitComboAmount % 1000 > 100)
        {
            experienceAmount += 1;
        }
        if (Character3.hitComboAmount % 1000 > 1000)
        {
            experienceAmount += 1;
        }
        if (PlayerPrefs.GetInt("BinaryStar") > 0)
        {
            experienceAmount = experienceAmount*2;
        }

        // Moons and extra damage are added after any BinaryStar doubling, and the whole sum is
        // multiplied by comboMultiplier.
        experienceAmount = experienceAmount + Character3.numberOfMoons + Character3.extraDamage;
        amount = experienceAmount * Character3.comboMultiplier;
        message.Clear();
        message.Append(Character3.hitComboAmount);
        message.Append(" Hits!\n+");
        message.Append(amount);
        message.Append(" XP");
        Text1.text = message.ToString();
        if (Character3.comboMultiplier > 1)
        {
            message.Clear();
            message.Append(Text1.text);
            message.Append("\n+");
            message.Append(Character3.comboMultiplier);
            message.Append(" Damage");
            Text1.text = message.ToString();
        }
        previousValue = Character3.hitComboAmount;
        experienceAmount = 0;
    }

}
