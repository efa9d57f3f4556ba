/*
 * Shows a ruin artifact as active according to saved progress; the Ruin1 to Ruin4 flags choose
 * which PlayerPrefs key it follows, and lastRuin marks the final artifact. Start sets activated
 * from the key (the last flag checked decides) and shows activatedEffect and HiddenObject if the
 * ruin is already done, setting noReset so that the transition does not play. Update keeps
 * activated in step with the key, shows floatingObjects once all four ruins are saved, and
 * switches Decoder from Character3's decoder and miniGame flags. When a Ruin2 to Ruin4 key changes
 * during play, FixedUpdate runs a two-second countdown that spawns TransitionScreen and then sets
 * the static reset.
 */
using UnityEngine;

public class MainArtifact : MonoBehaviour
{
    private float delay = 2f;
    private bool activated;
    public static bool reset;
    private bool noReset;
    public GameObject activatedEffect;
    public GameObject floatingObjects;
    public GameObject HiddenObject;
    public GameObject Shards;
    public GameObject TransitionScreen;
    public GameObject Decoder;
    Vector3 offset;

    private bool startCounter;
    public bool lastRuin;
    public bool Ruin1, Ruin2, Ruin3, Ruin4;

    // Start is called before the first frame update
    void Start()
    {
        if(Decoder != null)
        {
            Decoder.SetActive(false);
        }

        offset = new Vector3(0, -31, 0);
        startCounter = false;
        noReset = false;

        if (activatedEffect != null) {

            activatedEffect.SetActive(false);

        }

        if (floatingObjects != null)
        {
            
            floatingObjects.SetActive(false);

        }

        if (Ruin1) {

            if (PlayerPrefs.GetInt("Ruin1") == 0)
            {
                activated = false;

            }

            else
            {

                activated = true;

            }

        }

        if (Ruin2){

            if (PlayerPrefs.GetInt("Ruin2") == 0)
            {

                activated = false;

            }

            else
            {

                activated = true;

            }

        }

        if (Ruin3){

            if (PlayerPrefs.GetInt("Ruin3") == 0)
            {

                activated = false;

            }

            else
            {

                activated = true;

            }

        }

        if (Ruin4){

            if (PlayerPrefs.GetInt("Ruin4") == 0)
            {

                activated = false;

            }

            else
            {

                activated = true;

            }

        }

        if (activated == true)
        {

            noReset = true;

            if (activatedEffect != null)
            {

                activatedEffect.SetActive(true);

            }

            if (HiddenObject != null)
            {

                HiddenObject.SetActive(true);

            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Either all four in-session flags or all four saved keys being greater than 0 is enough.
        if (this.lastRuin == true && ((Character3.ruin1Saved && Character3.ruin2Saved && Character3.ruin3Saved && Character3.ruin4Saved) || (PlayerPrefs.GetInt("Ruin1") > 0 && PlayerPrefs.GetInt("Ruin2") > 0 && PlayerPrefs.GetInt("Ruin3") > 0 && PlayerPrefs.GetInt("Ruin4") > 0)))
        {
            if (floatingObjects != null)
            {
                floatingObjects.SetActive(true);
            }
        }

        if (Ruin1)
        {
            // Ruin1 follows its key without starting the countdown, unlike Ruin2 to Ruin4.
            if ((activated ? 1 : 0) != PlayerPrefs.GetInt("Ruin1"))
            {
                activated = PlayerPrefs.GetInt("Ruin1") != 0;
            }
        }
        if (Ruin2)
        {
            if ((activated ? 1 : 0) != PlayerPrefs.GetInt("Ruin2"))
            {
                // A change in either direction restarts the counter; for example, a key going from
                // 0 to 1 sets activated, startCounter, and delay = 2.
                activated = PlayerPrefs.GetInt("Ruin2") != 0;
                startCounter = true;
                delay = 2f;
            }
        }
        if (Ruin3)
        {
            if ((activated ? 1 : 0) != PlayerPrefs.GetInt("Ruin3"))
            {
                activated = PlayerPrefs.GetInt("Ruin3") != 0;
                startCounter = true;
                delay = 2f;
            }
        }
        if (Ruin4)
        {
            if ((activated ? 1 : 0) != PlayerPrefs.GetInt("Ruin4"))
            {
                activated = PlayerPrefs.GetInt("Ruin4") != 0;
                startCounter = true;
                delay = 2f;
            }
        }

        // LastMiniGame = 1, which LastCheckpoint writes, forces the last artifact active.
        if(lastRuin == true && PlayerPrefs.GetInt("LastMiniGame") == 1){

            activated = true;

            if (activatedEffect != null)
            {

                activatedEffect.SetActive(true);

            }
        }

        // Each decoder shows only while its ruin is unsolved and its decoder flag is set; the
        // lastRuin check below ignores saved state.
        if (Ruin1 && PlayerPrefs.GetInt("Ruin1") == 0 && Character3.Ruin1Decoder && Decoder != null)
        {
            Decoder.SetActive(true);
        }

        if (Ruin2 && PlayerPrefs.GetInt("Ruin2") == 0 && Character3.Ruin2Decoder && Decoder != null)
        {
            Decoder.SetActive(true);
        }

        if (Ruin3 && PlayerPrefs.GetInt("Ruin3") == 0 && Character3.Ruin3Decoder && Decoder != null)
        {
            Decoder.SetActive(true);
        }

        if (Ruin4 && PlayerPrefs.GetInt("Ruin4") == 0 && Character3.Ruin4Decoder && Decoder != null)
        {
            Decoder.SetActive(true);
        }

        if (lastRuin && Character3.LastRuinDecoder && Decoder != null)
        {
            Decoder.SetActive(true);
        }

        // This runs after the enables above and overrides them within the same frame; for example,
        // a Ruin2 artifact with Ruin2Decoder set but miniGame false is shown and then hidden
        // again.
        if(Character3.miniGame == false || (Ruin1 && !Character3.Ruin1Decoder) || (Ruin2 && !Character3.Ruin2Decoder) || (Ruin3 && !Character3.Ruin3Decoder) || (Ruin4 && !Character3.Ruin4Decoder) || (lastRuin && !Character3.LastRuinDecoder))
        {
            if (Decoder != null)
            {
                Decoder.SetActive(false);
            }
        }

        // The effects are turned on here but never off, so activation shows even if the key later
        // returns to 0.
        if (activated == true)
        {
            if (activatedEffect != null)
            {

                activatedEffect.SetActive(true);

            }

            if (HiddenObject != null)
            {

                HiddenObject.SetActive(true);

            }
        }
    }

    void FixedUpdate()
    {
        if (this.startCounter == true && this.noReset == false)
        {
            // While the counter runs, miniGame is set and a new TransitionScreen is instantiated
            // on every fixed step.
            delay -= Time.deltaTime;

            if (this.TransitionScreen != null)
            {
                Character3.miniGame = true;
                GameObject instance2 = Instantiate(TransitionScreen);
            }
        }
        // reset is static, so it is shared by every MainArtifact, and this class never clears it.
        if (delay <= 0 && reset == false && this.startCounter == true && this.noReset == false)
        {
            reset = true;
        }
        if (delay <= 0)
        {
            this.startCounter = false;
        }
    }
}
