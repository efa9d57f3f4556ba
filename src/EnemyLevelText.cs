using UnityEngine;

/// <summary>
/// Shows a two-digit enemy level by enabling one of ten digit children under a tens group and a
/// units group.
/// </summary>
public class EnemyLevelText : MonoBehaviour
{

    private int decimalPart; // 1 to 9 activate an element from an integer array
    private int unitPart;
    void Awake()
    {
        // Tens digit, e.g. level 47 gives (47 - 7) / 10 = 4; levels of 100 and above keep only the
        // last two digits.
        decimalPart = ((Character3.enemyLevel % 100) - (Character3.enemyLevel % 10)) / 10;
        unitPart = (Character3.enemyLevel % 10);

        // Each group needs ten children, one per digit, or GetChild throws.
        for (int i = 0; i < 10; i++) // disable the old one  at Start
        {
            transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < 10; i++) // disable the old one  at Start
        {
            transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
        }

        transform.GetChild(0).gameObject.SetActive(true); // activate the decimalPart GameObject under the EnemyLevelText
        transform.GetChild(0).transform.GetChild(decimalPart).gameObject.SetActive(true); // activate the child (integer number) under decimalPart
        transform.GetChild(1).transform.GetChild(unitPart).gameObject.SetActive(true);
    }

    void Update()
    {
        // Turned toward the camera each frame so the digits stay readable.
        transform.forward = (Camera.main.transform.position - transform.position).normalized;
    }
}
