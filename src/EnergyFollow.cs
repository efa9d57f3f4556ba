/*
 * Moves pickups and moons toward the player, and lets mineral items be carried in front of the
 * camera. A normal pickup first drifts along a random upward offset while delay counts down, then
 * homes in on the player. During a singularity, or once it gets within 4 units, it switches for
 * good to spiralling around the player. Its collider stays off until it is within 5 units. Moons
 * approach only while the player's moon count is below the allowed number. Mineral items toggle
 * carrying with Dash plus Meteor and share the Character3.ItemPlayerCarry slot, so only one item
 * follows the player at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnergyFollow : MonoBehaviour {

	private bool spinning;
	
	/// <summary>
	/// Movement speed. When spinning starts it drops from 150 to 1, then grows by 0.1 each frame
	/// until it reaches at least 11.
	/// </summary>
	private float smooth = 150f;
	public bool followPlayer;
	private float distanceToPlayer;
	/// <summary>
	/// Seconds of initial drift, counted down in FixedUpdate. Normal pickups use 0.6.
	/// </summary>
	private float delay = 1f;
	private float distanceToItem = 20f;
	
	private Vector3 temporaryTargetPosition = new Vector3(0f, 0f, 0f);
	public bool isMoon;
	public bool corrupted;
	public bool unstable;
	public bool isMineral;
	public bool isSeal;
	public bool fakeCollectables;
	public GameObject Trail;
	private Vector3 mineralOffset;
	private Vector3 itemOffset;
	private Transform cameraTransform;
	private Collider thisCollider;

    private void Awake() {
        if (fakeCollectables) { transform.parent = null; }
        if (!isMineral && !isMoon) {
            delay = 0.6f;
            Vector3 temporaryOffset = Vector3.zero;
            temporaryOffset.x = Random.Range(-20.0f, 20.0f);
            temporaryOffset.y = Random.Range(-20.0f, 20.0f);
            temporaryOffset.z = Random.Range(-20.0f, 20.0f);
            temporaryOffset = temporaryOffset.normalized;
            // A random unit direction scaled by -20 to 20, so the drift can go either way along
            // it, up to 20 units long.
            temporaryOffset *= Random.Range(-20.0f, 20.0f);

            // The vertical part is raised to at least 10, so a rolled y of -5 becomes 10 and the
            // drift always rises.
            if (temporaryOffset.y < 10) { temporaryOffset.y = 10; }
            temporaryTargetPosition = temporaryOffset;
            if (!fakeCollectables) { // collectables that have a collider
                // The collider is switched off until the pickup is near the player, except on
                // ExtraArtifactMovable objects.
                if (!gameObject.name.Contains("ExtraArtifactMovable")) {
                    thisCollider = GetComponent<Collider>();
                    thisCollider.enabled = false;
                }
            }
        }
    }

    private void Update() {
        if (!isMineral) {
            // Non-corrupted moons remove themselves once the player holds the corrupted comet.
            if (Character3.hasCorruptedComet && !corrupted && isMoon) { Destroy(gameObject); }
            if (smooth < 11) { smooth = smooth + 0.1f; }
            if (!isMoon) {
                if (Character3.singularityTimer <= 0 && !spinning) {
                    // During the drift the target moves with the object, so it travels in one
                    // fixed direction at smooth * delay: 150 * 0.6 = 90 units per second at first,
                    // slowing as delay falls.
                    if (delay <= 0) { transform.position = Vector3.MoveTowards(transform.position, Character3.playerPosition, smooth * Time.deltaTime); }
                    else { transform.position = Vector3.MoveTowards(transform.position, temporaryTargetPosition + transform.position, smooth * delay * Time.deltaTime); }
                }
                // Spinning stays on once set. Smooth is reset only while it is above 100, which
                // happens once, from its starting 150.
                if (Character3.singularityTimer > 0 || spinning) {
                    if (Character3.singularityTimer > 0 || spinning) {
                        if (smooth > 100) { smooth = 1f; }
                    }
                    spinning = true;
                    if (Trail != null) { Trail.SetActive(true); }
                    transform.position = Vector3.Lerp(transform.position, Character3.playerPosition, smooth * 1f * Time.deltaTime);
                    transform.RotateAround(Character3.playerPosition, Vector3.up, smooth * 150f * Time.deltaTime);
                }
                distanceToPlayer = Vector3.Distance(transform.position, Character3.playerPosition);
                // Within 5 units a fake collectable disappears, and a real one turns its collider
                // back on so it can be picked up.
                if (distanceToPlayer < 5f) {
                    if (fakeCollectables) { Destroy(gameObject); }
                    else { if (thisCollider != null) { thisCollider.enabled = true; } }
                }
            }
            if (isMoon) {
                // A corrupted moon without the comet needs zero moons already. A corrupted moon
                // with the comet, or a plain moon without it, needs fewer moons than
                // orbitingMoons.
                if (corrupted && delay <= 0 && !Character3.hasCorruptedComet && Character3.numberOfMoons < 1 || (corrupted && delay <= 0 && Character3.hasCorruptedComet && Character3.numberOfMoons < Character3.orbitingMoons) || (!corrupted && !Character3.hasCorruptedComet && Character3.numberOfMoons < Character3.orbitingMoons)) {
                    // Moons stop approaching at 4 units, where the check below latches spinning.
                    if (Vector3.Distance(transform.position, Character3.playerPosition) > 4f) {
                        if (Character3.singularityTimer <= 0 && !spinning) { transform.position = Vector3.MoveTowards(transform.position, Character3.playerPosition, smooth * Time.deltaTime); }
                        if (Character3.singularityTimer > 0 || spinning) {
                            if (Character3.singularityTimer > 0 || spinning) {
                                if (smooth > 100) { smooth = 1f; }
                            }
                            spinning = true;
                            if (Trail != null) { Trail.SetActive(true); }
                            transform.position = Vector3.Lerp(transform.position, Character3.playerPosition, smooth * 1f * Time.deltaTime);
                            transform.RotateAround(Character3.playerPosition, Vector3.up, smooth * 150f * Time.deltaTime);
                        }
                    }
                }
            }
            if (Vector3.Distance(transform.position, Character3.playerPosition) <= 4) { spinning = true; }

        } else {//Artifact behaviour
            // Carrying toggles when Dash is held and Meteor is pressed, within 20 units or on the
            // item already being carried.
            if (Input.GetButton("Dash") && Input.GetButtonDown("Meteor")) {
                if (Vector3.Distance(transform.position, Character3.playerPosition) < 20 || Character3.ItemPlayerCarry == gameObject) { FollowPlayerToggle(); }
            }
            if (followPlayer) {
                // Claims the shared carry slot if it is free. CheckToFollow below turns following
                // off if another item holds the slot.
                if (Character3.ItemPlayerCarry == null) { Character3.ItemPlayerCarry = gameObject; }
                if (cameraTransform == null) { cameraTransform = Camera.main.transform; }
                if (isSeal) {
                    distanceToItem = 10;
                    // A seal floats 10 units to the camera's left and 10 forward. Other items sit
                    // 20 forward and 10 to the right.
                    itemOffset = -cameraTransform.right * 10;
                } else {
                    distanceToItem = 20;
                    itemOffset = cameraTransform.right * 10;
                }
                mineralOffset = Character3.playerPosition + cameraTransform.forward * distanceToItem + itemOffset;
                // The item is kept at least 2 units above the player. A seal is fixed at 5 above.
                if (mineralOffset.y < Character3.playerPosition.y + 2) { mineralOffset.y = Character3.playerPosition.y + 2; }
                if (isSeal) { mineralOffset.y = Character3.playerPosition.y + 5; }
                if (transform.parent != null && !name.Contains("MoonArtifactWhite") && !name.Contains("MoonArtifactYellow")) {
                    // Except for the two moon artifacts, a parented item moves its parent to the
                    // lerped position, so the whole group follows.
                    transform.parent.transform.position = Vector3.Lerp(transform.position, mineralOffset, smooth * 1f * Time.deltaTime);
                } else { transform.position = Vector3.Lerp(transform.position, mineralOffset, smooth * 1f * Time.deltaTime); }
            }
            CheckToFollow();
        }
    }

    private void FixedUpdate() {
		if (delay > 0) { delay -= Time.deltaTime; }

		// Resetting delay every step keeps an unstable pickup drifting and stops it from homing in
		// on the player.
		if (unstable) { delay = 10; }
	}

	private void FollowPlayerToggle() {
		followPlayer = !followPlayer;
	}

	private void CheckToFollow() {
		// Keeps the shared slot and this item's flag in step: dropping the item frees the slot,
		// and losing the slot stops following.
		if (Character3.ItemPlayerCarry == gameObject && !followPlayer) { Character3.ItemPlayerCarry = null; }
		if (Character3.ItemPlayerCarry != gameObject) { followPlayer = false; }
	}

}
