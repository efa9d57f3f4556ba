/*
 * Lays out one ruin area around its position. Awake spawns either a pit or a floor at the centre;
 * while the Temples preference is at most 4, it also spawns an exit pillar, a lower surface and 16
 * tiles on a 4 by 4 grid. Update waits until the static KeySpots list holds at least 16 entries.
 * It then places keys on four different entries, clears the list and removes this component, so
 * keys are placed only once. KeySpots and RespawnKeySpots are static and shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuinSpawner : MonoBehaviour
{
    public List<GameObject> Ruin = new List<GameObject>();
    public List<Vector3> Spot = new List<Vector3>();
    /// <summary>
    /// Being static, entries collect across instances until Update clears the list.
    /// </summary>
    public static List<GameObject> KeySpots = new List<GameObject>();
    public static List<GameObject> RespawnKeySpots = new List<GameObject>();
    public GameObject Exit;
    public GameObject PathObstacle;
    public GameObject Light;
    public GameObject RuinBlockLowerSurface;
    public GameObject RuinBlockLowerSurface2;
    public GameObject Pit;
    public GameObject NonPit;
    public GameObject ExitStatuePillar;
    public GameObject KeyObject;
    private Vector3 offset1;
    private Vector3 rotation;
    private Vector3 toCenter = new Vector3(0f, 50f, 0f);
    private float tileSize = 100f;
    private float mult = 3f;
    private float yOffset = 8f;
    private bool pathSpawned = false;
    /// <summary>
    /// key1 to key3 hold the indices already used for keys; 20 marks a slot not yet filled.
    /// </summary>
    private int key1 = 20, key2 = 20, key3 = 20, ran, ran2, ran3;

    private void Awake()
    {
        // Only the respawn list is reset here; KeySpots is cleared in Update.
        RespawnKeySpots.Clear();
        //spawning the pit (or not)
        if(UnityEngine.Random.Range(0, 100) > 50 && Pit != null)
        {
            // Range(0, 100) returns 0 to 99, so values 51 to 99 (49 in 100) choose the pit, and a
            // missing Pit prefab always falls back to NonPit. Both sit 50 above this position.
            Pit.transform.position = transform.position + toCenter;
            Instantiate(Pit);
        }
        else
        {
            NonPit.transform.position = transform.position + toCenter;
            Instantiate(NonPit);
        }

        //temples not finished
        if (UnityEngine.PlayerPrefs.GetInt("Temples") <= 4)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save also builds the
            // area.
            offset1 = new Vector3(0f, 30f, 0f);

            rotation = new Vector3(0f, 90f, 0f);

            //place the exit path only once
            if (!pathSpawned)
            {
                pathSpawned = true;
                // The path obstacle is only moved to the exit and turned to face +Z here; it is
                // not copied.
                PathObstacle.transform.position = Exit.transform.position;
                PathObstacle.transform.forward = Vector3.forward;
            }
            ExitStatuePillar.transform.position = Exit.transform.position;
            Instantiate(ExitStatuePillar);

            // Spot must already hold 16 entries because it is written by index. The grid uses
            // offsets of ±100 and ±300 on X and Z; entry 4, for example, sits at (+300, +8, +100)
            // from this position.
            Spot[0] = transform.position + new Vector3(tileSize, yOffset, tileSize);
            Spot[1] = transform.position + new Vector3(-tileSize, yOffset, tileSize);
            Spot[2] = transform.position + new Vector3(tileSize, yOffset, -tileSize);
            Spot[3] = transform.position + new Vector3(-tileSize, yOffset, -tileSize);

            Spot[4] = transform.position + new Vector3(mult * tileSize, yOffset, tileSize);
            Spot[5] = transform.position + new Vector3(mult * -tileSize, yOffset, tileSize);
            Spot[6] = transform.position + new Vector3(mult * tileSize, yOffset, -tileSize);
            Spot[7] = transform.position + new Vector3(mult * -tileSize, yOffset, -tileSize);

            Spot[8] = transform.position + new Vector3(tileSize, yOffset, mult * tileSize);
            Spot[9] = transform.position + new Vector3(-tileSize, yOffset, mult * tileSize);
            Spot[10] = transform.position + new Vector3(tileSize, yOffset, mult * -tileSize);
            Spot[11] = transform.position + new Vector3(-tileSize, yOffset, mult * -tileSize);

            Spot[12] = transform.position + new Vector3(mult * tileSize, yOffset, mult * tileSize);
            Spot[13] = transform.position + new Vector3(mult * -tileSize, yOffset, mult * tileSize);
            Spot[14] = transform.position + new Vector3(mult * tileSize, yOffset, mult * -tileSize);
            Spot[15] = transform.position + new Vector3(mult * -tileSize, yOffset, mult * -tileSize);

            RuinBlockLowerSurface.transform.position = transform.position;
            Instantiate(RuinBlockLowerSurface);

            // Each spot gets one of the first four Ruin prefabs, so Ruin needs at least four. Each
            // is turned by 0, 90, 180 or 270 degrees about Y.
            foreach (Vector3 Spots in Spot)
            {
                ran = Random.Range(0, 4);
                ran2 = Random.Range(0, 4);

                Ruin[ran].transform.position = Spots;

                //random rotation of the tiles
                Ruin[ran].transform.rotation = Quaternion.Euler(rotation * (float)ran2);

                Instantiate(Ruin[ran]);
            }
        }
    }

    private void Update()
    {
        //place the keys once all key spots are registered
        if (KeySpots.Count >= 16)
        {
            // Four picks are made. From the second pick on, an index that matches a stored one is
            // retried by stepping i back, so the keys land on distinct entries; the fourth pick is
            // checked against the three stored indices but is not stored itself.
            for (int i = 0; i < 4; i++)
            {
                ran3 = Random.Range(0, KeySpots.Count);

                if (ran3 != key1 && ran3 != key2 && ran3 != key3)
                {
                    if (key1 == 20)
                    {
                        key1 = ran3;
                    }
                    else
                    {
                        if (key2 == 20)
                        {
                            key2 = ran3;
                        }
                        else
                        {
                            if (key3 == 20)
                            {
                                key3 = ran3;
                            }
                        }
                    }

                    // When the key prefab or the chosen spot is missing, the key is credited
                    // straight to Character3.monocerosKeys instead.
                    if (KeyObject != null && KeySpots[ran3] != null)
                    {
                        KeyObject.transform.position = KeySpots[ran3].transform.position;
                        Instantiate(KeyObject);
                    }
                    else
                    {
                        Character3.monocerosKeys += 1;
                    }
                }
                else
                {
                    if (i > 0)
                    {
                        i--;
                    }
                }
            }

            KeySpots.Clear();
            // Destroy(this) removes only this component, leaving the GameObject in place.
            Destroy(this);
        }
    }




}
