/*
 * Moves this object vertically at 20 units per second between 10 units below and a quarter unit
 * above the player's height, reversing at each bound.
 */
using UnityEngine;

public class UpDownMovement : MonoBehaviour
{
	bool isDown;
	bool isUp = true;
	Vector3 movement;

    // Update is called once per frame
    void Update()
    {
    	movement = new Vector3(0, 20 * Time.deltaTime, 0);
    	if(transform.position.y <= Character3.playerPosition.y - 10)
    	{
    		isDown = true;
    		isUp = false;
    	}
    	
    	if(transform.position.y >= Character3.playerPosition.y + .25f)
    	{
    		isUp = true;
    		isDown = false;
    	}
    	
    	// isUp means the top bound was reached, so the object now moves down; the flags name the
    	// bound, not the direction.
    	if(isUp)
    	{
    		GoDown();
    	}
    	
    	if(isDown)
    	{
    		GoUp();
    	}
    }
    
    void GoDown()
    {
    	transform.position -= movement;
    }
    
    void GoUp()
    {
    	transform.position += movement;
    }
}
