/*
 * Moves and animates a body part of either an enemy or the player, telling them apart by whether
 * the root's name contains "Remodel4". Move is the entry point. With no parent it shifts the
 * transform directly. For enemies it moves the root's CharacterController and plays an animation
 * chosen by mode. For the player it moves the player's CharacterController, with jetpack steering
 * when canFly is set. ApplyGravity is called separately and builds a downward velocity on the
 * root's CharacterController.
 */
using UnityEngine;
using UnityEngine.AI;

internal class Vehicle : MonoBehaviour
{

    public float speed = 50;
    public float flyingHeight = 30;
    float gravity = 0.1f;
    public bool canFly;
    
    Vector3 forwardCorrection = new Vector3(0, 0.3f, 0);
    
    Vector3 gravityVector = Vector3.zero;
    Vector3 movementVector = Vector3.zero;
    public Vector3 lastMovementVector = Vector3.zero;

    GameObject body;
    
    Animator anim;

	EnemyBody enemyBodyScript;
	
	CharacterController enemyCharacterController;
	CharacterController playerCharacterController;
	
	bool alternateHit;
	
    void Awake()
    {
    	GetComponents();
    }

    public void Move(Vector3 movement, int mode = 0)
    {
    	movementVector = movement;
    	
    	// Keeps non-flying enemies on the horizontal plane unless hitDelay is still above zero, so
    	// a hit can move them vertically.
    	if(!canFly && enemyBodyScript.hitDelay <= 0 && !transform.root.name.Contains("Remodel4")) movementVector.y = 0;
    	// Without a parent the object moves itself: with a movement of length 1 and the default
    	// speed of 50, it travels 50 units per second.
    	if(transform.parent == null) transform.position += (movementVector * speed * Time.deltaTime);
    	
        else
        {
        	if(!transform.root.name.Contains("Remodel4")) //not player
        	{
        		enemyCharacterController.Move(movementVector * speed * Time.deltaTime);
	            switch(mode)
	            {
	            	case 0:
	            	Animate();
	            	break;
	            	
	            	case 1:
	            	AnimateHit();
	            	break;
	            	
	            	case 2:
	            	AnimateFling();
	            	break;
	            	
	            	case 3:
	            	AnimateAscension();
	            	break;
	            }
            }
	        else //player
	        {
	        
	        	// The first player call only caches the controller, so no movement happens that
	        	// frame.
	        	if(playerCharacterController == null)
	        	{
	        		playerCharacterController = transform.root.GetComponent<CharacterController>();
	        		return;
	        	}
	        	
	        	if(canFly) //jetpack
	        	{
	        		if(Input.GetAxisRaw("Vertical") > 0)
	        		{
	        			// Holding forward adds the camera's pitch times 1.5, plus a 0.3 upward
	        			// bias, so looking up makes the player climb.
	        			movementVector.y += Camera.main.transform.forward.y * 1.5f;
	        			movementVector += forwardCorrection;
	        		}
	        		
	        		// Normalising and then doubling fixes jetpack speed at twice speed (100 units
	        		// per second at the default of 50), whatever the input length; a zero vector
	        		// stays zero.
	        		movementVector = movementVector.normalized;
	        		movementVector *= 2;
	        		
	        	}
	      		
	        	Vector3 jetpackMovement = movementVector * speed * Time.deltaTime;
	        	
	            playerCharacterController.Move(jetpackMovement);
	        }
        }
    }

    void GetComponents()
    {
    	if(anim == null)anim = GetComponent<Animator>();
    	if(body == null)
    	{
    		// Components come from the root object, so a Vehicle on a child moves and reads its
    		// whole hierarchy.
    		body = transform.root.gameObject;
    		enemyBodyScript = body.GetComponent<EnemyBody>();
    		enemyCharacterController = body.GetComponent<CharacterController>();
    		
    		
    	}
    }
    
    public void Animate()
    {
    	if(!canFly)
        {
        	anim.Play("Armature|run");
        	if(enemyBodyScript != null) enemyBodyScript.anim.Play("Armature|run");
        }
    }
    
    void AnimateHit()
    {
    		// Successive hits alternate between hit1 and hit2, and the movement that caused the
    		// hit is kept in lastMovementVector.
    		alternateHit = !alternateHit;
    		if(alternateHit) anim.Play("Armature|hit1");
    		else anim.Play("Armature|hit2");
    		lastMovementVector = movementVector;
    }
    
    	void AnimateFling()
    	{
    		anim.Play("Armature|fling");
    		lastMovementVector = movementVector;
    }
    
    	void AnimateAscension()
    	{
    		anim.Play("Armature|ascension");
    }
    
    public void StopAnimate()
    {
    	anim.Play("Armature|still");
    }
    
    bool KeepOnAir()
    {
    	bool keepOnAir = false;
    	// Holds a hit enemy in the air while it is within 40 units of the player.
    	if(Vector3.Distance(Character3.playerPosition, transform.position) < 40 && enemyBodyScript.bodyState == EnemyBody.BodyState.Hit) keepOnAir = true;
    	
    	return keepOnAir;
    }

    public void ApplyGravity()
    {
    	if(enemyCharacterController != null)
    	{
    		// Gravity applies to non-flying bodies only while they are off the ground, and to
    		// fliers only while they are hit or in hit delay; in every other case the fall speed
    		// resets.
    		if(!canFly && !enemyCharacterController.isGrounded
    		|| canFly && (enemyBodyScript.bodyState == EnemyBody.BodyState.Hit || enemyBodyScript.hitDelay > 0f))
    		{
    			
    			if(!KeepOnAir())
    			{
    				// Fall speed grows by 0.1 per call until it reaches about -10, and Move gets
    				// it without deltaTime, so the fall rate depends on how often this is called.
    				if(gravityVector.y > -10f) gravityVector.y -= gravity;
			    	enemyCharacterController.Move(gravityVector);
    			}
    			else
    			{
    				gravityVector.y = 0;
    			}
    		}
    		else gravityVector.y = 0;
    	}
    }
}
