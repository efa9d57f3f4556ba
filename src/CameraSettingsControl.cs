/*
 * Turns on the post-processing volume and layer on this same object when it starts; both
 * components must be present.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class CameraSettingsControl : MonoBehaviour
{
    PostProcessVolume postVolume;
    PostProcessLayer postLayer;
    // Use this for initialization
    void Start()
    {

        postVolume = GetComponent<PostProcessVolume>();
        postLayer = GetComponent<PostProcessLayer>();


        postVolume.enabled = true;
        postLayer.enabled = true;


    }
}
