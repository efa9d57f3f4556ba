/*
 * Aims and fires a gun that is either held by an enemy, which shoots at the player, or carried by
 * the player, which shoots toward the player's target. EnemyFire and PlayerFire set the launch
 * direction and call Fire. Fire launches only once the delay has run out; it then clones the
 * projectile at FirePoint, resets the delay to 1 s for a cannon or 0.3 s otherwise, kicks the
 * barrel up and plays a sound. FixedUpdate counts the delay down, showing the charging effect on
 * cannons meanwhile, and hides it once the gun lies loose.
 */
using UnityEngine;

internal class Cannon : MonoBehaviour
{

	 /// <summary>
	 /// Small upward bias added to the enemy aim direction.
	 /// </summary>
	 Vector3  offset = new Vector3 (0f,0.1f,0f);
	 Vector3  bounceVector = new Vector3 (0,0.5f,0);

	 public bool invertPlayerProjectileForwardDirection;

	 public GameObject FirePoint, GroundMark;
	 Vector3 offsetToGround = new Vector3(0f,-5f,0f);


	 Vector3 forwardToTarget;

	 float delay = 1;


	 float gatlingDefaultDelay= 0.3f;
 	 float cannonDefaultDelay = 1f;


	 public bool bounceEffect = true;

     Vector3 targetDirection;

     void FixedUpdate()
	 {

		if(delay > 0)
		{


		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the delay drops by one
		// physics step per call.
		delay -= Time.deltaTime;

		if(isCannon)
		{
        ChargeCannon();



		}

		}

		// When the gun is loose and not carried by the player, the charging effect is hidden.
		if(transform.parent == null && Character3.ItemPlayerCarry != this.gameObject)
		{

		DechargeCannon();

		}

    
    }

	void GetAudioSource () 
	{
		if(audioSource == null)
		{

		// Looks up the source on the root object once and caches it.
		audioSource = transform.root.GetComponent<AudioSource>();

		}

	}

	public bool isCannon;

	public GameObject Dust, ChargingEffect;

	void ChargeCannon()
	{

	if(ChargingEffect != null)
	{
	ChargingEffect.SetActive(true);
	}


	}

	void DechargeCannon()
	{

	if(ChargingEffect != null)
	{
	ChargingEffect.SetActive(false);
	}


	}

	public AudioClip equipUseSound;
	AudioSource audioSource;
	/////////////////////////////////////////////////////////////////////////
	void ShotSound()
	{
		GetAudioSource();
		if(audioSource != null && equipUseSound != null)
		{
			audioSource.PlayOneShot(equipUseSound);


		}


	}
	///////////////////////////////////////////////////////////////////////////



	void Bounce()
	{

		if(bounceEffect){
		if(transform.parent != null || Character3.ItemPlayerCarry == gameObject)
		{
			// Setting forward to forward plus (0, 0.5, 0) tilts the barrel upward; the next Aim
			// call eases it back.
			transform.forward += bounceVector;


		}
		}

	}


	public void RestartDelayTimer()
	{






		if(isCannon)
		{
			delay = cannonDefaultDelay;

		}

		else
		{
			delay = gatlingDefaultDelay;



		}
	}


    public void SelectNumericOption(int number)
    {
        // Numbers other than 0, 1 and 2 log nothing.
        switch (number)
        {
            case 0:
              	Debug.Log("recoil");
                break;

            case 1:
	                Debug.Log("reload");

                break;



            case 2:
               		Debug.Log("ready");

                break;
        }
    }




	public void Aim()
	{

		if(transform.parent != null && !transform.root.name.Contains("Remodel4"))
		{
		// Enemy-held guns turn toward the player at a rate of 2 × unscaled Δt, about 3% of the gap
		// per frame at 60 fps.
		transform.forward = Vector3.Lerp(transform.forward, (Character3.playerPosition - FirePoint.transform.position).normalized + offset, 2 * Time.unscaledDeltaTime);


		}


		if(Character3.ItemPlayerCarry == this.gameObject || transform.root.name.Contains("Remodel4"))
		{

		if(Character3.magicMissileTarget != Vector3.zero)
		{
        	targetDirection = (Character3.magicMissileTarget - transform.position).normalized;

		}

		// Falls back to the main camera's forward when nothing is targeted or the computed
		// direction is unusable, so the gun points where the view looks.
		if(Character3.currentTargetObject == null || targetDirection == Vector3.zero || targetDirection == -(Vector3.zero - transform.position).normalized)
		{

		targetDirection = Camera.main.transform.forward;


		}

		transform.forward = Vector3.Lerp(transform.forward, targetDirection, 5 * Time.unscaledDeltaTime);


		}
	}

	public void EnemyFire(GameObject projectile1)
	{

		// Only guns held by something other than the player fire at the player, and these shots
		// leave a ground mark under the player.
		if(Character3.ItemPlayerCarry != this.gameObject && transform.parent != null && !transform.root.name.Contains("Remodel4"))
		{

		{


		forwardToTarget = (Character3.playerPosition - FirePoint.transform.position).normalized;


		}

		Fire(projectile1, true);


		}
	}

	public void PlayerFire(GameObject projectile2)
	{

		if(Character3.ItemPlayerCarry == this.gameObject || transform.root.name.Contains("Remodel4"))
		{

			// Points from the target (or back along the camera's view when none) to the fire point;
			// the flag flips it for projectiles that need the other way.
			forwardToTarget = Character3.magicMissileTarget != Vector3.zero ? (FirePoint.transform.position - Character3.magicMissileTarget).normalized : -Camera.main.transform.forward;
			if(invertPlayerProjectileForwardDirection)
			{
				forwardToTarget = -forwardToTarget;
			}

			Fire(projectile2);

		}


	}




	void Fire(GameObject projectile, bool makeGroundMark = false)
	{
		if(delay <= 0)
		{





		if(makeGroundMark)
		{

		// The GroundMark object is moved first and then cloned, so the clone appears 5 units below
		// the player position.
		GroundMark.transform.position = Character3.playerPosition + offsetToGround;
		Instantiate(GroundMark);
		}




		DechargeCannon();





		// The passed projectile itself is positioned and turned, and the clone takes that pose.
		projectile.transform.position = FirePoint.transform.position;
		projectile.transform.forward = forwardToTarget;



		Instantiate(projectile);
		RestartDelayTimer();
		Bounce();
		ShotSound();

		if(Dust != null)
		{

		Dust.transform.position = transform.position;
		Instantiate(Dust);

		}




		}

	}
}
