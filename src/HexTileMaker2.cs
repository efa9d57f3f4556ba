/*
 * Places hex plates at marker objects that add themselves to the static Instantiator list. Awake
 * places one plate at this object. Each Update walks the list backwards, so removals don't shift
 * entries it has yet to visit. For each marker within maxRange, it places a plate unless the
 * marker reports an overlap or the cap is reached. HoldInstantiatorCreation stays true while
 * markers remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexTileMaker2 : MonoBehaviour
{
    public static List<GameObject> Instantiator = new List<GameObject>();
    public static bool HoldInstantiatorCreation = false;

    public int maxTilesTotal;
    int checkCount;
    int tilesCreated;
    float delay = 0.01f;

    public float maxRange;
    public GameObject HexPlate;

    private void Awake() {
            HexPlate.transform.position = transform.position;
            Instantiate(HexPlate);
    }

    void Update() {

        if (Instantiator.Count != checkCount) {
            checkCount = Instantiator.Count;
        }

        if (Instantiator.Count > 0) {
            HoldInstantiatorCreation = true;

            for (int i = Instantiator.Count - 1; i >= 0; i--) {
                // delay is counted down in FixedUpdate, and the loop does nothing until it reaches
                // zero.
                if (delay <= 0) {
                    delay = 0;

                    if (Vector3.Distance(transform.position, Instantiator[i].transform.position) < maxRange) {
                        // The count is checked before it is raised. With a maxTilesTotal of 2,
                        // plates are placed at counts 0, 1 and 2, three in all, besides the one
                        // from Awake.
                        if (tilesCreated <= maxTilesTotal && Instantiator[i].GetComponent<InstantiatorScript>().CheckBoundries() == false) {

                        HexPlate.transform.position = Instantiator[i].transform.position;
                        Instantiate(HexPlate);
                        tilesCreated += 1;
                        
                        }                        

                    // Markers in range are destroyed and unlisted whether or not a plate was
                    // placed.
                    RemoveInstantiator(Instantiator[i]);

                    } else {
                        // A marker out of range is skipped, and it stays in the list.
                        continue;
                    }
                }
            }
        } else {
            HoldInstantiatorCreation = false;
        }

    }

    void FixedUpdate() {
        if (delay > 0) {
            delay -= Time.deltaTime;
        }
    }

    void RemoveInstantiator(GameObject instantiatorObject) {
        Destroy(instantiatorObject);
        Instantiator.Remove(instantiatorObject);
    }
}
