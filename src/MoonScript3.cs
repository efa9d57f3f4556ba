/*
 * Places each moon in MoonList on a circle around the player, 4 units out in X and Z and 5 units
 * up, spaced by its index. An OrbitSpeed of 1 makes the Lerp snap straight to the target every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoonScript3 : MonoBehaviour
{
    private int OrbitSpeed = 1;

    private int OrbitRadius = 4;
    private int height = 5;
    private int angularPosition;

    private Vector3 pointAroundPlayer = Vector3.zero;
    private Vector3 OrbitAxis = Vector3.up;

    private GameObject ObjectToOrbit;

    public List<GameObject> MoonList = new List<GameObject>();

    void Awake()
    {
        ObjectToOrbit = GameObject.FindGameObjectWithTag("Player");
        OrbitAxis = ObjectToOrbit.transform.up + ObjectToOrbit.transform.forward;
    }

    void Update()
    {
        if (MoonList.Count > 0 && MoonList.Contains(this.gameObject))
        {
            // Integer division sets the spacing: 3 moons give 120 degrees, so index 2 sits at 240;
            // 7 moons give 51, not 51.4.
            angularPosition = 360 / MoonList.Count * MoonList.IndexOf(this.gameObject);
            pointAroundPlayer.x = Character3.playerPosition.x + Mathf.Sin(angularPosition * Mathf.Deg2Rad) * OrbitRadius;
            pointAroundPlayer.y = Character3.playerPosition.y + height + Mathf.Sin(angularPosition * Time.deltaTime);
            pointAroundPlayer.z = Character3.playerPosition.z + Mathf.Cos(angularPosition * Mathf.Deg2Rad) * OrbitRadius;
            transform.position = Vector3.Lerp(transform.position, pointAroundPlayer, OrbitSpeed);
        }
    }
}
