/*
 * Guides the player through Platforms in list order. A marker hovers at offset above the current
 * target, and once the player's horizontal distance to that platform drops to minimumDistance, the
 * index moves on. After the last platform, the marker is hidden, Rewards are detached and
 * activated, and this object disables itself. Update runs the distance check, the advance and the
 * completion check, in that order.
 */
using UnityEngine;
using System.Collections.Generic;

class PlatformPuzzle : MonoBehaviour
{
    public List<GameObject> Platforms = new List<GameObject>();
    public List<GameObject> Rewards = new List<GameObject>();
    private GameObject TargetPlatform;
    public GameObject EyeCatcher;
    private GameObject CurrentEyeCatcher;
    private int targetPlatformNumber;
    public float minimumDistance = 10f;
    public Vector3 offset = new Vector3(0f, 10f, 0f);
    public float distanceToTargetPlatform;
    private Vector3 playerPlanarPosition;
    private Vector3 targetPlanarPosition;

    void Awake()
    {
        SetupPuzzle();
    }

    void Update()
    {
        CheckDistanceToObjective();
        ShowProgress();
        PuzzleSolved();
    }

    void SetupPuzzle()
    {
        foreach (GameObject Reward in Rewards)
        {
            Reward.SetActive(false);
        }

        // A marker that is not active in the hierarchy is treated as a prefab and cloned above the
        // first platform; an active marker already in the scene is reused and moved.
        if (CurrentEyeCatcher == null && !EyeCatcher.activeInHierarchy)
        {
            EyeCatcher.transform.position = Platforms[targetPlatformNumber].transform.position + offset;
            CurrentEyeCatcher = Instantiate(EyeCatcher);
        }
        else
        {
            CurrentEyeCatcher = EyeCatcher;
        }

        ShowTargetPlatform();

        if (Platforms.Count <= 0)
        {
            PuzzleSolved();
            this.gameObject.SetActive(false);
        }
    }

    void CheckDistanceToObjective()
    {
        if (Platforms.Count > 0)
        {
            playerPlanarPosition = Character3.playerPosition;
            // Y is set to zero on both points so height is ignored; only the horizontal gap counts
            // toward minimumDistance.
            playerPlanarPosition.y = 0f;
            targetPlanarPosition = Platforms[targetPlatformNumber].transform.position;
            targetPlanarPosition.y = 0f;
            distanceToTargetPlatform = Vector3.Distance(playerPlanarPosition, targetPlanarPosition);
        }
    }

    void ShowProgress()
    {
        if (distanceToTargetPlatform <= minimumDistance)
        {
            targetPlatformNumber += 1;
            ShowTargetPlatform();
        }
    }

    void ShowTargetPlatform()
    {
        if (Platforms.Count > 0 && targetPlatformNumber < Platforms.Count)
        {
            CurrentEyeCatcher.transform.position = Platforms[targetPlatformNumber].transform.position + offset;
        }
    }

    void PuzzleSolved()
    {
        if (targetPlatformNumber >= Platforms.Count)
        {
            // Completion in the same Update as the final advance disables this object, so
            // CheckDistanceToObjective never reads past the end of Platforms.
            CurrentEyeCatcher.SetActive(false);

            foreach (GameObject reward in Rewards)
            {
                // Rewards are detached first so that, if they sit under this object, they stay
                // visible after it is deactivated below.
                reward.transform.parent = null;
                reward.SetActive(true);
            }
            this.gameObject.SetActive(false);
        }
    }
}
