/*
 * Hides objectToShow at start and shows it when an object tagged Player enters this trigger; it
 * can also switch on one of two energy objects at random.
 */
using UnityEngine;

public class ShowOnTrigger : MonoBehaviour
{
    public GameObject objectToShow;

    public GameObject energy1;
    public GameObject energy2;

    private void Awake()
    {
        objectToShow.SetActive(false);
        if (energy1 != null && energy2 != null)
        {
            // Integer Random.Range leaves out the max, so the roll is 1 to 4 and energy1 wins
            // three times in four.
            if (Random.Range(1, 5) <= 3)
            {
                energy1.SetActive(true);
                energy2.SetActive(false);
            }
            else
            {
                energy1.SetActive(false);
                energy2.SetActive(true);
            }
        }
    }
    
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && objectToShow != null)
        {
            objectToShow.SetActive(true);
        }
    }
}
