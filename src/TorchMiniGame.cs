/*
 * Lights a torch by activating Fire, along with the optional HideObject, when a PlayerAttack hits
 * it as particles or through a trigger. A ruin mini game torch starts already lit once Ruin1
 * progress is saved above zero.
 */
using UnityEngine;

public class TorchMiniGame : MonoBehaviour
{
	public bool ruinMiniGame;
	public GameObject Fire;
	public GameObject HideObject;

	void Awake()
	{
		Fire.SetActive(false);
		if(PlayerPrefs.GetInt("Ruin1") > 0 && ruinMiniGame)
        {
			// HideObject is optional and is checked for null everywhere it is used.
			if (HideObject != null)
			{
				HideObject.SetActive(true);
            }
			Fire.SetActive(true);
        }
	}

    void OnParticleCollision(GameObject other)
    {
        if (other.tag == "PlayerAttack")
        {
			Fire.SetActive(true);
			if(HideObject != null)
            {
				HideObject.SetActive(true);
            }
		}
    }

    void OnTriggerEnter(Collider col)
	{
		if(col.tag == "PlayerAttack")
        {
			Fire.SetActive(true);
			if(HideObject != null)
            {
				HideObject.SetActive(true);
            }
		}
	}
}
