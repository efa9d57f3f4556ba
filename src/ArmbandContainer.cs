/*
 * Destroys this object on load whenever the saved Armband integer is above zero.
 */
using UnityEngine;

public class ArmbandContainer : MonoBehaviour
{
    private void Awake()
    {
        if (PlayerPrefs.GetInt("Armband") > 0)
            Destroy(gameObject);
    }
}
