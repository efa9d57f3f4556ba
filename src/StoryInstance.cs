/*
 * Waits until no story is playing, then exactly once stores storyPart under StoryPart, marks a
 * story as playing and spawns Context2.
 */
using UnityEngine;

public class StoryInstance : MonoBehaviour
{
	public GameObject Context2;
    public int storyPart;
    bool done;

	void Update()
	{
		if(!done)
        {
			if (!Character3.TellingStory)
			{
				// Set before the call, so this instance never triggers a second time, even if
				// StoryPart finds a story already running.
				done = true;
				StoryPart(storyPart);
			}
		}
	}

	void StoryPart(int part)
	{
		if (!Character3.TellingStory)
		{
			PlayerPrefs.SetInt("StoryPart", part);
			Character3.TellingStory = true;
			Instantiate(Context2);
		}
	}
}
