/*
 * Reads the player's entries into four areas as groups of four and reacts when a group repeats the
 * previous one or counts straight up or down. Update turns the static flags into one area number
 * and fills the comparer slots c0-c3. On the very first cycle, the next four entries fill the
 * stored slots m0-m3. Each full comparer group is checked against the stored one: a repeat or
 * sequence spawns PatternBreakerObject copies, and a different group becomes the new stored one.
 * Everything pauses while Character3.TellingStory is set, leaving flags pending.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternBreaker : MonoBehaviour
{
    public static bool Area1Trigger;
    public static bool Area2Trigger;
    public static bool Area3Trigger;
    public static bool Area4Trigger;
    bool setMemory;
    bool storedMemoryFull;
    bool comparerMemoryFull;
    bool memoryCompared;

    int areaValue;
    int memorySlot;
    int comparerSlot;

    int c0;
    int c1;
    int c2;
    int c3;

    int m0;
    int m1;
    int m2;
    int m3;

    public GameObject PatternBreakerObject;

    List<int> ComparerList = new List<int>();

    private void Awake()
    {
        // Four placeholder entries so IsASequence can write by index.
        ComparerList.Add(0);
        ComparerList.Add(0);
        ComparerList.Add(0);
        ComparerList.Add(0);
    }

    private void Update()
    {
        if (Character3.TellingStory == false)
        {

            // Flags are read in order 1 to 4, so if several arrive on one frame only the last sets
            // areaValue and one entry is recorded.
            if (Area1Trigger == true)
            {
                Area1Trigger = false;
                areaValue = 1;
                setMemory = true;

            }
            if (Area2Trigger == true)
            {
                Area2Trigger = false;
                areaValue = 2;
                setMemory = true;

            }
            if (Area3Trigger == true)
            {
                Area3Trigger = false;
                areaValue = 3;
                setMemory = true;

            }
            if (Area4Trigger == true)
            {
                Area4Trigger = false;
                areaValue = 4;
                setMemory = true;

            }



            // Comparer slots fill first; clearing setMemory here keeps the same entry out of the
            // stored slots below.
            if (setMemory == true && comparerMemoryFull == false)
            {
                setMemory = false;

                if (comparerSlot == 0)
                {
                    c0 = areaValue;
                }

                if (comparerSlot == 1)
                {
                    c1 = areaValue;
                }

                if (comparerSlot == 2)
                {
                    c2 = areaValue;
                }

                if (comparerSlot == 3)
                {
                    c3 = areaValue;
                }

                comparerSlot++;
            }

            // The fourth comparer entry locks the comparer and requests a comparison.
            if (comparerSlot >= 4)
            {
                comparerSlot = 0;
                comparerMemoryFull = true;

                memoryCompared = false;
            }

            // Reached only while the comparer is locked and before the stored group was ever
            // filled, so entries five to eight seed m0-m3; storedMemoryFull is never cleared
            // afterward.
            if (setMemory == true && storedMemoryFull == false)
            {
                setMemory = false;

                if (memorySlot == 0)
                {
                    m0 = areaValue;
                }

                if (memorySlot == 1)
                {
                    m1 = areaValue;
                }

                if (memorySlot == 2)
                {
                    m2 = areaValue;
                }

                if (memorySlot == 3)
                {
                    m3 = areaValue;
                }

                memorySlot++;
            }

            if (memorySlot >= 4)
            {
                memorySlot = 0;
                storedMemoryFull = true;

            }

            // Runs once per full comparer group after the stored group exists; both branches below
            // unlock the comparer for the next four entries.
            if (storedMemoryFull == true && memoryCompared == false)
            {
                //If pattern is the same or a sequence
                if (c0 == m0 && c1 == m1 && c2 == m2 && c3 == m3 || IsASequence() == true)
                {
                    // Alternating groups such as 1,2,1,2 give a full break; 1,2,3,4 passes neither
                    // test and gives a single break.
                    if (c0 == c2 || c1 == c3)
                    {
                        FullBreak();
                    }
                    else
                    {
                        PatternBreak();
                    }

                    comparerMemoryFull = false;
                    memoryCompared = true;
                }

                //If pattern is different
                if (c0 != m0 || c1 != m1 || c2 != m2 || c3 != m3)
                {
                    // Also runs for a sequence that differs from the stored group, after the break
                    // above has read the old m1; the new group becomes the reference.
                    m0 = c0;
                    m1 = c1;
                    m2 = c2;
                    m3 = c3;

                    comparerMemoryFull = false;
                    memoryCompared = true;
                }
            }



        }

    }

    /// <summary>
    /// plusDown counts neighbours stepping down by one and minDown those stepping up; all three
    /// pairs must agree, so 4,3,2,1 gives plusDown 3 and 1,2,3,4 gives minDown 3, while 1,2,3,3
    /// reaches only 2 and fails.
    /// </summary>
    bool IsASequence()
    {
        bool isSequence = false;
        int plusDown = 0;
        int minDown = 0;

        ComparerList[0] = c0;
        ComparerList[1] = c1;
        ComparerList[2] = c2;
        ComparerList[3] = c3;

        for (int i = 0; i < ComparerList.Count; i++)
        {
            if (i + 1 < ComparerList.Count)
            {
                if (ComparerList[i] == ComparerList[i + 1] + 1)
                {
                    plusDown++;
                }
            }
            if (i - 1 >= 0)
            {
                if (ComparerList[i] == ComparerList[i - 1] + 1)
                {
                    minDown++;
                }
            }
        }

        if (plusDown > 2 || minDown > 2)
        {
            isSequence = true;
        }

        return isSequence;
    }
    void FullBreak()
    {
        // The referenced prefab is posed before each Instantiate, giving four copies around this
        // object at yaw 45, 135, -45 and -135.
        PatternBreakerObject.transform.position = this.transform.position;
        PatternBreakerObject.transform.rotation = Quaternion.Euler(0, 45, 0);
        Instantiate(PatternBreakerObject);

        PatternBreakerObject.transform.position = this.transform.position;
        PatternBreakerObject.transform.rotation = Quaternion.Euler(0, 135, 0);
        Instantiate(PatternBreakerObject);

        PatternBreakerObject.transform.position = this.transform.position;
        PatternBreakerObject.transform.rotation = Quaternion.Euler(0, -45, 0);
        Instantiate(PatternBreakerObject);

        PatternBreakerObject.transform.position = this.transform.position;
        PatternBreakerObject.transform.rotation = Quaternion.Euler(0, -135, 0);
        Instantiate(PatternBreakerObject);
    }

    void PatternBreak()
    {
        // Base yaw comes from m1, the second stored entry: 1 gives 180, 2 gives -90, 3 gives 0, 4
        // gives 90.
        if (m1 == 1)
        {
            PatternBreakerObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        if (m1 == 2)
        {
            PatternBreakerObject.transform.rotation = Quaternion.Euler(0, -90, 0);
        }
        if (m1 == 3)
        {
            PatternBreakerObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (m1 == 4)
        {
            PatternBreakerObject.transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        PatternBreakerObject.transform.position = this.transform.position;
        // Adds 45 degrees on top, so m1 = 2 ends at yaw -45.
        PatternBreakerObject.transform.rotation *= Quaternion.Euler(0, 45, 0);
        Instantiate(PatternBreakerObject);
    }
}
