using System.Collections.Generic;
using UnityEngine;

public class CollectablesCurve : MonoBehaviour
{
    public GameObject Collectable;
    public GameObject TargetEndObject;
    public List<GameObject> GuideObjects = new List<GameObject>();
    /// <summary>
    /// Once, at the start, a copy of Collectable is laid every distanceBetweenCollectables along the
    /// Bézier curve that starts here, is pulled by the GuideObjects in their order and ends at
    /// TargetEndObject. With pointTowardsOneAnother each copy faces the next one.
    /// </summary>
    public float distanceBetweenCollectables; // The distance between each collectable in the scene
    public bool pointTowardsOneAnother;
    const int curveSteps = 1000;

    void Start()
    {
        // The curve is walked in small steps, and a copy is laid each time the length walked
        // reaches the next mark.
        var points = new List<Vector3>();
        Vector3 previous = transform.position;
        float travelled = 0f;
        float nextMark = 0f;
        for (int s = 0; s <= curveSteps; s++)
        {
            Vector3 point = PointOnCurve((float)s / curveSteps);
            travelled += Vector3.Distance(previous, point);
            previous = point;
            if (travelled >= nextMark)
            {
                points.Add(point);
                nextMark += distanceBetweenCollectables;
            }
        }

        for (int i = 0; i < points.Count; i++)
        {
            Collectable.transform.position = points[i];
            if (pointTowardsOneAnother && i + 1 < points.Count)
            {
                Collectable.transform.rotation = Quaternion.LookRotation(points[i + 1] - points[i]);
            }
            Instantiate(Collectable);
        }
    }

    // De Casteljau: the control points are blended pairwise until one point is left.
    Vector3 PointOnCurve(float t)
    {
        var controls = new List<Vector3> { transform.position };
        foreach (GameObject guide in GuideObjects)
        {
            controls.Add(guide.transform.position);
        }
        controls.Add(TargetEndObject.transform.position);
        for (int n = controls.Count - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                controls[i] = Vector3.Lerp(controls[i], controls[i + 1], t);
            }
        }
        return controls[0];
    }
}
