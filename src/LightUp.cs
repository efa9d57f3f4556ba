using UnityEngine;

/// <summary>
/// Lights a ruin fire once, either from the saved "Ruin1" flag at start or when hit by player
/// attack particles.
/// </summary>
public class LightUp : MonoBehaviour
{
    public ParticleSystem fire;
    public bool win1;

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("Ruin1") == 1)
        {
            win1 = true;
            // The prefab is moved 4 units below this object before a copy is spawned there.
            fire.transform.position = this.transform.position + new Vector3(0, -4, 0);
            ParticleSystem electric = Instantiate(fire);
        }
    }

    void OnParticleCollision(GameObject other)
    {
        if(other.tag == "PlayerAttack" && win1 == false)
        {
            win1 = true;
            fire.transform.position = this.transform.position + new Vector3(0, -4, 0);
            ParticleSystem electric = Instantiate(fire);
        }
    }
}
