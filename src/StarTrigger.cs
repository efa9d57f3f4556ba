/*
 * Lets the player drop a carried star into a slot. A carried item named with Star that comes
 * within attachDistance of StarSlot is destroyed and replaced by a StarRefill clone snapped into
 * the slot. The glow turns on, a Reward spawns and OnStarPlaced fires. Dragging the attached star
 * past detachDistance turns the glow off, drops the reference and fires OnStarRemoved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

class StarTrigger : MonoBehaviour
{
	public float attachDistance = 30f;
	public bool destroyStarAfterTrigger;
	public bool keepStarAfterTrigger;
	public float detachDistance;
	public GameObject StarSlot;
	public GameObject Glow;
	public GameObject Reward;
	public GameObject StarRefill;
	public GameObject DissolveEffect;
	/// <summary>
	/// The star clone now held in the slot, or null while the slot is empty.
	/// </summary>
	GameObject Star;
	public StarSetEvent OnStarPlaced;
	public StarSetEvent OnStarRemoved;
	/// <summary>
	/// Serializable so listeners for placing and removing can be wired up in the inspector.
	/// </summary>
	[Serializable]
    public class StarSetEvent : UnityEvent { }

	void Awake()
	{
		Glow.SetActive(false);
		// Keeps detachDistance above attachDistance; for example, the defaults 30 and 0 become 30
		// and 40.
		if (detachDistance <= attachDistance)
		{
			detachDistance = attachDistance + 10f;
		}
	}
	void Update()
	{
		// A carried item can attach only while the slot is empty, and only if its name contains
		// Star.
		if (Character3.ItemPlayerCarry != null && Star == null)
		{
			if (Character3.ItemPlayerCarry.name.Contains("Star"))
            {
                if (Vector3.Distance(Character3.ItemPlayerCarry.transform.position, StarSlot.transform.position) < attachDistance)
                {
                    AttachStar();
                    Activate();
                    OnStarPlaced.Invoke();
                    // Destroy takes effect at the end of the frame, so the events and Reward above
                    // still see a live star.
                    if (destroyStarAfterTrigger)
                    {
                        Destroy(Star);
                        TurnIntoEnemy();
                    }
                }
            }
		}
		else if (Star != null)
		{
			// Past detachDistance the star is released; nearer than that, it is snapped back on
			// each frame it has drifted.
			if (Vector3.Distance(Star.transform.position, StarSlot.transform.position) > detachDistance)
			{
				Deactivate();
				OnStarRemoved.Invoke();
			}
			else if (Star.transform.position != StarSlot.transform.position)
			{
				PositionStarInSlot();
			}
		}
	}
	void AttachStar()
	{
		Destroy(Character3.ItemPlayerCarry);
		Character3.ItemPlayerCarry = null;
		// A fresh StarRefill clone becomes the slotted star, not the carried object itself.
		Star = Instantiate(StarRefill);
		PositionStarInSlot();
	}
	void PositionStarInSlot()
	{
		Star.transform.position = StarSlot.transform.position;
		// The star is made immovable, loses its StarScript and first child, and leaves the enemy
		// list. On later passes GetComponent finds no script.
		if (keepStarAfterTrigger)
		{
			StarScript ss = Star.GetComponent<StarScript>();
			if (ss != null)
			{
				ss.MakeImovable();
			}
			Destroy(Star.GetComponent<StarScript>());
			if (Star.transform.childCount > 0)
			{
				Star.transform.GetChild(0).gameObject.SetActive(false);
			}
		    if (Character3.enemyList.Contains(Star))
		    {
				Character3.enemyList.Remove(Star);
		    }
		}
	}
	void TurnIntoEnemy()
	{
		DissolveEffect.transform.position = transform.position;
		DissolveEffect.transform.localRotation = transform.localRotation;
		Instantiate(DissolveEffect);
		// Removes this trigger's own object, leaving only the dissolve clone in its place.
		Destroy(gameObject);
	}
	void Activate()
	{
		Glow.SetActive(true);
		Reward.transform.position = Star.transform.position;
		Instantiate(Reward);
	}
	void Deactivate()
	{
		Glow.SetActive(false);
		Star = null;
	}
}
