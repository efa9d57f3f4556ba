/*
 * Removes its GameObject, by deactivating or destroying it, on one of three conditions chosen by
 * the flags.
 */
using UnityEngine;

public class DestroyOnButtonRelease : MonoBehaviour
{
    public bool disableInstead;
    public bool anyKey;
    public bool destroyWithMiniGameFail;

    void Update()
    {
        // In default mode, releasing Spell2 or Dash ends it.
        if (Input.GetButtonUp("Spell2") || Input.GetButtonUp("Dash"))
        {
            if (!anyKey)
            {
                if (!destroyWithMiniGameFail)
                {
                    Finish();
                }
            }
        }

        if (Input.anyKeyDown && anyKey)
        {
            if (!destroyWithMiniGameFail)
            {
                Finish();
            }
        }

        // Mini-game mode ignores input and ends on a spell failure or when the mini-game stops.
        if (destroyWithMiniGameFail)
        {
            if (Character3.spellFail || !Character3.miniGame)
            {
                Finish();
            }
        }
    }

    void Finish()
    {
        if (disableInstead)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
