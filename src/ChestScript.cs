/*
 * Runs a chest the player opens. Entering its trigger records where the player should stand. An
 * outside call to ChestBucked plays the sound, spawns an effect and starts the lid swinging open
 * in FixedUpdate, and ResetChest closes it again. Chests without RetrivalChest lose their collider
 * when opened, so they work once; retrieval chests keep it for reuse.
 */
using UnityEngine;


public class ChestScript : MonoBehaviour
{
	public GameObject ChestVisualEffect;
	public GameObject Upper;
	public GameObject LineLights;
	public GameObject buckSpot;
	public bool RetrivalChest;
	Vector3 moveValue = new Vector3(0f, 0f, 2f);
	Vector3 rotateValue = new Vector3(-2.2f, 0f, 0f);
	Vector3 offset = new Vector3(0f, 2f, 0f);
	Quaternion UpperPartRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
	float timer = 0.5f;
	bool openTop;
	public AudioClip chestOpenSound;
	AudioSource audioSource;
	Animator anim;
	
	void Awake ()
	{
		audioSource = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		LineLights.SetActive(true);
		ResetChest();
	}
	void FixedUpdate ()
	{
		if (openTop)
		{
			if (timer > 0.0f)
			{
				// This tests the quaternion's x component, not an angle. At the closed -90° it is
				// about -0.71 and it passes -0.95 near -144°, so the lid turns about 25 times by
				// 2.2°.
				if (Upper.transform.localRotation.x > -0.95)
				{
					Upper.transform.localRotation = Upper.transform.localRotation *  Quaternion.Euler(rotateValue);
				}
				if (Upper.transform.localPosition.z < -2.0f)
				{
					Upper.transform.localPosition = Upper.transform.localPosition + moveValue;
				}
			}
			timer -= Time.deltaTime;
		}
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
			Character3.buckChestSpot = buckSpot.transform.position;
        }
    }
	public void ChestBucked ()
	{
		if (!RetrivalChest)
		{
			Destroy(GetComponent<Collider>());
		}
		if (!openTop)
		{
			audioSource.PlayOneShot(chestOpenSound, 1f);
			openTop = true;
			OpenChest();
		}
		if (LineLights.activeInHierarchy)
		{
			LineLights.SetActive(false);
		}
	}
	void OpenChest ()
	{
		ChestVisualEffect.transform.position = transform.position + offset;
		Instantiate(ChestVisualEffect);
		if (!RetrivalChest)
		{
			Destroy(GetComponent<Collider>());
		}
	}
	public void ResetChest ()
	{
		LineLights.SetActive(true);
		timer = 0.5f;
		openTop = false;
		Upper.transform.localPosition = Vector3.zero;
		Upper.transform.localRotation = UpperPartRotation;
	}
}
