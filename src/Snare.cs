/*
 * When a collider whose name contains Remodel4 enters, six copies of ObjectToSpawn are made: one
 * at the predicted next player position, four spread around it on x and z, and one at the player's
 * current position.
 */
using UnityEngine;

public class Snare : MonoBehaviour
{
    public bool destroyAfterTrigger;
    public GameObject ObjectToSpawn;
    private int ran1;
    private int ran2;
    private Vector3 offset;

    private void OnTriggerEnter(Collider col)
    {
        if (col.name.Contains("Remodel4"))
        {
            ObjectToSpawn.transform.position = StepPrediction.playerNextPosition;
            Instantiate(ObjectToSpawn);
            for (int a = 0; a < 4; a++)
            {
                offset.y = 0f;
                ran1 = Random.Range(80, -80);
                offset.x = ran1;
                ran2 = Random.Range(80, -80);
                offset.z = ran2;
                ObjectToSpawn.transform.position = StepPrediction.playerNextPosition + offset;
                Instantiate(ObjectToSpawn);
            }
            ObjectToSpawn.transform.position = Character3.playerPosition;
            Instantiate(ObjectToSpawn);
            // Without destroyAfterTrigger the snare fires again on each later entry.
            if (destroyAfterTrigger)
            {
               Destroy(gameObject);
            }
        }
    }
}
