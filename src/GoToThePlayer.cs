using UnityEngine;

/// <summary>
/// Pulls a collectable toward the player. Non-moons first drift off in a random direction, and
/// moons come only while the player has room for more.
/// </summary>
public class GoToThePlayer : MonoBehaviour
{
    public bool isMoon;
    public bool corrupted;
    public bool unstable;
    public bool fakeCollectables;
    public GameObject Trail;
    bool spinning;
    float delay = 1; // Delay, unleashing the items floating
    float smooth = 150;
    Vector3 temporaryTargetPosition = new Vector3(0,0,0);
    float distanceToPlayer;
    Collider thisCollider;

    void Awake() {
        if (fakeCollectables) {transform.parent = null;}

        if (isMoon == false) {
            delay = 0.6f;
            Vector3 newDirection = Vector3.zero;
            newDirection.x = Random.Range(-20f, 20f);
            newDirection.y = Random.Range(-20f, 20f);
            newDirection.z = Random.Range(-20f, 20f);
            newDirection = newDirection.normalized;
            // Rescaling by a signed random value can flip the direction. The result is between -20
            // and 20 units, and y is clamped to at least 10.
            newDirection = newDirection * Random.Range(-20f, 20f);
            if (newDirection.y < 10) {
                newDirection.y = 10;
            }
            temporaryTargetPosition = newDirection;

            if (!fakeCollectables && !gameObject.name.Contains("ExtraArtifactMovable")) {
                // Non-moon items cannot be picked up until they get within 5 units of the player.
                thisCollider = GetComponent<Collider>(); // Allow it to be a pickable after its explosion over the player
                thisCollider.enabled = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Character3.hasCorruptedComet && corrupted == false && isMoon) // If player captured a corrupted comet set, and there's no more spare comets of this type next to the player, don't use the other comet.
        {
            Destroy(gameObject);
        }

        // smooth starts at 150, so this only runs after spinning has reset it to 1. It then climbs
        // 0.1 per frame up to about 11.
        if (smooth < 11) 
        {
            smooth += 0.1f; // Accelerate the trajetory towards the player at a constant rate
        }

        if (isMoon == false) {
            // THE PLAYER HAS TO GO TOWARDS THE MOON, OR THE MOON TO THE PLAYER!!

            if (Character3.singularityTimer <= 0 && spinning == false) {
                if (delay <= 0) {
                transform.position = Vector3.MoveTowards(transform.position, Character3.playerPosition, smooth * Time.deltaTime);
                } else {
                    // While delay is above 0 the item heads toward an offset of its own position.
                    // The step shrinks as delay drops from 0.6 to 0.
                    transform.position = Vector3.MoveTowards(transform.position, temporaryTargetPosition + transform.position, smooth * delay * Time.deltaTime);
                }
            }

            if (Character3.singularityTimer > 0 || spinning) {
                if (Character3.singularityTimer > 0 || spinning) {     
                    // The first spin drops smooth from 150 to 1. Otherwise the Lerp factor of
                    // about 150 × deltaTime would snap the item straight onto the player.
                    if (smooth > 100) {
                        smooth = 1; // Allow them to spin before flying to the player
                    }
                }
                spinning = true;
                if (Trail != null) {
                    Trail.SetActive(true);
                }
                transform.position = Vector3.Lerp(transform.position, Character3.playerPosition, smooth * 1 * Time.deltaTime);
                // The orbit speed in degrees per second is 150 times smooth, so about 150 to 1650
                // degrees per second.
                transform.RotateAround(Character3.playerPosition, Vector3.up, smooth * 150 * Time.deltaTime);

            }

            distanceToPlayer = Vector3.Distance(transform.position, Character3.playerPosition);

            if (distanceToPlayer < 5) {
                if (fakeCollectables){
                Destroy(gameObject);
                }
                else if(thisCollider != null){
                    thisCollider.enabled = true;
                }
            }

        }

        if (isMoon) {
            // A corrupted moon waits out its delay and comes while the player has none, or while
            // the player has a corrupted comet and free slots. A normal moon comes only with no
            // corrupted comet and free slots.
            if ((corrupted == true && delay <= 0 && Character3.hasCorruptedComet == false && Character3.numberOfMoons < 1) || (corrupted == true && delay <= 0 && Character3.hasCorruptedComet == true && Character3.numberOfMoons < Character3.orbitingMoons) || (corrupted == false && Character3.hasCorruptedComet == false && Character3.numberOfMoons < Character3.orbitingMoons)) {
            // They go to the player as soon as possible only if theres no realm complete of them
                if (Vector3.Distance(transform.position, Character3.playerPosition) > 4) {
                    if (Character3.singularityTimer <= 0 && spinning == false) {
                        transform.position = Vector3.MoveTowards(transform.position, Character3.playerPosition, smooth * Time.deltaTime);
                    }

                    if (Character3.singularityTimer > 0 || spinning) {
                        if (Character3.singularityTimer > 0 || spinning) {     
                            if (smooth > 100) {
                                smooth = 1; // Allow them to spin before flying to the player
                            }
                        }
                        spinning = true;
                        if (Trail != null) {
                            Trail.SetActive(true);
                        }
                        transform.position = Vector3.Lerp(transform.position, Character3.playerPosition, smooth * 1 * Time.deltaTime);
                        transform.RotateAround(Character3.playerPosition, Vector3.up, smooth * 150 * Time.deltaTime);

                    }
                }
            }
        }

        // Within 4 units an item is latched into spinning, and it stays that way.
        if (Vector3.Distance(transform.position, Character3.playerPosition) <= 4) {
            spinning = true;
        }
    }

    void FixedUpdate() {
        if (delay > 0) {
        delay -= Time.deltaTime;
        }

        if (unstable) {
            // unstable holds delay at 10 every step, so a non-moon never leaves its drift phase.
            delay = 10;
        }
    }
}
