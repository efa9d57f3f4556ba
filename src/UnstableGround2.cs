/*
 * Makes a platform shake, then drop and destroy itself once playerOnIt is true, or after a
 * countdown that starts when BossScript.HiddenStar turns on, off and on again. Update drives the
 * visible motion each frame. FixedUpdate runs the timers and pins the horizontal position.
 * playerOnIt is public, so it can be set from outside as well as by the countdown.
 */
using UnityEngine;

public class UnstableGround2 : MonoBehaviour
{
	float shakeTimer = 3;
	float shakeValue = 5;
	
	float destroyTimer = 10;
	public bool playerOnIt;
	
	Vector3 platformPosition;
	Vector3 shakePosition;
	Vector3 fallVector;
	Vector3 riseVector;
	
	float x;
	float y;
	float z;
	
	bool reachedBottom;
	
	bool ready;
	bool startCountDown;
	
	public GameObject CrumbleDustEffect;
	public GameObject WarningEffect;

    void Awake()
    {
    	fallVector = new Vector3(0,-100,0);
    	riseVector = new Vector3(0,50,0);
    	platformPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
    	if(playerOnIt)
    	{
    		if(WarningEffect != null) WarningEffect.SetActive(true);
    		// Vector3.zero serves as the unset marker, so the rest position is captured on the
    		// first frame playerOnIt is true.
    		if(platformPosition == Vector3.zero) platformPosition = transform.position;
    		if(shakeTimer > 0f) Shake();
    		
    		if(shakeTimer <= 0f && !reachedBottom) Fall();
    		
    		// The check uses the root object's height, so the platform is destroyed once its
    		// hierarchy's root reaches y zero or below.
    		if(transform.root.transform.position.y <= 0f)
    		{
    			reachedBottom = true;
    		}
    		
    		if(reachedBottom) Destroy(gameObject);
    	}
    }
    
    void FixedUpdate()
    {
    	// ready and then startCountDown require HiddenStar to go true and then false before the
    	// ten-second countdown runs, and it runs only while HiddenStar is true again.
    	if(BossScript.HiddenStar && !ready)
    	{
    		ready = true;
    	}
    	
    	if(!BossScript.HiddenStar && ready && !startCountDown)
    	{
    		startCountDown = true;
    	}
    	
    	if(BossScript.HiddenStar && startCountDown) 
    	{
    		destroyTimer -= Time.deltaTime;
    		if(destroyTimer <= 0f) playerOnIt = true;
    	}
    	
    	// Shaking lasts three seconds of fixed time and pauses while Character3.singularityTimer
    	// is positive.
    	if(shakeTimer > 0f && playerOnIt && Character3.singularityTimer <= 0f) shakeTimer -= Time.deltaTime;
    	
    	if(shakeTimer <= 0f)
    	{
    	 // After shaking, x and z snap back to the captured rest position, so only the vertical
    	 // fall remains.
    	 transform.position = new Vector3(platformPosition.x, transform.position.y, platformPosition.z);
    	}
    }
    
    public void Shake()
    {
    	x = Random.Range(-shakeValue, shakeValue);
    	y = Random.Range(-shakeValue, shakeValue);
    	z = 0;
    	
    	shakePosition = new Vector3(x,y,z);
    	
    	// Each frame adds a random step of up to 5 units per second, scaled by deltaTime, on x and
    	// y; x is restored once shaking ends.
    	transform.position += shakePosition * Time.deltaTime;
    }
    
    public void Fall()
    {
    	transform.position += fallVector * Time.deltaTime;
    }
    
    public void Rise()
    {
    	transform.position += riseVector * Time.deltaTime;
    }
    
}
