/*
 * Lays a trail of energy pickups, dash energies or rocks along the Spots chain, placing one
 * instance per frame about 16 units apart. Filling starts when the player comes within 50 units,
 * or right away for rocks. A dash trail first destroys the dash energies listed in
 * Character3.EnergyDashList and then records its own new ones there. For each pair of neighbouring
 * spots it counts how many instances fit, places them step by step toward the later spot and then
 * moves to the next pair. Once it has finished and the player is more than 50 units away, it
 * resets so it fills again when the player returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnergySpotsFiller : MonoBehaviour {

	private int minDistance = 16;
	private int energiesCreated = 0;
	private int energiesToCreate = 0;
	private int spotA = 0;
	private int spotB = 1;
	private bool triggered;
	private bool finished;
	public bool dashEnergy;
	public bool rocks;
	public List<GameObject> Spots = new List<GameObject>();
	public GameObject EnergyStill;
	public GameObject EnergyDash;
	private GameObject Energy;
	private GameObject lastEnergyCreated;
	private Vector3 offset;

	private void Awake() {
		if (dashEnergy) {
			Energy = EnergyDash;
		} else {
			Energy = EnergyStill;
		}
	}
	private void Update() {
		if (rocks || (Vector3.Distance(Character3.playerPosition, transform.position) <= 50 && !rocks)) {
			if (!triggered) {
				triggered = true;//started to fill
				if (dashEnergy && Character3.EnergyDashList.Count > 0) {
					for (int i = 0; Character3.EnergyDashList.Count > i; i++) {
						Destroy(Character3.EnergyDashList[i]);
					}
					Character3.EnergyDashList.Clear();
				}
			}
		}
		// Resets all progress, so the trail is laid again from the first spot next time.
		if (Vector3.Distance(Character3.playerPosition, transform.position) > 50 && !rocks && triggered && finished) {
			triggered = false;
			energiesToCreate = 0;
			energiesCreated = 0;
			offset = Vector3.zero;
			lastEnergyCreated = null;
			spotA = 0;
			spotB = 1;
			finished = false;
		}

		if (triggered && !finished && energiesToCreate == 0) {//Calculates how many energy drops to create
			if (Spots.Count > 1) {
				// Truncated count per pair: spots 50 units apart give 50 / 16 = 3.125, so 3
				// instances.
				float distanceCalc = Vector3.Distance(Spots[spotA].transform.position, Spots[spotB].transform.position) / minDistance;
				energiesToCreate = (int)distanceCalc;
			} else {//if there is just one spot, add the dash spot itself
				// With a single spot, the filler adds itself to the list for good and fills from
				// that spot to its own position.
				Spots.Add(gameObject);
				float distanceCalc = Vector3.Distance(Spots[spotA].transform.position, Spots[spotB].transform.position) / minDistance;
				energiesToCreate = (int)distanceCalc;
			}
		}

		if (Spots.Count > 0 && energiesToCreate > 0 && energiesCreated < energiesToCreate) {
			energiesCreated++;//After the number of energies was calculated, then trickle them in
			// The first instance sits on spotA. Each later one sits one step past the previous
			// instance, including across pairs.
			if (lastEnergyCreated != null) { Energy.transform.position = lastEnergyCreated.transform.position + offset; } 
			else { Energy.transform.position = Spots[spotA].transform.position + offset; }
			if (dashEnergy) {
				if (lastEnergyCreated != null) { Energy.transform.forward = (Spots[spotB].transform.position - Spots[spotA].transform.position).normalized; } 
				else { Energy.transform.forward = (Spots[spotB].transform.position - Spots[spotA].transform.position).normalized; }
			}
			if (rocks) {
				int randomRotation = Random.Range(0, 360);
				// Rocks get a random turn about the vertical axis, from 0 to 359 degrees.
				Energy.transform.localRotation = Quaternion.Euler(new Vector3(0,randomRotation,0));
			}
			lastEnergyCreated = Instantiate(Energy);//This is the gameobject being spawned
			if (!rocks && dashEnergy) { Character3.EnergyDashList.Add(lastEnergyCreated); }
			// The step is recomputed toward spotB from the newest instance, 16 units long, so the
			// trail keeps aiming at that spot.
			offset = (Spots[spotB].transform.position - lastEnergyCreated.transform.position).normalized * minDistance;
		}

		// Moves to the next spot pair once the current count is placed and another spot is left.
		if (triggered && !finished && energiesCreated >= energiesToCreate && spotB + 1 < Spots.Count) {//checks if there are more spots to check
			spotA++;
			spotB++;
			energiesCreated = 0;
			energiesToCreate = 0;
		} else if (triggered && energiesCreated >= energiesToCreate && spotB + 1 >= Spots.Count) {//has reached the last spot
			finished = true;
		}
	}
}
