using System.Collections.Generic;
using UnityEngine;

public class CollectablesCurve : MonoBehaviour
{
    public GameObject Collectable;
    public GameObject TargetEndObject;
    public List<GameObject> GuideObjects = new List<GameObject>();
    /// <summary>
    /// Intended spacing between placed collectables; nothing reads these fields yet.
    /// </summary>
    public float distanceBetweenCollectables; // The distance between each collectable in the scene
    public bool pointTowardsOneAnother;

    void Update()
    {
    }
}
