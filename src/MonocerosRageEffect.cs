/*
 * Shows ObjectToAppear once, at Awake, when MonocerosMultiplier exceeds 1 or hitComboAmount
 * exceeds 50; otherwise hides it.
 */
using UnityEngine;

public class MonocerosRageEffect : MonoBehaviour
{
    public GameObject ObjectToAppear;
    
    private void Awake()
    {
        if (Character3.MonocerosMultiplier > 1 || Character3.hitComboAmount > 50)
        {
            ObjectToAppear.SetActive(true);
        }
        else
        {
            ObjectToAppear.SetActive(false);
        }
    }
}
