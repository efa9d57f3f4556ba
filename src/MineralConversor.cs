/*
 * Turns a mineral into a box or comet product. An object whose name contains "Mineral", and
 * neither "Conversor" nor "Puzzle", is taken only while no mineral is held and no spawned product
 * still exists. It is stripped of its interaction components and moved to MineralSpot. A later
 * trigger entry by an object named exactly "Infusion" converts it: the mineral's color name is
 * mapped to an index, which picks a prefab from CollectableBoxes or CometBoxes, and that copy and
 * an effect appear at SpawnerSpot while the mineral is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MineralConversor : MonoBehaviour
{        
    private GameObject Mineral;
    public GameObject MineralSpot;
    public GameObject SpawnerSpot;
    public GameObject MineralConvertedEffect;
    GameObject Product;
    public List<GameObject> CometBoxes = new List<GameObject>();
    public List<GameObject> CollectableBoxes = new List<GameObject>();
    List<string> ColorList = new List<string>();
    public bool convertMineralToBox;
    public bool convertMineralToComet;
    private int mineralNumber;
    private string mineralColor = "";
    /// <summary>
    /// Last product spawned; Unity reports a destroyed object as null, so a new mineral is accepted
    /// again once this copy is gone.
    /// </summary>
    GameObject Spawned;
    bool readyToConvert;

    void OnTriggerEnter(Collider col)
    {
        if (col.name.Contains("Mineral") && Mineral == null && Spawned == null && !col.name.Contains("Conversor") && !col.name.Contains("Puzzle"))
        {        
            Mineral = col.gameObject;
            RemoveMineralComponents();
            Mineral.transform.localPosition = MineralSpot.transform.position;
            readyToConvert = true;
        }

        if(col.name == "Infusion" && Mineral != null && readyToConvert)
        {            
            ConvertMineral();
        }
    }

    private void RemoveMineralComponents()
    {
        Destroy(Mineral.GetComponent<Collider>());
        Destroy(Mineral.GetComponent<Mineral>());
        Destroy(Mineral.GetComponent<Infusable>());
        Destroy(Mineral.GetComponent<InfuseToGrab>());
        Destroy(Mineral.GetComponent<GoToThePlayer>());
        // Expects the mineral to have at least eleven children, because the child at index 10 is
        // removed outright.
        Destroy(Mineral.transform.GetChild(10).gameObject);
    }

    private string GetMineralColor(GameObject Mineral)
    {
        GameObject ringMineral;        
        string ringMineralColor = "";
        for (int i = 0; i < Mineral.transform.childCount; i++)
        {
            ringMineral = Mineral.transform.GetChild(i).gameObject;
            // The color is the name of the first child active in the hierarchy and not named
            // "Activated"; if no child qualifies the result stays "".
            if (ringMineral.activeInHierarchy && ringMineralColor == "" && ringMineral.name != "Activated")
            {
                ringMineralColor = ringMineral.name;                
            }
            if (i > Mineral.transform.childCount || ringMineralColor != "")
            {
                break;
            }
        }
        return ringMineralColor;
    }

    private void SetColorList()
    {
        ColorList.Add(Mineral.transform.GetChild(1).name);//green
        ColorList.Add(Mineral.transform.GetChild(2).name);//aqua
        ColorList.Add(Mineral.transform.GetChild(3).name);//red
        ColorList.Add(Mineral.transform.GetChild(4).name);//white
        ColorList.Add(Mineral.transform.GetChild(5).name);//yellow
    }
    
    /// <summary>
    /// Maps a color name to its place among children 1 to 5, so a color equal to child 3's name
    /// gives index 2.
    /// </summary>
    private int GetNumberReferenceFromColor(string color)
    {
        SetColorList();
        return ColorList.IndexOf(color);
    }

    private void ConvertMineral()
    {
        readyToConvert = false;
        mineralColor = GetMineralColor(Mineral);
        mineralNumber = GetNumberReferenceFromColor(mineralColor);
        if (convertMineralToBox)
        {
            Product = CollectableBoxes[mineralNumber];
        }

        // When both flags are set, this assignment runs last, so the comet prefab wins.
        if (convertMineralToComet)
        {
            Product = CometBoxes[mineralNumber];
        }

        Product.transform.position = SpawnerSpot.transform.position;
        Spawned = Instantiate(Product);
        MineralConvertedEffect.transform.position = SpawnerSpot.transform.position;
        Instantiate(MineralConvertedEffect);
        Destroy(Mineral);
        Mineral = null;
    }
}
