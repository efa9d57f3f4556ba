/*
 * Moves to Character3.playerPosition every frame so that its trigger stays on the player, and
 * saves LastMiniGame, Completed and Ruin4 to PlayerPrefs once, while Completed is still 0.
 */
using UnityEngine;

public class LastCheckpoint : MonoBehaviour
{
    // Update is called once per frame
    private void Update()
    {
        if(transform.position != Character3.playerPosition)
        {
            transform.position = Character3.playerPosition;
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player" && (PlayerPrefs.GetInt("Completed") == 0))
        {
            PlayerPrefs.SetInt("LastMiniGame", 1);
            PlayerPrefs.SetInt("Completed", 1);
            PlayerPrefs.SetInt("Ruin4", 1);
            Character3.ruin4Saved = true;
        }
    }
}
