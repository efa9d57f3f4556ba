/*
 * Activates one randomly chosen entry of MoonBoxes at Awake. The list must hold at least one box,
 * since an empty list still yields index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoonRandomizedContainer : MonoBehaviour
{
    public List<GameObject> MoonBoxes = new List<GameObject>();

    private List<GameObject> AvailableBoxes = new List<GameObject>();

    void Awake()
    {
        for (int i = 0; i < MoonBoxes.Count; i++)
        {
            AvailableBoxes.Add(MoonBoxes[i]);
        }

        int a = Random.Range(0, AvailableBoxes.Count);

        MoonBoxes[a].SetActive(true);
    }
}
