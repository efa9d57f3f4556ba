/*
 * Each frame, swaps between a filled and an empty chest depending on whether Character3 has
 * retrieval available with something stored in extraEffectsToRetrieve. It resets the filled chest
 * once each time it appears.
 */
using UnityEngine;

public class ChestRetrievalSpot : MonoBehaviour
{
    public GameObject Chest;
    public GameObject ChestEmpty;
    bool chestReseted;
    void Update()
    {
        // Only slots 0 to 6 are checked, and any one nonzero entry is enough to show the filled
        // chest.
        if (Character3.extrasRetrivalAvailable && 
            (Character3.extraEffectsToRetrieve[0] != 0 || Character3.extraEffectsToRetrieve[1] != 0 || Character3.extraEffectsToRetrieve[2] != 0 || 
            Character3.extraEffectsToRetrieve[3] != 0 || Character3.extraEffectsToRetrieve[4] != 0 || Character3.extraEffectsToRetrieve[5] != 0 || 
            Character3.extraEffectsToRetrieve[6] != 0))
        {
            if (Chest != null)
            {
                Chest.SetActive(true);
                ChestEmpty.SetActive(false);
                // The flag makes ResetChest run once per showing rather than every frame, which
                // would keep closing a lid the player has opened.
                if (!chestReseted)
                {
                    if (Chest != null)
                    {
                        Chest.GetComponent<ChestScript>().ResetChest();
                        chestReseted = true;
                    }
                }
            }
        }
        else
        {
            if (Chest != null)
            {
                Chest.SetActive(false);
                ChestEmpty.SetActive(true);
                // Clearing the flag lets the next showing reset the chest again.
                chestReseted = false;
            }
        }
    }
}
