/*
 * Drives a dialogue or message box: it either shows a one-off message or steps through a script of
 * lines chosen by the saved "StoryPart" preference. Awake caches the Text components and records
 * the player's position. Each Update first decides whether a request to advance is pending, from a
 * button press or from the player walking far enough. It then closes the box, or calls
 * NextStoryLine to show one more line. NextStoryLine fills the script on its first call and fires
 * story events when certain line text appears. When the lines run out or the box is closed,
 * SetToBeDestroyed applies StoryPart-specific side effects and destroys the object. State is
 * shared through static fields on Character3, Ashes and this class, and through PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The public flags choose the mode. A levelUpMessage box shows Character3.context once and is
/// never closed by this script. A storyTelling box runs dialogue. With neither flag set, the box
/// mirrors Character3.context until it closes.
/// </summary>
public class ContextScript : MonoBehaviour {

	/// <summary>
	/// Seconds left before a press or walk counts. It starts at 1, so nothing the player does acts
	/// during the box's first second, and each line that is shown resets it to 0.5.
	/// </summary>
	private float delay = 1f;
	/// <summary>
	/// World units the player must move away from lastPosition before the walk counts as a request
	/// for the next line. Example: lastPosition at x=0 and the player at x=201 gives one request,
	/// and the origin then moves to x=201.
	/// </summary>
	private float distanceToChangeStoryPart = 200f;
	/// <summary>
	/// Text recorded at the previous advance and compared with Character3.context2 in Update; "-"
	/// is used as the reset marker.
	/// </summary>
	private string lastContext = "-";

	/// <summary>
	/// ashesFinish limits the "Enough!" trigger to one effect per instance. nextPartOfStory is the
	/// pending advance request: a press or a walk sets it, and ResetStepCheck clears it.
	/// </summary>
	private bool ashesFinish, nextPartOfStory;

	public bool levelUpMessage;
	public bool storyTelling;
	/// <summary>
	/// When set, Update never loads lines, but the box can still be closed.
	/// </summary>
	public bool contextSpell;

	/// <summary>
	/// Set on Cancel or after the last line. It stops further lines from loading and lets a story
	/// box pass the close condition in Update.
	/// </summary>
	private bool endOfContext;

	public GameObject ContextTextObject, NameTextObject;
	/// <summary>
	/// The three avatars are toggled per line by speaker tag; ShootingTower is cloned when a shown
	/// line mentions a pillar.
	/// </summary>
	public GameObject Avatar1, Avatar2, Avatar3, ShootingTower;

	/// <summary>
	/// Lines of the current story part, filled once when line is 0. line is the index of the next
	/// line to show, so it also counts the lines already shown.
	/// </summary>
	private List<string> Part = new List<string>();

	private int line;
	private float maxTextTime;
	private Vector3 lastPosition;

	public AudioClip nextLineSound;
	private Text Context, Name;
	private AudioSource audioSource;

	/// <summary>
	/// Static, so it flips across every instance. Because it starts true, the first StoryPart 30
	/// box after load gets the second variant.
	/// </summary>
	private static bool changeVersion = true;

	/// <summary>
	/// Public static flags that this script only ever sets to true, from SetToBeDestroyed or from
	/// trigger lines in NextStoryLine.
	/// </summary>
	public static bool dissolve = false;
	public static bool spikes = false, rage = false;

	/// <summary>
	/// Looked up lazily, and only for the StoryPart 17 ending.
	/// </summary>
	private PauseGameScript PauseScript;

	/// <summary>
	/// Caches components before any Update runs; Name is only looked up for story boxes that have a
	/// name object. ResetStepCheck records the player's current position, so walking distance is
	/// measured from where the box appeared.
	/// </summary>
	void Awake() {
		
		audioSource = GetComponent <AudioSource> ();
		Context = ContextTextObject.GetComponent<Text>();
		if (storyTelling && NameTextObject != null)
			Name = NameTextObject.GetComponent<Text>();
		endOfContext = false;
		// A level-up box takes its text once here. Update never changes that text afterwards,
		// because both the per-frame refresh and the close and advance logic skip levelUpMessage.
		if (levelUpMessage) {
			Context.text = Character3.context.ToString();
		}
		ResetStepCheck();
	}

	// Update is called once per frame
	void Update () {
		// Walking and the Next button only count once the cooldown has expired. In StoryPart 16
		// walking is ignored and only Next advances. Resetting lastPosition here makes each
		// 200-unit stretch produce one request rather than one per frame.
		if (delay <= 0f) {
			//Next
			if ((PlayerPrefs.GetInt("StoryPart") != 16 && Vector3.Distance (Character3.playerPosition, lastPosition) > distanceToChangeStoryPart) || Input.GetButtonDown ("Next")) {
				nextPartOfStory = true;
				lastPosition = Character3.playerPosition;
			}
		}
		// Outside dialogue, a saved StoryPart of 11 or 12 is rewritten to 24 once
		// Ashes.setPosition, Ashes.darkspike and Ashes.ashesGrow are all false.
		if (!Character3.TellingStory && (PlayerPrefs.GetInt ("StoryPart") == 11 || PlayerPrefs.GetInt ("StoryPart") == 12)) {
			if (!Ashes.setPosition && !Ashes.darkspike && !Ashes.ashesGrow)
				PlayerPrefs.SetInt ("StoryPart", 24);
		} 

		// Re-fetches the Text if it was not cached. Plain boxes copy Character3.context every
		// frame so they follow changes to it; story boxes write their own text in NextStoryLine.
		if (Context == null)			
			Context = ContextTextObject.GetComponent<Text> ();
		else if (!storyTelling && !levelUpMessage) {
			Context.text = Character3.context.ToString ();
		}

		if (!levelUpMessage) {
			// Runs before the close and advance steps, so a request that arrives after the last
			// line closes the box instead of trying to load another line.
			ConfirmEndOfStoryPart ();

			// Closes the box in two cases. First, after the cooldown, a Jump press, a pending
			// request, or Next on a story box closes it, but a story box only once endOfContext is
			// set. Second, a box that is not a story closes on any frame where Time.timeScale is
			// exactly 1, with no input needed.
			if ((delay <= 0f && (Input.GetButtonDown ("Jump") || nextPartOfStory || (storyTelling && Input.GetButtonDown ("Next")) )
				&& (endOfContext || !storyTelling)) || ((!storyTelling) && (Time.timeScale == 1f))) {
				SetToBeDestroyed ();
			}

			// Loads a line when a request is pending, or automatically for the first line of a
			// story box once the initial one-second delay has expired. contextSpell blocks this
			// step completely, and endOfContext stops it after Cancel.
			if (delay <= 0f && !contextSpell) {
				if (nextPartOfStory || (storyTelling && line == 0)) {
					if (!endOfContext) {
						delay = 0.5f;
						audioSource.PlayOneShot (nextLineSound, 0.5f);
						// Clearing the request here makes one press or one walk load exactly one
						// line.
						ResetStepCheck ();
						// Character3.context2 holds the line NextStoryLine last wrote. If it
						// equals the text recorded at the previous advance, this press only resets
						// lastContext to "-", and the next press loads the line. Example: two
						// consecutive lines "A", "A". After the second is shown, context2 and
						// lastContext are both "A", so one press is used up before the third line
						// appears.
						if (storyTelling && Character3.context2 != lastContext) {
							lastContext = Character3.context2;
							NextStoryLine ();
						}
						else
							lastContext = "-";
				    }	
				}
			}
			// Cancel skips the rest of the dialogue. No more lines load, and the box waits for a
			// Jump, Next or walk after the cooldown to close.
			if (storyTelling && Input.GetButtonDown ("Cancel")) {
				endOfContext = true;
				Character3.TellingStory = false;
			}

			// Story boxes also count the delay down here using unscaled time, so the cooldown
			// still runs out while Time.timeScale is 0. FixedUpdate is not called then.
			if (delay > 0f && storyTelling)
				delay -= Time.unscaledDeltaTime;
			
		}
	}

	void FixedUpdate() {
		// For boxes that are not stories, this is the only countdown of delay. For story boxes it
		// adds to the decrement made in Update.
		if (delay > 0f) {
			delay -= Time.unscaledDeltaTime;
		}

		if(maxTextTime > 0f)
			maxTextTime -= Time.deltaTime;
	}

	/// <summary>
	/// Clears the pending request and measures walking distance again from the player's current
	/// position. It is called after each advance and before closing.
	/// </summary>
	private void ResetStepCheck() {
		nextPartOfStory = false;
		lastPosition = Character3.playerPosition;
	}

	/// <summary>
	/// Flips the shared static flag, returns the new value and resets lastContext. Starting from
	/// true, successive calls return false, true, false and so on.
	/// </summary>
	private bool ChangeVersion() {
		lastContext = "-";
		changeVersion = !changeVersion;
		return changeVersion;
	}

	/// <summary>
	/// Applies side effects tied to the current StoryPart, then restores normal time and destroys
	/// the box. Destroy takes effect after the current frame, so code that runs after this call,
	/// such as in ConfirmEndOfStoryPart, still executes.
	/// </summary>
	private void SetToBeDestroyed() {

		// Closing the StoryPart 11 dialogue while Ashes.setPosition is still true switches Ashes
		// to its dark-spike and growth flags and sets Character3.AshesTakeOff.
		if ((PlayerPrefs.GetInt("StoryPart") == 11) && storyTelling && Ashes.setPosition) {
			Ashes.setPosition = false;
			Ashes.darkspike = true;
			Ashes.ashesGrow = true;
			Character3.AshesTakeOff = true;
		}

		// For StoryPart 29 these fire only once Character3.TellingStory is false, which this
		// script sets after the last line and on Cancel.
		if (PlayerPrefs.GetInt("StoryPart") == 29 && !Character3.TellingStory) {
			dissolve = true;
			rage = true;
			Character3.bringMegalithsUp = true;
		}

		// Closing the StoryPart 17 dialogue resets the saved StoryPart to 0, raises
		// PauseGameScript.theEnd and sets Time.timeScale to 0. It then calls ContinueReset on the
		// PauseGameScript found on the main camera's root object.
		if (PlayerPrefs.GetInt("StoryPart") == 17 && storyTelling) {
			PlayerPrefs.SetInt("StoryPart", 0);
			PauseGameScript.theEnd = true;
			Time.timeScale = 0f; 
			if (PauseScript == null) {
				PauseScript = GameObject.FindGameObjectWithTag("MainCamera").transform.root.GetComponent<PauseGameScript>();
			}
			// ContinueReset runs while the time scale is 0; the assignment below then sets it back
			// to 1 before the box is destroyed.
			PauseScript.ContinueReset();
		}

		ResetStepCheck();
		Time.timeScale = 1f;
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Ends a dialogue once every line has been shown and another request arrives after the
	/// cooldown. Example: Part has 7 lines and line reaches 7 after the last one, so the next press
	/// closes the box. For a box that is not a story, Part stays empty and 0 &gt;= 0 holds, so the
	/// first request after the delay closes it.
	/// </summary>
	private void ConfirmEndOfStoryPart() {
		//End Of Story Part Check
		if (line >= Part.Count && delay <= 0f && nextPartOfStory) { 
			// Clearing TellingStory before SetToBeDestroyed lets the StoryPart 29 branch there
			// fire.
			endOfContext = true;
			Character3.TellingStory = false;

			SetToBeDestroyed ();
			ResetStepCheck ();
		}
	}

	/// <summary>
	/// Each call shows exactly one line: Part[line]. It then picks the speaker avatar, fires any
	/// story event tied to that line's text, and advances line. Update calls it once per accepted
	/// request.
	/// </summary>
	void NextStoryLine() {

		// Part is filled only when line is 0, so a box's script is fixed by the StoryPart value at
		// its first line, even if StoryPart changes later.
		if (line == 0) {

			if (PlayerPrefs.GetInt("StoryPart") == 1) {

				Part.Add ("Horizon: So this is what is left from the expedition");
				Part.Add ("Horizon: I must find my way to the Artifacts");

			} else if (PlayerPrefs.GetInt("StoryPart") == 2) {

				Part.Add ("Ashes: Who awoken me!?");
				Part.Add ("Horizon: Woah!, a Phoenix! Sorry, I didn't intended to disturb you by coming in here, my name is Horizon");
				Part.Add ("Ashes: Miss Horizon, I'm Ashes, Phoenix of the Trial. Why are you here?");
				Part.Add ("Horizon: I'm doing a research into magic infused Artifacts.");
				Part.Add ("Horizon: A strong Magic pulse was noticed around this area and I came here to investigate");
				Part.Add ("Horizon: If it's derivated from a magical Artifact, then I believe you could help me.");
				Part.Add ("Ashes: A Magic pulse? You shouldn't have come in here then");
				Part.Add ("Ashes: Since I'm awakened, then the Trial have started again");
				Part.Add ("Horizon: Wh-What do you mean? Trial?");
				Part.Add ("Ashes: My culture was known for the Trial it held back in the day");
				Part.Add ("Ashes: It was an event to gather neighbour cities into a challenge against the Trial spell we have created");
				Part.Add ("Ashes: This event helped sustain the main city by attracting other civilizations for trades");
				Part.Add ("Ashes: moving the economy around");
				Part.Add ("Ashes: the Trial is an obstacle course to prove one's worth");
				Part.Add ("Ashes: equuleus, monoceros, pegasus, among other constellations, used to be represented");
				Part.Add ("Ashes: by challengers taking the Trial");
				Part.Add ("Ashes: the obstacles are generated by the four Trial Artifacts.");
				Part.Add ("Ashes: There was once a notorious challenger that finished the Trial with ease");
				Part.Add ("Ashes: But Shadows appeared and offered dark powers as a reward for the triumph");
				Part.Add ("Ashes: Arrogance and temptation allowed greed to corrupt the challenger who accepted the offering");
				Part.Add ("Ashes: The Artifacts were corrupted and their magic used to start a tyranny");
				Part.Add ("Ashes: many gave in to Shadows from fear of suffering and were left in torment");
				Part.Add ("Ashes: Creatures and Dark Spikes started appearing");
				Part.Add ("Ashes: Misery took over this once cheerful place");
				Part.Add ("Ashes: leaving this place in darkness");
				Part.Add ("Ashes: The courage manifested by those who stood up was inspiring and left a queue for me to act");
				Part.Add ("Ashes: I managed to seal myself with the Trial Artifacts, but not before the ruination of my culture");
				Part.Add ("Ashes: Somehow the seal was broken, the Trial reignited and the corruption of the Artifacts is spreading again");
				Part.Add ("Ashes: The corruption will keep spreading on across the land until the Artifacts are stopped");
				Part.Add ("Ashes: A challenger must take the Trial and claim the Artifacts");
				Part.Add ("Horizon: 'A chellenger' you say... you're expecting me to take on this Trial?");
				Part.Add ("Ashes: Honestly, yes, if left unchecked, the corruption will reach other places");
				Part.Add ("Ashes: Besides you get to check on the Artifacts you wanted to");
				Part.Add ("Ashes: I need you to go through the obstacles path and reach the Artifacts and you want to check on them");
				Part.Add ("Horizon: So, by taking the Trial I got access to the Artifacts, hum. Then I'll do it");
				Part.Add ("Horizon: besides I do like a challenge");
				Part.Add ("Ashes: Then you'll be taking the Trial representing the monoceros constellation to stop the corrupted Artifacts");
				Part.Add ("Ashes: There are some spells you will need in your way");
				Part.Add ("Horizon: I might need some guidance though");
				Part.Add ("Ashes: Don't worry, I will help you get started");
				Part.Add ("Ashes: Follow me, your first spell is here");

			} else if (PlayerPrefs.GetInt("StoryPart") == 3) {

				Part.Add ("Ashes: This is the first obstacle path, don't let the green grow over you, I'll be waiting on the other side");
				Part.Add ("Ashes: Your spells will be more effective when your damage scale is at least equal to the enemy's");
				Part.Add ("Horizon: Damage scale? what do you mean?");
				Part.Add ("Ashes: If you fight a giant, your spells need to reach at least a giant damage scale.");
				Part.Add ("Ashes: Attack and don't get hit");
				Part.Add ("Horizon: Wait, you said fight a giant?");
				Part.Add ("Horizon: He will just fly away pretenting I'm not in harm's way");

			} else if (PlayerPrefs.GetInt("StoryPart") == 4) {

				Part.Add ("Ashes: It was very brave of you to accept this challenge, I thought you would decline it");
				Part.Add ("Horizon: It's not like I have a choice");
				Part.Add ("Ashes: True, if you don't do this your home might be as lost as mine");
				Part.Add ("Horizon: Very motivating, but actually I meant that I need to check on this Trial's Artifacts for the research");
				Part.Add ("Horizon: It's almost funny, the way I care so much for getting this done. I really like what I do,");
				Part.Add ("Horizon: but others could just do it as well");
				Part.Add ("Horizon: Yeah, it seems I'm very... disposable...");
				Part.Add ("Ashes: I don't think so, your company for me is most valuable");
				Part.Add ("Ashes: Your presence here is unique for all that has to be done here");
				Part.Add ("Ashes: And even though you might face difficulties,");
				Part.Add ("Ashes: like me, you have the courage to face it all back again even after falling");
				Part.Add ("Horizon: [sniff]...Thanks Ashes, that was very kind of you");

			} else if (PlayerPrefs.GetInt("StoryPart") == 5) {

				Part.Add ("Ashes: One of the four Trial Artifacts is in here, but there is another challenge to get to it first");
				Part.Add ("Horizon: I thought it couldn't be that easy, what's the challenge here, more of those Fractures?");
				Part.Add ("Ashes: Each Trial Artifact have a Guardian to protect it");
				Part.Add ("Horizon: Wait, what!?");
				Part.Add ("Ashes: This Guardians are corrupted representations of constellations");
				Part.Add ("Ashes: Here you will face Vulpecula, representing the Fox constellation");
				Part.Add ("Ashes: Attack her Shards when they are close to Deflect them and try not to get stomped in the process");
				Part.Add ("Horizon: Stomped? What size is this Vulpecula?");
				Part.Add ("Ashes: Good luck!");
				Part.Add ("Horizon: Ashes!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 6) {

				Part.Add ("Ashes: Keep it up, there is a narrow path ahead");

			} else if (PlayerPrefs.GetInt("StoryPart") == 7) {

				Part.Add ("Horizon: That looks familiar. Is that Orion?");
				Part.Add ("Ashes: Correct, this Guardian represents the constellation of Orion, the hunter");
				Part.Add ("Horizon: so you will help me this time, right?");
				Part.Add ("Ashes: Of course...");
				Part.Add ("Horizon: Nice!");
				Part.Add ("Ashes: ...I will be rooting for you from a safe spot");
				Part.Add ("Horizon: Ashes!");
				Part.Add ("Horizon must Keep at least 50 Combo hits to damage Orion");

			} else if (PlayerPrefs.GetInt("StoryPart") == 8) {

				Part.Add ("Ashes: Don't feel so blue here, I'll be at the end to break the ice");
				Part.Add ("Horizon: [giggles]");
				Part.Add ("Ashes: By the way, the next Guardian will be tricky to fight at short distance");
				Part.Add ("Ashes: With enough Experience you can make better use of the Comets you get");
				Part.Add ("Ashes: Being able to carry more Comets at once and make them cast Beams too");
				Part.Add ("Ashes: It will be useful to break through it's defenses");
				Part.Add ("Horizon: Nice! Leave it to me, Ashes!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 9) {

				Part.Add ("Ashes: Scutum is just ahead, it represents the Shield constellation");
				Part.Add ("Ashes: Horizon, you may need to Dash to the sides while Running forward to keep up with the pursuit");

			} else if (PlayerPrefs.GetInt("StoryPart") == 10) {

				Part.Add ("Ashes: This is the last path Horizon. All will come together in the end");

			} else if (PlayerPrefs.GetInt("StoryPart") == 11) { 

				// This part holds trigger text that NextStoryLine matches below. "Let's see" on
				// the ??? line sets AshesTakeOff, "around..." sets Ashes' dark spike, and
				// "Ashes?..." sets ashesGrow.
				Part.Add ("Horizon: The last Guardian should be here");
				Part.Add ("Horizon: I wonder what challenge will it be this time, where is it?");
				Part.Add ("???: Let's see if you're up to this challenge");
				Part.Add ("Horizon: who is this?");
				Part.Add ("Ashes: It seems Shadows is still around...");
				Part.Add ("Horizon: Ashes!");
				Part.Add ("Horizon: What you're doing to him?!");
				Part.Add ("Shadows: I'll be using him against you");
				Part.Add ("Horizon: Let him go!");
				Part.Add ("Shadows: Fight Ashes, the Phoenix Constellation!");
				Part.Add ("Horizon: Ashes?...");

			} else if (PlayerPrefs.GetInt("StoryPart") == 12) {

				Part.Add ("Horizon: Ashes! Hold on, claiming the last Artifact might set you free!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 13) {
			
				Part.Add ("Horizon: I did it! Ashes I actually did it!");
				Part.Add ("Ashes: Good, now go to the pedestal to claim the Artifact and get your next spell");
				Part.Add ("Horizon: I'm on it!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 14) {

				Part.Add ("Horizon: See Ashes? It was so afraid of me it was running away [giggles]");
				Part.Add ("Ashes: Nice run, you're getting the hang of it");
				Part.Add ("Horizon: Yeah, let's head to the next challenge!");
				Part.Add ("Ashes: [chuckles] You're something else, Horizon");

			} else if (PlayerPrefs.GetInt("StoryPart") == 15) {

				Part.Add ("Horizon: Whoa, what a party!");
				Part.Add ("Ashes: That was great! keep it up!");
				Part.Add ("Horizon: That's how I roll [giggles]");

			} else if (PlayerPrefs.GetInt("StoryPart") == 16) {

				Part.Add ("Horizon: What are those things!?");
				Part.Add ("Ashes: Those are Fractures, corrupted objects infused with magic");
				Part.Add ("Ashes: they can appear separated as units or bounded in constellations");
				Part.Add ("Horizon: Shouldn't you tell me about that before letting me take on the Trial!?");
				Part.Add ("Ashes: I told about creatures appearing and you did say you like challenges");
				Part.Add ("Horizon: Ashes!");
				// Lines without a speaker tag, like these tutorial notes, hide every avatar.
				// "Horizon's" does not match the "Horizon:" test.
				Part.Add ("The green bars are Horizon's Health, Magic in blue, Extra Lives are in yellow and Energy collected in red");
				Part.Add ("Horizon's current level (Lv.) is also on the top left of the screen");
				Part.Add ("followed by the amount of experience (XP) points require to reach her next level");
				Part.Add ("Check the right area of the screen for available attacks");
				Part.Add ("blue circles will appear mostly around enemies, except for special enemies which won't be marked");
				Part.Add ("also, a red circle will appear at the current target enemy");
				Part.Add ("the current enemy level and it's health points are displayed on screen under Horizon's level");
				Part.Add ("The current target is set based on it's alignment with the camera");
				Part.Add ("an arrow may appear on screen indicating an offscreen target, red for enemy and green for other targets.");
				Part.Add ("Strafing allows Horizon to focus on one close enemy, circulating it when moving sideways while attacking");
				Part.Add ("Try now the Accretion Disk in sequences to chain strikes");
				Part.Add ("to change current target, move the character or the camera to one side or jump");
				Part.Add ("use any attack to lock on an enemy again.");
				Part.Add ("Hold Accretion Disk to perform an Ascension, taking the enemies off the ground");
				Part.Add ("Hold Accretion Disk a bit longer after an Ascension to jump and setup for air attacks");
				Part.Add ("Horizon can use Ascension after the jump to bring enemies up or hit higher targets");
				Part.Add ("Enemies won't be able to attack when they are in the air");
				Part.Add ("Horizon gain experience when she damages an enemy");
				Part.Add ("each consecutive hit will add towards her Combo total");
				Part.Add ("greater Combos produce more experience, damage and Energy collected per strike");
				Part.Add ("Horizon can Counter shard attacks from enemies by attacking the projectile, destroying it");
				Part.Add ("Shard projectiles that are close enough to Counter will become Yellow");
				// "pillar" in this line spawns a ShootingTower clone when the line is shown and
				// ShootingTower is set.
				Part.Add ("Stand in front of the blue pillar to try countering the shards, don't worry Horizon won't get damaged for now");
				Part.Add ("enemy's shards can also be Deflected");
				Part.Add ("To Deflect a shard attack, attack the projectile when it's close");
				Part.Add ("Shard projectiles that are close enough to Deflect will become White");
				Part.Add ("the Deflected shard will go towards the current target");
				Part.Add ("try Deflecting some projectiles");
				Part.Add ("Deflecting and Countering uninterrupedly counts towards Horizon's Counter total");
				Part.Add ("All shards Countered after the Counter total have at least 50 points will be Deflected");
				Part.Add ("Countering and Deflecting will also make Horizon gain experience");
				Part.Add ("Counters and Combos are kept while hitting enemies, destroying objects or collecting resources");
				Part.Add ("She will gain a bonus amount of experience every arena cleared without taking damage");
				Part.Add ("Experience progress are automatically saved, Energy collected will be saved at checkpoints");
				Part.Add ("Hold SHIFT key and tap a directional to make Horizon perform a Dash");
				Part.Add ("Double tapping a directional will also result in a Dash");
				Part.Add ("Horizon can Run by holding a directional button after a Dash.");
				Part.Add ("Use Dash to the sides while Running forward to cover greater distances faster");
				Part.Add ("When Running, Horizon will damage objects she hits with her horn");
				Part.Add ("Run against an enemy to launch them.");
				Part.Add ("Defeated enemies may drop Extra Effects, which are temporary upgrades");
				Part.Add ("Watch for colored circles close to Horizon, that's where an enemy will land an attack.");
				Part.Add ("Ashes: They will attack you, Horizon!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 17) {

				Part.Add ("Ashes: Well done Horizon, I knew you could do it.");
				Part.Add ("Horizon: Ashes! I'm sorry! Are you alright?");
				Part.Add ("Ashes: Alright? I'm free from that torment! Thank you, Horizon");
				Part.Add ("Horizon: I'm really sorry for attacking you, Ashes");
				Part.Add ("Ashes: Don't worry, it's alright");
				Part.Add ("Ashes: No challengers before cared about me");
				Part.Add ("Ashes: but you do and called me your friend");
				Part.Add ("Horizon: That's what we are Ashes");
				Part.Add ("Ashes: The claiming of the last Artifact marks the end of the Trial");
				Part.Add ("Ashes: Did you managed to learn a bit from the Artifacts?");
				Part.Add ("Horizon: Yep, even though they have a lot of similarities with other magical Artifacts");
				Part.Add ("Horizon: The way the minerals around here were designed to infuse magic is quite different");
				Part.Add ("Ashes: how come you didn't brought any equipment for your exploration here");
				Part.Add ("Horizon: I wasn't sure I would find anything here so I was making a quick exploration trip first");
				Part.Add ("Horizon: And maybe bring some samples of interesting objects I may find on the way");
				Part.Add ("Horizon: Now that I know there is material to study here I can bring some of those equipments");
				Part.Add ("Ashes: I see");
				Part.Add ("Horizon: Why don't you come with me back to my town? Many things have changed through the years");
				Part.Add ("Ashes: Well, It's not like I have anything planned for now");
				Part.Add ("Horizon: Come on, I'll show you around");
				// Closing the box after this part (StoryPart 17) runs the ending branch in
				// SetToBeDestroyed.
				Part.Add ("The End");

			} else if (PlayerPrefs.GetInt("StoryPart") == 18) {

				Part.Add ("Horizon: Hey, I thought you said you would guide me not lie on my back");
				Part.Add ("Ashes: I'm standing on your back not lying, do you think I could lie?");
				Part.Add ("Horizon: Get off, I'm not a bird roost!");
				Part.Add ("Ashes: But it's so soft");
				Part.Add ("Horizon: Ouch! mind those claws!");
				Part.Add ("Ashes: Oh, pardon me");
				Part.Add ("Horizon: You're acting quite joyfully for all that 'spreading corrupting' talk");
				Part.Add ("Ashes: We must not let it get the best of us");
				Part.Add ("Horizon: You got a point, but still...");
				Part.Add ("Horizon: Come on Ashes, Where should I go, the passage I came from closed behind me");
				Part.Add ("Ashes: Follow the ground lights, after those platforms");
				Part.Add ("Ashes: You can break through those walls");
				Part.Add ("Horizon: Break them? But this ruins should be preserved");
				Part.Add ("Ashes: There are more important things at the moment");
				Part.Add ("Horizon: If you say so. Not sure I can buck that wall down, though");
				Part.Add ("Ashes: That's one use for that spell you just got");
				Part.Add ("Ashes: Use it against the wall to dissolve it and turn the pieces into Energy");
				Part.Add ("Horizon: Can I do that?");
				Part.Add ("Ashes: Yes, the Accretion Spell is a blunt strike that overheats matter");

			} else if (PlayerPrefs.GetInt("StoryPart") == 19) {

				Part.Add ("Ashes: You actually broke the wall! vandal! bad Horizon!");
				Part.Add ("Horizon: What? you told me to!");
				Part.Add ("Ashes: relax, just teasing you");
				Part.Add ("Horizon: Ashes!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 20) {

				Part.Add ("Ashes: I usually stay inside the temple. I never went through the Trial");

			} else if (PlayerPrefs.GetInt("StoryPart") == 21) {

				Part.Add ("Ashes: Horizon, here you need to get the 4 Stars of the Monoceros Constellation");
				Part.Add ("Ashes: You can take it from a Key Fracture, it is carrying it on it's back");
				Part.Add ("Ashes: Unless there is a Seal Artifact active in the middle of these ruins");
				Part.Add ("Ashes: then you have to yeet the Fracture in the ruin's Seal.");
				Part.Add ("Horizon: Seal?");
				Part.Add ("Ashes: Those pointy stone like objects");
				Part.Add ("Ashes: We had many of this Seals around to get rid of Fractures, some might still work");
				Part.Add ("Ashes: You can you Infuse a small Seal with Magic and use Accretion Disk to throw the Seal against an Enemy");
				Part.Add ("Ashes: These smaller Seals will activate when hitting a Fracture and you can't move after active");
				Part.Add ("Ashes: When a Seal reach it's limit, it's core will collapse and explode, shutting it good");
				Part.Add ("Ashes: Seals are very useful but you won't gain any Experience from it");
				Part.Add ("Horizon: What if the Fracture.. you know, happen to fall from the cliff?");
				Part.Add ("Ashes: Well, it's not conventional, but it counts for both cases");
				Part.Add ("Horizon: That's good to know");

			} else if (PlayerPrefs.GetInt("StoryPart") == 22) {

				Part.Add ("Ashes: You said you came here for study purposes, right?");
				Part.Add ("Horizon: Yeah, the main topic is related to infusion of magical in artifacts");
				Part.Add ("Horizon: it's usually refered in other researches as magic infused materials");
				Part.Add ("Horizon: when an object have magic added to it in a permanent form");
				Part.Add ("Horizon: There are objects that were modified to have magic in it");
				Part.Add ("Horizon: others are common objects that end up with magic due to special circunstances");
				Part.Add ("Horizon: some glow or have auras, others have some physical changes and some are unsuspicious");
				Part.Add ("Horizon: they can be very useful tools that even allows spell casting");
				Part.Add ("Horizon: this study requires different perspectives to know how to create and improve them");
				Part.Add ("Horizon: That's why I came here");

			} else if (PlayerPrefs.GetInt("StoryPart") == 23) {

				Part.Add ("Horizon: As far as I know, the infusing of magic seemed to have started from a study on minerals");
				Part.Add ("Horizon: some materials have natural magic related properties");
				Part.Add ("Horizon: which can amplify the magic infused on it, like a magic catalyzer");
				Part.Add ("Horizon: others can even deny some forms of magic around them");
				Part.Add ("Horizon: Some of these minerals when extracted from rocks using magic can become unstable and break");
				Part.Add ("Horizon: Infusing them with magic can make then stable but still fragile");
				Part.Add ("Horizon: That's what happens when you don't use the proper tools, you need work arounds");
				Part.Add ("Horizon: I believe the way magic is infused on materials can influence it's capabilities");
				Part.Add ("Horizon: my study's ultimate goal is to provide valuable insight on infusing");
				Part.Add ("Horizon: making the most of each material used for the process");
				Part.Add ("Horizon: and the effect that changes on the material can have on the infused object");
				Part.Add ("Ashes: Sounds interesting");

			} else if (PlayerPrefs.GetInt("StoryPart") == 24) {

				Part.Add ("Horizon: Many objects around here were infused with magic");
				Part.Add ("Horizon: this Trial Artifacts, for example");
				Part.Add ("Horizon: it's changing the shape of rocks around it to create those paths and structures");
				Part.Add ("Horizon: not only that, it's infusing other materials with magic by itself");
				Part.Add ("Horizon: and it seems to be creating those creatures too");
				Part.Add ("Horizon: it's rare for an artifact to have such a broad spectrum of tasks...");
				Part.Add ("Ashes: yeah, about those creatures, they...");
				Part.Add ("Horizon: ...I suppose that's why the Trial spell was divided in four Artifacts");
				Part.Add ("Horizon: Sorry, I got carried away talking. You were saying?");
				Part.Add ("Ashes: Don't worry about it. It's good to have a dialogue after so long");
				Part.Add ("Horizon: More like a monologue [giggles]");
				Part.Add ("Horizon: there is so many infused materials around here... I can't help it");

			} else if (PlayerPrefs.GetInt("StoryPart") == 25) {

				Part.Add ("Ashes: I'm sorry, I hope you don't take offence at inconveniences");
				Part.Add ("Horizon: It's all right.");
				Part.Add ("Horizon: Besides I know you would help me if I needed, right Ashes");
				Part.Add ("Ashes: ...");
				Part.Add ("Horizon: Ashes!");
				Part.Add ("Ashes: of course I would. I was just wondering why would you think otherwise");
				Part.Add ("Horizon: A likely story... Try to warn me next time then, ok?");
				Part.Add ("Ashes: Not to worry. There are more of those for you to fight as we go");
				Part.Add ("Horizon: See, it's not hard to warn about..wait, did you said there are more of those?");
				Part.Add ("Horizon: You know what, bring it, I need more experience with this spell");
				Part.Add ("Horizon: I guess I might be able to infuse it once I start to get the hang of it.");
				// This line also contains "pillar" (inside "pillars"), so it spawns a
				// ShootingTower clone as well when ShootingTower is set.
				Part.Add ("Ashes: You can put your Energy into upgrades in that area at center with four red carved pillars");
				Part.Add ("For more moves check Accretion Disk's 'Moves' button on Pause Menu by pressing ESC or ENTER.");

			} else if (PlayerPrefs.GetInt("StoryPart") == 26) {

				Part.Add ("Horizon: So, how some structures are not in ruins after all this time?");
				Part.Add ("Horizon: are they kept intact by the Trial spell?");
				Part.Add ("Ashes: Yes, it repairs those structures from time and weather effects");
				Part.Add ("Horizon: some of those look brand new");
				Part.Add ("Ashes: That's to ensure the main Trial path would not be disrupted");

			} else if (PlayerPrefs.GetInt("StoryPart") == 27) {

				Part.Add ("Horizon: We are surrounded, is that supposed to happen?");
				Part.Add ("Ashes: This is not part of the Trial");
				Part.Add ("Ashes: The remaining Fractures are trying to reach the Artifacts to corrupt them again");
				Part.Add ("Ashes: Horizon, we must detain them until the Artifacts can purge them for good");
				Part.Add ("Ashes: But for that the Artifacts must not be corrupted. Come on, I got your back");
				Part.Add ("Horizon: You will actually help me this time? That's new");
				Part.Add ("Ashes: Back then I was corrupted, If I tried to fight with you the corruption would take over me, I could only guide you");
				Part.Add ("Ashes: Don't let they get close to the Artifacts! Break those Dark Spikes!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 28) {

				Part.Add ("Horizon: Where do you think you're going?");
				Part.Add ("Shadows: I'll raise the remains of my reign that crumbled years ago and rebuild it to it's former glory!");
				Part.Add ("Horizon: No you don't");

			} else if (PlayerPrefs.GetInt("StoryPart") == 29) {

				// Trigger text in this part: "alri..." sets spikes, "BACK!" sets rage, "cherished"
				// sets Character3.bringMegalithsUp, and "Enough!" sets dissolve.
				Part.Add ("Horizon: Ashes! You're back!");
				Part.Add ("Horizon: Sorry, I think you fell because I hit your wing");
				Part.Add ("Horizon: Are you alri...");
				Part.Add ("Shadows: Listen, I need your help");
				Part.Add ("Horizon: you need my help?");
				Part.Add ("Shadows: yes, I need to correct my past mistakes");
				Part.Add ("Shadows: Years ago, I should have trusted my offer to one with a determination like yours");
				Part.Add ("Shadows: In return I will give you knowledge, magic and power");
				Part.Add ("Shadows: All you need to do is accept my gift and help me rise again");
				Part.Add ("Shadows: Taking over the surrounding cities starting from this land, once and for all");
				Part.Add ("Horizon: Give me...");
				Part.Add ("Shadows: say it!");
				Part.Add ("Horizon: Give me my friend BACK!");
				Part.Add ("Shadows: You care so much about him, would you still care if you knew who started all this?");
				Part.Add ("Horizon: What do you mean?");
				Part.Add ("Ashes: Horizon, don't listen");
				Part.Add ("Shadows: Do you know who gladly accepted my offer and corrupted this land years ago?");
				Part.Add ("Horizon: I...");
				Part.Add ("Ashes: he is trying to put doubts in your mind, he wants to corrupt you, Horizon!");
				Part.Add ("Shadows: Silence!");
				Part.Add ("Horizon: I give my friends the benefit of doubt.");
				Part.Add ("Horizon: and even if that was the case, I will help him redeem himself");
				Part.Add ("Shadows: Because you are a fool");
				Part.Add ("Horizon: No, because I know there is still good worth to be cherished");
				Part.Add ("Horizon: The Trial artifact.. is resonating..");
				Part.Add ("Horizon: The Artifact is bringing some of those megalith-sized Seals here?!");
				Part.Add ("Shadows: Enough!");

			} else if (PlayerPrefs.GetInt("StoryPart") == 30) {

				// Alternates between two variants each time a StoryPart 30 dialogue loads its
				// lines. The flag is static, so the alternation carries across instances.
				if (ChangeVersion()) {
					Part.Add ("Shadows: Give up already, you can't defeat me like this, the Phoenix Constellation will always rise again");
					Part.Add ("Horizon: If the phoenix keep coming back I will need to find another way to defeat him...");
					Part.Add ("Horizon: Those Seals are too heavy for me to carry, but maybe I could pass a Wormhole through them instead");
				} else {
					Part.Add ("Shadows: How long do you think you can keep this up?");
					Part.Add ("Horizon: I'm not leaving my friend in darkness!");
					Part.Add ("Horizon: Hold on Ashes!");
				}

			} else if (PlayerPrefs.GetInt("StoryPart") == 31) {
				
				Part.Add ("Horizon: why there are so many cosmic references around here?");
				Part.Add ("Ashes: You see, we were quite fascinated with the night sky");
				Part.Add ("Horizon: Did you used to have names for these spells?");
				Part.Add ("Ashes: I believe so, can't remember right now, but I notice you giving names to them");
				Part.Add ("Horizon: With all the cosmic themes in this place and what they do, I'm naming them with what seems correct");
				Part.Add ("Horizon: It's a bit silly but it helps me remember them");

			} else if (PlayerPrefs.GetInt("StoryPart") == 32) {
				
				Part.Add ("Horizon: Ashes, what happened to that corrupted challenger?");
				Part.Add ("Ashes: since there was no one else around here the other cities decided to judge");
				Part.Add ("Ashes: Got exiled by all other known cities that used to participate in the Trial");
				Part.Add ("Horizon: What about Shadows?");
				Part.Add ("Ashes: It vanished, probably went back from where it came. Maybe waiting for another plan.");
				Part.Add ("Horizon: And those who fought it what happened to them?");
				Part.Add ("Ashes: Each of them returned to their lives in different paths");

			} else if (PlayerPrefs.GetInt("StoryPart") == 33) {
				
				Part.Add ("Ashes: I notice you leave some magic silhouette at times when moving, what are those?");
				Part.Add ("Horizon: Oh, that's part of the effect left when I infuse myself with magic");
				Part.Add ("Ashes: Can you do that?");
				Part.Add ("Horizon: Yeah, infusions can be used to improve or modify a spell or object");
				Part.Add ("Horizon: so, I use it to improve my physical abilities temporarily");
				Part.Add ("Horizon: which is how I can make those Dash movements, for example");
				Part.Add ("Horizon: just like I'm infusing these spells to enhance them, it's helpful");
				Part.Add ("Horizon: By the way, what are those two blocks for? It seems I can fit minerals on them and they are infusable.");
				Part.Add ("Ashes: Those two blocks were used to create prototypes objects for the paths.");
				Part.Add ("Ashes: Their functions were later incorporated in the Trial Artifacts, but you can still get objects from them");

			} else if (PlayerPrefs.GetInt("StoryPart") == 34) {
				
				Part.Add ("Ashes: You are sure learning many spells in a short period of time, hum");
				Part.Add ("Horizon: I'm used to learning new things for my research, it might have helped");
				Part.Add ("Horizon: I also like doing many sports, can't pick only one");
				Part.Add ("Horizon: Oh, and I also like anything related to space, it's a bit of a hobby of mine [giggles]");

			} else if (PlayerPrefs.GetInt("StoryPart") == 35) {
				
				Part.Add ("Horizon: Ashes, you said that the Trial used to gather near by cities to watch it");
				Part.Add ("Horizon: but where they managed to see it? These Trial are hanging on cliffs and there is nowhere for a crowd to sit");
				Part.Add ("Ashes: They didn't come here, this place is only for the Trial and the challenger");
				Part.Add ("Ashes: There were a spell that allowed them to see sections of the event in the main city");
				Part.Add ("Ashes: it helped keeping the crowd closer to the market area");

			} else if (PlayerPrefs.GetInt("StoryPart") == 36) {
				
				Part.Add ("Horizon: Do you used to have a name for these Minerals, Artifacts or the main city? How was your culture called?");
				Part.Add ("Ashes: Well...I can't really remember. As a phoenix, there were so many names through the years that I forgot");
				Part.Add ("Ashes: But it was depicted on the walls and parchments in the main city.");
				Part.Add ("Horizon: The minerals reminds me of fluorite, pyrite and galena, but I'm not sure");
				Part.Add ("Horizon: Hopefully it was not lost to time");

			} else if (PlayerPrefs.GetInt("StoryPart") == 37) {
				
				Part.Add ("Horizon: Why don't you help me against those enemies more often?");
				Part.Add ("Ashes: It really doesn't look like you need my help most of the time and it's tradition to leave the Trial to the challenger");

			} else if (PlayerPrefs.GetInt("StoryPart") == 38) {

				Part.Add ("Horizon: Ashes, why that blackhole shows up in the sky? Is it another dimension or something?");
				Part.Add ("Ashes: It's not another dimension, some spells can warp reality with cosmic manipulation");
				Part.Add ("Ashes: Another example are those red transparent objects you might have seem around");
				Part.Add ("Ashes: Those objects got redshifted during the rise against Shadows");
				Part.Add ("Ashes: Hum. How do I put it? Redshifted objects are there, but... at Event Horizon");
				Part.Add ("Horizon: How did they knew so much about the cosmos at that time to create this spells?");
				Part.Add ("Ashes: Magic came a long way helping us advance our studies, we considered that our knowledge could not be accurate");
				Part.Add ("Ashes: So we kept formulating spells to recreate what we thought we saw to help us try to understand");
				Part.Add ("Ashes: The spells were experiments to test our hypothesis and we end up keeping some of them we found useful");
			}
			
		}

		// The line goes into the shared Character3.context2 first; the duplicate check in Update
		// compares against that value.
		Character3.context2 = Part[line];

		// The speaker is tested in the order Horizon, Ashes, Shadows with Contains. A line with
		// "Horizon:" anywhere in it shows Avatar1 even if another tag also appears.
		if (Part [line].Contains ("Horizon:")) {
			Avatar1.SetActive(true);
			Avatar2.SetActive(false);
			Avatar3.SetActive(false);		
		}
		else if (Part [line].Contains ("Ashes:")) {
			Avatar1.SetActive(false);
			Avatar2.SetActive(true);
			Avatar3.SetActive(false);		
		}
		else if (Part [line].Contains ("Shadows:")) {
			Avatar1.SetActive(false);
			Avatar2.SetActive(false);
			Avatar3.SetActive(true);		
		} else {
			Avatar1.SetActive(false);
			Avatar2.SetActive(false);
			Avatar3.SetActive(false);
		}

		// Story events match fragments of the line text. Rewording a line can stop its event from
		// firing, and a new line containing a fragment fires that event too.
		if (Part [line].Contains ("Let's see")) {
			Character3.AshesTakeOff = true;
		}

		// Moves the referenced ShootingTower to a fixed pose and then clones it. The clone takes
		// that position and a -90° rotation about Y. This matches the StoryPart 16 tutorial line
		// and the StoryPart 25 "pillars" line.
		if (Part [line].Contains ("pillar") && this.ShootingTower != null) {
			this.ShootingTower.transform.position = new Vector3 (1332.8f, 11.7f, 580.7f);
			this.ShootingTower.transform.localRotation = Quaternion.Euler (new Vector3 (0f, -90f, 0f));
			Instantiate (this.ShootingTower);
		}

		// Matches StoryPart 11's "still around..." line. It sets Ashes' dark spike and ends its
		// positioning.
		if (Part [line].Contains ("around...")) {
			Ashes.darkspike = true;
			Ashes.setPosition = false;
		}

		if (Part [line].Contains ("Ashes?...")) {
			Ashes.ashesGrow = true;
		}

		// The !spikes and !rage tests only skip writes that change nothing. Both flags are static,
		// so a value left true by an earlier box stays true.
		if (Part [line].Contains ("alri...") && !spikes) {
			spikes = true;
		}

		if (Part [line].Contains ("BACK!") && !rage) {
			rage = true;
		}

		if (Part [line].Contains ("cherished")) {
			Character3.bringMegalithsUp = true;
		}

		// ashesFinish belongs to the instance, so each box sets dissolve at most once; the static
		// dissolve itself stays true afterwards.
		if (Part [line].Contains ("Enough!") && !ashesFinish) {
			ashesFinish = true;
			dissolve = true;
		}

		// Shows the line, then advances the index. Update set the delay to 0.5 before this call,
		// so ConfirmEndOfStoryPart here does not close the box; after the last line, the close
		// happens on the next request.
		Context.text = Character3.context2.ToString ();
		line++;
		ConfirmEndOfStoryPart ();
	}

}
