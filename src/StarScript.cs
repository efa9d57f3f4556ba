/*
 * Runs one star target, either a boss star or a star carried by an ordinary enemy body, and drives
 * its life, visibility, hit reactions and destruction through static state shared with Character3
 * and BossScript. Awake picks one of four star kinds from the "RuinTrial" preference, sets the
 * level and material, computes life points and registers the star in BossScript.Star. FixedUpdate
 * then keeps the star in sync each physics step: it shows or hides it, toggles its collider while
 * carried, applies singularity damage and checks for destruction. The collision callbacks map
 * attack object names to TakeDamage calls, which scale the hit, update combo and experience, and
 * then lower life through ChangeStarHealthPoints. StarDestroyed removes the star from the shared
 * lists and destroys it, while damageTimer limits how often area and contact damage can land.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StarScript : MonoBehaviour {

    /// <summary>
    /// Set back to true on each OnTriggerStay, then cleared for that call when a parentless
    /// MoonBreakerGreen clone touches the star, so that contact skips its AreaDamage.
    /// </summary>
    private bool causeAreaDamage = true;

    /// <summary>
    /// Awake overwrites all four flags from "RuinTrial", so whatever the inspector holds, exactly
    /// one of them ends up true: above 4 gives phoenix, 4 gives scutum, 3 gives hercules and below
    /// 3 gives vulpecula.
    /// </summary>
    public bool vulpeculaStar;
    public bool scutumStar;
    public bool herculesStar;
    public bool phoenixStar;
    /// <summary>
    /// Set only in StarDestroyed. It stops DestroyCheck from destroying the star a second time and
    /// keeps a dying star out of the shared lists and away from the hit sound.
    /// </summary>
    bool destroyCalled;

    /// <summary>
    /// Life is this base times level. For example, level 35 gives 3500 points, which Awake caps at
    /// 3000 for a scutum star when no Challenge is active.
    /// </summary>
    private int bossLifeBase = 100;
    public int starLifePoints;

    /// <summary>
    /// Works with flashTime to time the white hit flash, which FlashColor starts by setting
    /// flashTime to 0.
    /// </summary>
    bool Flash;
    /// <summary>
    /// Reach of singularity damage for each singularity tier, so tier 3 reaches 90 units from the
    /// player.
    /// </summary>
    private int singularityBaseSize = 30;
    bool starToItem;

    bool preventHide;

    private float flashTime = 0.1f;
    private float flashTimeBase = 0.1f;

    /// <summary>
    /// Static, so it is shared by every star, and each Awake overwrites it with its own kind's
    /// value.
    /// </summary>
    public static int bossLevel;

    public static int starLevel;

    /// <summary>
    /// Per-instance level that sets life in Awake and is compared with Character3.HorizonLevel for
    /// the damage bonus in TakeDamage.
    /// </summary>
    private int level;

    bool isAshesLastStage;

    /// <summary>
    /// True when the root name contains none of Vulpecula, Scutum, Orion or Ashes. Such stars stay
    /// visible while BossScript.HiddenStar is set, die when they fall below y -100, and pass hit
    /// reactions to their EnemyBody.
    /// </summary>
    bool notABoss;

    int experienceAmount;

    private int currentSingularity;

    float damageTimer;
    float soundTimer;

    Vector3 randomVector;

    public GameObject MiniBlast;

    public GameObject Energy;
    public GameObject EnergyBig;
    public GameObject BlueTargetParticle;

    public GameObject Context;

    public GameObject Glow;

    public GameObject blueTarget;

    /// <summary>
    /// Set by an Itemfier contact in OnTriggerStay. While starToItem is true and this is still
    /// null, FixedUpdate calls ItemFied on every step.
    /// </summary>
    GameObject itemfier;

    public GameObject DamageEffect;

    public GameObject DestroyEffect;

    public GameObject starBody;
    public GameObject SealArtifact;

    public Material WhiteMaterial;
    public Material BlackMaterial;
    public Material RedMaterial;
    public Material GreenMaterial;
    public Material BlueMaterial;

    private Material StarMaterial;

    public AudioClip StarHitSound;

    private AudioSource audioSource;

    private Collider starCollider;

    private EnemyBody enemyBodyscript;

    // Use this for initialization
    void Awake () {

        audioSource = GetComponent<AudioSource>();

        // These four checks cover every integer value of "RuinTrial" without overlap, so exactly
        // one star kind is chosen.
        if(PlayerPrefs.GetInt("RuinTrial") > 4){

            vulpeculaStar = false;
            scutumStar = false;
            herculesStar = false;
            phoenixStar = true;
    
        }

        if(PlayerPrefs.GetInt("RuinTrial") == 4){

            vulpeculaStar = false;
            scutumStar = true;
            herculesStar = false;
            phoenixStar = false;
    
        }

        if(PlayerPrefs.GetInt("RuinTrial") == 3){

            vulpeculaStar = false;
            scutumStar = false;
            herculesStar = true;
            phoenixStar = false;
    
        }

        if(PlayerPrefs.GetInt("RuinTrial") < 3){

            vulpeculaStar = true;
            scutumStar = false;
            herculesStar = false;
            phoenixStar = false;
    
        }        

        // The kind decides the boss level and the base material. Scutum and phoenix both use the
        // blue material.
        if (vulpeculaStar)
        {

            bossLevel = 20;
            StarMaterial = GreenMaterial;
        }

        if (scutumStar)
        {

            bossLevel = 35;
            StarMaterial = BlueMaterial;

        }

        if (herculesStar)
        {

            bossLevel = 50;
            StarMaterial = RedMaterial;

        }

        if (phoenixStar)
        {

            bossLevel = 75;
            StarMaterial = BlueMaterial;

        }

        // With a Challenge active, the boss is lifted to 8 above the player's HorizonLevel once
        // the player has caught up that far. For example, a bossLevel of 20 with HorizonLevel 28
        // becomes 36, while HorizonLevel 25 leaves it at 20.
        if(PlayerPrefs.GetInt("Challenge") > 0 && bossLevel + 8 <= Character3.HorizonLevel){
            bossLevel = Character3.HorizonLevel + 8;
        }

        starLevel = 35;

        level = starLevel;

        // A "Difficulty" above 1 raises both this star's level and the shared starLevel to that
        // value.
        if(PlayerPrefs.GetInt("Difficulty") > 1 && level < PlayerPrefs.GetInt("Difficulty")){

            level = PlayerPrefs.GetInt("Difficulty");
            starLevel = level;

        }

        // Has to run before life is computed, so that a boss uses bossLevel here; a vulpecula boss
        // then gets 20 × 100 = 2000 life.
        CheckToSetBossLevel();

        starLifePoints = bossLifeBase * level;

        if (scutumStar && starLifePoints > 3000 && PlayerPrefs.GetInt("Challenge") == 0)
        {
            starLifePoints = 3000;
        }

        if (herculesStar && starLifePoints > 2000 && PlayerPrefs.GetInt("Challenge") == 0)
        {
            starLifePoints = 2000;
        }

        // Keeps life at least 1, so a star with a zero level still needs a hit before it is
        // destroyed.
        if(starLifePoints < 1){
            starLifePoints = 1;
        }

        // Only a parented star that is not being carried is added to BossScript.Star, and adding
        // it clears BossScript.countingStars.
        if(!BossScript.Star.Contains(this.gameObject) && !destroyCalled && Character3.ItemPlayerCarry != this.gameObject && this.transform.parent != null){
            BossScript.Star.Add(this.gameObject);
            BossScript.countingStars = false;
        }

        // The Ashes stage 4 star is visible from the start and is handled by the pinning and
        // re-registering code in FixedUpdate.
        if (transform.root.name.Contains("AshesBossStage4"))
        {
            isAshesLastStage = true;
            ShowStar();
        }
        
        notABoss = !transform.root.name.Contains("Vulpecula") && !transform.root.name.Contains("Scutum") && !transform.root.name.Contains("Orion") && !transform.root.name.Contains("Ashes");

        // Stored so that ChangeStarHealthPoints can play the enemy's reaction to a hit.
        if(notABoss)
            enemyBodyscript = transform.root.GetComponent<EnemyBody>();
    }

    void FixedUpdate () {

        // Runs on every step because a bossLevel or "Difficulty" change made by another star or by
        // the settings has to reach this star's level too.
        CheckToSetBossLevel();

        if(isAshesLastStage){

            // The last-stage star is pinned to its parent's origin and re-registered every step until
            // it is being destroyed, so it can't drift away or drop out of the boss and target lists.
            if(transform.position != Vector3.zero){
                transform.localPosition = Vector3.zero;
            }

            if(!BossScript.Star.Contains(this.gameObject) && !destroyCalled && Character3.ItemPlayerCarry != this.gameObject && this.transform.parent != null){
                BossScript.Star.Add(this.gameObject);
            }

            // Joins the enemy list only once Character3.enemyBarrierTimer has run out.
            if (!Character3.enemyList.Contains(this.gameObject) && !destroyCalled && Character3.ItemPlayerCarry != this.gameObject && Character3.enemyBarrierTimer <= 0)
            {
                Character3.enemyList.Add(this.gameObject);
            }

        }

        // While the player carries the star it leaves the enemy list and its collider is turned
        // off. On the first carried step the collider is only cached, so it is disabled from the
        // next step onward.
        if(Character3.ItemPlayerCarry == this.gameObject){

            if(starCollider == null){

                starCollider = GetComponent<Collider>();

            }else{

                starCollider.enabled = false;

            }

            if (Character3.enemyList.Contains(this.gameObject))
            {
                Character3.enemyList.Remove(this.gameObject);
            }

             
        }else{

            if(starCollider == null){

                GetComponent<Collider>();

            }else{

                // Turns the collider back on after carrying ends, but only once it has been
                // cached.
                starCollider.enabled = true;

            }

        }

        // When the player's current target is a direct child of this star under the same root, and
        // the star has more than one child, the shared enemy health value shows this star's life.
        if(Character3.currentTargetObject!= null && Character3.currentTargetObject.transform.parent != null && Character3.currentTargetObject.transform.parent == this.gameObject.transform && Character3.currentTargetObject.transform.root == transform.root && transform.childCount > 1){

            Character3.currentEnemyHealth = starLifePoints;

        }

        // The damage cooldown counts down in scaled time, while the flash below counts in unscaled
        // time, so a flash still ends when ItemFied sets timeScale to 0.
        if (damageTimer > 0)
        {
            damageTimer -= Time.deltaTime;
        }

        if(flashTime < flashTimeBase && !Flash){
            flashTime += Time.unscaledDeltaTime;
        }

         // Once flashTime reaches 0.1 s, this branch and the next one both run in the same step:
         // Flash turns on and off again, and the base material comes back unless the boss star is
         // hidden.
         if(flashTime >= flashTimeBase && !Flash){
            Flash = true;
        }

        if(flashTime >= flashTimeBase && Flash){
            
            Flash = false;

            if(!BossScript.HiddenStar){
                ResetColor();
            }
        }

        if(soundTimer > 0){

            soundTimer -= Time.deltaTime;
            
        }

        // The star shows while BossScript.HiddenStar is false, and a non-boss star shows
        // regardless of that flag. Anything under a Remodel4 root goes to HideStar, which has its
        // own exceptions.
        if (!BossScript.HiddenStar && !transform.root.name.Contains("Remodel4"))
        {
            ShowStar();
        }
        else if (notABoss && !transform.root.name.Contains("Remodel4"))
        {
            ShowStar();
        }else{
            HideStar();
        }

        // Dodging this star's child, or any enemy under a Vulpecula or AshesBossStage1 root, sets
        // preventHide, and nothing in this class clears it again.
        if(Character3.EnemyDodged != null){

            if(Character3.EnemyDodged.transform.parent == this.gameObject.transform || Character3.EnemyDodged.transform.root.name.Contains("Vulpecula") || Character3.EnemyDodged.transform.root.name.Contains("AshesBossStage1")){
                preventHide = true;
                ShowStar();
            }

        }

        // While the star is being turned into an item it stays visible, and ItemFied keeps running
        // on each step until itemfier is set.
        if(starToItem){

            preventHide = true;
            ShowStar();

            if(itemfier == null){
                ItemFied();
            }

        }

        // The tier depends on moons: fewer than 2 gives 1, exactly 2 gives 2, and more than 2 or
        // an active event horizon gives 3. With 3 moons, any star within 90 units takes 2+3 = 5
        // base area damage.
        if(Character3.singularityTimer > 0){

            if(Character3.numberOfMoons < 2 && !Character3.eventHorizonValue){
                currentSingularity = 1;
            }
            
            if(Character3.numberOfMoons > 1 && Character3.numberOfMoons < 3 && !Character3.eventHorizonValue){
                currentSingularity = 2;
            }
            
            if(Character3.numberOfMoons > 2 || Character3.eventHorizonValue){
                currentSingularity = 3;
            }

            if(Vector3.Distance(this.transform.position, Character3.playerPosition) <= singularityBaseSize*currentSingularity){
                SingularityDamage();
            }
        }

    // A parented star is made immovable on every step and shows its blue target, while an
    // unparented star hides the target.
    if(this.transform.parent != null){
                    MakeImovable();
                    if(blueTarget != null){
                        blueTarget.SetActive(true);
                    }
                }else{

                    if(blueTarget != null){
                        blueTarget.SetActive(false);
                    }

                }

        // Checking here on every step catches life lost from any source, as well as a non-boss
        // star falling below -100.
        DestroyCheck();

    }

    /// <summary>
    /// A boss always takes bossLevel. Other stars can only be raised to the "Difficulty" value and
    /// are never lowered.
    /// </summary>
    void CheckToSetBossLevel(){

        if(IsABoss()){
            level = bossLevel;
        }else{
            if(PlayerPrefs.GetInt("Difficulty") > 1 && level < PlayerPrefs.GetInt("Difficulty")){

                level = PlayerPrefs.GetInt("Difficulty");
                starLevel = level;

            }
        }

    }

    /// <summary>
    /// Decided by the root name alone: a star counts as a boss unless its root name contains
    /// "EnemyBody" or "Star". This test differs from the one behind notABoss.
    /// </summary>
    bool IsABoss(){

        return !this.gameObject.transform.root.name.Contains("EnemyBody") && !this.gameObject.transform.root.name.Contains("Star");
    }

    /// <summary>
    /// Removes the components that let the star be infused or grabbed, and hides its glow.
    /// FixedUpdate calls this on every step while the star has a parent.
    /// </summary>
    public void MakeImovable(){
        
        Destroy(GetComponent<Infusable>());
        Destroy(GetComponent<InfuseToGrab>());

        if(Glow != null){
            Glow.SetActive(false);
        }
        
    }

    /// <summary>
    /// Base damage is 2 plus the singularity tier, so 3 to 5 before distance falloff is applied in
    /// AreaDamage.
    /// </summary>
    public void SingularityDamage(){

        int damage = 2+currentSingularity;

        AreaDamage(damage);

        if(herculesStar){
            AreaDamage(damage+1);
        }

    }

    /// <summary>
    /// Damage falls off with distance as base × 100 / distance. The distance is floored at 10 and
    /// the result cannot drop below the base. For example, base 5 at 4 units counts as distance 10
    /// and gives 50, while base 5 at 200 units gives 2, which is raised to 5. Each successful call
    /// starts a 0.2 s cooldown.
    /// </summary>
    public void AreaDamage(int damageBase = 1){
        if(damageTimer <= 0){

            float distance = Vector3.Distance(this.transform.position, Character3.playerPosition);

        if(distance <= 10){
            distance = 10;
        }

        int damage = (int)(damageBase*100/distance);
        if(damage < damageBase){
            damage = damageBase;
        }

        // Stars under a Remodel4 root take no damage here, but the cooldown below is still
        // started.
        if (!transform.root.name.Contains("Remodel4"))
        {
            TakeDamage(damage);
        }

        damageTimer = 0.2f;

        if(Character3.singularityTimer > 0 && Character3.ItemPlayerCarry != this.gameObject){

            Energy.transform.position = this.transform.position;
            Instantiate(Energy);

            damageTimer = 0.2f;
            Character3.enemyOnAirTimer = 0.2f;

            }
        }

    }

    /// <summary>
    /// A hit only counts when the star is visible or exempt from hiding, no eyecatcher or story is
    /// running, the star isn't being carried and it has a parent. The mode is passed on to
    /// ChangeStarHealthPoints to choose the enemy's reaction.
    /// </summary>
    public void TakeDamage(int damage, int mode = 1){

        if (isAshesLastStage || !BossScript.HiddenStar || starToItem || notABoss)
        {

            if (CameraFollow3.EyecatcherTimer <= 0 && !Character3.TellingStory && Character3.ItemPlayerCarry != this.gameObject && this.transform.parent != null)
            {

                // A hercules boss ignores hits, including their combo count and effects, until the
                // player's hit combo has reached 50. Non-boss hercules stars are always affected.
                if ((herculesStar && Character3.hitComboAmount >= 50) || (!herculesStar || notABoss))
                {

                    FlashColor();

                    CameraFollow3.cameraShakeTimer = 0.2f;

                    if (Vector3.Distance(this.transform.position, Character3.playerPosition) < 20)
                    {
                        Character3.enemyOnAirTimer = 0.8f;
                    }

                    if (StarHitSound != null && !destroyCalled && soundTimer <= 0)
                    {
                        audioSource.PlayOneShot(StarHitSound, 1.5f);

                        soundTimer = 0.2f;
                    }

                    // The integer overload of Random.Range excludes its upper bound, so each axis
                    // of the offset lies between -10 and 9.
                    randomVector.x = Random.Range(-10, 10);
                    randomVector.y = Random.Range(-10, 10);
                    randomVector.z = Random.Range(-10, 10);

                    if (herculesStar)
                    {
                        // The prefab reference is moved first, so the clone made by Instantiate
                        // appears at the star's position plus the offset.
                        EnergyBig.transform.position = this.transform.position + randomVector;
                        Instantiate(EnergyBig);   
                    }
                    else
                    {
                        Energy.transform.position = this.transform.position + randomVector;
                        Instantiate(Energy);
                    }


                    // The combo count rises before experience is worked out. For example, combo
                    // 2150 gives 4 × 2150 / 1000 = 8 in integer math; the remainder 150 adds 2 to
                    // make 10; 2 moons and 0 extra damage make 12; and a multiplier of 3 awards
                    // 36.
                    if (!isAshesLastStage)
                    {

                        Character3.hitComboAmount++;

                        experienceAmount = 1;

                        if (Character3.hitComboAmount >= 1000)
                        {
                            experienceAmount = 4 * Character3.hitComboAmount / 1000;
                        }

                        if (Character3.hitComboAmount % 1000 > 10)
                        {
                            experienceAmount++;
                        }

                        if (Character3.hitComboAmount % 1000 > 100)
                        {
                            experienceAmount++;
                        }

                        if (Character3.hitComboAmount % 1000 > 1000)
                        {
                            experienceAmount++;
                        }

                        experienceAmount += Character3.numberOfMoons + Character3.extraDamage;
                        Character3.experiencePoints += experienceAmount * Character3.comboMultiplier;

                    }

                    // Reset after use, so the value never carries over from one hit to the next.
                    experienceAmount = 0;

                    Character3.shakeHitPainel = true;
                    Character3.comboTimer = 4f + Character3.extraComboScreenTimer;

                    DamageEffect.transform.position = this.transform.position;
                    Instantiate(DamageEffect);


                    // Damage is scaled in a fixed order. For example, a base of 4 with a combo
                    // multiplier of 2 and a combo above 50 becomes 6, Monoceros ×1 keeps it at 6,
                    // extra damage 1 plus 2 moons plus a level gap of 40 - 35 = 5 makes 14, and
                    // BinaryStar doubles it to 28.
                    if (damage > 0)
                    {

                        if (Character3.comboMultiplier > 1 && Character3.hitComboAmount > 50)
                        {
                            damage += Character3.comboMultiplier;
                        }

                        damage *= Character3.MonocerosMultiplier;

                        if (Character3.HorizonLevel > level)
                        {
                            damage += Character3.extraDamage + Character3.numberOfMoons + (Character3.HorizonLevel - level);

                            if (PlayerPrefs.GetInt("BinaryStar") > 0)
                            {
                                damage *= 2;
                            }

                            ChangeStarHealthPoints(-damage, mode);

                        }
                        else
                        {
                            damage += Character3.extraDamage + Character3.numberOfMoons;

                            if (PlayerPrefs.GetInt("BinaryStar") > 0)
                            {
                                damage *= 2;
                            }

                            ChangeStarHealthPoints(-damage, mode);
                        }

                    }

                }

                // Runs even when the hercules combo gate blocked the damage.
                DestroyCheck();

            }

        }

    }

    /// <summary>
    /// Also used for any change in life. Only losses trigger an EnemyBody reaction: mode 1 plays a
    /// hit, 2 flings, 3 plays Ascension, and any other mode, including the default 0, does nothing.
    /// </summary>
    public void ChangeStarHealthPoints(int amount, int mode = 0){

        starLifePoints += amount;

        if(enemyBodyscript != null && amount < 0){

            switch (mode)
            {

                case 1:
                    enemyBodyscript.TookDamage();
                    break;

                case 2:
                    enemyBodyscript.Fling();

                    break;

                case 3:
                    enemyBodyscript.Ascension();
                    break;

                default:
                    break;
            }

        }

    }

    /// <summary>
    /// The AshesBossStage1 star, the last-stage star and any star with preventHide set never hide.
    /// Setting the static BossScript.HiddenStar affects how every boss star is shown and damaged.
    /// </summary>
    void HideStar(){

        if (!transform.root.name.Contains("AshesBossStage1") && !isAshesLastStage && !preventHide)
        {

            if (Character3.enemyList.Contains(this.gameObject))
            {
                Character3.enemyList.Remove(this.gameObject);
            }

            // Child 0 is taken to be the target particle that ShowStar creates, and destroying it
            // lets ShowStar create a new one.
            if (transform.childCount > 0)
            {
                Destroy(transform.GetChild(0).gameObject);
            }

            starBody.GetComponent<Renderer>().material = BlackMaterial;
            BossScript.HiddenStar = true;

		}
    }

    void ShowStar(){

        if(transform.childCount < 1){

            BlueTargetParticle.transform.position = Vector3.zero;
            // This Instantiate overload places the clone in its parent's local space, so zeroing
            // the prefab's position puts the particle at the star's origin.
            Instantiate(BlueTargetParticle, this.transform);

        }

    if (!Character3.enemyList.Contains(this.gameObject) && Character3.ItemPlayerCarry != this.gameObject && Character3.enemyBarrierTimer <= 0)
            {
            Character3.enemyList.Add(this.gameObject);
            }

       // FixedUpdate calls ShowStar on every step while the star is visible, so this also restores
       // the base material on that step.
       ResetColor();

        BossScript.HiddenStar = false;

    }

    void FlashColor(){

        starBody.GetComponent<Renderer>().material = WhiteMaterial;

        flashTime = 0;

    }

    void ResetColor(){

        starBody.GetComponent<Renderer>().material = StarMaterial;

    }

    /// <summary>
    /// Each unlock happens at most once, because its preference flag is set to 1 and checked first.
    /// The game is paused through timeScale and a Context popup is shown. The star's whole current
    /// life is then passed to TakeDamage as the damage.
    /// </summary>
    void ItemFied(){

        if (PlayerPrefs.GetInt("MoonShield") < 1 && transform.root.name.Contains("Ashes"))
        {

            PlayerPrefs.SetInt("MoonShield", 1);

            Character3.context = "Comets Upgrade Achieved!\nComets will endure longer and be able to cast two beams";
            Time.timeScale = 0;

            Instantiate(Context);

        }

        if(PlayerPrefs.GetInt("SpeedingStar") < 1 && transform.root.name.Contains("Vulpecula")){

            PlayerPrefs.SetInt("SpeedingStar", 1);

           Character3.context = "Speeding Star Spell Achieved!\nCheck Accretion Disk's Moves on Pause Menu";
            Time.timeScale = 0;

            Instantiate(Context);

        }

        TakeDamage(starLifePoints);

    }

    /// <summary>
    /// Destruction is put off while a story is being told; the check runs again on every
    /// FixedUpdate.
    /// </summary>
    void DestroyCheck(){

        if(starLifePoints <= 0 || (notABoss && transform.position.y <= -100)){

            if(!destroyCalled && !Character3.TellingStory){
                StarDestroyed();
            }
        }

    }

    /// <summary>
    /// Removes the star from the enemy and boss star lists, raises the shared destroyed flags and
    /// adds 1 to "EnemiesDefeated" before destroying the object.
    /// </summary>
    void StarDestroyed(){

        destroyCalled = true;
        DestroyEffect.transform.position = this.transform.position;
        Instantiate(DestroyEffect);

        if(Character3.enemyList.Contains(this.gameObject)){
        Character3.enemyList.Remove(this.gameObject);
        }

        if(BossScript.Star.Contains(this.gameObject)){
        BossScript.Star.Remove(this.gameObject);
        }
        BossScript.starDestroyed = true;

        Character3.starGotDestroyed = true;

        PlayerPrefs.SetInt("EnemiesDefeated", PlayerPrefs.GetInt("EnemiesDefeated") + 1);

        Destroy(this.gameObject);

    }

    /// <summary>
    /// The LowerLimit branch calls StarDestroyed directly, without the destroyCalled check that
    /// DestroyCheck uses.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {

        if (notABoss && col.tag == "LowerLimit")
        {
            StarDestroyed();
        }

        // The branches are not exclusive, and every player attack also takes the flat
        // TakeDamage(2) below. For example, a slash2 hit lands 4, 4 and 2 as three separate calls,
        // and each call is scaled on its own.
        if (col.tag == "PlayerAttack" && !transform.root.name.Contains("Remodel4"))
        {

            if (col.name == "AccretionDisk(Clone)" || col.name == "AccretionDiskb(Clone)" || col.name == "AccretionDiskC(Clone)" || col.name == "slash2(Clone)" || col.name == "slash2")
            {
                TakeDamage(4);

                if (col.name == "slash2(Clone)" || col.name == "slash2")
                {
                    TakeDamage(4);
                }

                if (col.transform.parent != null && col.transform.parent.name == "slash3(Clone)")
                {
                    TakeDamage(6, 3);
                }
            }

            if (col.transform.parent != null)
            {
                if (col.transform.parent.name.Contains("RED") || col.transform.parent.name.Contains("BLUE") || col.transform.parent.name.Contains("GREEN") || col.transform.parent.name.Contains("MiniBlast") || col.transform.parent.name.Contains("MoonBreaker"))
                {
                    TakeDamage(6, 2);
                }

                if (col.transform.parent.name == "monocerosslash3(Clone)" || col.transform.parent.name.Contains("Ascension"))
                {
                    TakeDamage(6, 3);
                }
            }

            if (col.name == "AccretionDisk2(Clone)" || col.name == "AccretionDisk2b(Clone)" || col.name == "AccretionDisk2C(Clone)")
            {
                TakeDamage(8);
            }

            if(col.name == "AscensionAttack(Clone)"|| col.name == "AscensionAttack3(Clone)" || col.name == "AirAscension(Clone)"){

                TakeDamage(1, 3);

            }

            if(col.name == "AscensionAttack2(Clone)"){

                TakeDamage(4, 3);

            }

            if (col.name == "arc")
            {
                TakeDamage(5, 2);
                Destroy(col.gameObject);
            }

            if (col.name == "shard" || col.name == "redMoonShard")
            {
                TakeDamage(20);
                Destroy(col.gameObject);
            }

            if (col.name == "chargedArc")
            {
                TakeDamage(20, 2);
                Destroy(col.gameObject);
            }

            // A fixed seal touching the star deals 1000 base damage, while movable seals are
            // skipped here and handled in OnTriggerStay.
            if (col.name.Contains("SealInfusable") && !col.name.Contains("Movable")){
                TakeDamage(1000);
            }

            TakeDamage(2);

            if (col.name == "Beam1(Clone)" || col.name.Contains("DeflectedShard"))
            {

                TakeDamage(5);

                if (col.name.Contains("DeflectedShard"))
                {
                    TakeDamage(5);
                }

                Destroy(col.gameObject);
            }

            if (col.name == "BeamShift1(Clone)")
            {

                TakeDamage(100, 2);
                Destroy(col.gameObject);
            }

            if (col.name == "BeamShift2(Clone)")
            {
                TakeDamage(300, 2);
                Destroy(col.gameObject);
            }

            // Removing the spear's collision, countdown and collider components and parenting it
            // to the star leaves it stuck in the star as a harmless child.
            if(col.name.Contains("Spear")){
                Destroy(col.gameObject.GetComponent<BeamCollision>());
                Destroy(col.gameObject.GetComponent<DestroyCountDown>());
                Destroy(col.gameObject.GetComponent<Collider>());

                col.gameObject.transform.parent = this.gameObject.transform;

                TakeDamage(1);
            }

        }

    }

    /// <summary>
    /// Particle hits are handled separately because particle systems report them through this
    /// callback and not through trigger events.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {

        if(other.tag == "PlayerAttack" && !transform.root.name.Contains("Remodel4")){

            if(other.name == "BeamCharged1(Clone)"){
                TakeDamage(50, 2);
                Destroy(other.gameObject);
            }

           if(other.name == "summonCometRED(Clone)"){
                TakeDamage(100);
                Destroy(other.gameObject);
            }

            if (other.name == "BeamCharged2(Clone)")
            {
                TakeDamage(50, 2);
                Destroy(other.gameObject);
            }

        }
    }

    void OnTriggerStay(Collider col){

        if(!transform.root.name.Contains("Remodel4") && !col.name.Contains("shadowTrigger")){

// On the Ashes stage 4 boss, a movable seal is captured once, because it is added to
// SealsAroundBoss. Capturing it switches its first five children and destroys the sixth, so the
// seal object needs at least six children.
if(!Character3.TellingStory && col.name.Contains("SealInfusableMovable") && !BossScript.SealsAroundBoss.Contains(col.gameObject) && transform.root.name.Contains("AshesBossStage4")){

    GameObject temp = col.gameObject;
    
    Destroy(temp.GetComponent<Infusable>());

    temp.transform.GetChild(0).gameObject.SetActive(false);
    temp.transform.GetChild(1).gameObject.SetActive(true);
    temp.transform.GetChild(2).gameObject.SetActive(true);
    temp.transform.GetChild(3).gameObject.SetActive(true);
    temp.transform.GetChild(4).gameObject.SetActive(false);
    Destroy(temp.transform.GetChild(5).gameObject);

    BossScript.SealsAroundBoss.Add(temp);
    

}

        // This star is marked for turning into an item only when it is the enemy the player just
        // dodged.
        if (col.name.Contains("Itemfier") && Character3.EnemyDodged != null && Character3.EnemyDodged.transform == this.gameObject.transform)
        {

            starToItem = true;
            preventHide = true;
            itemfier = col.gameObject;
        }

        if(col.name.Contains("EnemyDestroyer") && starToItem){
            ItemFied();
        }

        if(col.name == "summonComet(Clone)"){

            if(MiniBlast != null && damageTimer <= 0){
                MiniBlast.transform.position = this.transform.position;
                Instantiate(MiniBlast);
            }

            // Because AreaDamage is throttled by damageTimer, staying in the comet deals damage at
            // most once per cooldown.
            AreaDamage(80);

        }

            // All contacts inside this block, the singularity and comet shower hits, only land
            // when the cooldown has run out. Each comet shower sets its own cooldown: 0.5, 0.4 or
            // 0.3 s.
            if(damageTimer <= 0){

            if(col.name == "singularity" || col.name == "singularity2" || col.name == "singularity3"){

                if(Character3.singularityTimer > 0){

                    if(col.name == "singularity"){
                        AreaDamage(3);
                        if(herculesStar){
                            AreaDamage(4);
                        }
                    }

                    if(col.name == "singularity2"){
                        AreaDamage(4);
                        if(herculesStar){
                            AreaDamage(5);
                        }
                    }

                    if(col.name == "singularity3"){
                        AreaDamage(5);
                        if(herculesStar){
                            AreaDamage(6);
                        }
                    }

                    Energy.transform.position = this.transform.position;
                    Instantiate(Energy);

                    damageTimer = 0.2f;
                    Character3.enemyOnAirTimer = 0.2f;

                }
        
            }

            if(col.name == "CometShower(Clone)"){
                TakeDamage(4);

               damageTimer = 0.5f;
                Character3.enemyOnAirTimer = 0.2f;
            }

            if(col.name == "CometShower2(Clone)"){
                TakeDamage(6);

                damageTimer = 0.4f;
                Character3.enemyOnAirTimer = 0.2f;
            }

            if(col.name == "CometShower3(Clone)"){
                TakeDamage(8);

                damageTimer = 0.3f;
                Character3.enemyOnAirTimer = 0.2f;
            }
        
        }

            // Horn and joust contacts check the cooldown themselves. During an asterism the
            // cooldown is set to zero, so the contact hits again on every OnTriggerStay call.
            if(col.name == "megaHorn" || col.name.Contains("JoustCollider")){

                if(damageTimer <= 0){
                        TakeDamage(10, 2);

                    if (col.name.Contains("JoustCollider"))
                    {
                        TakeDamage(200, 2);
                    }

                }

                if(Character3.isDoingAsterism){
                    damageTimer = 0;
                }else{
                    damageTimer = 0.5f;
                }

            }

        if(!causeAreaDamage){
            causeAreaDamage = true;
        }

        if (col.name == "MoonBreakerGreen(Clone)")
        {

            if (col.transform.parent == null){
            causeAreaDamage = false;
        }
        }
            // For a parentless breaker, causeAreaDamage is already false at this point, so the
            // parent name access inside this branch never runs without a parent.
            if(col.name == "MoonBreakerGreen(Clone)" && causeAreaDamage){
                
                AreaDamage(1);

                if(col.gameObject.transform.parent.name == "StarBlast(Clone)"){
                    AreaDamage(5);
                }

            }

            // A breaker contact sets a 2 s cooldown, or 1.5 s when the breaker belongs to a
            // StarBlast clone.
            if (col.name == "MoonBreakerGreen(Clone)")
            {

                damageTimer = 2f;
                Character3.enemyOnAirTimer = 0.2f;

                if(col.gameObject.transform.parent != null && col.gameObject.transform.parent.name == "StarBlast(Clone)"){
                    damageTimer = 1.5f;
                }

            } 

        }

    }
}
