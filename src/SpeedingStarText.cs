/*
 * Shows the text only when the saved SpeedingStar value is above zero.
 */
using UnityEngine;

public class SpeedingStarText : MonoBehaviour
{
    public GameObject text;

    private void Awake()
    {
        text.SetActive(PlayerPrefs.GetInt("SpeedingStar") > 0);
    }
}
