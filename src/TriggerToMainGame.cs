/*
 * When the player enters, starts a two second countdown in unscaled time, so a pause can't stall
 * it, and then loads the Ergosphere scene. Until the load, each physics step sets miniGame and
 * instantiates TransitionScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerToMainGame : MonoBehaviour
{
	public GameObject TransitionScreen;
    bool trigger;
	float delay;

	void FixedUpdate()
	{
		if (TransitionScreen != null)
		{
			if (trigger)
			{
				Character3.miniGame = true;
				Instantiate(TransitionScreen);
			}
		}
		if (delay > 0 && trigger)
		{
			delay -= Time.unscaledDeltaTime;
		}
		if (delay <= 0 && trigger)
		{
			SceneManager.LoadScene("Ergosphere");
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
        {
			// The delay is set before trigger so that the first FixedUpdate afterwards counts down
			// rather than loading at once.
			delay = 2f;
			trigger = true;
        }
	}
}
