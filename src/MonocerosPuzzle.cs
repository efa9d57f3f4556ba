/*
 * Collects star items for the Monoceros puzzle. When the player carries an item whose name
 * contains "Star" and is within 50 units, the item is consumed and Character3.monocerosKeys rises;
 * MonocerosPuzzleSpawner also reads this count. Each key lights one lightEffect entry. At four
 * keys the count returns to zero, an Eyecatcher copy and a Dissolve effect are spawned, and the
 * puzzle object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonocerosPuzzle : MonoBehaviour
{
    private int numberOfKeys = 4;
    private float minimumDistance = 50f;
    public GameObject Dissolve;
    private int storedKeys;
    public GameObject EyecatcherSpawner;
    public GameObject Eyecatcher;
    public List<GameObject> lightEffect = new List<GameObject>();

    private void Awake()
    {
        EyecatcherSpawner.SetActive(false);
        for (int i = 0; i < lightEffect.Count; i++)
        {
            lightEffect[i].SetActive(false);
        }
    }
 
    private void Update()
    {
        if (Character3.showPuzzle)
        {
            EyecatcherSpawner.SetActive(true);
        }

        if (!Character3.showPuzzle && Character3.monocerosKeys < numberOfKeys)
        {
            EyecatcherSpawner.SetActive(false);
        }
        
        if (Character3.ItemPlayerCarry != null)
        {
            if (Character3.ItemPlayerCarry.name.Contains("Star"))
            {
                if (Vector3.Distance(Character3.playerPosition, transform.position) <= minimumDistance)
                {
                    // Destroying the item and clearing the reference keeps it from being counted
                    // again next frame.
                    Destroy(Character3.ItemPlayerCarry);
                    Character3.ItemPlayerCarry = null;
                    Character3.monocerosKeys++;
                }
            }
        }

        if (Character3.monocerosKeys != storedKeys)
        {
            // Switches on the first monocerosKeys lights and skips indices past the list's end, so
            // three keys with two lights light both.
            for (int i = 0; i < Character3.monocerosKeys; i++)
            {
                if (i <= lightEffect.Count - 1)
                {
                    lightEffect[i].SetActive(true);
                    storedKeys++;
                }
            }
        }

        if (Character3.monocerosKeys >= numberOfKeys)
        {
            Character3.monocerosKeys = 0;
            Character3.Pit = false;
            EyecatcherSpawner.SetActive(true);
            // The prefab is posed at EyecatcherSpawner before Instantiate so the clone appears
            // there.
            Eyecatcher.transform.position = EyecatcherSpawner.transform.position;
            Eyecatcher.transform.rotation = EyecatcherSpawner.transform.rotation;
            Instantiate(Eyecatcher);
            Dissolve.transform.position = transform.position;
            Instantiate(Dissolve);
            Destroy(this.gameObject);
        }
    }
}
