/*
 * Shows an equipment-screen button only for items whose PlayerPrefs value is above zero. Awake
 * fills the key list once, and each OnEnable walks Buttons by index, so Buttons[i] is controlled
 * by the i-th key.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipScreenScript : MonoBehaviour {
    private List<string> storedValue = new List<string>();
    public List<GameObject> Buttons = new List<GameObject>();

    private void Awake() {
        AddVariableNamesToTheList();
    }

    // The buttons are set each time the screen is shown, so an item taken since shows.
    private void OnEnable() {
        IterateAndSetActive();
    }

    /// <summary>
    /// Order matters: each key's position must match its button's position in Buttons, and Buttons
    /// may hold no more entries than there are keys here.
    /// </summary>
    private void AddVariableNamesToTheList() {
        storedValue.Add("SealDescription");
        storedValue.Add("Armband");
        storedValue.Add("ShieldDescription");
        storedValue.Add("SpearDescription");
        storedValue.Add("TorchDescription");
        storedValue.Add("WhiteMoonDescription");
        storedValue.Add("YellowMoonDescription");
        storedValue.Add("Armor1Description");
        storedValue.Add("Armor2Description");
        storedValue.Add("Armor3Description");
    }

    private void IterateAndSetActive() {
        for (int i = 0; i < Buttons.Count; i++) {
            // A missing key reads as 0, which hides the button.
            if (PlayerPrefs.GetInt(storedValue[i]) > 0) {
                Buttons[i].SetActive(true);
            } else {
                Buttons[i].SetActive(false);
            }
        }
    }
}
