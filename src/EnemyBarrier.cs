using UnityEngine;

/// <summary>
/// Locks the player in once they enter, and removes itself after nearby enemies stop refreshing the
/// shared timer and a minimum time has passed.
/// </summary>
public class EnemyBarrier : MonoBehaviour
{

    bool barrierOutIstantiated;
    bool visibleWallInstantiated;
    bool startTimer;
    bool enemyListReseted;
    float visibleWallTimer = 1;
    float minimumTimer = 3;
    float wallBreakerTimer = 15;
    public GameObject barrierDissolve;
    public GameObject barrierAppear;

    public GameObject VisibleWall;

    public GameObject WallBreaker;

    private void Awake()
    {
        minimumTimer = 3; // must wait until this timer to start to count
        if (WallBreaker != null)
        {
            WallBreaker.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (startTimer)
        {
            // The shared enemy list is cleared only once, on the first step after the player
            // enters.
            if (!enemyListReseted)
            {
                enemyListReseted = true;
                Character3.enemyList.Clear();
            }
            // Story sequences pause the barrier and minimum timers, but the visible wall timer
            // keeps running.
            if (Character3.TellingStory == false) // freezes timers
            {
                Character3.enemyBarrierTimer -= Time.deltaTime;
                minimumTimer -= Time.deltaTime;
            }
            visibleWallTimer -= Time.deltaTime;
        }

        // The wall breaker appears 15 seconds after the visible wall, counted only outside story
        // sequences.
        if (visibleWallTimer <= 0 && Character3.TellingStory == false)
        {
            wallBreakerTimer -= Time.deltaTime;
        }

        if (wallBreakerTimer <= 0 && WallBreaker != null && Character3.TellingStory == false)
        {
            WallBreaker.SetActive(true);
        }


        if (visibleWallTimer <= 0 && VisibleWall != null)
        {
            VisibleWall.SetActive(true);
        }


        // Enemies inside the trigger keep setting enemyBarrierTimer to 1, so it only reaches zero
        // about a second after none remain.
        if (Character3.enemyBarrierTimer <= 0 && minimumTimer <= 0 && startTimer && Character3.TellingStory == false) // only destory if the timer reaches zero and there is no enemy in the array and if the startTimer is true which means a player got through the front barrier
        {
            if (barrierDissolve != null && barrierOutIstantiated == false)
            {
                barrierOutIstantiated = true;
                // The prefab is moved and rotated before Instantiate so the copy matches this
                // barrier.
                barrierDissolve.transform.position = transform.position; // the child is displaced by the parent rotation too
                barrierDissolve.transform.localRotation = transform.rotation;
                Instantiate(barrierDissolve);
            }
            Character3.enemyList.Clear();
            Destroy(this.gameObject);

        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            // The timer is set to 3 only on the first player contact; later stays do not lengthen
            // it.
            if (!startTimer)
            {
                Character3.enemyBarrierTimer = 3;
            }
            startTimer = true;
            if (barrierAppear != null && visibleWallInstantiated == false)
            {
                visibleWallInstantiated = true;
                barrierAppear.transform.position = transform.position; // the child is displaced by the parent rotation too
                barrierAppear.transform.localRotation = transform.rotation;
                Instantiate(barrierAppear);
            }
        }

        if (startTimer) // this code should be after the new code so the collider triggerStay on player sets the timer, the order is important here
        {
            // Matched by exact clone name, so renamed or differently named enemies do not hold the
            // barrier.
            if (col.name == "Enemy(Clone)" || col.name == "EnemyTotem(Clone)" || col.name == "EnemyRedOnly(Clone)" || col.name == "EnemyBlueOnly(Clone)" || col.name == "EnemyGreenOnly(Clone)" || col.name == "EnemyNoColor(Clone)")
            {
                Character3.enemyBarrierTimer = 1;
                if (!Character3.CloseEnemyList.Contains(col.gameObject))
                {
                    Character3.CloseEnemyList.Add(col.gameObject);
                }
            }
        }
    }
}
