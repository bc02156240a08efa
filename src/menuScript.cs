/*
 * Drives the tissue game's menu, round flow and special effects, and exposes static flags that
 * hold across rounds. ShowMenu resets the counters and the box material and fades the menu in;
 * once that fade's delay has passed, the next tissueOUT call starts a round. Later tissueOUT calls
 * count tissues and, at fixed counts, trigger colored tissues, a teddy spawn, camera spins,
 * earthquakes and clock bonuses. endGame and BackToMenu store the best count in PlayerPrefs, send
 * remaining tissues and bears flying and switch canvases. Canvas switches are coroutines that fade
 * the active Texts and Images and toggle the Buttons under a canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class menuScript : MonoBehaviour {

    public GameObject Tissue;
    public static menuScript Instance{ get; set; }

    public Camera mainCam;
    public GameObject mainCamParent;

    public Text GameTitle;
    public Text CountText;
    public Button RateBtn;
    public Canvas CanvasMenu;
    public Canvas CanvasInGame;
    public Canvas CanvasFinish;
    public Canvas CanvasHelp;

    public Text TimeText;

    public GameObject clokk;
    public float TimeToRemoveClock;
    public bool FreeMode=false;

    /// <summary>
    /// Set only by ShowMenuCanvas after the fade delay and cleared by StartGame, so a tissue pulled
    /// while the menu is still fading in does not start a round.
    /// </summary>
    private bool GameReady;

    private Timer timer;
    public static bool inGame=false;
    public static bool stopProducingTissues=false;
    /// <summary>
    /// Total tissues this round. resetTissueStats zeroes it through resetScore, saveNewScore
    /// compares it with the stored best, and the finish canvas shows it.
    /// </summary>
    public static int TissueCount = 0;
    public static bool RandcoloredTissue = false;
    public static bool goldenTissue = false;
    public Text FinalScore;

    /// <summary>
    /// Position inside the current 100-tissue cycle. tissueOUT fires events at 25, 35, 50 and 80,
    /// and wraps it to 0 at 100.
    /// </summary>
    private int Numbfrom100 = 0;
    /// <summary>
    /// Count at which the next clock appears. Each gap grows by 15: 90, then 205, 335, 480 and so
    /// on.
    /// </summary>
    private int NextClockAt = 90;
    private int NextClockExtraGap = 0;

    public bool DontColorTime;
    public Text bestTimeScore;
    public SaveData saveMang;

    public GameObject goldenParticle;
    bool backPressedOnce;
    public Text pressbackagain;

    bool inHelpMenu;

    float Fadingspeed=0;

    /// <summary>
    /// Flipped by endGame and the ad coroutine, so the ad step runs on the first finished round and
    /// then on every second one.
    /// </summary>
    bool willshowadnow;

    public GameObject timeBonusWhen;

    private void Awake()
    {
        Instance = this;

        // Zero here makes the three hide coroutines fade and wait for no time. The wait length is
        // read before each coroutine first yields, so setting 0.2 afterwards only affects later
        // transitions.
        Fadingspeed = 0;
        StartCoroutine("HideFinishCanvas");
        StartCoroutine("HideInGameCanvas");
        StartCoroutine("HideHelpCanvas");
        Fadingspeed = 0.2f;
        FreeMode = false;
        inGame = false;

        goldenParticle.SetActive(false);

        setSavedBoxMat();

        willshowadnow = true;
    }


    // Use this for initialization
    void Start () {
        // ResetTimer uses this cached reference, so ShowMenu has to run after it is set.
        timer = Timer.Instance;
        ShowMenu();
    }



    /// <summary>
    /// Tilts mainCamParent on x by 0.05 degrees per step for 100 steps, 5 degrees in all, down or
    /// back up. Each step waits at least 0.01 s and at least one frame.
    /// </summary>
    IEnumerator ContinuousCameraRotation(float xaxis,bool Down)
    {
        if (Down)
        {
            for (int i = 0; i < 100; i++)
            {
                mainCamParent.transform.rotation = Quaternion.Euler(mainCamParent.transform.rotation.eulerAngles.x+0.05f,mainCamParent.transform.rotation.eulerAngles.y
                  ,mainCamParent.transform.rotation.eulerAngles.z
                    );
                yield return new WaitForSeconds(0.01f);
            }      
        }
        else
        {
            for (int i = 0; i < 100; i++)
            {
                mainCamParent.transform.rotation = Quaternion.Euler(mainCamParent.transform.rotation.eulerAngles.x - 0.05f, mainCamParent.transform.rotation.eulerAngles.y
                  , mainCamParent.transform.rotation.eulerAngles.z
                    );
                yield return new WaitForSeconds(0.01f);
            }       
        }
    }


    /// <summary>
    /// Steps the field of view by 0.1 per wait until it reaches or passes dest; going from 75 to 60
    /// takes 150 steps.
    /// </summary>
    IEnumerator FovSmooth(float dest,bool Bigger)
    {
        if (Bigger)
        {
            while (mainCam.fieldOfView < dest) {
                mainCam.fieldOfView += 0.1f;
                yield return new WaitForSeconds(0.01f);
            }       

        }
        else
        {
            while (mainCam.fieldOfView > dest)
            {
                mainCam.fieldOfView -= 0.1f;
                yield return new WaitForSeconds(0.01f);
            }
        }
    }


    public void ShowMenu()
    {
        backBtn.SetActive(false);
        // The order matters: the timer, best score and box material are refreshed before the
        // counters are zeroed and the menu fades in.
        ResetTimer();
        loadBestScore();
        setSavedBoxMat();
        DynamicMenu();
        resetTissueStats();
        resetAllText();
        reloadPool();
        StartCoroutine("ShowMenuCanvas");
        // Invoke delays the first tissue by 0.5 s after the menu starts to fade in.
        Invoke("createTissue",0.5f);
        timeBonusWhen.SetActive(false);
        // Re-checked on every return to the menu, so a stored ad-removal flag is applied here too.
        SaveData.Instance.CheckAdsState();
    }

    /// <summary>
    /// Preloads one pooled teddy for each 50 counted tissues, so a TissueCount of 120 makes two
    /// FastPreload calls.
    /// </summary>
    void reloadPool()
    {
        Loading.text = "Loading";
        removeDoneTissues();
        for (int i = 0; i < (TissueCount / 50); i++)
        {
            teddypool.FastPreload();
        }
        Loading.text = string.Empty;
    }

    void removeDoneTissues()
    {
        // Only TissueDoneTag objects are destroyed here; objects still tagged TissueTag are
        // handled by eliminateObjInBox.
        GameObject[] Tissues = GameObject.FindGameObjectsWithTag("TissueDoneTag");
        foreach (GameObject a in Tissues)
        {
            Destroy(a);
        }
    }


    void resetAllText()
    {
        TimeTextToWhite();
        updateTissueCountText();
    }

    public void TimeTextToGreen()
    {
        TimeText.color = new Color(0,255,0);
    }

    public void TimeTextToWhite()
    {
        TimeText.color = new Color(255,255,255);
    }

    void StartGame()
    {
        GameReady = false;
        // On a first run SaveData.Start has just written the eSahm key, so this call destroys that
        // script's Arrow as the first round begins.
        SaveData.Instance.loadbasicstuff();
        StartCoroutine("HideMenuCanvas");
        inHelpMenu = false;
        StartCoroutine("HideHelpCanvas");
        createTissue();
        // Free mode skips the in-game canvas, the timer and the clock countdown.
        if (!FreeMode)
        {
            StartCoroutine("ShowInGameCanvas");
            Timer.Instance.StartTimer();
            timeBonusWhen.SetActive(true);
        }
        stopProducingTissues = false;

        inGame = true;

        // The back button appears one second after the start, faded in by activateMenuBtn.
        Invoke("activateMenuBtn",1);
    }

    void activateMenuBtn()
    {
        // A duration of 0 sets alpha to 0 at once, so the following one-second fade starts from
        // invisible.
        backBtn.GetComponent<Image>().CrossFadeAlpha(0, 0,false);
        backBtn.SetActive(true);
        backBtn.GetComponent<Image>().CrossFadeAlpha(1, 1, false);
     }

    void ResetTimer()
    {
        timer.ResetTimer();
    }

    
    void updateTissueCountText()
    {
        if (!FreeMode)
        {
            CountText.text = TissueCount.ToString();
            // Tissues left before the next clock; with NextClockAt 90 and 60 tissues it shows 30.
            timeBonusWhen.GetComponent<Text>().text = (NextClockAt-TissueCount).ToString();
        }
    }

    void incTissueCount()
    {
        TissueCount += 1;
        Numbfrom100 += 1;
        updateTissueCountText();
    }

    /// <summary>
    /// Each call handles one pulled tissue. On the menu with GameReady set, it starts a round and
    /// counts that tissue unless free mode is on. In a normal round it counts the tissue and checks
    /// the thresholds. In free mode it only creates the next tissue.
    /// </summary>
    public void tissueOUT()
    {
        
        if (!inGame && GameReady)
        {
            StartGame();
            if (FreeMode)
            {
                CountText.text = "";
                TimeText.text = "";
            }
            else
            {
                incTissueCount();
            }
        }
        else if (inGame && !FreeMode)
        {
            incTissueCount();

            // These repeat every 100 tissues: colored tissues from 25 to 35, production stops and
            // a teddy spawns at 50, the golden flag at 80, and at 100 the cycle restarts and done
            // tissues are cleared. After 50, no tissue is created here until stopProducingTissues
            // is cleared.
            if (Numbfrom100 == 25)
            {
                RandcoloredTissue = true;
            }
            else if (Numbfrom100 == 35)
            {
                RandcoloredTissue = false;
            }
            else if (Numbfrom100 == 50)
            {
                stopProducingTissues = true;
                SpawnTeddy();
            }
            else if (Numbfrom100 == 80)
            {
                goldenTissue = true;
            }
            else if (Numbfrom100 == 100)
            {
                Numbfrom100 = 0;
                removeDoneTissues();
            }


            // Spins happen at these hundreds and earthquakes at 500, 1000, 1500 and 2000; 600,
            // 1100, 1600 and 1900 trigger neither.
            if (TissueCount == 100 || TissueCount == 200 || TissueCount == 300 || TissueCount == 400 || TissueCount == 700 || TissueCount == 800 || TissueCount == 900 || TissueCount == 1200 || TissueCount == 1300 || TissueCount == 1400 || TissueCount == 1700 || TissueCount == 1800)
            {
                StartCoroutine(threeSixty());
            }
            else if (TissueCount == 500 || TissueCount == 1000 || TissueCount == 1500 || TissueCount == 2000)
            {
                startSevereEarthquake();
            }

            // An equality test, so the clock fires only when this exact count is reached.
            if (TissueCount == NextClockAt)
            {
                SpawnClock();
                // The first clock at 90 moves the target to 205 with the extra gap becoming 15;
                // the next moves it to 335.
                NextClockAt += (115 + NextClockExtraGap);
                NextClockExtraGap += 15;
            }

            if (!stopProducingTissues)
            {
                createTissue();
            }
            // Lowers the plane by 0.005 along the main camera's axes for each counted tissue;
            // resetTissueStats restores its starting position.
            FakeTissuePlane.transform.Translate(0, -0.005f, 0, Camera.main.transform);
        }
        else if (inGame && FreeMode)
        {
            createTissue();
        }
    }

    /// <summary>
    /// Writes the unlock flag first, then blinks the hint three times at one-second steps, which
    /// takes about six seconds.
    /// </summary>
    IEnumerator UnlockGoldenTissueBox()
    {
        PlayerPrefs.SetInt("goldenBoxUnlocked",1);
        InGameHint.text = "Unlocked Golden\nTissue Box";
        yield return new WaitForSeconds(1);
        InGameHint.text = string.Empty;
        yield return new WaitForSeconds(1);
        InGameHint.text = "Unlocked Golden\nTissue Box";
        yield return new WaitForSeconds(1);
        InGameHint.text = string.Empty;
        yield return new WaitForSeconds(1);
        InGameHint.text = "Unlocked Golden\nTissue Box";
        yield return new WaitForSeconds(1);
        InGameHint.text = string.Empty;
        yield return new WaitForSeconds(1);
    }

    public void createTissue()
    {
        Instantiate(Tissue);
    }


    void SpawnClock()
    {
        clokk.GetComponent<Clock>().Show();
    }

    public void endGame()
    {
        // An ad round starts the coroutine, which clears the flag; a skipped round sets it back so
        // the next round runs the ad step.
        if (willshowadnow)
        {
            StartCoroutine("hideHomeButtonsTillAdIE");
        }
        else
        {
            willshowadnow = true;
        }

        // The score is saved before anything else, and ShowFinishCanvas later displays the same
        // TissueCount.
        saveNewScore();
        stopProducingTissues = true;
        eliminateObjInBox();
        inGame = false;

        clokk.GetComponent<Clock>().Hide();

        StartCoroutine("ShowFinishCanvas");
    }

    IEnumerator hideHomeButtonsTillAdIE()
    {
        // Cleared even when ads are removed, so the alternation keeps counting.
        willshowadnow = false;
        // Back and restart stay unusable from one second before ShowVideo until one second after
        // it is called.
        if (PlayerPrefs.GetString("a5barElE3laneh") != "tamamyabasha" && AdManager.Instance != null)
        {
            backBtn.SetActive(false);
            restartIco.SetActive(false);
            restartbtn.enabled = false;
            yield return new WaitForSeconds(1);
            AdManager.Instance.ShowVideo();
            yield return new WaitForSeconds(1);
            backBtn.SetActive(true);
            restartIco.SetActive(true);
            restartbtn.enabled = true;

        }
        
    }


    /// <summary>
    /// Same teardown as endGame, without the ad step or finish screen; both round canvases are
    /// hidden before ShowMenu resets the stats.
    /// </summary>
    public void BackToMenu()
    {
        saveNewScore();
        stopProducingTissues = true;
        eliminateObjInBox();
        inGame = false;

        clokk.GetComponent<Clock>().Hide();

        StartCoroutine("HideInGameCanvas");
        StartCoroutine("HideFinishCanvas");
        ShowMenu();
    }


    public void loadBestScore()
    {
        // With a best of 0 the text is left as it was.
        if (PlayerPrefs.GetInt("score") > 0)
        {
            bestTimeScore.text = "High Score " + PlayerPrefs.GetInt("score");
        }
    }

    void saveNewScore()
    {
        // Only a strictly higher count replaces the best, so a stored 120 stays when a round also
        // ends on 120.
        if(PlayerPrefs.GetInt("score")< TissueCount)
        {
            PlayerPrefs.SetInt("score",TissueCount);
        }
    }

    void resetTissueStats()
    {
        TimeToRemoveClock = 8.5f;
        RandcoloredTissue = false;
        resetScore();
        Numbfrom100 = 0;
        NextClockAt = 90;
        NextClockExtraGap = 0;
        // Found by name on each reset; this is where the plane starts before tissueOUT lowers it.
        GameObject.Find("FakeTissuePlane").transform.localPosition = new Vector3(-0.6724371f,0.0499479f,0.07310647f);
        stopProducingTissues = false;

    }


    public static void resetScore()
    {
        TissueCount=0;
    }

    public void BuyNoAds()
    {
        IAPManager.Instance.BuyRemoveAds();
    }

    void eliminateObjInBox()
    {
        // Only active tagged objects are found. Each TissueTag object needs a
        // TissueBehaviourScript and each TeddyTag object a BearScript for these calls.
        GameObject[] Tissues = GameObject.FindGameObjectsWithTag("TissueTag");
        foreach (GameObject a in Tissues)
        {
            if (a != null)
            {
                a.GetComponent<TissueBehaviourScript>().flyUpHigh();
            }
        }

        GameObject[] Bears = GameObject.FindGameObjectsWithTag("TeddyTag");
        foreach (GameObject a in Bears)
        {
            if (a != null)
            {
                a.GetComponent<BearScript>().flyUpHigh();
            }
        }


    }

    public void openAndroidURL()
    {
         Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tissuegame");

    }
    public void openFBURL()
    {
        Application.OpenURL("https://www.facebook.com/examplegamepage");
    }

    IEnumerator HideMenuCanvas(){
        
        // Buttons stop working at once while texts and images fade, and the canvas is disabled
        // only after the fade time.
        DisableAllBtns(CanvasMenu);
        DisableAllImgs(CanvasMenu);
        DisableAllTxt(CanvasMenu);
        yield return new WaitForSeconds(Fadingspeed);
        CanvasMenu.enabled = false;
        
    }

    IEnumerator HideInGameCanvas(){
        DisableAllBtns(CanvasInGame);
        DisableAllImgs(CanvasInGame);
        DisableAllTxt(CanvasInGame);
        yield return new WaitForSeconds(Fadingspeed);
        CanvasInGame.enabled = false;
        
    }

    IEnumerator HideFinishCanvas(){
        DisableAllBtns(CanvasFinish);
        DisableAllImgs(CanvasFinish);
        DisableAllTxt(CanvasFinish);
        yield return new WaitForSeconds(Fadingspeed);
        CanvasFinish.enabled = false;
    }

    IEnumerator ShowMenuCanvas(){
        CanvasMenu.enabled = true;
        EnableAllBtns(CanvasMenu);
        EnableAllImgs(CanvasMenu);
        EnableAllTxt(CanvasMenu);
        yield return new WaitForSeconds(Fadingspeed);
        // Starting a round becomes possible only after the fade-in delay.
        GameReady=true;
    }

    IEnumerator ShowInGameCanvas(){
        // Waits the fade time so this canvas appears as the menu finishes fading out.
        yield return new WaitForSeconds(Fadingspeed);
        CanvasInGame.enabled = true;
        EnableAllBtns(CanvasInGame);
        EnableAllImgs(CanvasInGame);
        EnableAllTxt(CanvasInGame);
    }
    IEnumerator ShowFinishCanvas(){
        // Waits one frame before showing the final count.
        yield return null;
        CanvasFinish.enabled = true;
        FinalScore.text = TissueCount+"\nTissues";
        EnableAllBtns(CanvasFinish);
        EnableAllImgs(CanvasFinish);
        EnableAllTxt(CanvasFinish);
    }


    IEnumerator ShowHelpCanvas()
    {
        yield return new WaitForSeconds(Fadingspeed);
        CanvasHelp.enabled = true;
        EnableAllBtns(CanvasHelp);
        EnableAllImgs(CanvasHelp);
        EnableAllTxt(CanvasHelp);
    }
    IEnumerator HideHelpCanvas()
    {
        DisableAllBtns(CanvasHelp);
        DisableAllImgs(CanvasHelp);
        DisableAllTxt(CanvasHelp);
        yield return new WaitForSeconds(Fadingspeed);
        CanvasHelp.enabled = false;
    }



    void Update () {
        // GetKey is true on every frame the key is held. pressingback lets only the first frame
        // act, and each held frame re-arms the one-second Invoke, so it clears one second after
        // release.
        if (Input.GetKey(KeyCode.Escape))
        {
            if(!pressingback) { 
            pressingback = true;
            if (inHelpMenu)
            {
                hideHelp();
            }
            else
            {
                if (inGame)
                {
                    BackToMenu();
                }
                else if (!inHelpMenu && !inGame)
                {
                    // A first press off the game and off help opens a two-second window in which a
                    // second press quits.
                    if (!backPressedOnce)
                    { StartCoroutine("AskToPressBackAgain"); }
                    else
                    {
                        Application.Quit();
                    }
                }
            }
            }
            CancelInvoke("notpressingback");
            Invoke("notpressingback",1);
        }      
    }

    bool pressingback;
    void notpressingback()
    {
        pressingback = false;
    }


    IEnumerator AskToPressBackAgain()
    {
        backPressedOnce = true;
        pressbackagain.text = "Press back\nagain to exit";
        yield return new WaitForSeconds(2);
        pressbackagain.text = string.Empty;
        backPressedOnce = false;
    }




    public GameObject backBtn;
    public GameObject restartIco;
	public Button restartbtn;

    public GameObject HelpCanvas;
	
    public void ShowHelp()
    {
        // The menu is faded out behind the help canvas; hideHelp reverses both and ShowMenuCanvas
        // sets GameReady again.
        inHelpMenu = true;
        StartCoroutine("HideMenuCanvas");
        StartCoroutine("ShowHelpCanvas");
    }
    public void hideHelp()
    {
        StartCoroutine("ShowMenuCanvas");
        inHelpMenu = false;
        StartCoroutine("HideHelpCanvas");
    }


    void DisableAllBtns(Canvas a)
    {
        // GetComponentsInChildren skips inactive children, so objects activated later keep
        // whatever state they had.
        Button[] btns = a.gameObject.GetComponentsInChildren<Button>();
        if (btns != null)
        {
            foreach (Button btn in btns)
            {
                btn.enabled = false;
            }
        }
    }

    void EnableAllBtns(Canvas a)
    {
        Button[] btns = a.gameObject.GetComponentsInChildren<Button>();
        if (btns != null)
        {
            foreach (Button btn in btns)
            {
                btn.enabled = true;
            }
        }
    }

    void EnableAllTxt(Canvas a)
    {
        Text[] Texts = a.gameObject.GetComponentsInChildren<Text>();
        if (Texts != null)
        {
            foreach (Text txt in Texts)
            {
                // CrossFadeAlpha tweens the rendered alpha over Fadingspeed seconds and leaves the
                // color's own alpha unchanged.
                txt.CrossFadeAlpha(1, Fadingspeed, false);
            }
        }
    }
    void DisableAllTxt(Canvas a)
    {
        Text[] Texts = a.gameObject.GetComponentsInChildren<Text>();
        if (Texts != null)
        {
            foreach (Text txt in Texts)
            {
                txt.CrossFadeAlpha(0, Fadingspeed, false);
            }
        }
    }
    void EnableAllImgs(Canvas a)
    {
        Image[] imgs = a.gameObject.GetComponentsInChildren<Image>();
        if (imgs != null)
        {
            foreach (Image img in imgs)
            {
                img.CrossFadeAlpha(1,Fadingspeed, false);
            }
        }
    }
    void DisableAllImgs(Canvas a)
    {
        Image[] imgs = a.gameObject.GetComponentsInChildren<Image>();
        if (imgs != null)
        {
            foreach (Image img in imgs)
            {
                img.CrossFadeAlpha(0, Fadingspeed, false);
            }
        }
    }

    /// <summary>
    /// Swaps which of the two music sources plays; the mode takes effect when StartGame and
    /// tissueOUT read it in the next round.
    /// </summary>
    public void ChangeFreeMode()
    {
        if (FreeMode)
        {
            FreeMode = false;
            FreeModeText.text = "Free mode off";
            FreeModeText.color = new Color(255, 255, 255);
            music2.Stop();
            music1.Play();
            
        }
        else
        {
            FreeMode = true;
            FreeModeText.text = "Free mode on";
            FreeModeText.color = new Color(0, 255, 0);
            music1.Stop();
            music2.Play();
        }
    }

    public  Text FreeModeText;

    public AudioSource music1;
    public AudioSource music2;

    public Lean.LeanPool teddypool;

    public GameObject MusicIco;
    public GameObject GoogePlayIco;
    public GameObject FBIco;
    public GameObject HelpIco;
    public GameObject Arrow;

    public GameObject Lights;

    void SpawnTeddy()
    {
        // Spawns from the pool at a fixed world position with no parent.
        teddypool.FastSpawn(new Vector3(2, -3.16f, -11.06f), Quaternion.Euler(0, 0, 0), null);
        
    }

    public GameObject boxObj;
    public Material goldenBoxMAT;
    public Material woodenBoxMAT;

    public Image goldenIco;
    public Text Unlockedwhen;
    void DynamicMenu(){
        right();
    }

    /// <summary>
    /// right and left call each other every 0.5 s while no round is running, tilting the four icons
    /// by ±4 degrees and moving Arrow between two heights. The loop ends at the first call that
    /// finds inGame true.
    /// </summary>
    void right()
    {
        MusicIco.transform.rotation = Quaternion.Euler(0, 0, -4);
        GoogePlayIco.transform.rotation = Quaternion.Euler(0, 0, 4);
        FBIco.transform.rotation = Quaternion.Euler(0, 0, -4);
        HelpIco.transform.rotation = Quaternion.Euler(0, 0, 4);
        // Unity's null check also matches a destroyed object, so this works after SaveData
        // destroys the arrow.
        if (Arrow != null)
        {
            Arrow.transform.localPosition = new Vector3(-6, -252, -2);
        }
        if (!inGame)
        {
            Invoke("left", 0.5f);
        }
    }

    void left()
    {
        MusicIco.transform.rotation = Quaternion.Euler(0, 0, 4);
        GoogePlayIco.transform.rotation = Quaternion.Euler(0, 0, -4);
        FBIco.transform.rotation = Quaternion.Euler(0, 0, 4);
        HelpIco.transform.rotation = Quaternion.Euler(0, 0, -4);
        if (Arrow != null)
        {
            Arrow.transform.localPosition = new Vector3(-6, -285, -2);
        }
        if (!inGame)
        {
            Invoke("right", 0.5f);
        }

    }


    EZCameraShake.CameraShakeInstance _shakeInstance;
    /// <summary>
    /// Flickers the lights and starts a shake that is faded out at once and faded in again over 4
    /// s. It narrows the view to 60 and tilts the camera 5 degrees, and stopSevereEarthquake undoes
    /// these 25 s later.
    /// </summary>
    void startSevereEarthquake()
    {
        StartCoroutine(lightFlickering());

        _shakeInstance =
        EZCameraShake.CameraShaker.Instance.StartShake(8f, 2f, 10f);
        _shakeInstance.StartFadeOut(0f);
        //DeleteOnInactive -- makes sure the finished camera shake gets removed 
        //as sent to a shaker pool 
        _shakeInstance.DeleteOnInactive = true;
        _shakeInstance.StartFadeIn(4f);

        StartCoroutine(FovSmooth(60, false));
        StartCoroutine(ContinuousCameraRotation(5, true));
        Invoke("stopSevereEarthquake" ,25);
    }

    /// <summary>
    /// Toggles Lights off and on four times over 1.0 s in all and ends with them on.
    /// </summary>
    IEnumerator lightFlickering()
    {
        Lights.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        Lights.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Lights.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Lights.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Lights.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        Lights.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Lights.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Lights.SetActive(true);
    }

    void stopSevereEarthquake()
    {
        // Fades the shake over 5 s and restores the view to 75 and the tilt.
        _shakeInstance.StartFadeOut(5f);
        StartCoroutine(FovSmooth(75,true));
        StartCoroutine(ContinuousCameraRotation(0, false));

        // Unlocks only if the box is still locked and a round is still running 25 s after the
        // earthquake started.
        if (PlayerPrefs.GetInt("goldenBoxUnlocked") == 0 && inGame)
        {
            StartCoroutine(UnlockGoldenTissueBox());      
        }
    }

    void cameraRotationEffect()
    { 
        StartCoroutine(ContinuousCameraRotation(0, false));
    }

    /// <summary>
    /// Guards threeSixty so that no second spin starts while one is running.
    /// </summary>
    bool rotating=false;
    public Text Loading;
    public Text InGameHint;

    public GameObject FakeTissuePlane;
    /// <summary>
    /// Rolls the camera on z by 0.2 degrees per frame for 500 frames (100 degrees) and back. If a
    /// round is still running, it then does the same the other way, so its length depends on frame
    /// rate.
    /// </summary>
    IEnumerator threeSixty()
    {
        if (inGame && !rotating) { 
        rotating = true;
        for (int i = 0; i < 500; i++)
        {
            mainCamParent.transform.rotation = Quaternion.Euler(mainCamParent.transform.rotation.eulerAngles.x, mainCamParent.transform.rotation.eulerAngles.y, mainCamParent.transform.rotation.eulerAngles.z-0.2f);
            yield return new WaitForEndOfFrame();
        }
        for (int i = 0; i < 500; i++)
        {
            mainCamParent.transform.rotation = Quaternion.Euler(mainCamParent.transform.rotation.eulerAngles.x, mainCamParent.transform.rotation.eulerAngles.y, mainCamParent.transform.rotation.eulerAngles.z+0.2f);
            yield return new WaitForEndOfFrame();
        }
            rotating = false;
        }


        if (inGame && !rotating)
        {
            rotating = true;
            for (int i = 0; i < 500; i++)
            {
                mainCamParent.transform.rotation = Quaternion.Euler(mainCamParent.transform.rotation.eulerAngles.x, mainCamParent.transform.rotation.eulerAngles.y, mainCamParent.transform.rotation.eulerAngles.z + 0.2f);
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < 500; i++)
            {
                mainCamParent.transform.rotation = Quaternion.Euler(mainCamParent.transform.rotation.eulerAngles.x, mainCamParent.transform.rotation.eulerAngles.y, mainCamParent.transform.rotation.eulerAngles.z - 0.2f);
                yield return new WaitForEndOfFrame();
            }
            rotating = false;
        }
    }

    /// <summary>
    /// Does nothing until the box is unlocked; after that each call switches to the other material,
    /// and the setters store the choice.
    /// </summary>
    public void BoxGoldandWood()
    {
        if (PlayerPrefs.GetInt("goldenBoxUnlocked") == 1)
        {
            if (PlayerPrefs.GetInt("goldenBox") != 1)
            {
                setGoldenBoxMAT();

            }
            else
            {
                setWoodenBoxMAT();             
            }
        }
    }

    void setGoldenBoxMAT()
    {
        boxObj.GetComponent<MeshRenderer>().material = goldenBoxMAT;
        PlayerPrefs.SetInt("goldenBox",1);
        Color col = new Color(255, 255, 255);
        col.a = 1;
        // Full icon alpha marks the golden box as in use; setWoodenBoxMAT uses 0.6.
        goldenIco.GetComponent<Image>().color = col;
    }
    void setWoodenBoxMAT()
    {
        boxObj.GetComponent<MeshRenderer>().material = woodenBoxMAT;
        PlayerPrefs.SetInt("goldenBox", 0);
        Color col = new Color(255, 255, 255);
        col.a = 0.6f;
        goldenIco.GetComponent<Image>().color = col;
    }

    void setSavedBoxMat()
    {
        // Before the unlock, the wooden box is forced, the icon is drawn black at full alpha and a
        // hint says how to unlock.
        if (PlayerPrefs.GetInt("goldenBoxUnlocked") == 1)
        {
            Unlockedwhen.text = string.Empty;
            if (PlayerPrefs.GetInt("goldenBox") == 1)
            {
               setGoldenBoxMAT();
            }
            else
            {
                setWoodenBoxMAT();
            }
        }
        else
        {
            setWoodenBoxMAT();
            goldenIco.GetComponent<Image>().color = new Color(0, 0, 0);
            Unlockedwhen.text = "Survive the earthquake at\n500 tissues to unlock\nthe Golden Tissue Box";
        }
    }
}
