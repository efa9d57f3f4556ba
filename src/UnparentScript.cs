/*
 * Detaches this object from its parent at once when Timer is zero, otherwise once Timer counts
 * down to zero.
 */
using UnityEngine;

public class UnparentScript : MonoBehaviour
{
	public float Timer;
    void Awake()
    {
    	if(Timer == 0 && transform.parent != null) transform.parent = null;
    }

    void FixedUpdate()
    {
    	if(Timer > 0f) Timer -= Time.deltaTime;
    	
    	if(Timer <= 0f) transform.parent = null;
    }
}
