/*
 * Drives part of a Unity player character: choosing the enemy most in front of the main camera and
 * marking it, applying stat pickups, resetting run state, the Asterism strike sequences and what
 * happens to an enemy after a dodge. EnemyFaced is the shared targeting step: Asterism,
 * ClosestEnemy and CheckToTargetStar call it, and it writes enemyFaced, currentTargetObject and
 * magicMissileTarget. The pickup methods add to live stats and, unless called with isRetrieval,
 * also to extraEffectsToRetrieve, whose seven slots ResetPreviousExtraEffects clears. Dodge
 * handlers read EnemyDodged, may swap it through CheckToTargetStar, and set it to null when done.
 * Most spawns move a prefab first and then Instantiate it, so the copy appears at that pose.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Character3 : MonoBehaviour
{
    /// <summary>
    /// Scores each entry of enemyList by the dot product of the camera's forward vector and the
    /// normalized direction to that enemy, then picks the highest score. For example, an enemy
    /// straight ahead scores 1 and one 60 degrees off-axis scores 0.5, so the first is chosen;
    /// enemies behind the camera score below 0. Returns null when the list is empty, the winner is
    /// null, or the winner is no longer in enemyList.
    /// </summary>
    public GameObject EnemyFaced()
    {
        if (enemyList.Count > 0)
        {
            listOfEnemyDotProducts.Clear();
            newEnemyList.Clear();
            // Scoring runs over this copy, so each index in listOfEnemyDotProducts refers to the
            // same index in newEnemyList.
            newEnemyList = new List<GameObject>(enemyList);
            for (int i = 0; i < newEnemyList.Count; i++)
            {
                // Null entries get the lowest possible score, so the indices in
                // listOfEnemyDotProducts keep matching newEnemyList.
                if (newEnemyList.Count > 0 && newEnemyList[i] != null)
                {
                    // Ranges from -1 (directly behind) to 1 (dead ahead), so any live enemy always
                    // outranks a null entry's float.MinValue.
                    dotProduct = Vector3.Dot(Camera.main.transform.forward, (newEnemyList[i].transform.position - Camera.main.transform.position).normalized);
                    listOfEnemyDotProducts.Add(dotProduct);
                }
                else
                {
                    listOfEnemyDotProducts.Add(float.MinValue);
                }
            }
            // Reset on every call; set only once the winning object is confirmed to still be in
            // enemyList.
            found = false;
            if (newEnemyList.Count > 0)
            {
                if (listOfEnemyDotProducts.Count > 0)
                {
                    // A live enemy always outscores float.MinValue, so a null winner here means
                    // every entry was null.
                    if (newEnemyList[listOfEnemyDotProducts.IndexOf(listOfEnemyDotProducts.Max())] != null)
                    {
                        enemyFaced = newEnemyList[listOfEnemyDotProducts.IndexOf(listOfEnemyDotProducts.Max())];
                        // Fast path: the winner is still at the same index in enemyList; otherwise
                        // the loop below searches the whole list.
                        if (enemyList[listOfEnemyDotProducts.IndexOf(listOfEnemyDotProducts.Max())] == newEnemyList[listOfEnemyDotProducts.IndexOf(listOfEnemyDotProducts.Max())])
                        {
                            found = true;
                        }
                        else
                        {
                            for (int i = 0; i < enemyList.Count; i++)
                            {
                                if (enemyList[i] != null && enemyList[i] == newEnemyList[listOfEnemyDotProducts.IndexOf(listOfEnemyDotProducts.Max())])
                                {
                                    found = true;
                                    // Pushes i past the end to stop the loop after the first
                                    // match.
                                    i += enemyList.Count;
                                }
                            }
                        }
                        if (found)
                        {
                            if (currentTargetObject == null)
                            {
                                // The marker is created once and reused on later calls; it is only
                                // reparented, never recreated while it exists.
                                currentTargetObject = Instantiate(TargetObject);
                            }
                            if (currentTargetObject != null)
                            {
                                currentTargetObject.SetActive(true);
                                // The offset logic runs only once an earlier call has parented the
                                // marker at the bottom of this block, and only while its local
                                // position is not already zero.
                                if (currentTargetObject.transform.localPosition != Vector3.zero && currentTargetObject.transform.parent != null)
                                {
                                    // Large parents (scale above 2) whose root name has none of
                                    // the listed words get an offset scaled by that size. For
                                    // example, scale 4 puts the marker at toCenter*4 locally and
                                    // the missile aim at the enemy position plus toCenter*4.
                                    if (currentTargetObject.transform.parent.transform.localScale.x > 2f && !currentTargetObject.transform.root.name.Contains("Star")
                                       && !currentTargetObject.transform.root.name.Contains("Vulpecula") && !currentTargetObject.transform.root.name.Contains("Scutum")
                                       && !currentTargetObject.transform.root.name.Contains("Orion") && !currentTargetObject.transform.root.name.Contains("Ashes") &&
                                       !currentTargetObject.transform.root.name.Contains("EnemyBody"))
                                    {
                                        currentTargetObject.transform.localPosition = (Vector3.zero + (toCenter * currentTargetObject.transform.parent.transform.localScale.x));
                                        if (!enemyFaced.name.Contains("AsterismTarget"))
                                        {
                                            magicMissileTarget = (enemyFaced.transform.position + (toCenter * currentTargetObject.transform.parent.transform.localScale.x));
                                        }
                                        else
                                        {
                                            // Asterism targets take their aim from targetPosition
                                            // after AimTarget runs instead of from a fixed offset.
                                            AimTarget();
                                            magicMissileTarget = targetPosition;
                                        }
                                    }
                                    else if (!currentTargetObject.transform.root.name.Contains("Star") && !currentTargetObject.transform.root.name.Contains("Vulpecula")
                                             && !currentTargetObject.transform.root.name.Contains("Scutum") && !currentTargetObject.transform.root.name.Contains("Orion")
                                             && !currentTargetObject.transform.root.name.Contains("Ashes") && !currentTargetObject.transform.root.name.Contains("EnemyBody"))
                                    {
                                        // Small parents whose root name has none of the listed
                                        // words get the unscaled toCenter offset.
                                        currentTargetObject.transform.localPosition = (Vector3.zero + toCenter);
                                        if (!enemyFaced.name.Contains("AsterismTarget"))
                                        {
                                            magicMissileTarget = (enemyFaced.transform.position + toCenter);
                                        }
                                        else
                                        {
                                            AimTarget();
                                            magicMissileTarget = targetPosition;
                                        }
                                    }
                                    else
                                    {
                                        // Roots with any of the listed names keep the marker at
                                        // the enemy's pivot.
                                        currentTargetObject.transform.localPosition = (Vector3.zero);
                                        if (!enemyFaced.name.Contains("AsterismTarget") && !enemyFaced.transform.root.name.Contains("Star"))
                                        {
                                            magicMissileTarget = (enemyFaced.transform.position);
                                        }
                                        else
                                        {
                                            AimTarget();
                                            magicMissileTarget = targetPosition;
                                        }
                                    }
                                }
                            }

                            // Reparenting here is what the parent and local-position checks above
                            // read on the next call.
                            currentTargetObject.transform.parent = enemyFaced.transform;
                            // For Orion or Scutum the aim point is reset to the raw position,
                            // overriding any offset chosen above.
                            if (enemyFaced.name.Contains("Orion") || enemyFaced.name.Contains("Scutum"))
                            {
                                magicMissileTarget = enemyFaced.transform.position;
                            }
                        }

                        else
                        {
                            enemyFaced = null;
                        }
                        return enemyFaced;

                    }
                    else
                    {
                        // All tracked enemies are gone, so the list is emptied rather than
                        // rescored on every call.
                        enemyList.Clear();
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Ignores onScreen and returns whatever EnemyFaced picks.
    /// </summary>
    public GameObject ClosestEnemy(bool onScreen = false)
    {
        return EnemyFaced();
    }

    /// <summary>
    /// Spawns one copy of Sphere at the player's position, but only once enemyBarrierTimer has run
    /// out.
    /// </summary>
    public void ClosestEnemy2()
    {

        if (enemyBarrierTimer<=0)
        {

            Sphere.transform.position = transform.position;
            Instantiate(Sphere);
        }
    }
    /// <summary>
    /// Raises both current and maximum life by the same amount, so 80/100 plus 20 becomes 100/120;
    /// amounts of zero or less do nothing.
    /// </summary>
    private void NewDefaultHealth(int amount)
    {
        if (amount > 0)
        {
            playerLifeTotal += amount;
            playerMaxLife += amount;
            if (playerLifeTotal > playerMaxLife)
            {
                playerLifeTotal = playerMaxLife;
            }
            UpdateLifeBar();
        }
    }

    /// <summary>
    /// Same as NewDefaultHealth for magic: current and maximum rise together, and amounts of zero
    /// or less are ignored.
    /// </summary>
    private void NewDefaultMagic(int amount)
    {
        if (amount > 0)
        {
            playerMagicTotal += amount;
            playerMaxMagic += amount;
            if (playerMagicTotal > playerMaxMagic)
            {
                playerMagicTotal = playerMaxMagic;
            }
            UpdateMagicBar();
        }
    }

    /// <summary>
    /// While mounted on an enemy that has a star core, the change goes to that star's health
    /// instead of the player's life.
    /// </summary>
    private void ChangePlayerHealth(int amount)
    {
        if (EnemyMounted == null || enemyStar == null)
        {
            playerLifeTotal += amount;
        }
        else
        {
            enemyStar.ChangeStarHealthPoints(amount, 0);
        }
        // When the stored Difficulty exceeds 1, each call increments enemyLevel and writes that
        // value back as Difficulty.
        if (PlayerPrefs.GetInt("Difficulty") > 1)
        {
            enemyLevel++;
            PlayerPrefs.SetInt("Difficulty", enemyLevel);
        }
        UpdateLifeBar();
    }

    /// <summary>
    /// Adds to current and max life like NewDefaultHealth, and also records the gain in slot 0 so
    /// it can be reapplied later. Passing isRetrieval when reapplying stops slot 0 from counting
    /// the same gain twice, while extraLifePoints still grows.
    /// </summary>
    public void ExtraLifePoints(int amount, bool isRetrieval = false)
    {
        if (amount > 0)
        {
            audioSource.PlayOneShot(HorseshoeSound, 0.25f);
            playerLifeTotal += amount;
            playerMaxLife += amount;
            if (playerLifeTotal > playerMaxLife)
            {
                playerLifeTotal = playerMaxLife;
            }
            if (!isRetrieval)
            {
                extraEffectsToRetrieve[0] += amount;
            }
            extraLifePoints += amount;
            UpdateLifeBar();
        }
    }

    /// <summary>
    /// Magic version of ExtraLifePoints, recording into slot 1 unless isRetrieval is set.
    /// </summary>
    public void ExtraMagicPoints(int amount, bool isRetrieval = false)
    {
        if (amount > 0)
        {
            audioSource.PlayOneShot(HorseshoeSound, 0.25f);
            playerMagicTotal += amount;
            playerMaxMagic += amount;
            if (playerMagicTotal > playerMaxMagic)
            {
                playerMagicTotal = playerMaxMagic;
            }
            if (!isRetrieval)
            {
                extraEffectsToRetrieve[1] += amount;
            }
            extraMagicPoints += amount;
            UpdateMagicBar();
        }
    }

    /// <summary>
    /// Unlike the life and magic pickups there is no positive-amount check, so zero or negative
    /// amounts still play the sound and apply; slot 2 records the amount.
    /// </summary>
    public void ExtraEnergy(int amount, bool isRetrieval = false)
    {
        audioSource.PlayOneShot(HorseshoeSound, 0.25f);
        if (!isRetrieval)
        {
            extraEffectsToRetrieve[2] += amount;
        }
        extraEnergy += amount;
    }
    /// <summary>
    /// Records into slot 3 unless isRetrieval is set; extraDamage grows in both cases.
    /// </summary>
    public void ExtraDamage(int amount, bool isRetrieval = false)
    {
        audioSource.PlayOneShot(HorseshoeSound, 0.25f);
        if (!isRetrieval)
        {
            extraEffectsToRetrieve[3] += amount;
        }
        extraDamage += amount;
    }

    /// <summary>
    /// Records into slot 4 unless isRetrieval is set; extraAsterism is added to asterismLevel when
    /// Asterism computes its strike count.
    /// </summary>
    public void ExtraAsterism(int amount, bool isRetrieval = false)
    {
        audioSource.PlayOneShot(HorseshoeSound, 0.25f);
        if (!isRetrieval)
        {
            extraEffectsToRetrieve[4] += amount;
        }
        extraAsterism += amount;
    }

    /// <summary>
    /// Slot 5 is a flag set to 1 rather than a running total, so picking this up twice stores the
    /// same value.
    /// </summary>
    public void NoFrost()
    {
        audioSource.PlayOneShot(HorseshoeSound, 0.25f);
        hot = true;
        extraEffectsToRetrieve[5] = 1;
    }

    /// <summary>
    /// Records into slot 6 unless isRetrieval is set; shootingMoons grows in both cases.
    /// </summary>
    public void ExtraShootingMoon(int amount, bool isRetrieval = false)
    {
        audioSource.PlayOneShot(HorseshoeSound, 0.25f);
        if (!isRetrieval)
        {
            extraEffectsToRetrieve[6] += amount;
        }
        shootingMoons += amount;
    }
    /// <summary>
    /// Plays the out-of-magic sound and spawns the effect at the spell point, facing the same way.
    /// </summary>
    public void NoMagicLeft()
    {
        noMagicEffect = 1f;
        audioSource.PlayOneShot(noMagic);
        NoMagicLeftEffect.transform.position = spellPoint.transform.position;
        NoMagicLeftEffect.transform.forward = spellPoint.transform.forward;
        Instantiate(NoMagicLeftEffect);
    }

    /// <summary>
    /// Clears all seven slots (0 life, 1 magic, 2 energy, 3 damage, 4 asterism, 5 frost flag, 6
    /// shooting moons).
    /// </summary>
    public void ResetPreviousExtraEffects()
    {
        extraEffectsToRetrieve[0] = 0;
        extraEffectsToRetrieve[1] = 0;
        extraEffectsToRetrieve[2] = 0;
        extraEffectsToRetrieve[3] = 0;
        extraEffectsToRetrieve[4] = 0;
        extraEffectsToRetrieve[5] = 0;
        extraEffectsToRetrieve[6] = 0;
    }
    /// <summary>
    /// Drops this run's bonuses while keeping stored upgrades: extraDamage and shootingMoons come
    /// back from PlayerPrefs instead of zero. Maxima return to the defaults and current values are
    /// clamped, so 130/130 life with a default of 100 becomes 100/100.
    /// </summary>
    public void ResetCurrentExtras()
    {
        AsterismTriggered = false;
        isDoingAsterism = false;
        extraLifePoints = 0;
        extraMagicPoints = 0;
        extraEnergy = 0;
        extraDamage = PlayerPrefs.GetInt("Damage");
        shootingMoons = 0;
        if (PlayerPrefs.GetInt("ShootingMoons") > 0)
        {
            shootingMoons = PlayerPrefs.GetInt("ShootingMoons");
        }
        extraAsterism = 0;
        hot = false;
        playerMaxLife = defaultHealthTotal;
        playerMaxMagic = defaultMagicTotal;
        if (playerMagicTotal > playerMaxMagic)
        {
            playerMagicTotal = playerMaxMagic;
        }
        if (playerLifeTotal > playerMaxLife)
        {
            playerLifeTotal = playerMaxLife;
        }
        UpdateLifeBar();
        UpdateMagicBar();
    }

    /// <summary>
    /// Full run reset: clears recorded pickups, puts magic at 50, then calls ResetCurrentExtras,
    /// which clamps that 50 down if the default maximum is lower. It also clears boss, puzzle,
    /// combo and unlocked-move flags and reloads magicCostReduction and deflectAllProjectiles from
    /// PlayerPrefs.
    /// </summary>
    public void ResetExtras()
    {
        PlayerPrefs.SetInt("LastMiniGame", 0);
        bringMegalithsUp = false;
        checkOnAshes = false;
        shootingMoons = 0;
        if (PlayerPrefs.GetInt("ShootingMoons") > 0)
        {
            shootingMoons = PlayerPrefs.GetInt("ShootingMoons");
        }
        ResetPreviousExtraEffects();
        extrasRetrivalAvailable = false;
        playerMagicTotal = 50;
        ResetCurrentExtras();
        PlayerDefeatedCalled = false;
        DefeatedSound = false;
        enemyList.Clear();
        totalOfGiants = 0;
        ashesComeDown = false;
        monocerosKeys = 0;
        numberOfEffects = 0;
        AsterismCount = 0;
        comboMultiplier = 1;
        singularityTimer = 0;
        starblastTimer = 0;
 
        monocerosPuzzleShown = false;
        PlayerPrefs.SetInt("CanCreateExtraLife", 0);
        extraLife = 0;
        // Keeps the on-screen extra-life counter in step with the zeroed value.
        extraLifesCount.text = extraLife.ToString();
        PlayerPrefs.SetInt("ExtraLife", 0);
        storedDamage = 0;
        storedOrbitValue = 0;
        turretsValue = 0;
        magicCostReduction = PlayerPrefs.GetInt("MagicCostReduction");
        deflectAllProjectiles = PlayerPrefs.GetInt("DeflectShard");
        massEjectionGot = false;
        chargedBeamGot = false;
        wormholeGot = false;
        airDashGot = false;
        monocerosRageGot = false;
        monocerosSummonGot = false;
        starBlastGot = false;
        ExitPosition = Vector3.zero;
        hasCorruptedComet = false;
        Ashes.darkspike = false;
        Ashes.ashesGrow = false;
    }
    /// <summary>
    /// Performs one strike of the Asterism sequence per call by teleporting the player to the faced
    /// target. The strike limit is asterismLevel plus extraAsterism, so level 3 with 1 extra allows
    /// 4 counted strikes. A strike needs a target, a count below the limit and an expired
    /// AsterismAvailabilityTimer.
    /// </summary>
    public void Asterism()
    {
        AsterismStrikes = asterismLevel + extraAsterism;
        isDoingAsterism = true;
        ShoulderCamera = false;
        GameObject target = EnemyFaced();
        if (target != null && AsterismCount < AsterismStrikes && AsterismAvailabilityTimer <= 0)
        {
            // Strikes happen only when the target's position passes OnScreenChecker.
            if (OnScreenChecker(target.transform.position))
            {
                // The trail is created once and kept as a child of spellPoint; with a parent
                // argument Instantiate treats the prefab's position as local, hence the zero.
                if (newAsterismTrail == null)
                {
                    AsterismTrail.transform.position = Vector3.zero;
                    newAsterismTrail = Instantiate(AsterismTrail, spellPoint.transform);
                }

                if (AsterismCount < AsterismStrikes)
                {
                    if (accretionDisk)
                    {
                        megaHorn.SetActive(true);
                    }
                }
                else
                {
                    megaHorn.SetActive(false);
                    enemyOnAirTimer = 0.8f;
                }
                CastingEffect();
                // The player takes no damage for one second while striking.
                noDamageTimer = 1;
                if (notGrounded)
                {
                    Spawn(ShadowAir);
                }
                else
                {
                    Spawn(ShadowPose);
                }
                // Large targets are approached at a center offset scaled by their size; EnemyBody
                // roots are approached at the opposite, unscaled offset.
                if (target.transform.localScale.x > 2f && !target.name.Contains("AsterismTarget") && !target.transform.root.name.Contains("EnemyBody"))
                {
                    InstantDisplace(target.transform.position + (toCenter * target.transform.localScale.x));

                }
                else if (target.transform.root.name.Contains("EnemyBody"))
                {
                    InstantDisplace(target.transform.position - toCenter);
                }
                else
                {
                    InstantDisplace(target.transform.position);
                }
                if (TargetEffect != null && target != null)
                {
                    TargetEffect.transform.position = transform.position + toCenter;
                    Instantiate(TargetEffect);
                }

                if (grounded)
                {
                    anim.Play("Armature|AttackPose");
                }
                if (!grounded)
                {
                    anim.Play("Armature|AirAttack");
                }
                // Hits on AsterismTarget objects do not count toward the strike limit; every other
                // target adds one to AsterismCount.
                if (target.name.Contains("AsterismTarget"))
                {
                    AsterismTriggered = false;
                    if(target.transform.parent != null)
                    {
                        //Will create a safe platform to make player land on the right place so a slash will hit the core again
                        if (target.transform.root.name.Contains("AshesBossStage2"))
                        {
                            SafePlatform.transform.position = target.transform.position + new Vector3(0, -10, 0);
                            Instantiate(SafePlatform);
                        }
                    }
                }
                else
                {
                    AsterismCount++;
                }
                AsterismTimer = 0.15f;
                if (target != null && currentTargetObject != null)
                {
                    // Within 30 units while airborne, falling pauses briefly (vertical velocity
                    // zeroed for 0.2 s) so the player hangs next to the target.
                    if (!currentTargetObject.transform.parent.name.Contains("AsterismTarget"))
                    {
                        if (Vector3.Distance(transform.position, target.transform.position) < 30f && !grounded)
                        {
                            onAirTimer = 0.2f;
                            verticalVelocity = 0;
                        }
                    }
                }
                // A short slow-motion window follows each strike.
                slowMotionTimer = 0.2f;
            }
        }
        else
        {
            // Ends the current trigger; the whole sequence ends only when there is no target and
            // all strikes are spent.
            AsterismTriggered = false;
            AsterismTimer = 0f;
            if (target == null && AsterismCount >= AsterismStrikes)
            {
                isDoingAsterism = false;
            }
        }
        // When limitUnderHooves(1) holds and the sequence is over or has no target, safety
        // platforms spawn 10 units below the last grounded position and, except under an
        // AshesBossStage2 target, below the player, then movement stops and walking is blocked for
        // half a second.
        if (limitUnderHooves(1))
        {
            if (AsterismCount >= AsterismStrikes || target == null)
            {
                AsterismTrailDone = false;

                SafePlatform.transform.position = lastGroundedPosition2 + new Vector3(0, -10, 0);
                Instantiate(SafePlatform);

                if(target != null && target.transform.parent != null)
                {
                    if (!target.transform.root.name.Contains("AshesBossStage2"))
                    {
                        SafePlatform.transform.position = transform.position + new Vector3(0, -10, 0);
                        Instantiate(SafePlatform);
                    }

                }
                else
                {
                    SafePlatform.transform.position = transform.position + new Vector3(0, -10, 0);
                    Instantiate(SafePlatform);
                }

                moveVector = Vector3.zero;
                preventWalkTimer = 0.5f;
            }
        }
    }

    /// <summary>
    /// Alternative Asterism that strikes the first entry of CloseEnemyList with random slashes. It
    /// does not increment AsterismCount itself; it only ends the sequence once the count reaches
    /// the limit or the list is empty. AsterismTrailDone limits the trail to one per sequence.
    /// </summary>
    public void Asterism2()
    {
        AsterismStrikes = asterismLevel + extraAsterism;
        isDoingAsterism = true;
        ShoulderCamera = false;
        if (CloseEnemyList.Count > 0)
        {
            if (AsterismCount < AsterismStrikes)
            {

                CastingEffect();

                if (CloseEnemyList[0] != null)
                {

                    if (!AsterismTrailDone)
                    {
                        AsterismTrailDone = true;
                        AsterismTrail.transform.position = Vector3.zero;
                        Instantiate(AsterismTrail, spellPoint.transform);
                    }
                    if (notGrounded)
                    {
                        Spawn(ShadowAir);
                    }
                    else
                    {
                        Spawn(ShadowPose);
                    }
                    if (TargetEffect != null && CloseEnemyList.Count > 0 && CloseEnemyList[0] != null)
                    {
                        TargetEffect.transform.position = CloseEnemyList[0].transform.position + toCenter;
                        Instantiate(TargetEffect);
                    }
                    // Unlike Asterism, large targets here get the unscaled toCenter offset.
                    if (CloseEnemyList[0].transform.localScale.x > 2f)
                    {
                        InstantDisplace(CloseEnemyList[0].transform.position + toCenter);
                    }
                    else
                    {
                        InstantDisplace(CloseEnemyList[0].transform.position);
                    }
                    if (grounded)
                    {
                        anim.Play("Armature|AttackPose");
                    }
                    if (!grounded)
                    {
                        anim.Play("Armature|AirAttack");
                    }

                    // The integer overload excludes the upper bound, so this yields 1 to 5: 1–2
                    // pick Slash1, 3–4 Slash2 and only 5 picks Slash3.
                    int randomMove = Random.Range(1, 6);
                    if (randomMove == 1 || randomMove == 2)
                    {
                        // Each slash is called twice, or four times while eventHorizonActive is
                        // set.
                        Slash1();
                        Slash1();

                        if(eventHorizonActive)
                        {
                            Slash1();
                            Slash1();
                        }
                    }
                    if (randomMove == 3 || randomMove == 4)
                    {
                        Slash2();
                        Slash2();
                        if (eventHorizonActive)
                        {
                            Slash2();
                            Slash2();
                        }
                    }
                    if (randomMove == 5 || randomMove == 6)
                    {
                        Slash3();
                        Slash3();
                        if (eventHorizonActive)
                        {
                            Slash3();
                            Slash3();
                        }
                    }

                    if (notGrounded)
                    {
                        Spawn(ShadowAir);
                    }
                    else
                    {
                        Spawn(ShadowPose);
                    }
                }
                else
                {
                    // A null first entry forces the count to the limit so the next call ends the
                    // sequence.
                    AsterismCount = AsterismStrikes;
                }
            }
            else
            {
                AsterismTrailDone = false;
                AsterismTimer = 0f;
                isDoingAsterism = false;
            }
        }
        else
        {
            AsterismTrailDone = false;
            AsterismTimer = 0f;
            isDoingAsterism = false;
        }

    }

    /// <summary>
    /// Starts a dodge only inside the dash-strike window, when not already dodging, after the delay
    /// has expired, with both roulette screens hidden and time at normal speed, so it cannot fire
    /// during slow motion or pause.
    /// </summary>
    private void Dodge(GameObject enemyDodged)
    {
        if (dashStrikeTimer > 0 && !dodge && dodgeDelayTimer <= 0 && !RouletteScreen.activeInHierarchy && !RouletteScreen2.activeInHierarchy && Time.timeScale == 1)
        {
            // Grants one second of invulnerability and dodge lockout plus two seconds of slow
            // motion, leaves shadows at the dodged enemy and opens the roulette.
            dodgeDelayTimer = 1f;
            noDamageTimer = 1;
            dodge = true;
            slowMotionTimer = 2f;
            DodgeShadows.transform.position = enemyDodged.transform.position;
            DodgeShadows.transform.forward = transform.forward;
            DodgeShadowsObject = Instantiate(DodgeShadows);
            RouletteOn();
        }
    }

    /// <summary>
    /// Attaches an Itemfier to the dodged enemy, or, without an Itemfier or dodged enemy, bursts
    /// five MiniBlasts and a HelpArtifact at it. CheckToTargetStar may first replace EnemyDodged
    /// with the faced enemy.
    /// </summary>
    private void Itemfy(GameObject hereEnemy)
    {
        CheckToTargetStar();
        if (Itemfier != null && EnemyDodged != null)
        {
            // Roots without "Enemy" in the name may redirect the Itemfier to the star itself, or
            // to the parent of a target object.
            if (!hereEnemy.transform.root.name.Contains("Enemy"))
            {
                Itemfier.transform.position = Vector3.zero;
                if (EnemyDodged.name.Contains("Star"))
                {
                    hereEnemy = EnemyDodged;
                }
                else
                {
                    if (EnemyDodged.name.Contains("Target"))
                    {
                        if (EnemyDodged.transform.parent != null)
                        {
                            hereEnemy = EnemyDodged.transform.parent.gameObject;
                        }
                    }
                }
                // Each unlock is stored once in PlayerPrefs; the game pauses with Time.timeScale 0
                // while the Context message shows.
                if (PlayerPrefs.GetInt("MoonShield") < 1 && EnemyDodged.transform.root.name.Contains("AshesBossStage1"))
                {
                    PlayerPrefs.SetInt("MoonShield", 1);
                    context = "Comets Upgrade Achieved!\nComets will endure longer and be able to cast two beams";
                    Time.timeScale = 0f;
                    Instantiate(Context);
                }
                if (PlayerPrefs.GetInt("SpeedingStar") < 1 && EnemyDodged.transform.root.name.Contains("Vulpecula"))
                {
                    PlayerPrefs.SetInt("SpeedingStar", 1);
                    context = "Speeding Star Spell Achieved!\nCheck Accretion Disk's Moves on Pause Menu";
                    Time.timeScale = 0f;
                    Instantiate(Context);
                }

            }
            else
            {
                Itemfier.transform.position = toCenter;
            }
            // Parented instantiation treats the Itemfier's position as local, so zero means the
            // enemy's pivot and toCenter means its center.
            Instantiate(Itemfier, hereEnemy.transform);
        }
        else
        {
            MiniBlast.transform.position = hereEnemy.transform.position;
            Instantiate(MiniBlast);
            Instantiate(MiniBlast);
            Instantiate(MiniBlast);
            Instantiate(MiniBlast);
            Instantiate(MiniBlast);
            HelpArtifact.transform.position = hereEnemy.transform.position + toCenter;
            Instantiate(HelpArtifact);
        }

        EnemyDodged = null;
    }

    /// <summary>
    /// When Target differs from toThrow, the push point is 20 units from toThrow on the side away
    /// from Target. For example, with Target 50 units east, whereToGo is 20 units west of toThrow.
    /// When both are the same object, the player turns toward it and pushes from its own position.
    /// </summary>
    private void Throw(GameObject toThrow, GameObject Target)
    {
        CheckToTargetStar();
        Vector3 whereToGo;
        if (Target != toThrow)
        {
            Vector3 dir = (Target.transform.position - (toThrow.transform.position + toCenter)).normalized;
            whereToGo = toThrow.transform.position - dir * 20;
        }
        else
        {
            transform.forward = (toThrow.transform.position - transform.position).normalized;
            whereToGo = transform.position;
        }
        slowMotionTimer = 0.2f;
        PushSlash1(whereToGo);
        //Push Slash
        EnemyDodged = null;
    }

    /// <summary>
    /// Flings from the enemy's current position with a short slow-motion window, then clears
    /// EnemyDodged.
    /// </summary>
    private void FlingEnemy(GameObject toThrow)
    {
        CheckToTargetStar();
        Vector3 whereToGo = toThrow.transform.position;
        slowMotionTimer = 0.2f;
        RageFling(whereToGo);
        EnemyDodged = null;
    }
    //Creates a small explosion generated from a meteor cast
    private void Monocerotids()
    {
        if (EnemyDodged != null)
        {
            CheckToTargetStar();
            CastingEffect();
            Vector3 StarFallTarget = EnemyDodged.transform.position;
            StarFall.transform.position = StarFallTarget;
            Vector3 between = new Vector3();
            if (EnemyDodged != null)
            {
                between = (EnemyDodged.transform.position - StarFall.transform.position).normalized;
            }
            if (between != Vector3.zero)
            {
                StarFall.transform.forward = -(EnemyDodged.transform.position - StarFall.transform.position).normalized;
            }
            if (dodge)
            {
                SnapAshesToObject = Instantiate(StarFall);
            }
            else
            {
                Instantiate(StarFall);
            }
            EnemyDodged = null;
        }
    }
    /// <summary>
    /// Expects EnemyDodged to have an EnemyBody; detaches and destroys its core after flagging
    /// createStar.
    /// </summary>
    private void NeutralizeEnemyBody()
    {
        EnemyBody enemyBodyDodged = EnemyDodged.GetComponent<EnemyBody>();
        if (enemyBodyDodged.Core != null)
        {
            enemyBodyDodged.Core.transform.parent = null;
            enemyBodyDodged.createStar = true;
            Destroy(enemyBodyDodged.Core);
        }
    }

    /// <summary>
    /// Mounts the player on the dodged enemy if not already mounted: the enemy's AI is switched off
    /// and it is parented to the player 8 units up, facing the same way. Arms, core star and legs
    /// are cached; enemyStar is cleared when there is no core, so ChangePlayerHealth then falls
    /// back to the player's own life.
    /// </summary>
    private void NeutralizeEnemyControl()
    {
        if (EnemyMounted == null)
        {
            EnemyBody enemyBodyDodged = EnemyDodged.GetComponent<EnemyBody>();
            enemyBodyDodged.Controller.SetActive(false);
            EnemyMounted = EnemyDodged;
            EnemyDodged.transform.parent = transform;
            EnemyDodged.transform.position = transform.position + Vector3.up * 8;
            EnemyDodged.transform.forward = transform.forward;
            CharacterArmature = Neck.transform.parent.transform.parent.gameObject;
            CharacterArmature.transform.localPosition = Vector3.zero + toCenter;
            if (enemyBodyDodged.Arms != null)
            {
                equipMountedOnEnemy = enemyBodyDodged.Arms.GetComponent<Equip>();
            }
            if (enemyBodyDodged.Core != null)
            {
                enemyStar = enemyBodyDodged.Core.GetComponent<StarScript>();
            }
            else
            {
                enemyStar = null;
            }
            if (enemyBodyDodged.Legs != null)
            {
                enemyVehicle = enemyBodyDodged.Legs.GetComponent<Vehicle>();
            }
        }
    }

    /// <summary>
    /// Expects an EnemyBody on EnemyDodged and leaves the dismantling to it.
    /// </summary>
    private void NeutralizeEnemyEquipment()
    {
        EnemyBody enemyBodyDodged = EnemyDodged.GetComponent<EnemyBody>();
        enemyBodyDodged.DismantleEquip();
    }

    /// <summary>
    /// Destroys the legs and nulls every reference to them, including the AI controller's legs and
    /// vehicle, so later checks see them as gone.
    /// </summary>
    private void NeutralizeEnemyMovement()
    {
        EnemyBody enemyBodyDodged = EnemyDodged.GetComponent<EnemyBody>();
        if (enemyBodyDodged.Legs != null)
        {
            enemyBodyDodged.Legs.transform.parent = null;
            Destroy(enemyBodyDodged.Legs);
            enemyBodyDodged.Legs = null;
        }
        if (enemyBodyDodged.Controller != null)
        {
            AIController controllerBodyDodged = enemyBodyDodged.Controller.GetComponent<AIController>();
            controllerBodyDodged.legs = null;
            controllerBodyDodged.vehicle = null;
        }
    }

    /// <summary>
    /// Reverses NeutralizeEnemyControl: re-enables the enemy's AI and unparents it. The armature,
    /// vehicle, flight and animator resets run even when nothing was mounted.
    /// </summary>
    private void EnableControlsBack()
    {
        if (EnemyMounted != null)
        {
            EnemyBody enemyBodyDodged = EnemyMounted.GetComponent<EnemyBody>();
            enemyBodyDodged.Controller.SetActive(true);
            EnemyMounted.transform.parent = null;
            EnemyMounted = null;
        }
        if (CharacterArmature == null)
        {
            // Re-finds the armature two levels above Neck when it was never cached.
            CharacterArmature = Neck.transform.parent.transform.parent.gameObject;
        }
        CharacterArmature.transform.localPosition = Vector3.zero;
        enemyVehicle = null;
        canFly = false;
        anim.speed = 1;
        anim.enabled = true;
        controller.enabled = true;
    }

    private void CheckToTargetStar()
    {
        if (EnemyDodged != null)
        {
            if (EnemyDodged.transform.root.name.Contains("Vulpecula") || EnemyDodged.transform.root.name.Contains("AshesBossStage1")) //When the player points his spell directly to a comet, the game will check what enemy is near the comet
            {
                // May set EnemyDodged to null when nothing is faced, which callers must handle.
                EnemyDodged = EnemyFaced();
            }
        }
    }

    /// <summary>
    /// A second call while the rush window is still open also arms the ascension fling for one
    /// second; every call reopens the rush window and closes the dash window.
    /// </summary>
    private void SetRushDashTimers()
    {
        if (rushStrikeTimer > 0)
        {
            ascensionFlingTimer = 1f;
        }
        rushStrikeTimer = 1f;
        dashStrikeTimer = 0;
    }

    /// <summary>
    /// Throttled to once every half second by castingEffectTimer.
    /// </summary>
    private void CastingEffect()
    {
        if (castingEffectTimer <= 0)
        {
            castingEffectTimer = 0.5f;
            CastingEffect1.transform.position = spellPoint.transform.position + castingEffectOffset;
            CastingEffect1.transform.rotation = spellPoint.transform.rotation * Quaternion.Euler(-75, 0, 0);
            Instantiate(CastingEffect1);
            if (MonocerosMultiplier == 1)
            {
                // The red pulse and lightning show only when MonocerosMultiplier is 1 and either
                // build-up exceeds 10 or the combo exceeds 50.
                if (MonocerosBuildUp > 10 || hitComboAmount > 50)
                {
                    if (!moving && grounded)
                    {
                        // Instantiated as a child of the player, so the position is local;
                        // standing still on the ground uses redPulseDisplace instead of the pivot.
                        RedPulseEffect.transform.position = Vector3.zero + redPulseDisplace;
                        Instantiate(RedPulseEffect, transform);
                    }
                    else
                    {
                        RedPulseEffect.transform.position = Vector3.zero;
                        Instantiate(RedPulseEffect, transform);
                    }
                    LightningEffect.transform.position = transform.position;
                    Instantiate(LightningEffect);

                }
            }
        }
    }

    /// <summary>
    /// Spawns a copy of the given prefab at the player's position and facing.
    /// </summary>
    private void Spawn(GameObject Spawn)
    {
        Spawn.transform.position = transform.position;
        Spawn.transform.forward = transform.forward;
        Instantiate(Spawn);
    }

    public void HitHoofOnGround()
    {
        StepDust.transform.position = RightHoof.transform.position + transform.forward * 2f;
        Instantiate(StepDust);
        audioSource.PlayOneShot(hoofingGroundSound);
    }
    /// <summary>
    /// Snaps the player to buckChestSpot, turns it toward the chest on the horizontal plane only,
    /// then plays the buck sound and spawns shards and dust at the right hoof.
    /// </summary>
    public void Buck1()
    {
        ShakeCameraEffect();
        if (transform.position != buckChestSpot)
        {
            transform.position = buckChestSpot;
        }
        buckDirection = (chestToBuck.transform.position - transform.position).normalized;
        buckDirection.y = 0;
        if (transform.forward != buckDirection)
        {
            transform.forward = buckDirection;
        }
        audioSource.PlayOneShot(buck1Sound);
        chestShards.transform.position = RightHoof.transform.position;
        Instantiate(chestShards);
        StepDust.transform.position = RightHoof.transform.position;
        Instantiate(StepDust);
    }
}
