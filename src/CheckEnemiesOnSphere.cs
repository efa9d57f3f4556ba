/*
 * Grows a trigger sphere that records touching Breakable objects in Character3.CloseEnemyList and
 * marks each new one with a target effect. Awake makes it max units larger. The first touch at or
 * above max resets it to growthSpeed, after which it grows 150, 300, 450, 600 per frame with the
 * defaults. It destroys itself whenever enemyBarrierTimer is positive.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class CheckEnemiesOnSphere : MonoBehaviour
{
    Vector3 toCenter = new Vector3(0,5,0);

    public GameObject TargetEffect;

    public float max = 600, growthSpeed = 150;
	bool spawnedAtMax;
	void Awake() {
        transform.localScale += Vector3.one * max;
    }

    void Update()
    {
        if (Character3.enemyBarrierTimer > 0)
		Destroy(gameObject);

		if(transform.localScale.x < max && spawnedAtMax) {
            transform.localScale += Vector3.one * growthSpeed;
        }
    }

    void OnTriggerStay(Collider col) {
        // Named activators and the barrier are skipped, and Contains keeps each object listed
        // once.
        if(col.tag == "Breakable" && col.name != "EnemyBarrier" 
            && col.name != "Activator1" && col.name != "Activator2" 
            && col.name != "Activator3" && col.name != "Activator4"
            && !Character3.CloseEnemyList.Contains(col.gameObject))
                    {
            Character3.CloseEnemyList.Add(col.gameObject);

            if(TargetEffect != null) {
                TargetEffect.transform.position = col.gameObject.transform.position + toCenter;
                Instantiate(TargetEffect);
            }
        }
        
        if(transform.localScale.x >= max && !spawnedAtMax){
            transform.localScale = Vector3.one * growthSpeed;
			spawnedAtMax = true;
		}
    }
}
