/*
 * Spawns one random reward on wake, picked from the Weapons entries whose matching puzzle key has
 * a saved PlayerPrefs value above 3. Weapons is indexed in step with the eight puzzle keys, so
 * entry i pairs with key i. In weapon mode, a weapon whose name the carried item contains is left
 * out. Otherwise ExtraLife joins the pool, and it is also the fallback when the pool is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponRandomizer : MonoBehaviour
{
	public List<GameObject> Weapons = new List<GameObject>();
	public List<GameObject> WeaponsAvailable = new List<GameObject>();
	
	public GameObject ExtraLife;
	public bool isWeapon = true;
	
	int random;
	int puzzleNumber;
	GameObject WeaponToSpawn;

	List<string> Puzzles = new List<string>();
	Vector3 groundOffset = new Vector3(0,10,0);

    void Awake()
    {
    	Puzzles.Add("green");
    	Puzzles.Add("aqua");
    	Puzzles.Add("red");
    	Puzzles.Add("white");
    	Puzzles.Add("yellow");
    	
    	Puzzles.Add("MoonArtifactWhite");
    	Puzzles.Add("MoonArtifactYellow");
    	Puzzles.Add("MoonArtifactCorrupted");
    	
    	for(int i = 0; i < Puzzles.Count; i++)
    	{
    		// Weapons needs at least eight entries or indexing throws, and a key that was never
    		// saved reads as 0, so its weapon never qualifies.
    		if(PlayerPrefs.GetInt(Puzzles[i]) > 3 && Weapons[i] != null)
    		{
    			if(isWeapon)
    			{
	    			if(Character3.ItemPlayerCarry != null)
	    			{
	    				// The match uses name containment, so a carried copy whose name includes
	    				// the weapon's name is excluded.
	    				if(!Character3.ItemPlayerCarry.name.Contains(Weapons[i].name))
	    				{
	    					WeaponsAvailable.Add(Weapons[i]);
	    				}
	    			}
	    			else WeaponsAvailable.Add(Weapons[i]);
    			}
    			
    			else
    			{
    				WeaponsAvailable.Add(Weapons[i]);
    			}
    		}
    	}
    	
    	if(!isWeapon){
    		WeaponsAvailable.Add(ExtraLife);
    	}
    	
    	if(WeaponsAvailable.Count > 0)
    	{
    		random = Random.Range(0, WeaponsAvailable.Count);
    		WeaponToSpawn = WeaponsAvailable[random];
    	}
    	
    	else WeaponToSpawn = ExtraLife;

        // The chosen asset's transform is moved before Instantiate so the copy appears here. Only
        // pool picks are raised by 10 units, while the fallback ExtraLife spawns at this object's
        // exact position.
        WeaponToSpawn.transform.position = transform.position;
        if(WeaponsAvailable.Count > 0)WeaponToSpawn.transform.position += groundOffset;
        Instantiate(WeaponToSpawn);
    }

}
