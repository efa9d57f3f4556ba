/*
 * Hides the first ten children, or the first two for enemy walls, then rolls 0 to 9. A normal wall
 * shows that child, so it needs at least ten children. An enemy wall shows child 0 or 1 only on
 * rolls below 2, one time in five.
 */
using UnityEngine;

public class ScutumWall : MonoBehaviour
{
	private int variantCount = 10;
    private int ran;
    private GameObject objectToRemove;
    public bool enemy;

    private void Awake()
    {
        if (enemy)
        {
            variantCount = 2;
        }

        for (int i = 0; i < variantCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        ran = Random.Range(0, 10);

        if (enemy)
        {
            if (ran < 2)
            {
                transform.GetChild(ran).gameObject.SetActive(true);
            }
        }
        else
        {
            transform.GetChild(ran).gameObject.SetActive(true);
        }
    }
}
