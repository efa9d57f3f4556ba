/*
 * Drives one comet group of level 1, 2 or 3, chosen by the Moon1 to Moon3 flags, with up to three
 * comet objects. Each frame it picks the projectile prefab and fires from its comets when
 * Character3 raises the matching moonShot flag. It destroys itself once Character3.numberOfMoons
 * no longer equals its level or a destroy is requested. Enemy beams entering its trigger cost hit
 * points; at zero the comets and the group are destroyed and Character3.MoonGotDestroyed is set.
 */
using UnityEngine;

public class MoonShot : MonoBehaviour
{
    private Vector3 moonDir;
    
    public bool Moon1;
    public bool Moon2;
    public bool Moon3;

    public GameObject Beam1;
    public GameObject Shard;

    private int lifeTotal = 3;

    public GameObject MoonObject1;
    public GameObject MoonObject2;
    public GameObject MoonObject3;

    public GameObject HitEffect;
    public GameObject DestroyEffect;
    
    private GameObject Projectile;
    private GameObject Comet;

    void Awake ()
    {
        // Resetting the shared flags here drops any shot or destroy request raised before this
        // group appeared.
        Character3.destroyMoon = false;
        Character3.moonShot1 = false;
        Character3.moonShot2 = false;
        Character3.moonShot3 = false;

        //Extra hp with moonshield powerup
        if (lifeTotal == 3 && PlayerPrefs.GetInt("MoonShield") > 0)
        {
            // A MoonShield doubles hit points from 3 to 6.
            lifeTotal = 6;
        }
    }

    void Update ()
    {
        //Don't fire or return comets while Autolyrium summon is held
        if (Input.GetButton("Dash"))
        {
            // Clearing the flags while Dash is held discards the request instead of firing it
            // after release.
            Character3.moonShot1 = false;
            Character3.moonShot2 = false;
            Character3.moonShot3 = false;
        }

        //Projectile appearance depends on have CorruptedComet or not
        if (Character3.hasCorruptedComet)
        {
            // The projectile is chosen each frame, so gaining or losing the corrupted comet
            // changes the very next shot.
            Projectile = Shard;
        }
        else
        {
            Projectile = Beam1;
        }
        
        //Pairing moons levels and projectiles (only fire when not holding down summon)
        if (Time.timeScale > 0 && !Input.GetButton("Dash"))
        {
            //Firing projectiles
            if ((Character3.moonShot1 && Moon1) || (Character3.moonShot2 && Moon2) || (Character3.moonShot3 && Moon3))
            {
                CometShot ();
            }

            //Destroying targetting comet if power downgrade
            if ((Character3.numberOfMoons != 1 && Moon1) || (Character3.numberOfMoons != 2 && Moon2) || (Character3.numberOfMoons != 3 && Moon3))
            {
                // Example: a level-2 group is destroyed once numberOfMoons becomes 1 or 3; none of
                // this runs while the time scale is 0.
                Destroy (gameObject);
            }
            
            //Destroying all comets if player got destroyed or fired all comets
            if (Character3.destroyMoon || (!MoonObject1 && Moon1 && name.Contains("Unstable")))
            {
                // The request is cleared before the comets are destroyed; a level-1 group named
                // Unstable also takes this path once MoonObject1 is gone.
                Character3.destroyMoon = false;
                if (MoonObject1)
                {
                    Destroy (MoonObject1);
                }

                if (MoonObject2)
                {
                    Destroy (MoonObject2);
                }

                if (MoonObject3)
                {
                    Destroy (MoonObject3);
                }

                Destroy (gameObject);
            }
        }
    }

    private void Shoot (GameObject comet)
    {
        // The direction runs from the comet to Character3.targetPosition; the prefab itself is
        // posed before Instantiate so the clone inherits its position and facing.
        moonDir = (Character3.targetPosition - comet.transform.position).normalized;

        Projectile.transform.position = comet.transform.position;
        Projectile.transform.forward = moonDir;
        Instantiate (Projectile);

        //Extra shot if has MoonShield
        if (PlayerPrefs.GetInt("MoonShield") > 0)
        {
            // The extra shot starts midway between the comet and this object: a comet at (0,0,0)
            // and a group at (4,0,0) give (2,0,0), and it flies the same way as the first shot.
            Projectile.transform.position = comet.transform.position + 
                                            ((transform.position - comet.transform.position).normalized *
                                             (Vector3.Distance(transform.position, comet.transform.position) / 2));
            Projectile.transform.forward = moonDir;
            Instantiate(Projectile);
        }
    }

    //Main shooting logic
    private void CometShot ()
    {
        // Level N clears shot flags 1 to N and fires from the first min(N, shootingMoons) comets,
        // so level 3 with shootingMoons 2 fires from MoonObject1 and MoonObject2 only.
        if (Moon1)
        {
            Character3.moonShot1 = false;
            
            if (Character3.shootingMoons > 0)
            {
                Comet = MoonObject1;
                Shoot (Comet);
            }
        }

        if (Moon2)
        {
            Character3.moonShot1 = false;
            Character3.moonShot2 = false;
            
            if (Character3.shootingMoons > 0)
            {
                Comet = MoonObject1; 
                Shoot (Comet);
            }

            if (Character3.shootingMoons > 1)
            {
                Comet = MoonObject2;
                Shoot (Comet);
            }
        }

        if (Moon3)
        {
            Character3.moonShot1 = false;
            Character3.moonShot2 = false;
            Character3.moonShot3 = false;
            
            if (Character3.shootingMoons > 0)
            {
                Comet = MoonObject1;
                Shoot (Comet);
            }

            if (Character3.shootingMoons > 1)
            {
                Comet = MoonObject2;
                Shoot (Comet);
            }

            if (Character3.shootingMoons > 2)
            {
                Comet = MoonObject3;
                Shoot (Comet);
            }
        }
    }
    
    //Visual indication when hit
    void OnTriggerEnter(Collider col)
    {
        // Hits are ignored during a story, during an asterism, and while the eyecatcher or
        // singularity timer runs. Only a Breakable collider with one of the four enemy-beam clone
        // names counts.
        if (!Character3.TellingStory && !Character3.isDoingAsterism)
        {
            if (CameraFollow3.EyecatcherTimer <= 0 && Character3.singularityTimer <= 0)
            {
                if (col.tag == "Breakable")
                {
                    if (col.name == "EnemyBeamRED(Clone)" || col.name == "EnemyBeamGREEN(Clone)" ||
                        col.name == "EnemyBeamBLUE(Clone)" || col.name == "EnemyBeamNoColor(Clone)")
                    {
                        // Each hit costs one point and spawns HitEffect here, so with a MoonShield
                        // six beams end the group.
                        lifeTotal--;

                        HitEffect.transform.position = transform.position;
                        Instantiate (HitEffect);

                        if (lifeTotal <= 0)
                        {
                            // The destruction effect appears at the first comet's position.
                            DestroyEffect.transform.position = MoonObject1.transform.position;
                            Instantiate(DestroyEffect);
                            Character3.MoonGotDestroyed = true;

                            if (MoonObject1)
                            {
                                Destroy(MoonObject1);
                            }

                            if (MoonObject2)
                            {
                                Destroy(MoonObject2);
                            }

                            if (MoonObject3)
                            {
                                Destroy(MoonObject3);
                            }

                            Destroy(gameObject);
                        }
                    }
                }
            }
        }
    }
}
