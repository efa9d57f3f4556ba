/*
 * Scatters pickup prefabs around the object once, in Awake. It spawns small and big energies when
 * neither flag is set, and a batch of the HealthOrMagic prefab otherwise.
 */
using UnityEngine;

public class ChestEnergiesScript : MonoBehaviour
{
    public bool health, magic;
    public GameObject EnergyChest, EnergyBig, HealthOrMagic;
    Vector3 randomVector;
    int ran1, ran2;

    void Awake()
    {
        if(!health && !magic) {
            //Spawn little ones
            ran1 = Random.Range(2, 8);

            for(int i = 0; i < ran1; i++) {
            randomVector.x = Random.Range(-5,5);
            randomVector.y = Random.Range(-5,5);
            randomVector.z = Random.Range(-5,5);

            EnergyChest.transform.position = transform.position + randomVector;
            Instantiate(EnergyChest);
            }
            

            ran2 = Random.Range(4, 10);
            for(int i = 0; i < ran2; i++) {
            randomVector.x = Random.Range(-5,5);
            randomVector.y = Random.Range(-5,5);
            randomVector.z = Random.Range(-5,5);

            EnergyBig.transform.position = transform.position + randomVector;
            Instantiate(EnergyBig);
            }
        }
        else {
            // Spawn big ones
            if(magic) {
                // Magic always gives 3. Health gives 8 to 11 and, being checked second, wins when
                // both flags are set. Offsets run from -10 to 9 per axis.
                ran1 = Random.Range(3, 4);
            }
            if(health) {
                ran1 = Random.Range(8, 12);
            }
            for(int i = 0; i < ran1; i++) {
            randomVector.x = Random.Range(-10,10);
            randomVector.y = Random.Range(-10,10);
            randomVector.z = Random.Range(-10,10);

            HealthOrMagic.transform.position = transform.position + randomVector;
            Instantiate(HealthOrMagic);
            }
        }
    }
}
