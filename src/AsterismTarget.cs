/*
 * Adds this object to Character3.enemyList while asterism is unlocked and the barrier timer is
 * out. It can also remove and destroy the object once the player has moved past it along z.
 */
using UnityEngine;

public class AsterismTarget : MonoBehaviour
{
    public float distance = 200;
    public bool alwaysOn, destroyIfPlayerAhead, skyruins;

    void Update()
    {
        if(alwaysOn == false) {
            // Registration needs the player within distance, 200 by default, and never adds a
            // duplicate. A skyruins target then latches alwaysOn, so it re-registers without the
            // distance check.
            if(Vector3.Distance(Character3.playerPosition, transform.position) < distance) {
                if(PlayerPrefs.GetInt("Asterism") > 0 || Character3.asterismLevel > 0) {
                    if(Character3.enemyList.Contains(gameObject) == false && Character3.enemyBarrierTimer <= 0) {
                        Character3.enemyList.Add(gameObject);
                        if(skyruins) {
                            alwaysOn = true;
                        }
                    }
                }
            }
        }
        else {
            if(PlayerPrefs.GetInt("Asterism") > 0 ||
            Character3.asterismLevel > 0) {
                if(Character3.enemyList.Contains(gameObject) == false && Character3.enemyBarrierTimer <= 0) {
                    Character3.enemyList.Add(gameObject);
                }
            }
        }
        // Uses the root's z: with the root at z 0, the object goes once the player passes z 100
        // for skyruins, or z 50 otherwise.
        if(destroyIfPlayerAhead == true) {
            if(skyruins) {
                if(Character3.playerPosition.z - 100 > transform.root.transform.position.z) {
                    if(Character3.enemyList.Contains(gameObject)) {
                        Character3.enemyList.Remove(gameObject);
                    }
                    Destroy(gameObject);
                }
            }
            else {
                if(Character3.playerPosition.z - 50 > transform.root.transform.position.z) {
                    if(Character3.enemyList.Contains(gameObject)) {
                        Character3.enemyList.Remove(gameObject);
                    }
                    Destroy(gameObject);
                }
            }
        }
    }
}
