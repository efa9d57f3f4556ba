/*
 * Every frame spawns three copies of Effect: at this object, at the player, and at the midpoint
 * between them.
 */
using UnityEngine;

public class VectorTest1 : MonoBehaviour
{
	public GameObject Effect;
	float distance;
	Vector3 pointA;
	Vector3 pointB;
	Vector3 middlePoint;
	Vector3 direction;

    void Update()
    {
    	pointA = transform.position;
    	// Effect is moved before each Instantiate so the clone takes that position, and Effect
    	// itself is left at the midpoint.
    	Effect.transform.position = pointA;
    	Instantiate(Effect);
    	
    	pointB = Character3.playerPosition;
    	Effect.transform.position = pointB;
    	Instantiate(Effect);
    	
    	distance = Vector3.Distance(pointA, pointB);
    	
    	direction = (pointB - pointA).normalized;

    	middlePoint = pointA + direction * (distance / 2);
    	
    	Effect.transform.position = middlePoint;
    	Instantiate(Effect);
    }
}
