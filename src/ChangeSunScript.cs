using UnityEngine;

/// <summary>
/// Publishes this object's facing once at start to shaders reading _SunDirection; later rotation is
/// not sent.
/// </summary>
public class ChangeSunScript : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
		Shader.SetGlobalVector ("_SunDirection", transform.forward);
	}
	

}
