/*
 * Spawns one Plate every 0.15 seconds at this position, shifted by a random whole X offset from
 * -500 to 499. The countdown runs in FixedUpdate and the spawn check in Update, which skips while
 * the game is paused.
 */
using UnityEngine;

public class PlateGeneratorScript : MonoBehaviour
{
    public GameObject Plate;
    float spawnTime = 0.15f;
    float defaultTime = 0.15f;

    void Update()
    {
        if (Time.timeScale > 0f && spawnTime <= 0f)
        {
            int ranX = Random.Range(-500, 500);
            Plate.transform.position = this.transform.position + new Vector3(ranX, 0f, 0f);
            Instantiate(Plate);
            spawnTime = defaultTime;
        }
    }

    void FixedUpdate()
    {
        spawnTime -= Time.deltaTime;
    }
}
