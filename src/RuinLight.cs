/*
 * Turns LightObject on or off once, in Awake, from saved ruin progress: each ruin flag set on this
 * object checks its matching PlayerPrefs key, and a value above zero switches the light on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RuinLight : MonoBehaviour
{
    public bool ruin1Related = false;
    public bool ruin2Related = false;
    public bool ruin3Related = false;
    public bool ruin4Related = false;
    public GameObject LightObject = null;

    private void Awake()
    {
        if(ruin1Related && PlayerPrefs.GetInt("Ruin1") > 0 && LightObject != null)
        {
            LightObject.SetActive(true);
        }

        if (ruin2Related && PlayerPrefs.GetInt("Ruin2") > 0 && LightObject != null)
        {
            LightObject.SetActive(true);
        }

        // Unlike the other three ruins, a saved Ruin3 value above zero switches the light off.
        if (ruin3Related && PlayerPrefs.GetInt("Ruin3") > 0 && LightObject != null)
        {
            LightObject.SetActive(false);
        }

        if (ruin4Related && PlayerPrefs.GetInt("Ruin4") > 0 && LightObject != null)
        {
            LightObject.SetActive(true);
        }
    }
}
