/*
 * Shows the locked target's name, level and HP on a UI Text, refreshing at most every 0.2 seconds:
 * FixedUpdate counts timer down and Update rebuilds the text once it reaches zero. Star-type
 * targets take a boss name chosen from root and BossScript.Star names, other targets use
 * Character3.enemyName and Character3.enemyLevel. The whole panel, the Text's parent, is hidden
 * when nothing is locked or the target sits under an "AsterismTarget" parent. While time is
 * stopped the text is emptied every frame.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class EnemyLevelHUD : MonoBehaviour
{

    float timer; // time to unload to

    bool isStar;

    int healthTotal;

    StringBuilder message = new StringBuilder(110);

    public GameObject enemyLevelObject;
    GameObject enemyLevelHUD;

    Transform currentTarget;

    Text enemyLevelText;

    StarScript starScript;

    EnemyScript enemyScript;

    string bossName = "";

    void Update()
    {
        if (Time.timeScale == 0 && enemyLevelText != null) // blin the text while game is paused
        {
            enemyLevelText.text = "";
        }

        // Refreshing needs timeScale above 0, and FixedUpdate does not run at timeScale 0, so the
        // label stays empty until play resumes.
        if (timer <= 0 && Time.timeScale > 0) // if not paused
        {
            timer = 0.2f; // resets the timer
            if (enemyLevelText == null) // sets the component to show what is inside the parenthesis under the parent
            {
                // enemyLevelObject must hold a Text and have a parent, which is used as the panel
                // to show or hide.
                enemyLevelText = enemyLevelObject.transform.GetComponent<Text>();
            }

            if (enemyLevelHUD == null) // sets the component to show what is inside the parenthesis under the parent
            {
                enemyLevelHUD = enemyLevelObject.transform.parent.gameObject;
            }

            if (Character3.currentTargetObject != null) // if there is some object locked, sets the name and level of it
            {
                if (Character3.currentTargetObject.transform.parent != null)
                {
                    if (Character3.currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                    {
                        enemyLevelHUD.SetActive(false);
                    }
                    else
                    {
                        enemyLevelHUD.SetActive(true);
                    }
                }

                if (Character3.currentTargetObject.transform.parent != null)
                {
                    // A parent named with "Star" but not "Fracture" is treated as a star; with no
                    // parent, isStar keeps its last value.
                    if (Character3.currentTargetObject.transform.parent.name.Contains("Star") && !Character3.currentTargetObject.transform.parent.name.Contains("Fracture"))
                    {
                        isStar = true;
                    }
                    else
                    {
                        isStar = false;
                    }
                }

                healthTotal = Character3.currentEnemyHealth;


                if (isStar)
                {
                    if (Character3.currentTargetObject.transform.root.name.Contains("Star"))
                    {
                        bossName = "Star";
                    }

                    if (Character3.currentTargetObject.transform.root.name.Contains("EnemyBody"))
                    {
                        bossName = Character3.enemyName;
                    }

                    if (Character3.currentTargetObject.transform.root.name.Contains("Major"))
                    {
                        bossName = "Canis Major";
                    }
                    if (Character3.currentTargetObject.transform.root.name.Contains("Minor"))
                    {
                        bossName = "Canis Minor";
                    }
                    // These checks come last, so a live BossScript.Star[0] overrides any name
                    // chosen from the target's own root; bossName also keeps its last value when
                    // nothing matches.
                    if (BossScript.Star.Count > 0 && BossScript.Star[0] != null)
                    {
                        if (BossScript.Star[0].transform.root.name.Contains("Vulpecula"))
                        {
                            bossName = "Vulpecula";
                        }
                        if (BossScript.Star[0].transform.root.name.Contains("Scutum"))
                        {
                            bossName = "Scutum";
                        }
                        if (BossScript.Star[0].transform.root.name.Contains("Orion"))
                        {
                            bossName = "Orion";
                        }
                        if (BossScript.Star[0].transform.root.name.Contains("Ashes"))
                        {
                            bossName = "Shadows";
                        }
                    }

                    message.Clear();
                    message.Append(bossName);
                    // A plain "Star" shows only its name; others get level and HP, for example
                    // "Canis Major Lv.5 | 1200 HP".
                    if (bossName != "Star")
                    {
                        message.Append(" Lv.");
                        // Stars inside an EnemyBody use StarScript.starLevel, all other boss stars
                        // use StarScript.bossLevel.
                        if (Character3.currentTargetObject.transform.root.name.Contains("EnemyBody"))
                        {
                            message.Append(StarScript.starLevel.ToString());
                        }
                        else
                        {
                            message.Append(StarScript.bossLevel.ToString());
                        }
                        
                        message.Append(" | ");
                        message.Append(healthTotal.ToString());
                        message.Append(" HP");
                    }
                    enemyLevelText.text = message.ToString();
                }
                else // if its an enemy
                {
                    // The same builder is cleared and reused for every refresh.
                    message.Clear();
                    message.Append(Character3.enemyName);
                    message.Append(" Lv.");
                    message.Append(Character3.enemyLevel.ToString());
                    message.Append(" | ");
                    message.Append(healthTotal.ToString());
                    message.Append(" HP");
                    enemyLevelText.text = message.ToString();
                }
            }
            else
            {
                // enemyLevelHUD has been found just above, so hiding works even on the first
                // refresh.
                enemyLevelHUD.SetActive(false);
            }


        }
    }

    void FixedUpdate()
    {
        // Stops at zero or just below, so Update refreshes on its next frame and reloads 0.2.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }
}
