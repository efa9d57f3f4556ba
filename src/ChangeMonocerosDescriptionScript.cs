/*
 * On Awake, shows exactly one of two text objects: the second when Character3.Pit is set, and the
 * first otherwise.
 */
using UnityEngine;

public class ChangeMonocerosDescriptionScript : MonoBehaviour
{


    public GameObject mainText1, mainText2;

    private void Awake()
    {
        if (Character3.Pit)
        {
            mainText1.SetActive(false);

            mainText2.SetActive(true);

        }

        else
        {

            mainText1.SetActive(true);

            mainText2.SetActive(false);

        }
    }

}
