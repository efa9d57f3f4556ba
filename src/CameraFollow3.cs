/*
 * Moves this camera rig each frame toward a follow point and places the child camera on one of two
 * mounted spots. Update chooses that point: the followed transform normally, EyecatcherTransform
 * while the static EyecatcherTimer runs, or a shoulder-side point derived from
 * CameraRotation3.proportion when the view is pitched up. It then eases the rig there, adds a
 * random shake offset while cameraShakeTimer runs, and reparents the camera. FixedUpdate counts
 * the static timers down in unscaled time, then clears Character3.ShakeCamera and the eyecatcher
 * rotation once they expire. Other scripts start a shake or an eyecatcher view by setting these
 * static fields.
 */
using UnityEngine;

public class CameraFollow3 : MonoBehaviour {

	//this scripts' transform positions and that of the transform to follow
	public Transform targetToFollow;

	/// <summary>
	/// Vertical lift added to the shoulder point; in the steep-pitch case it is also divided by
	/// proportion.
	/// </summary>
	private Vector3 offset = new Vector3(0f,5f,0f);
	private Vector3 shoulderCameraRefPos = new Vector3(0f,10f,-15f);

	private Vector3 targetPosition;

	//smooth factor - camera
	private float smoothFactor = 3f;

	private Vector3 shakePosition;
	/// <summary>
	/// Half-width of the random shake, so each axis is drawn from -2 to 2 units.
	/// </summary>
	private float shakeValue = 2f;
	public GameObject ShoulderCameraSpot;

	private Vector3 cameraTargetSpot;
	private Vector3 storedPosition;

	private Vector3 newPointToFollow;
	private Vector3 newShoulderCameraPosition;
	private Vector3 compositePosition;

	/// <summary>
	/// Seconds of shake left. It is set to 0.2 when a shake starts and counted down in FixedUpdate.
	/// </summary>
	public static float cameraShakeTimer = 0;
	/// <summary>
	/// While above zero, the rig follows EyecatcherTransform instead of the player, and
	/// CameraRotation3 stops reading input.
	/// </summary>
	public static float EyecatcherTimer = 0;

	public static Transform EyecatcherTransform;

	/// <summary>
	/// Guards the 0.2 s start so a held ShakeCamera flag does not restart the timer every frame. It
	/// is cleared together with the flag in FixedUpdate.
	/// </summary>
	private bool startTimer;

	private float distance2;

	private bool rotationReseted;

	private float lastProportion, lastDistance;

	public GameObject cameraSpot;

	private Transform transformToFollow;

	private Camera cameraComp;

	public GameObject actualCamera;

	private float x, y, z;

	private float cameraToShoulderDistance;

	void Start()
	{
		//copy target position
		targetPosition = targetToFollow.position;
		transformToFollow = targetToFollow.transform;

		// x, y and z are still zero here, so the rig starts with no shake offset.
		shakePosition = new Vector3(x, y, z);

		cameraComp = actualCamera.GetComponent<Camera>();

		// Captures the spot's world position once. The non-shoulder camera eases toward this
		// stored point, so that lerp does not track later moves of cameraSpot.
		if (cameraSpot != null && cameraTargetSpot != cameraSpot.transform.position)
        {
			cameraTargetSpot = cameraSpot.transform.position;
        }
	}

	void Update()
	{
		//check if we have something to follow
		if (EyecatcherTimer <= 0 && CameraRotation3.proportion == 0)
		{
			targetPosition = transformToFollow.position;
		}

       else
        {

			if (EyecatcherTransform != null)
			{
				newPointToFollow = EyecatcherTransform.position;
				// The rig takes the eyecatcher's world rotation; FixedUpdate zeroes it again when
				// the timer ends.
				transform.localRotation = EyecatcherTransform.rotation;
			}

			if (CameraRotation3.proportion != 0 && EyecatcherTimer <= 0)
			{
				// Offset from the player: 10 units along the rig-to-player direction, 15 to the
				// rig's right, plus 5 up. For a rig behind the player facing +z with right along
				// +x, this gives (15,5,10).
				compositePosition = (Character3.playerPosition - transform.position).normalized * 10 + transform.right * 15 + offset;

				newShoulderCameraPosition = Character3.playerPosition + compositePosition;
                cameraToShoulderDistance = Vector3.Distance(actualCamera.transform.position, newShoulderCameraPosition);

                // Below half pitch, the follow point shifts from the player toward the shoulder
                // point by 10 × distance × proportion, e.g. distance 4 and proportion 0.25 gives
                // 10 units. From 0.5 up, the shift is 35 × √proportion, e.g. 35 × 0.9 = 31.5 at
                // proportion 0.81.
                if (CameraRotation3.proportion < 0.5f)
                {
					newPointToFollow = Character3.playerPosition + (newShoulderCameraPosition - actualCamera.transform.position).normalized * 10 * cameraToShoulderDistance * CameraRotation3.proportion;

				} else
                {
					newPointToFollow = Character3.playerPosition + (newShoulderCameraPosition + offset / CameraRotation3.proportion - actualCamera.transform.position).normalized * 35 * Mathf.Pow(CameraRotation3.proportion, 0.5f);
				}
			}

			// distance2 still holds last frame's camera-to-point distance; once it reaches 200,
			// the target snaps to the shoulder point itself.
			if (distance2 >= 200 && EyecatcherTimer <= 0)
			{
				newPointToFollow = newShoulderCameraPosition;
			}

			distance2 = Vector3.Distance(actualCamera.transform.position, newPointToFollow);

			targetPosition = newPointToFollow;
		}

		if (Character3.ShakeCamera || cameraShakeTimer > 0)
		{
			// GetInt returns 0 for a missing key, so shaking stays off until the setting is stored
			// as a positive value.
			if (PlayerPrefs.GetInt("ShakeCameraEnabled") > 0)
			{
				if (!startTimer)
				{
					startTimer = true;
					cameraShakeTimer = 0.2f;
				}


				// A new random offset is drawn each frame only in the level view. It is applied
				// further down, in the block that also requires proportion 0.
				if (CameraRotation3.proportion == 0)
				{
					x = Random.Range(-shakeValue, shakeValue);
					y = Random.Range(-shakeValue, shakeValue);
					z = Random.Range(-shakeValue, shakeValue);


					shakePosition = new Vector3(x, y, z);

				}



				if (CameraRotation3.proportion != 0)
				{
					transform.position = Vector3.Lerp(transform.position, targetPosition, smoothFactor * Time.deltaTime);


				}

			}
		}

		if (!Character3.ShakeCamera)
		{

			// At normal speed the rig eases with scaled time, e.g. 3 × 0.0167 ≈ 0.05, closing
			// about 5% of the gap per call at 60 fps. Slowed time uses unscaled time at 0.8 of the
			// rate. For a timeScale between 0.9 and 1, both blocks run.
			if (Time.timeScale > 0.9f)
			{
				if (CameraRotation3.proportion == 0)
				{


					transform.position = Vector3.Lerp(transform.position, targetPosition, smoothFactor * Time.deltaTime);

				}


				else
				{

					transform.position = Vector3.Lerp(transform.position, targetPosition, smoothFactor * Time.deltaTime);
				}
			}




			if (Time.timeScale < 1)
			{
				transform.position = Vector3.Lerp(transform.position, targetPosition, smoothFactor * 0.8f * Time.unscaledDeltaTime);

			}

		}

		if (Character3.ShoulderCamera)
		{
            // Eased in unscaled time, so the camera still moves when the game is paused or slowed.
            actualCamera.transform.position = Vector3.Lerp(actualCamera.transform.position, ShoulderCameraSpot.transform.position, smoothFactor * Time.unscaledDeltaTime);

			if (actualCamera.transform.parent != ShoulderCameraSpot.transform)
			{


				actualCamera.transform.SetParent(ShoulderCameraSpot.transform);
			}
		}


		if (!Character3.ShoulderCamera)
		{
			actualCamera.transform.position = Vector3.Lerp(actualCamera.transform.position, cameraTargetSpot, smoothFactor * Time.unscaledDeltaTime);

			if (actualCamera.transform.parent != cameraSpot.transform)
			{
				actualCamera.transform.SetParent(cameraSpot.transform);
			}


			// Each frame adds about 10 × 3 × Δt degrees, which is 0.5 at 60 fps, until the view
			// reaches 60; the last step can pass 60 slightly.
			if (cameraComp.fieldOfView < 60)
			{
				cameraComp.fieldOfView = Mathf.Lerp(cameraComp.fieldOfView, cameraComp.fieldOfView + 10, smoothFactor * Time.unscaledDeltaTime);
			}

		}

		// Shake is applied only here, in the level non-shoulder view, with a faster 2.5× rate
		// toward the jittered point.
		if (!Character3.ShoulderCamera && CameraRotation3.proportion == 0)
		{
			if (Time.timeScale > 0.9f && cameraShakeTimer <= 0)
			{
				transform.position = Vector3.Lerp(transform.position, targetPosition, smoothFactor * Time.deltaTime);
			}


			if (Time.timeScale < 1 && cameraShakeTimer <= 0)
			{
				transform.position = Vector3.Lerp(transform.position, targetPosition, smoothFactor * 0.8f * Time.unscaledDeltaTime);
			}


			if (Time.timeScale > 0.9f && cameraShakeTimer > 0)
			{
				transform.position = Vector3.Lerp(transform.position, targetPosition + shakePosition, smoothFactor * 2.5f * Time.deltaTime);

			}



			if (Time.timeScale < 1 && cameraShakeTimer > 0)
			{
				transform.position = Vector3.Lerp(transform.position, targetPosition + shakePosition, smoothFactor * 0.8f * Time.unscaledDeltaTime);

			}
		}

		// Snaps the camera onto its current parent spot with no local rotation, so after the lerps
		// and SetParent above it ends the frame at the spot's exact pose.
		if (actualCamera.transform.localRotation != Quaternion.Euler(Vector3.zero) || actualCamera.transform.localPosition != Vector3.zero)
		{
			actualCamera.transform.localPosition = Vector3.zero;
			actualCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}

	}

	void FixedUpdate()
    {
		if (cameraShakeTimer > 0)
		{
			// Unscaled fixed step, so shake and eyecatcher durations are real seconds even in slow
			// motion.
			cameraShakeTimer -= Time.fixedUnscaledDeltaTime;

		}


		// The shake ends by clearing the shared flag and the start guard, so the next ShakeCamera
		// request sets 0.2 s again.
		if (cameraShakeTimer <= 0 && Character3.ShakeCamera)
		{
			Character3.ShakeCamera = false;
			startTimer = false;
		}


		if (EyecatcherTimer > 0)
		{

			EyecatcherTimer -= Time.fixedUnscaledDeltaTime;

			rotationReseted = false;
		}

		// rotationReseted makes the rotation reset run once per eyecatcher, on the first step
		// after the timer expires.
		if (EyecatcherTimer <= 0 && rotationReseted == false)
		{

			rotationReseted = true;

			transform.localRotation = Quaternion.Euler(Vector3.zero);
		}

	}

	private bool CharacterOnScreen()
    {
		Vector3 screenPoint = Camera.main.WorldToViewportPoint(Character3.playerPosition);
		Vector3 screenPoint2 = Camera.main.WorldToViewportPoint(Character3.magicMissileTarget);

		bool onScreen = screenPoint.x + 30 > 0 && screenPoint.x - 30 < 1 && screenPoint.y + 30 > 0 && screenPoint.y - 30 < 1 && screenPoint.z > 0
					  && screenPoint2.x + 30 > 0 && screenPoint2.x - 30 < 1 && screenPoint2.y + 30 > 0 && screenPoint2.y - 30 < 1 && screenPoint2.z > 0;



		return onScreen;
	}


}
