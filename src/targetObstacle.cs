/*
 * Shootable target that breaks when hit by certain beam particles, a slash2 clone or a megaHorn
 * held with Spell2. A hit spawns a dissolve effect, hides the target and shows one replacement
 * picked by the variant rolled in Awake. The target's collider is then disabled so it registers no
 * further hits. A target whose parent is named Red_targetCenterPath is a center target. It always
 * turns into the plain hole through TargetHit, and it starts already broken once Ruin4 progress is
 * saved.
 */
using UnityEngine;

public class targetObstacle : MonoBehaviour
{
	/// <summary>
	/// The variant rolled in Awake; it picks which replacement object a hit reveals.
	/// </summary>
	int ran = 1;
	/// <summary>
	/// Awake sets this to 1, which leaves the plain target shown and the phasing target hidden.
	/// </summary>
	int ran2 = 1;
	public GameObject target;
	public GameObject targetDissolveEffect;
	public GameObject hole;
	public GameObject phasingTarget;
	private Vector3 effectPosition;
	public GameObject ZigZag1;
	public GameObject ZigZag2;
	public GameObject ZigZagHole1;
	public GameObject ZigZagHole2;
	public GameObject ZigZagPhasing1;
	public GameObject ZigZagPhasing2;
	/// <summary>
	/// Set in Awake from the parent's name. Center targets skip the variant table and only ever
	/// take the hole state.
	/// </summary>
	public bool center;
	/// <summary>
	/// Fetched lazily on the first hit and reused.
	/// </summary>
	Collider collider1;

    void Awake()
    {
        effectPosition = new Vector3(0f, 18f, 133f);
        // The integer Random.Range excludes its upper bound, so ran starts between 1 and 6.
        // Without eventHorizonGot, a roll of 6 is turned into 4, so the ZigZagPhasing1 variant
        // needs that flag.
        ran = UnityEngine.Random.Range(1, 7);
        if (!Character3.eventHorizonGot && ran == 6)
        {
            ran = 4;
        }
        if (!Character3.eventHorizonGot && ran == 7)
        {
            ran = 5;
        }
		ran2 = 1;
        if (ran2 == 1)
        {
            phasingTarget.SetActive(false);
            target.SetActive(true);
        }
        if (ran2 == 2)
        {
            phasingTarget.SetActive(true);
        }
		// Reads transform.parent without a check, so this component must sit under a parent
		// object.
		if (transform.parent.name == "Red_targetCenterPath")
        {
			center = true;
        }
		// A center target whose ruin is already recorded in Ruin4 starts in the hit state, with
		// its effect spawned and its hole shown.
		if(center && PlayerPrefs.GetInt("Ruin4") > 0)
        {
			TargetHit();
        }
    }

    /// <summary>
    /// Beam particles break a non-center target only while the target is above y 0 and the player
    /// has more than one spell.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if(!center && transform.position.y > 0 && Character3.numberOfSpells > 1)
        {
            // Particle systems are matched by their clone names. Only these five beams count, and
            // other particles are ignored.
            if (other.name == "Beam1(Clone)" || other.name == "BeamCharged1(Clone)" ||  other.name == "BeamCharged2(Clone)" || other.name == "BeamShift1(Clone)" || other.name == "BeamShift2(Clone)")
            {
                // The effect is placed 133 units along forward and 16 up; a target at the origin
                // facing +z puts it at (0, 16, 133).
                targetDissolveEffect.transform.position = transform.position + transform.forward * 133 + new Vector3(0, 16, 0);
                Instantiate(targetDissolveEffect);
                // Variant 1 shows only the plain hole, and every zigzag object is hidden.
                if (ran == 1)
                {
                    hole.SetActive(true);
                    // Activates the template object itself as well as its fresh clone.
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(false);
                    ZigZag2.SetActive(false);
                    ZigZagHole1.SetActive(false);
                    ZigZagHole2.SetActive(false);
                    ZigZagPhasing1.SetActive(false);
                    ZigZagPhasing2.SetActive(false);
                }
                // Variant 2 shows ZigZag1 alone.
                if (ran == 2)
                {
                    hole.SetActive(false);
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(true);
                    ZigZag2.SetActive(false);
                    ZigZagHole1.SetActive(false);
                    ZigZagHole2.SetActive(false);
                    ZigZagPhasing1.SetActive(false);
                    ZigZagPhasing2.SetActive(false);
                }
                // Variant 3 shows ZigZag2 alone.
                if (ran == 3)
                {
                    hole.SetActive(false);
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(false);
                    ZigZag2.SetActive(true);
                    ZigZagHole1.SetActive(false);
                    ZigZagHole2.SetActive(false);
                    ZigZagPhasing1.SetActive(false);
                    ZigZagPhasing2.SetActive(false);
                }
                // Variant 4 shows ZigZagHole1 alone. It is also where an unearned roll of 6 ends
                // up.
                if (ran == 4)
                {
                    hole.SetActive(false);
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(false);
                    ZigZag2.SetActive(false);
                    ZigZagHole1.SetActive(true);
                    ZigZagHole2.SetActive(false);
                    ZigZagPhasing1.SetActive(false);
                    ZigZagPhasing2.SetActive(false);
                }
                // Variant 5 shows ZigZagHole2 alone.
                if (ran == 5)
                {
                    hole.SetActive(false);
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(false);
                    ZigZag2.SetActive(false);
                    ZigZagHole1.SetActive(false);
                    ZigZagHole2.SetActive(true);
                    ZigZagPhasing1.SetActive(false);
                    ZigZagPhasing2.SetActive(false);
                }
                // Variant 6 shows ZigZagPhasing1 alone, which is reachable only once
                // eventHorizonGot is set.
                if (ran == 6)
                {
                    hole.SetActive(false);
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(false);
                    ZigZag2.SetActive(false);
                    ZigZagHole1.SetActive(false);
                    ZigZagHole2.SetActive(false);
                    ZigZagPhasing1.SetActive(true);
                    ZigZagPhasing2.SetActive(false);
                }
                if (ran == 7)
                {
                    hole.SetActive(false);
                    targetDissolveEffect.SetActive(true);
                    target.SetActive(false);
                    phasingTarget.SetActive(false);
                    ZigZag1.SetActive(false);
                    ZigZag2.SetActive(false);
                    ZigZagHole1.SetActive(false);
                    ZigZagHole2.SetActive(false);
                    ZigZagPhasing1.SetActive(false);
                    ZigZagPhasing2.SetActive(true);
                }
                if (collider1 == null)
                {
                    collider1 = gameObject.GetComponent<Collider>();
                }
                // With the collider disabled, later beams and slashes no longer reach this target,
                // so a second hit can't respawn the effect or swap the variant again.
                collider1.enabled = false;
            }
        }
		// Center targets need only a positive height, with no spell count check. Their beam list
		// leaves out BeamCharged1, which therefore can't break a center target.
		if (center && transform.position.y > 0)
		{
			if (other.name == "Beam1(Clone)" || other.name == "BeamCharged2(Clone)" || other.name == "BeamShift1(Clone)" || other.name == "BeamShift2(Clone)")
			{
				TargetHit();
            }
		}
    }

    /// <summary>
    /// Melee hits. megaHorn counts only while Spell2 is held, while slash2 clones always count;
    /// both need more than one spell, for center targets as well.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
		if (Character3.numberOfSpells > 1)
		{
			if ((col.name == "megaHorn" && Input.GetButton("Spell2")) || col.name == "slash2(Clone)")
			{
				// For non-center targets this uses the same variant table as the particle handler:
				// 1 hole, 2 ZigZag1, 3 ZigZag2, 4 ZigZagHole1, 5 ZigZagHole2, 6 ZigZagPhasing1.
				if (!center && transform.position.y > 0)
				{
					// The effect offset matches the particle path, so a melee break looks the same
					// as a beam break.
					targetDissolveEffect.transform.position = transform.position + transform.forward * 133 + new Vector3(0, 16, 0);
                    Instantiate(targetDissolveEffect);
                    if (ran == 1)
                    {
                        hole.SetActive(true);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(false);
                        ZigZag2.SetActive(false);
                        ZigZagHole1.SetActive(false);
                        ZigZagHole2.SetActive(false);
                        ZigZagPhasing1.SetActive(false);
                        ZigZagPhasing2.SetActive(false);
                    }
                    if (ran == 2)
                    {
                        hole.SetActive(false);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(true);
                        ZigZag2.SetActive(false);
                        ZigZagHole1.SetActive(false);
                        ZigZagHole2.SetActive(false);
                        ZigZagPhasing1.SetActive(false);
                        ZigZagPhasing2.SetActive(false);
                    }
                    if (ran == 3)
                    {
                        hole.SetActive(false);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(false);
                        ZigZag2.SetActive(true);
                        ZigZagHole1.SetActive(false);
                        ZigZagHole2.SetActive(false);
                        ZigZagPhasing1.SetActive(false);
                        ZigZagPhasing2.SetActive(false);
                    }
                    if (ran == 4)
                    {
                        hole.SetActive(false);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(false);
                        ZigZag2.SetActive(false);
                        ZigZagHole1.SetActive(true);
                        ZigZagHole2.SetActive(false);
                        ZigZagPhasing1.SetActive(false);
                        ZigZagPhasing2.SetActive(false);
                    }
                    if (ran == 5)
                    {
                        hole.SetActive(false);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(false);
                        ZigZag2.SetActive(false);
                        ZigZagHole1.SetActive(false);
                        ZigZagHole2.SetActive(true);
                        ZigZagPhasing1.SetActive(false);
                        ZigZagPhasing2.SetActive(false);
                    }
                    if (ran == 6)
                    {
                        hole.SetActive(false);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(false);
                        ZigZag2.SetActive(false);
                        ZigZagHole1.SetActive(false);
                        ZigZagHole2.SetActive(false);
                        ZigZagPhasing1.SetActive(true);
                        ZigZagPhasing2.SetActive(false);
                    }
                    if (ran == 7)
                    {
                        hole.SetActive(false);
                        targetDissolveEffect.SetActive(true);
                        target.SetActive(false);
                        phasingTarget.SetActive(false);
                        ZigZag1.SetActive(false);
                        ZigZag2.SetActive(false);
                        ZigZagHole1.SetActive(false);
                        ZigZagHole2.SetActive(false);
                        ZigZagPhasing1.SetActive(false);
                        ZigZagPhasing2.SetActive(true);
                    }
                    if (collider1 == null)
                    {
                        collider1 = gameObject.GetComponent<Collider>();
                    }
                    // Since OnTriggerStay fires on every physics step of contact, disabling the
                    // collider ends the contact and keeps the break from repeating.
                    collider1.enabled = false;
                }
				// A center target hit in melee goes through the shared hole state rather than the
				// variant table.
				if (center && transform.position.y > 0)
				{
					TargetHit();
				}
			}
		}
    }

	/// <summary>
	/// The shared center hit state, reached from Awake, beam hits and melee hits. It spawns the
	/// effect at the usual offset, shows the hole, hides the target and disables the collider. The
	/// phasing and zigzag objects are left as they are.
	/// </summary>
	void TargetHit()
    {
		targetDissolveEffect.transform.position = transform.position + transform.forward * 133 + new Vector3(0, 16, 0);
        Instantiate(targetDissolveEffect);
        hole.SetActive(true);
        targetDissolveEffect.SetActive(true);
        target.SetActive(false);
        if (collider1 == null)
        {
            collider1 = gameObject.GetComponent<Collider>();
        }
        collider1.enabled = false;
    }
}
