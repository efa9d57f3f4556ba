/*
 * Waits for a countdown or a bound object, then places one Spawn at this object's position and
 * destroys itself in the same frame. In seal mode the countdown runs, and the spawn happens, only
 * while BoundedObject is active in the hierarchy. Otherwise triggerOnBoundedDestroyed chooses
 * whether the countdown reaching zero or the bound object being destroyed triggers it. With no
 * Spawn set, nothing is spawned and the object stays.
 */
using UnityEngine;

public class DestroyAfterSpawn : MonoBehaviour
{
    public float countDown;
    public GameObject Spawn;
    bool spawned;
    public bool triggerOnBoundedDestroyed;
    public bool isSeal;
    public GameObject BoundedObject;
    public bool setActivateInsteadOfSpawn;
    public bool followRotation;
    public bool followForward;
    public bool setSpawnWithSameParent;

    void Update()
    {
        if (isSeal)
        {
            if (countDown <= 0 && BoundedObject.activeInHierarchy)
            {
                if (Spawn != null)
                {
                    SpawnObject();
                }
            }

            if (spawned)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // BoundedObject == null also holds once a Unity object has been destroyed.
            if ((countDown <= 0 && !triggerOnBoundedDestroyed) ||
                (triggerOnBoundedDestroyed && BoundedObject == null))
            {
                if (Spawn != null)
                {
                    SpawnObject();
                }
            }

            if (spawned)
            {
                Destroy(gameObject);
            }
        }
    }

    void FixedUpdate()
    {
        if (isSeal)
        {
            if (countDown > 0 && BoundedObject.activeInHierarchy)
            {
                countDown -= Time.deltaTime;
            }
        }
        else
        {
            if (countDown > 0)
            {
                countDown -= Time.deltaTime;
            }
        }
    }

    void SpawnObject()
    {
        Spawn.transform.position = transform.position;

        if (followRotation)
        {
            Spawn.transform.localRotation = transform.rotation;
        }

        if (followForward)
        {
            Spawn.transform.forward = transform.forward;
        }

        if (setActivateInsteadOfSpawn)
        {
            Spawn.SetActive(true);
        }
        else if (setSpawnWithSameParent)
        {
            if (transform.parent != null)
            {
                // With a parent given, Instantiate treats the prefab position as local, so zeroing
                // it puts the clone at the parent's origin.
                Spawn.transform.position = Vector3.zero;
                Instantiate(Spawn, transform.parent);
            }
            else
            {
                Instantiate(Spawn);
            }
        }
        else
        {
            Instantiate(Spawn);
        }

        spawned = true;
    }
}
