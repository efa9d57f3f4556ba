using UnityEngine;

/// <summary>
/// An item the player can infuse with the Infusion collider or Dash+Meteor when close, which turns
/// on its effects. Seal artifacts turn into a projectile when hit by Accretion or Ascension.
/// </summary>
public class Infusable : MonoBehaviour
{
    public GameObject Glow;
    public GameObject Aura;
    public GameObject ActiveEffect; // For when the object is infused. This gameobject is the active item effect
    public GameObject ClosedSeal; // For when the seal is inactive
    public GameObject AsterismTarget; // Continuous Sun for when the seal is infused. This gameobject is the continuous sun. Use the 3rd sun to teach players that it is different from the other artifacts
    public GameObject SealProjectile;
    bool infused;
    float auraTimer;
    bool meteorPressed;
    public bool reInfusable;
    public bool isSealArtifact;
    public bool isGiantSeal;

    void Update()
    {
        if (Input.GetButton("Dash") && Input.GetButtonDown("Meteor")) {
            meteorPressed = true;
        }
    }

    void FixedUpdate()
    {
        if (Glow != null && !infused) { // The glow is used to let the player know where this item is. The glow is only on while the dash button is held
            // The glow follows Dash every physics step until the item is infused.
            Glow.SetActive(Input.GetButton("Dash"));
        }

        if (auraTimer > 0) {
            auraTimer -= Time.deltaTime;

            if (auraTimer <= 0 && Aura != null) {
                Aura.SetActive(false);
            }
        }

        if (gameObject.name.Contains("Shield") || gameObject.name.Contains("Mineral"))
        {
            if (Character3.ItemPlayerCarry == gameObject && ActiveEffect != null) {
                ActiveEffect.SetActive(true);
            }
        }

        if (Vector3.Distance(transform.position, Character3.playerPosition) < 20) // Player is near the item
        {

            if (gameObject.name.Contains("Mineral")) {
                
                // The Dash+Meteor press is latched in Update so it is seen by the next physics step.
                if (meteorPressed)
                {
                    AuraEffect(0.25f);
                    InfuseEffect();
                }
            }

        }

        meteorPressed = false;

        if (isSealArtifact) { // The artifact is up
            if (transform.forward != Vector3.up) {
                transform.forward = Vector3.up;
            }

            // A small seal is active only while carried. A giant seal stays active once infused.
            if (Character3.ItemPlayerCarry == gameObject || ((isGiantSeal && infused))) { // Once the player get the item, he can charge the seal
                ClosedSeal.SetActive(false);
                ActiveEffect.SetActive(true);
            } else {
                ClosedSeal.SetActive(true);
                ActiveEffect.SetActive(false);
            }
        }
        
    }

    void OnTriggerEnter (Collider col) {
        if (col.name.Contains("Infusion") && !infused) {
            AuraEffect(0.25f);
            InfuseEffect();
        }

        if (isSealArtifact && !isGiantSeal) {
            if (col.name.Contains("Accretion") || col.name.Contains("Ascension")) {
                SealProjectile.transform.position = transform.position;
                // Aims at the shared magic missile target. The item then destroys itself and is
                // replaced by the projectile.
                SealProjectile.transform.forward = (Character3.magicMissileTarget - transform.position).normalized;
                Instantiate(SealProjectile);
                Destroy(gameObject);
            }
        }
    }

    void AuraEffect(float time) {
        // Nothing happens once infused, so a non-reinfusable item shows the aura only once.
        if (Aura != null && !infused) {
            Aura.SetActive(true);
            auraTimer = time;
        }
    }

    void InfuseEffect() {
        if (!reInfusable) {
            infused = true; // Player only needs to be infused once in this case. Probably a shield or a special item to be charged with energy
        }
        if (Glow != null) {
            Glow.SetActive(false);
        }

        if (ActiveEffect != null) {
            ActiveEffect.SetActive(true);
        }

        if (isSealArtifact) {
            ClosedSeal.SetActive(false);
        }

        if (isGiantSeal) {
            AsterismTarget.SetActive(true);
            infused = true; // Player only needs to be infused once in this case.
            // Unparenting keeps the giant seal in place apart from its former parent.
            transform.parent = null;
        }
    }


}
