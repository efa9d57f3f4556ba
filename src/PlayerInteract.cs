/*
 * Acts as a trigger: while the player stands in it, it spawns numberOfSpawns copies of Spawn on a
 * circle of the given radius around the player, then locks for 10 seconds. FixedUpdate decides
 * readiness from the shared enemy count and shows drawAttention only while a wave could start. It
 * also disables the collider while locked, unless keepCollider is set.
 */
using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    public GameObject Spawn;
    public GameObject drawAttention;
    public int numberOfSpawns;
    public float radius;
    bool hide;
    float delay;
    Vector3 pointAroundPlayer;
    public bool keepCollider;
    bool ready;
    public bool orionArena;
    public bool makeSound;
    public AudioClip spawnSound;
    AudioSource audioSource;
    Collider collider1;

    void OnTriggerStay(Collider col)
    {

        if (col.tag == "Player" && Character3.enemyBarrierTimer <= 0f && ready && delay <= 0f && !hide)
        {
            delay = 10f;
            // This is integer division: 5 spawns give 72 degrees each, landing at 72, 144, 216,
            // 288 and 360. Counts that don't divide 360 evenly leave a wider gap before the first
            // point.
            int angle = 360 / numberOfSpawns;
            for (int i = 1; i <= numberOfSpawns; i++)
            {
                // The angle is in degrees; sine on X and cosine on Z puts each
                // point on a horizontal circle.
                pointAroundPlayer.x = Character3.playerPosition.x + Mathf.Sin(angle * i * Mathf.Deg2Rad) * radius;
                pointAroundPlayer.y = Character3.playerPosition.y;
                pointAroundPlayer.z = Character3.playerPosition.z + Mathf.Cos(angle * i * Mathf.Deg2Rad) * radius;
                Spawn.transform.position = pointAroundPlayer;
                Instantiate(Spawn);
                if (makeSound && spawnSound != null)
                {
                    // The sound plays once for each spawned copy, not once per wave.
                    audioSource.PlayOneShot(spawnSound, 1f);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // A wave is allowed with up to 12 enemies alive when orionArena is set, and with up to 4
        // otherwise.
        if ((orionArena && Character3.enemyList.Count < 13) || (Character3.enemyList.Count < 5 && !orionArena))
        {
            ready = true;
        }
        else
        {
            ready = false;
        }

        if (collider1 == null)
        {
            collider1 = this.gameObject.GetComponent<Collider>();
        }

        if (audioSource == null && makeSound == true)
        {
            audioSource = this.gameObject.GetComponent<AudioSource>();
        }

        if (delay > 0f)
        {
            delay -= Time.deltaTime;

            if (drawAttention != null)
            {
                drawAttention.SetActive(false);
            }
        }
        else
        {
            if (ready && drawAttention != null)
            {
                drawAttention.SetActive(true);
            }
        }

        // Hiding covers three cases: an active barrier timer, too many enemies, or the 10-second
        // lock after a wave.
        if (Character3.enemyBarrierTimer > 0f || !ready || delay > 0f)
        {
            hide = true;
        }
        else
        {
            hide = false;
        }

        if (!ready || hide)
        {
            if (drawAttention != null)
            {
                drawAttention.SetActive(false);
            }
        }

        // Disabling the collider also stops OnTriggerStay from firing until hide clears.
        if (hide && !keepCollider)
        {
            if (collider1 != null)
            {
                collider1.enabled = false;
            }
        }
        else
        {
            if (collider1 != null)
            {
                collider1.enabled = true;
            }
        }
    }
}
