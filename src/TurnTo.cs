/*
 * Each frame, points this object's forward axis at a stored position, which is either the target's
 * or the player's.
 */
using UnityEngine;

public class TurnTo : MonoBehaviour
{
    public bool TurnToPlayer;
    public GameObject Target;
    Vector3 TargetPosition;

    void Awake()
    {
    	// The target's position is read only once here, so a moving target is not followed unless
    	// TurnToPlayer or a null Target takes over.
    	if(Target != null) TargetPosition = Target.transform.position;
    	
    	if(TurnToPlayer || Target == null) TargetPosition = Character3.playerPosition;
    	
    }

    // Update is called once per frame
    void Update()
    {
    	if(TurnToPlayer || Target == null) TargetPosition = Character3.playerPosition;
    

    	transform.forward = (TargetPosition - transform.position);
    }
}
