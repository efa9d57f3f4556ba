/*
 * Lays a line of copies of a particle prefab from this object toward endPoint, one every step
 * units, and stays idle until endPoint is non-zero, which JoustSpear sets just after instantiating
 * it. On the first active Update it adds list slots for the marks, spawns them as children,
 * positions them, and clears makingLightPath so the build happens once. In test mode it then
 * follows testTarget and lays the marks again whenever step changes. The positions list and the
 * instance list share indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class LightPathGenerator : MonoBehaviour
{
    public List<GameObject> LightPathInstances = new List<GameObject>();
    public List<Vector3> LightPathInstancesPositions = new List<Vector3>();
    public float step = 1f;
    public Vector3 endPoint = Vector3.zero;
    public bool test;
    public GameObject LightPathParticle;
    public GameObject testTarget;

    private float lastStepValue;
    private int lightPathInstances;
    private float distanceToEndPoint;
    private Vector3 lightPathDirection;
    private Vector3 currentMarkPosition;
    private bool makingLightPath = true;

    private enum Modes
    {
        CreateLightPathControlLists = 1,
        MakeLightPath = 2,
        UseNewStepValue = 3
    }

    // Start is called before the first frame update
    private void Awake()
    {
        // A step of 0 would make distance / step infinite, so it is raised to 1; other values are
        // left as they are.
        if (step == 0)
        {
            step++;
        }

        makingLightPath = true;

        if (test)
        {
            endPoint = testTarget.transform.position;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (endPoint != Vector3.zero)
        {
            if (makingLightPath)
            {
                SetLightPathDirection();
                CheckDistanceToEndPoint();
                SetAmountOfLightPathMarks();
                CreateLightPath();
            }

            if (test && !makingLightPath && (step != lastStepValue))
            {
                RepositionLightPathInstances();
                CheckStepValue();
            }
        }
    }

    private void SetLightPathDirection()
    {
        lightPathDirection = (endPoint - transform.position).normalized;
    }

    private void CheckDistanceToEndPoint()
    {
        distanceToEndPoint = Vector3.Distance(transform.position, endPoint);
    }

    private void SetAmountOfLightPathMarks()
    {
        // Example: a distance of 12.5 with a step of 1 gives 12 marks, and 12 slots are appended
        // to each list.
        lightPathInstances = (int)(distanceToEndPoint / step);

        for (int i = 0; i < lightPathInstances; i++)
        {
            LightPathInstances.Add(null);
            LightPathInstancesPositions.Add(Vector3.zero);
        }
    }

    private void CreateLightPath()
    {
        for (int i = 0; i < lightPathInstances; i++)
        {
            SetNewLightPathInstancePosition(currentIteration: i);
            CreateLightPathInstance(i);

            // The break comes after the spawn, so at most 52 marks (indices 0 to 51) are created;
            // any remaining slots stay null.
            if (i > 50)
            {
                break;
            }
        }

        // The positions of all slots are recomputed, but only slots that hold an object are moved.
        RepositionLightPathInstances();
        makingLightPath = false;
        CheckStepValue();
    }

    private void SetNewLightPathInstancePosition(int currentIteration)
    {
        if (Character3.ItemPlayerCarry == gameObject)
        {
            // Mark i sits i × step from this object, so mark 0 is at its position; when this
            // object is the carried item, the marks run backwards, away from endPoint.
            currentMarkPosition = transform.position + (lightPathDirection * currentIteration * -step);
        }
        else
        {
            currentMarkPosition = transform.position + (lightPathDirection * currentIteration * step);
        }

        LightPathInstancesPositions[currentIteration] = currentMarkPosition;
    }

    private void CreateLightPathInstance(int i)
    {
        // The template is zeroed before cloning under this transform, and
        // RepositionLightPathInstances then places each clone at its stored position.
        LightPathParticle.transform.position = Vector3.zero;
        LightPathInstances[i] = Instantiate(LightPathParticle, transform);
    }

    private void CheckStepValue()
    {
        // Storing step means the test branch in Update runs again only after step changes.
        lastStepValue = step;

        if (test)
        {
            endPoint = testTarget.transform.position;
        }
    }

    private void RepositionLightPathInstances()
    {
        for (int i = 0; i < LightPathInstances.Count; i++)
        {
            SetNewLightPathInstancePosition(i);

            if (LightPathInstances[i] != null)
            {
                LightPathInstances[i].transform.position = LightPathInstancesPositions[i];
            }
        }
    }

    /// <summary>
    /// A mode-driven loop over the first lightPathInstances slots; UseNewStepValue expects every
    /// slot in that range to hold an object.
    /// </summary>
    private void Iterate(Modes mode)
    {
        for (int i = 0; i < lightPathInstances; i++)
        {
            switch (mode)
            {
                case Modes.CreateLightPathControlLists:
                    LightPathInstances.Add(null);
                    LightPathInstancesPositions.Add(Vector3.zero);
                    break;

                case Modes.MakeLightPath:
                    SetNewLightPathInstancePosition(currentIteration: i);
                    CreateLightPathInstance(i);

                    if (i > 50)
                    {
                        break;
                    }
                    break;

                case Modes.UseNewStepValue:
                    SetNewLightPathInstancePosition(currentIteration: i);
                    LightPathInstances[i].transform.position = LightPathInstancesPositions[i];
                    break;
            }
        }
    }
}
