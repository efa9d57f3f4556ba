/*
 * On every frame at normal time scale, spawns one copy of effect at a random point radiusValue
 * units from the player, level with the player.
 */
using UnityEngine;

public class PointAroundPlayer : MonoBehaviour
{
    public int radiusValue;
    private float radiusX;
    private float radiusZ;
    private int ran1;
    private Vector3 pointAroundPlayer;
    public GameObject effect;

	void Update ()
    {
        // The check is for exactly 1, so slowed time stops spawning just as a pause does.
        if (Time.timeScale == 1f)
        {
            ran1 = Random.Range(0, 360);
            // Sin and Cos of the same value keep the offset length at radiusValue, since sin² +
            // cos² = 1.
            radiusX = Mathf.Sin(ran1) * radiusValue;
            radiusZ = Mathf.Cos(ran1) * radiusValue;
            pointAroundPlayer = new Vector3(Character3.playerPosition.x + radiusX, Character3.playerPosition.y, Character3.playerPosition.z + radiusZ);
            effect.transform.position = pointAroundPlayer;
            Instantiate(effect);
        }
	}
}
