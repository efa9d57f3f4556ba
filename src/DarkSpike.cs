/*
 * Moves toward the player position captured at spawn along zigzag waypoints, cloning GroundRift at
 * its position each frame and DarkSpike4 at each turning point. Within 10 units of the target it
 * clones DarkSpike4 onto the target and destroys itself. Nothing moves while Time.timeScale is
 * zero.
 */
using UnityEngine;

public class DarkSpike : MonoBehaviour
{
    Vector3 rotation = new Vector3(0, 90, 0);
    public GameObject DarkSpike4;
    public GameObject GroundRift;
    bool close;
    int iterations;
    float distance;
    float x;
    float part;
    bool makeNewSpot = true;
    Vector3 origin;
    Vector3 target;
    Vector3 spot;
    float speed = 80;

    void Awake()
    {
        origin = transform.position;
        target = Character3.playerPosition;
        distance = Vector3.Distance(transform.position, target);
    }

    void Update()
    {
        if (Time.timeScale > 0)
        {
            // A zero target is treated as not yet known, so the player position is read again each
            // frame until it is set.
            if (target == Vector3.zero)
            {
                target = Character3.playerPosition;
            }

            if (Vector3.Distance(transform.position, target) < 10)
            {
                transform.forward = (target - transform.position).normalized;
                GroundRift.transform.position = transform.position;
                // The rift is turned 90 degrees about the vertical axis from the direction of
                // travel.
                GroundRift.transform.forward = Quaternion.Euler(rotation) * transform.forward;
                Instantiate(GroundRift);

                if (Vector3.Distance(transform.position, target) < 1 || !close)
                {                   
                    DarkSpike4.transform.position = target;
                    Instantiate(DarkSpike4);
                    close = true;
                    Destroy(gameObject);
                }
            }
            else if (!close)
            {
                transform.forward = (spot - transform.position).normalized;

                if (makeNewSpot)
                {
                    makeNewSpot = false;
                    x = Random.Range(40, -40);
                    iterations += 1;
                    // Each waypoint advances a fifth of the starting distance: with distance 100,
                    // the first lies 20 units along the line and the third 60, before the sideways
                    // offset is added.
                    part = distance / 5 * iterations;
                    spot = origin + (target - origin).normalized * part + transform.right * x;
                    spot.y = target.y;
                    DarkSpike4.transform.position = transform.position;
                    Instantiate(DarkSpike4);
                }

                transform.position = Vector3.MoveTowards(transform.position, spot, speed * Time.deltaTime);
                GroundRift.transform.position = transform.position;
                GroundRift.transform.forward = Quaternion.Euler(rotation) * transform.forward;
                Instantiate(GroundRift);

                // Coming within 1 unit of the waypoint requests the next one.
                if (Vector3.Distance(transform.position, spot) < 1 && !makeNewSpot)
                {
                    makeNewSpot = true;
                }
            }
        }
    }
}
