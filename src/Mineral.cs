/*
 * Shows one of five mineral models chosen at random on Awake, and destroys itself with an effect
 * after 15 seconds unless Activated is active. An active Activated marks the mineral infused and
 * keeps resetting the timer. An infused mineral is also destroyed by a PlayerAttack hit, unless
 * the attacker's name contains one of the excluded words. The done flag makes DestroyMineral run
 * its effect once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mineral : MonoBehaviour
{
    public List<GameObject> Minerals = new List<GameObject>();
    public GameObject DetroyEffect;
    public GameObject Activated;
    public float timer = 15;
    bool done = false;
    private bool mineralIsInfused;

    // Start is called before the first frame update
    void Awake()
    {
        RandomizeMineral();
    }

    void FixedUpdate()
    {

        // If Activated is unassigned or has been destroyed, the mineral is destroyed at once.
        if(Activated != null){

            this.mineralIsInfused = Activated.activeInHierarchy;

        }else{

            DestroyMineral();

        }

        if (!this.mineralIsInfused == true)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                DestroyMineral();
            }
        }
        else
        {

            timer = 15;

        }
    }

    public void DisableMinerals()
    {
        // The loop stops at the first null entry, so any entries after a gap are left unchanged.
        for (int i = 0; i < Minerals.Count; i++)
        {
            if (Minerals[i] == null)
            {
                break;
            }
            Minerals[i].SetActive(false);
        }
    }

    void RandomizeMineral()
    {
        DisableMinerals();
        // Random.Range with int arguments excludes its upper bound, so values run from 0 to 99 and
        // each band's width equals its percentage; Minerals needs at least five entries.
        int randomizer = Random.Range(0, 100);
        // 2%
        if (randomizer < 2)
        {
            Minerals[4].SetActive(true);
        }
        // 2+ = 6 (4%)
        if (randomizer >= 2 &&
            randomizer < 6)
        {
            Minerals[3].SetActive(true);
        }
        // 6+ = 31 (25%)
        if (randomizer >= 6 &&
            randomizer < 31)
        {
            Minerals[0].SetActive(true);
        }
        // 31+ = 62 (31%)
        if (randomizer >= 31 &&
            randomizer < 62)
        {
            Minerals[1].SetActive(true);
        }
        // 62+ = 100 (38%)
        if (randomizer >= 62 &&
            randomizer < 100)
        {
            Minerals[2].SetActive(true);
        }
    }

    void DestroyMineral()
    {
        if (!done)
        {
            done = true;
            DetroyEffect.transform.position = transform.position;
            Instantiate(DetroyEffect);
            // done blocks a second effect if FixedUpdate and OnTriggerEnter both call this before
            // the object is removed.
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "PlayerAttack" && this.mineralIsInfused == true)
        {
            // Attacks whose names contain Infusion, MiniBlast, Horn, AirDashTornado, Shield or
            // Spear do not break an infused mineral.
            if (col.name.Contains("Infusion") == false && col.name.Contains("MiniBlast") == false && col.name.Contains("Horn") == false && col.name.Contains("AirDashTornado") == false && col.name.Contains("Shield") == false && col.name.Contains("Spear") == false)
            {

                DestroyMineral();
                return;

            }

        }
    }
}
