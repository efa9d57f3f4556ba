/*
 * Makes an obstacle rise out of the ground and settle back. Awake hides it far below its placed
 * position. Update eases it upward until a top threshold, then eases it down until it drops below
 * the resting height. At that point it snaps back to rest and this component removes itself. Dust
 * spawns at the turn and at the settle. Obstacles parented to a targetObstacle clone measure both
 * thresholds from the parent's height instead.
 */
using UnityEngine;

public class ObstacleRise : MonoBehaviour
{
    public bool isTurnObject;
    float speed = 2.0f;

    Vector3 targetPosition;
    Vector3 offset = new Vector3(0, 1000, 0f);
    Vector3 elevation = new Vector3(0, 5, 0);
    bool startRising;
    bool fall;

    public GameObject Dust;
    bool isFromTargetObstacle;

    private void Awake()
    {
        // The placed position becomes the resting spot; turn objects placed lower than 1.1 rest at
        // y = 1.1 instead.
        targetPosition = this.transform.position;
        if (isTurnObject == true && this.transform.position.y < 1.1f)
        {
            targetPosition.y = 1.1f;
        }
        // Start 1000 units below the resting spot; Rise climbs from there toward rest + 5.
        this.transform.position = targetPosition - offset;
        startRising = true;

        if (this.transform.parent != null)
        {
            if (this.transform.parent.name == "targetObstacle(Clone)")
            {
                isFromTargetObstacle = true;
            }
        }

    }

    void Update()
    {
        if (startRising == true)
        {
            if (fall == false)
            {
                Rise();
            }
        }
        if (fall == true)
        {
            Fall();
        }
    }

    void Rise()
    {
        if (isFromTargetObstacle == false)
        {
            if (startRising == true && this.transform.position.y != targetPosition.y + 5)
            {
                // The lerp factor speed * deltaTime is about 0.033 at 60 fps, so each frame covers
                // that fraction of the remaining gap: fast at first, slowing near the goal.
                this.transform.position = Vector3.Lerp(this.transform.position, targetPosition + elevation, speed * Time.deltaTime);
            }
            // Turning at rest + 4 is needed because the eased approach never exactly reaches + 5;
            // setting fall stops Update from calling Rise.
            if (startRising == true && this.transform.position.y >= targetPosition.y + 4)
            {
                fall = true;
                DustEffect();
            }

        }
        if (isFromTargetObstacle == true)
        {
            if (startRising == true && this.transform.position.y != this.transform.parent.transform.position.y + 3)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, targetPosition + elevation, speed * Time.deltaTime);
            }
            // Here the thresholds are 2 and 3 above the parent, while the lerp still aims at this
            // object's own rest + 5.
            if (startRising == true && this.transform.position.y >= this.transform.parent.transform.position.y + 2)
            {
                fall = true;
                DustEffect();
            }
        }
    }

    void Fall()
    {
        if (isFromTargetObstacle == false)
        {
            if (fall == true && this.transform.position.y != targetPosition.y - 5)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, targetPosition - elevation, speed * Time.deltaTime);
            }
            // Once below the resting height it snaps to rest, and Destroy(this) removes only this
            // component, so the obstacle stays where it is.
            if (fall == true && this.transform.position.y < targetPosition.y)
            {
                this.transform.position = targetPosition;
                DustEffect();
                Destroy(this);
            }
        }
        if (isFromTargetObstacle == true)
        {
            if (fall == true && this.transform.position.y != this.transform.parent.transform.position.y - 5)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, targetPosition - elevation, speed * Time.deltaTime);
            }
            if (fall == true && this.transform.position.y < this.transform.parent.transform.position.y)
            {
                this.transform.position = targetPosition;
                DustEffect();
                Destroy(this);
            }
        }
    }

    void DustEffect()
    {
        if (Dust != null)
        {
            // Zeroing the referenced Dust object first makes the clone sit at this obstacle's
            // pivot, because Instantiate with a parent treats the position as a local offset.
            Dust.transform.position = new Vector3(0, 0, 0);
            Instantiate(Dust, this.transform);
        }
    }
}
