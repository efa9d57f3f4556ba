using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places HexPlate copies around this object on a circle of the given radius, angle degrees apart,
/// plus one at the centre that is not tracked in the list.
/// </summary>
public class HexTileMaker : MonoBehaviour
{
    List<GameObject> HexPlates = new List<GameObject>();
    public GameObject HexPlate;
    public float radius = 30;
    float previousRadius;
    public int amount = 6;
    public float angle;
    float lastAngle;
    Vector3 pointAroundCenter;
    GameObject plateToRemove;

    void Awake()
    {
        PlacePlate(transform.position);
        previousRadius = radius;
    }

    // Update is called once per frame
    void Update()
    {
        if (amount != HexPlates.Count) { // If count is different than the amount, add or remove one object
            // RemovePlate does nothing, so lowering amount leaves the count unchanged and this
            // branch is called again every frame.
            if (amount < 0) {amount = 0;}
            if (amount > HexPlates.Count) {
                AddPlate();
            } else {
                RemovePlate();
            }
        }

        if (radius != previousRadius || angle != lastAngle) { // If the radius change, rearrange the objects positions, otherwise are going to move away from each other!
            previousRadius = radius;
            lastAngle = angle;
            RearrangePlates();
        }
    }

    void AddPlate() {
        HexPlates.Add(PlacePlate(DeterminePlace(1)));
        // Integer division: with an amount of 4 this gives 90, but with 7 it gives 51, not 51.43.
        angle = 360 / amount;
        lastAngle = angle;
        RearrangePlates();
    }

    GameObject PlacePlate(Vector3 place) {
        HexPlate.transform.position = place;
        return Instantiate(HexPlate);
    }

    Vector3 DeterminePlace(int i) {
        // Angle 0 lies along +Z and rises clockwise seen from above. With i = 1, angle 60 and
        // radius 30 the plate sits at x+26, z+15.
        pointAroundCenter.x = transform.position.x + Mathf.Sin(angle*i*Mathf.Deg2Rad) * radius;
        pointAroundCenter.y = transform.position.y;
        pointAroundCenter.z = transform.position.z + Mathf.Cos(angle*i*Mathf.Deg2Rad) * radius;
        return pointAroundCenter;
    }

    void RearrangePlates() {
        for (int i=0; i < HexPlates.Count; i++) {
            HexPlates[i].transform.position = DeterminePlace(i);
        }
    }

    void RemovePlate() {
    }

}
