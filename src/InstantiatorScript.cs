using UnityEngine;

/// <summary>
/// Spawn marker for HexTileMaker2. It records whether a structure trigger has touched it.
/// </summary>
public class InstantiatorScript : MonoBehaviour
{
    public static int totalHexPlates;
    public bool usedSpot;
    public GameObject HexTile;

    void Awake() {
        HexTileMaker2.Instantiator.Add(gameObject);
    }

    void Update() {
        
    }

    public bool CheckBoundries() { // Tells whether the spot overlaps a structure, to not make two hex structures overlap each other
        return usedSpot;
    }

    /// <summary>
    /// Only trigger contacts that happen before HexTileMaker2 processes the marker affect that
    /// check.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        if (col.tag == "Structure") {
            usedSpot = true; 
        }
    }
}
