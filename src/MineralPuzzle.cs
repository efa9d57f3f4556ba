/*
 * A pedestal puzzle whose number, read from PlayerPrefs key "Cliff", picks what it wants: numbers
 * 1 to 5 take minerals of one color, and 6 to 8 take moon artifacts. Progress is a count saved in
 * PlayerPrefs under the wanted color name. Awake rebuilds the scene from that count: a display
 * object on the stand, copies in the filled slots, and a weapon for each puzzle whose count has
 * reached Positions.Count. OnTriggerEnter places each matching object in the next free slot,
 * raises the saved count, and grants the reward once all slots are filled. CurrentMineral is the
 * working object the helper methods read, so it must be set before they are called.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MineralPuzzle : MonoBehaviour
{
    StringBuilder message = new StringBuilder(100);
    public int mineralColorNumber;
    GameObject CurrentMineral;
    GameObject WeaponToSpawn;
    private Vector3 mineralStandOffset = new Vector3(0, -3, 12);
    private string mineralColor = "";
    private string cometName = "";
    public List<GameObject> Positions = new List<GameObject>();
    public List<GameObject> MineralsBrought = new List<GameObject>();
    public List<GameObject> Weapons = new List<GameObject>();
    public List<GameObject> WeaponSpots = new List<GameObject>();
    public List<GameObject> NewEnemyList = new List<GameObject>();
    List<string> Puzzles = new List<string>();
    public GameObject MineralToBring;
    public GameObject Reward;
    bool rewardGaven;
    public GameObject NewEnemy;
    public GameObject Context;
    public GameObject Context2;
    int storyPart = 30;
    int XpAmount = 4000;

    void Awake()
    {
        Puzzles.Add("green");//0
        Puzzles.Add("aqua");//1
        Puzzles.Add("red");//2
        Puzzles.Add("white");//3
        Puzzles.Add("yellow");//4
        Puzzles.Add("MoonArtifactWhite");//5
        Puzzles.Add("MoonArtifactYellow");//6
        Puzzles.Add("MoonArtifactCorrupted");//7
        mineralColorNumber = PlayerPrefs.GetInt("Cliff");
        // A missing key reads as 0 and becomes 1; a stored 12 becomes 8.
        if(mineralColorNumber < 1)
        {
            mineralColorNumber = 1;
        }
        if (mineralColorNumber > 8)
        {
            mineralColorNumber = 8;
        }
        // For minerals, the child at index mineralColorNumber is switched on, and its name, read
        // back through GetMineralColor, becomes the PlayerPrefs key; number 3 activates child 3.
        if (mineralColorNumber < 6)
        {
            MineralToBring.transform.position = Vector3.zero;
            CurrentMineral = Instantiate(MineralToBring, transform);
            CurrentMineral.transform.localScale = Vector3.one;
            CurrentMineral.transform.localPosition = mineralStandOffset;
            SetMineralColor(true);
            mineralColor = GetMineralColor(CurrentMineral);
        } else 
        {
            // The moon numbers use fixed keys; cometName is only used in the player message.
            if (mineralColorNumber == 6)
            {
                mineralColor = "MoonArtifactWhite";
                cometName = "White";
            }
            if (mineralColorNumber == 7)
            {
                mineralColor = "MoonArtifactYellow";
                cometName = "Yellow";
            }
            if (mineralColorNumber == 8)
            {
                mineralColor = "MoonArtifactCorrupted";
                cometName = "Corrupted";
            }
            MineralToBring.transform.position = Vector3.zero;
            CurrentMineral = Instantiate(MineralToBring, transform);
            CurrentMineral.transform.localScale = Vector3.one;
            CurrentMineral.transform.localPosition = mineralStandOffset;            
        }
        // Runs on the display object for both kinds of puzzle.
        ImmobilizeComet();
        // Cleared before SetMineralsOnPosition reassigns it for each restored copy.
        CurrentMineral = null;
        if (PlayerPrefs.GetInt(mineralColor) > 0)
        {
            SetMineralsOnPosition();
        }
        SetWeaponsOnPosition();
    }

    void OnTriggerEnter(Collider col)
    {        
        // While a story is running, every trigger entry is ignored; the reward itself sets this
        // flag.
        if (Character3.TellingStory)
        {
            return;
        }
        if (mineralColorNumber < 6)
        {
            // A mineral counts only if the saved count is below the slot count, its first active
            // child's name contains the wanted color, and it is not the object accepted last.
            if (col.name.Contains("Mineral") && PlayerPrefs.GetInt(mineralColor) < Positions.Count && GetMineralColor(col.gameObject).Contains(mineralColor) && CurrentMineral != col.gameObject)
            {
                CurrentMineral = col.gameObject;
                AddMineralBroughtToPosition();
                SetMineralsBroughtPositionToZero();
            }

            // The player gets a prompt while slots are open; with 3 slots, 1 brought and a color
            // name of red, it reads "Requires 2 red Minerals". Game time stops while the Context
            // object is shown.
            if (col.tag == "Player" && Positions.Count > MineralsBrought.Count && PlayerPrefs.GetInt(mineralColor) < Positions.Count)
            {
                message.Clear();
                message.Append("Requires ");
                message.Append((Positions.Count - MineralsBrought.Count).ToString());
                message.Append(" ");
                message.Append(mineralColor);
                message.Append((Positions.Count - MineralsBrought.Count) > 1 ? " Minerals" : " Mineral");
                Character3.context = message.ToString();
                Time.timeScale = 0;
                Instantiate(Context);
                return;
            }
        }
        else
        {
            // Number 8 also needs the player to hold the corrupted comet; 6 and 7 accept without
            // it.
            if ((mineralColorNumber == 8 && Character3.hasCorruptedComet) || (mineralColorNumber != 8))
            {
                // Moons are matched by object name, such as a name containing "MoonArtifactYellow"
                // for number 7.
                if (col.name.Contains(mineralColor) && PlayerPrefs.GetInt(mineralColor) < Positions.Count && CurrentMineral != col.gameObject)
                {
                    CurrentMineral = col.gameObject;
                    AddCometBroughtToPosition();
                    SetMineralsBroughtPositionToZero();
                }
            }
            
            if (col.tag == "Player" && Positions.Count > MineralsBrought.Count && PlayerPrefs.GetInt(mineralColor) < Positions.Count)
            {
                message.Clear();
                message.Append("Requires ");
                message.Append((Positions.Count - MineralsBrought.Count).ToString());
                message.Append(" ");
                message.Append(cometName);
                // With one open slot for number 7 the prompt reads "Requires 1 Yellow Moon".
                message.Append((Positions.Count - MineralsBrought.Count) > 1 ? " Moons" : " Moon");
                Character3.context = message.ToString();
                Time.timeScale = 0;
                Instantiate(Context);
            }
        }
    }

    /// <summary>
    /// Returns the name of the first child that is active in the hierarchy and not named
    /// "Activated", or "" when none is.
    /// </summary>
    private string GetMineralColor(GameObject Mineral)
    {
        GameObject ringMineral;
        string ringMineralColor = "";
        for (int i = 0; i < Mineral.transform.childCount; i++)
        {
            ringMineral = Mineral.transform.GetChild(i).gameObject;            
            if (ringMineral.activeInHierarchy && ringMineralColor == "" && ringMineral.name != "Activated")
            {                
                ringMineralColor = ringMineral.name;             
                break;
            }
            if (i > Mineral.transform.childCount || ringMineralColor != "")
            {
                break;
            }
        }
            return ringMineralColor;
    }

    /// <summary>
    /// With setColor, activates the child at index mineralColorNumber. Without it, activates the
    /// first child whose name equals mineralColor, which is how restored minerals get their color
    /// once the key is known. Both paths first call DisableMinerals on CurrentMineral.
    /// </summary>
    private void SetMineralColor(bool setColor = false)
    {
        CurrentMineral.GetComponent<Mineral>().DisableMinerals();
        if (setColor)
        {
            CurrentMineral.transform.GetChild(mineralColorNumber).gameObject.SetActive(true);
        }
        else
        {
            GameObject ringMineral;
            for (int i = 0; i < CurrentMineral.transform.childCount; i++)
            {
                ringMineral = CurrentMineral.transform.GetChild(i).gameObject;
                if (ringMineral.name == mineralColor)
                {
                    ringMineral.SetActive(true);
                    break;
                }
                if (i > CurrentMineral.transform.childCount)
                {
                    return;
                }
            }
        }        
    }

    /// <summary>
    /// Strips CurrentMineral of its collider and interaction components and removes its child at
    /// index 10, so the object needs at least eleven children.
    /// </summary>
    private void ImmobilizeMineral()
    {
        Destroy(CurrentMineral.GetComponent<Collider>());
        Destroy(CurrentMineral.GetComponent<Mineral>());
        Destroy(CurrentMineral.GetComponent<Infusable>());
        Destroy(CurrentMineral.GetComponent<InfuseToGrab>());
        Destroy(CurrentMineral.GetComponent<GoToThePlayer>());
        Destroy(CurrentMineral.transform.GetChild(10).gameObject);
    }

    /// <summary>
    /// Used both for the display object at startup and for each brought comet. Unlike
    /// ImmobilizeMineral, it keeps the Mineral and Infusable components. For number 8 only the
    /// display, a child of the pedestal, is swapped for a weapon copy; a brought comet is kept.
    /// </summary>
    private void ImmobilizeComet()
    {
        if(mineralColorNumber == 8 && CurrentMineral.transform.parent == transform)
        {
            Character3.destroyMoon = true;
            CurrentMineral = Instantiate(Weapons[7]);
            Destroy(CurrentMineral.GetComponent<DestroyAfterSpawn>());
        }
        Destroy(CurrentMineral.GetComponent<Collider>());        
        Destroy(CurrentMineral.GetComponent<InfuseToGrab>());
        Destroy(CurrentMineral.GetComponent<GoToThePlayer>());
    }

    /// <summary>
    /// Accepts CurrentMineral into slot Positions[MineralsBrought.Count], so with two already
    /// brought it goes to slot 2. It is taken out of the player's hands, parented to the slot, and
    /// the saved count rises by one.
    /// </summary>
    private void AddMineralBroughtToPosition()
    {        
        if (MineralsBrought.Count < Positions.Count && !MineralsBrought.Contains(CurrentMineral))
        {
            ImmobilizeMineral();
            if(Character3.ItemPlayerCarry == CurrentMineral)
            {
                Character3.ItemPlayerCarry = null;
            }
            CurrentMineral.transform.parent = Positions[MineralsBrought.Count].transform;
            CurrentMineral.transform.localPosition = Vector3.zero;
            MineralsBrought.Add(CurrentMineral);
            CurrentMineral = null;
            PlayerPrefs.SetInt(mineralColor, PlayerPrefs.GetInt(mineralColor) + 1);
            // Either count reaching the slot total triggers the reward; RewardAfterGettingMinerals
            // itself blocks a second grant.
            if (PlayerPrefs.GetInt(mineralColor) >= Positions.Count || MineralsBrought.Count >= Positions.Count)
            {
                RewardAfterGettingMinerals();
            }
        }
    }

    /// <summary>
    /// Same steps as AddMineralBroughtToPosition, but immobilizes with ImmobilizeComet, which
    /// leaves the Mineral and Infusable components in place.
    /// </summary>
    private void AddCometBroughtToPosition()
    {
        if (MineralsBrought.Count < Positions.Count && !MineralsBrought.Contains(CurrentMineral))
        {
            ImmobilizeComet();
            if (Character3.ItemPlayerCarry == CurrentMineral)
            {
                Character3.ItemPlayerCarry = null;
            }
            CurrentMineral.transform.parent = Positions[MineralsBrought.Count].transform;
            CurrentMineral.transform.localPosition = Vector3.zero;
            MineralsBrought.Add(CurrentMineral);
            CurrentMineral = null;
            PlayerPrefs.SetInt(mineralColor, PlayerPrefs.GetInt(mineralColor) + 1);
            if (PlayerPrefs.GetInt(mineralColor) >= Positions.Count || MineralsBrought.Count >= Positions.Count)
            {
                RewardAfterGettingMinerals();
            }
        }
    }

    /// <summary>
    /// Snaps each brought object back to its slot's local origin after every accepted object;
    /// MineralsBrought[i] belongs to Positions[i], so Positions must be at least as long as the
    /// list.
    /// </summary>
    private void SetMineralsBroughtPositionToZero()
    {
        if (MineralsBrought.Count > 0)
        {
            for (int i = 0; i <= MineralsBrought.Count; i++)
            {                
                if(i >= MineralsBrought.Count)
                {
                    break;
                }                
                MineralsBrought[i].transform.localPosition = Vector3.zero;
                if (MineralsBrought[i].transform.parent != Positions[i])
                {
                    MineralsBrought[i].transform.parent = Positions[i].transform;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds saved progress: a saved count of 2 makes two copies of MineralToBring at the world
    /// positions of Positions[0] and Positions[1]. Setting the template's position before
    /// Instantiate makes each copy start there, unparented. The saved count must not exceed
    /// Positions.Count.
    /// </summary>
    private void SetMineralsOnPosition()
    {        
        for (int i = 0; i < PlayerPrefs.GetInt(mineralColor); i++)
        {
            MineralToBring.transform.localPosition = Positions[i].transform.position;
            CurrentMineral = Instantiate(MineralToBring);            
            if (!MineralsBrought.Contains(CurrentMineral))
            {
                MineralsBrought.Add(CurrentMineral);
            }
            // Moon puzzles skip recoloring but still go through ImmobilizeMineral.
            if (mineralColorNumber < 6)
            {
                SetMineralColor(false);
            }
            ImmobilizeMineral();
        }
    }

    /// <summary>
    /// WeaponSpots[i], Weapons[i] and the key Puzzles[i] belong together, so spot 0 shows the
    /// weapon of puzzle 1 once that key's count reaches Positions.Count. Puzzles has eight entries,
    /// so WeaponSpots may hold at most eight spots.
    /// </summary>
    private void SetWeaponsOnPosition()
    {
        for (int i = 0; i < WeaponSpots.Count; i++)
        {
            if (PlayerPrefs.GetInt(Puzzles[i]) >= Positions.Count)
            {
                WeaponToSpawn = Weapons[i];
                SpawnWeapon(WeaponToSpawn, WeaponSpots[i].transform.position);
            }
        }
    }

    /// <summary>
    /// Moves the template itself and then instantiates it, so the copy appears at spot.
    /// </summary>
    private void SpawnWeapon(GameObject weapon, Vector3 spot)
    {
        weapon.transform.position = spot;
        Instantiate(weapon);
    }

    private void RewardAfterGettingMinerals()
    {        
        // rewardGaven lives only on this instance; after a reload, the trigger checks that need
        // the saved count below the slot total keep a filled puzzle from rewarding again.
        if (!rewardGaven)
        {
            rewardGaven = true;

            // Above level 9 the text is "+Magic, +4000 XP", otherwise "+Magic", and the unlock
            // line is appended to either.
            if (Character3.HorizonLevel > 9)
            {
                message.Clear();
                message.Append("+Magic, +");
                message.Append(XpAmount.ToString());
                message.Append(" XP");
                Character3.context = message.ToString();
            }
            else
            {
                message.Clear();
                message.Append("+Magic");
                Character3.context = message.ToString();
                Character3.context = "+Magic";
            }

            Character3.context += "\nWeapon Unlocked! New Enemy Type Released!";
            Time.timeScale = 0;
            Instantiate(Context);
            Reward.transform.position = Character3.playerPosition;
            Instantiate(Reward);
            // This local hides the NewEnemy field. Enemy, weapon and spot are all picked by the
            // number minus one, so number 6 uses index 5.
            GameObject NewEnemy = NewEnemyList[(mineralColorNumber- 1)];
            NewEnemy.transform.position = transform.parent.transform.position;
            Instantiate(NewEnemy);
            SpawnWeapon(Weapons[mineralColorNumber- 1],WeaponSpots[mineralColorNumber - 1].transform.position);
            // storyPart starts at 30, so finishing puzzle 3 stores 33 under "StoryPart".
            storyPart += mineralColorNumber;
            PlayerPrefs.SetInt("StoryPart", storyPart);
            // Setting TellingStory makes OnTriggerEnter ignore further entries while Context2
            // runs.
            Character3.TellingStory = true;
            Instantiate(Context2);
        }
    }
}
