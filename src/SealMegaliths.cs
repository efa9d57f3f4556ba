/*
 * Drops the megaliths as soon as the object wakes. Awake fixes a landing point straight below, at
 * the player's current height, hides the galaxy and seal marks, and swaps every megalith to the
 * stone material. Update then pulls the object down until it is near or past that point. At that
 * point it shakes the camera and shows the dust.
 */
using System.Collections.Generic;
using UnityEngine;

public class SealMegaliths : MonoBehaviour
{
    public List<GameObject> Megaliths = new List<GameObject>();
    public Material StoneMaterial;
    public GameObject GalaxyContainer;
    public GameObject SealMarksContainer;
    public GameObject DustContainer;
    private Vector3 targetPosition;
    private Vector3 currentPosition;
    private bool falling;
    private float acceleration = 20f;
    private float fallHeight = 40f;
    private float accelerationIncreaseValue = 0.1f;
    private float minDistance = 5f;

	private void Awake()
	{
		SetLandingPositionForMegalithsToFall();
        DeactivateTheSealAndStartFalling();
    }

    private void Update()
    {
        if (falling)
        {
            AccelerateTowardsTheGround();
        }
        if (AboutToHitTheGround() && falling)
        {
            HitTheGround();
        }
    }

    private void ChangeMaterials()
    {
        foreach (GameObject megalith in Megaliths)
        {
            megalith.GetComponent<Renderer>().material = StoneMaterial;
        }
    }

    private void CameraShake()
    {
        Character3.ShakeCamera = true;
    }

    private void SetLandingPositionForMegalithsToFall()
    {
        DustContainer.SetActive(false);
        // The stones land at the player's height, straight under where they start.
        fallHeight = Character3.playerPosition.y;
        currentPosition = transform.position;
        targetPosition = currentPosition; 
        targetPosition.y = fallHeight;
    }

    private void HitTheGround()
    {
        CameraShake();
        falling = false;
        DustContainer.SetActive(true);
    }

    private void DeactivateTheSealAndStartFalling()
    {
        GalaxyContainer.SetActive(false);
        SealMarksContainer.SetActive(false);
        ChangeMaterials();
        falling = true;
    }

    private void AccelerateTowardsTheGround()
    {
        if (Time.timeScale > 0f && falling)
        {
            // The drop is per frame, not scaled by time: 20 units, then 20.1, 20.2 and so on.
            // Starting 100 above the target, the object is 19.4 above after four frames and 1
            // below after the fifth.
            transform.position -= Vector3.up * acceleration;
            acceleration += accelerationIncreaseValue;
            currentPosition = transform.position;
        }
    }

    private bool AboutToHitTheGround()
    {
        // The below-target test catches steps that overshoot the 5-unit window. The position is
        // not snapped back, so the object may rest slightly under the target.
        if (Vector3.Distance(currentPosition, targetPosition) < minDistance || currentPosition.y < targetPosition.y) 
        {
            return true;
        }
        return false;
    }
}
