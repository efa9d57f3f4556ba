/*
 * Sets the scene skybox to the skyOne material when this object starts.
 */
using UnityEngine;

public class ChangeSkybox : MonoBehaviour {

	public Material skyOne;
	public Material skyTwo;
	public Material skyThree;



	// Use this for initialization
	void Start () {
		RenderSettings.skybox = skyOne;
	}


}
