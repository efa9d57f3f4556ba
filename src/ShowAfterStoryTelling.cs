/*
 * Waits until Character3 says no story is being told and the game is unpaused, then spawns one
 * copy of ObjectToSpawn at this object's position and destroys itself.
 */
using UnityEngine;

public class ShowAfterStoryTelling : MonoBehaviour
{
    private bool spawned;
    public GameObject ObjectToSpawn;

    void Update()
    {
        if (!Character3.TellingStory && Time.timeScale > 0)
        {
            if (!spawned)
            {
                spawned = true;
                ObjectToSpawn.transform.position = transform.position;
                Instantiate(ObjectToSpawn);
            }
            if (spawned)
            {
                Destroy(gameObject);
            }
        }
    }
}
