/*
 * Runs one round of play: it activates the ball chosen in PlayerPrefs, loads the stored best score
 * for the current scene, and every frame copies the player's score, gems and stored snale count
 * into UI text. Difficulty comes from coroutines that raise Time.timeScale through 1.0, 1.1, 1.2,
 * 1.3, 1.4 and 1.6, setting scoreIncrement, the speeder markers and the background image at each
 * step. Update reads the scale back to light one indicator cell. Start launches TimerFive.
 * SnaleBtn spends a stored snale to run TimerOne, which holds 1.0 for ten seconds and then hands
 * off to TimerMiddle, which resumes at 1.2. Pausing zeroes the scale and the player's speed, and
 * resuming restores them after a countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Copied from the Player component each frame in Update; nothing in this class adds to it.
    /// </summary>
    private int score;
    /// <summary>
    /// Read once in Start from the PlayerPrefs key for the active scene's build index; it stays 0
    /// for indices outside 1 to 5.
    /// </summary>
    private int bestScore;
    private int gems;
    /// <summary>
    /// Start and every timer assign this, so an Inspector value would not survive: 1 at scales 1.0
    /// and 1.1, then 2, 3, 4 and 5 at 1.2, 1.3, 1.4 and 1.6.
    /// </summary>
    [HideInInspector]
    public int scoreIncrement;

    /// <summary>
    /// Ball variants for BallSelected values 1, 2 and 3, held at indices 0 to 2; Awake needs at
    /// least three entries.
    /// </summary>
    public GameObject[] Players;
    /// <summary>
    /// Each background switch turns one entry on and the other four off, so indices 0 to 4 must all
    /// exist.
    /// </summary>
    public GameObject[] BgImgs;

    public Text scoreText;
    public Text bestScoreText;
    public Text scoreTextDeath;
    public Text gemsText;
    public Text gemsTextdeath;
    public Text userNameText;

    public GameObject countTxt;
    public GameObject pausePanel;
    public GameObject snaleBtnNotAvailPanel;
    public GameObject snaleBtn;
    public GameObject speeder1;
    public GameObject speeder2;
    public GameObject speeder3;

    private Player p;
    public Image img;
    /// <summary>
    /// Speed indicator: cells[5] lights at scale 1.0, and cells[0] to cells[4] light at 1.1, 1.2,
    /// 1.3, 1.4 and 1.6.
    /// </summary>
    public GameObject[] cells;

    public Sprite pauseImg;
    public Sprite playImg;
    public GameObject snaleImgRed;
    public GameObject snaleImgGreen;
    public GameObject snaleImgAnim;
    public GameObject snowImg;
    public GameObject nightImg;
    public GameObject classicImg;
    public GameObject lavaImg;

    bool isPaused;
    /// <summary>
    /// Scale restored by ResumeBtn; it is written only on the step from unpaused to paused, so a
    /// second pause request cannot record 0.
    /// </summary>
    float timeScaleBeforePause;
    AudioSource auds;

    public GameObject snalesLowPanel;

    private int snales;
    /// <summary>
    /// Becomes true at the 1.2 stage of TimerFive or TimerMiddle and is cleared by TimerFive and
    /// TimerOne; SnaleBtn spends a snale only while it is true.
    /// </summary>
    bool isSnaleBtnAvail;
    /// <summary>
    /// Set during TimerOne's slow-down and at the 1.2 stages; Update looks at it only when
    /// isSnaleBtnAvail is false, to choose the animated icon.
    /// </summary>
    bool isSnalebtnActive;
    public Text snalesTxt;

    public GameObject defPlayer;
    private int ballSelected;

    private InterstitialAds iAd;

    void Awake() {
        // GetInt returns 0 for an absent key, which matches no case below, so the final else runs:
        // all three Players are hidden and defPlayer keeps its scene state.
        ballSelected = PlayerPrefs.GetInt("BallSelected");
        // This check stands apart from the chain below, so 50 also reaches the final else, which
        // hides the same three Players again.
        if (ballSelected == 50) {
            Debug.Log("into if");
            defPlayer.SetActive(true);
            Players[0].SetActive(false);
            Players[1].SetActive(false);
            Players[2].SetActive(false);
        }

        if (ballSelected == 1){
            Debug.Log("into if");
            defPlayer.SetActive(false);
            Players[0].SetActive(true);
            Players[1].SetActive(false);
            Players[2].SetActive(false);

        }else if(ballSelected == 2){
            Debug.Log("into if");
            defPlayer.SetActive(false);
            Players[0].SetActive(false);
            Players[1].SetActive(true);
            Players[2].SetActive(false);
        }else if (ballSelected == 3){
            Debug.Log("into if");
            defPlayer.SetActive(false);
            Players[0].SetActive(false);
            Players[1].SetActive(false);
            Players[2].SetActive(true);
        }else
        {
            Players[0].SetActive(false);
            Players[1].SetActive(false);
            Players[2].SetActive(false);
        }
    }
    void Start()
    {   
        // Time.timeScale is global and survives scene loads, so a scale left by an earlier round,
        // such as 0 from a pause, would otherwise carry over.
        Time.timeScale = 1;

        // Needs an object tagged Player that has a Player component; the pause code later fetches
        // PlayerScript from this same object.
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        // Null when the scene has no InterstitialAds; ResumeBtn checks for that.
        iAd = FindObjectOfType<InterstitialAds>();
        scoreIncrement = 1;
            

        auds = GetComponent<AudioSource>();

        isPaused = false;
        // Shows only the first image whose unlock key is not 1, checked in the order snow, night,
        // classic, lava; if all four keys are 1, none is shown.
        if (PlayerPrefs.GetInt("snowU") != 1) {
            snowImg.SetActive(true);
        }else if (PlayerPrefs.GetInt("nightU") != 1) {
            nightImg.SetActive(true);
        }else if (PlayerPrefs.GetInt("classicU") != 1) {
            classicImg.SetActive(true);
        }else if (PlayerPrefs.GetInt("lavaU") != 1) {
            lavaImg.SetActive(true);
        }

        if (PlayerPrefs.GetString("UserName") != null) {
            userNameText.text = PlayerPrefs.GetString("UserName"); 
        }

        // Build indices 1 to 5 each read a separate best-score key.
        int sceneNum = SceneManager.GetActiveScene().buildIndex;

        if (sceneNum == 1) {
            bestScore = PlayerPrefs.GetInt("bestScoreClassic");
        }else if (sceneNum == 2) {
            bestScore = PlayerPrefs.GetInt("bestScoreLava");
        }else if (sceneNum == 3) {
            bestScore = PlayerPrefs.GetInt("bestScoreWood");
        }else if (sceneNum == 4) {
            bestScore = PlayerPrefs.GetInt("bestScoreSnow");
        }else if (sceneNum == 5) {
            bestScore = PlayerPrefs.GetInt("bestScoreStarryNight");
        }   
        bestScoreText.text = bestScore.ToString();

        BgImgs[0].SetActive(true);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);

        // Started by name so that StopCoroutine with the same string can end it; TimerOne,
        // TimerMiddle and BgLooper are started and stopped by name the same way.
        StartCoroutine("TimerFive");
     }

    // Update is called once per frame
    void Update()
    {
        score = p.score;
        scoreText.text = score.ToString();
        scoreTextDeath.text = score.ToString();

        gemsTextdeath.text = gems.ToString();
        gems = p.gems;
        gemsText.text = gems.ToString();

        // Read again from PlayerPrefs each frame, so a count that SnaleBtn saves appears here on
        // the next frame.
        snales = PlayerPrefs.GetInt("snales");
        snalesTxt.text = snales.ToString();

        // Effective result: green while the button is available, the animated icon while
        // unavailable but active, red otherwise.
        if (isSnaleBtnAvail) {
            snaleImgGreen.SetActive(true);
            snaleImgRed.SetActive(false);
            snaleImgAnim.SetActive(false);
        }else if (isSnaleBtnAvail && isSnalebtnActive) {
            snaleImgAnim.SetActive(true);
            snaleImgGreen.SetActive(false);
            snaleImgRed.SetActive(false);
        }else if (!isSnaleBtnAvail && isSnalebtnActive) {
            snaleImgAnim.SetActive(true);
            snaleImgGreen.SetActive(false);
            snaleImgRed.SetActive(false);
        }else {
            snaleImgRed.SetActive(true);
            snaleImgGreen.SetActive(false);
            snaleImgAnim.SetActive(false);
        }


        // Exact comparisons against the same literals the timers assign; any other scale,
        // including 0 while paused, turns every cell off.
        if (Time.timeScale == 1) {
            cells[0].SetActive(false);
            cells[1].SetActive(false);
            cells[2].SetActive(false);
            cells[3].SetActive(false);
            cells[4].SetActive(false);
            cells[5].SetActive(true);
        }else if (Time.timeScale == 1.1f)
        {
            cells[0].SetActive(true);
            cells[1].SetActive(false);
            cells[2].SetActive(false);
            cells[3].SetActive(false);
            cells[4].SetActive(false);
            cells[5].SetActive(false);
        }
        else if (Time.timeScale == 1.2f)
        {
            cells[0].SetActive(false);
            cells[1].SetActive(true);
            cells[2].SetActive(false);
            cells[3].SetActive(false);
            cells[4].SetActive(false);
            cells[5].SetActive(false);
        }
        else if (Time.timeScale == 1.3f)
        {
            cells[0].SetActive(false);
            cells[1].SetActive(false);
            cells[2].SetActive(true);
            cells[3].SetActive(false);
            cells[4].SetActive(false);
            cells[5].SetActive(false);
        }
        else if (Time.timeScale == 1.4f)
        {
            cells[0].SetActive(false);
            cells[1].SetActive(false);
            cells[2].SetActive(false);
            cells[3].SetActive(true);
            cells[4].SetActive(false);
            cells[5].SetActive(false);
        }
        else if (Time.timeScale == 1.6f)
        {
            cells[0].SetActive(false);
            cells[1].SetActive(false);
            cells[2].SetActive(false);
            cells[3].SetActive(false);
            cells[4].SetActive(true);
            cells[5].SetActive(false);
        }
        else
        {
            cells[0].SetActive(false);
            cells[1].SetActive(false);
            cells[2].SetActive(false);
            cells[3].SetActive(false);
            cells[4].SetActive(false);
            cells[5].SetActive(false);
        }

        // Unlike PauseBtn this block runs even when already paused; the inner check keeps the
        // stored scale from being overwritten with 0.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPaused) timeScaleBeforePause = Time.timeScale;
            isPaused = true;
            Time.timeScale = 0;
            img.sprite = playImg;

            auds.Pause();
            // Speed sits on the PlayerScript of the Player's object; Starter sets it again after a
            // resume.
            p.GetComponent<PlayerScript>().speed = 0;
            pausePanel.SetActive(true);
        }
    }

    public void PauseBtn()
    {
        // Does nothing when already paused, so timeScaleBeforePause keeps the scale from before
        // the pause.
        if (!isPaused)
        {
            timeScaleBeforePause = Time.timeScale;
            isPaused = true;
            Time.timeScale = 0;
            img.sprite = playImg;

            auds.Pause();
            p.GetComponent<PlayerScript>().speed = 0;
            pausePanel.SetActive(true);
        }
    }

    public void ResumeBtn()
    {
        // An interstitial is shown on every resume whenever an InterstitialAds object was found.
        if (iAd != null)
        {
            iAd.ShowAd();
        }
        pausePanel.SetActive(false);
        // Time restarts at once at the stored scale, but the player stays at speed 0 until Starter
        // finishes: 4 scaled seconds, about 3.3 real seconds at a scale of 1.2.
        StartCoroutine(Starter());
        isPaused = false;
        Time.timeScale = timeScaleBeforePause;
        Debug.Log(Time.timeScale);
        img.sprite = pauseImg;

        auds.Play();
    }

    IEnumerator Starter()
    {
        // WaitForSeconds counts scaled time, so the countdown stalls whenever the scale is 0.
        yield return new WaitForSeconds(1);
        countTxt.SetActive(true);

        countTxt.GetComponent<Text>().text = "3";
        yield return new WaitForSeconds(1);
        countTxt.GetComponent<Text>().text = "2";
        yield return new WaitForSeconds(1);
        countTxt.GetComponent<Text>().text = "1";
        yield return new WaitForSeconds(1);
        countTxt.SetActive(false);

        // Always the fixed value 1500, whatever the speed was before the pause.
        p.GetComponent<PlayerScript>().speed = 1500;
    }

    public void SnaleBtn()
    {
        // Spends one snale and saves the new count to PlayerPrefs before the slow-down starts.
        if (isSnaleBtnAvail && snales >= 1)
        {
            Debug.Log("snaled");
            snales--;
            PlayerPrefs.SetInt("snales", snales);

            StartCoroutine("TimerOne");

        }
        else if (!isSnaleBtnAvail)
        {
            // An unavailable button takes priority over a low count; each press here toggles the
            // not-available panel.
            if (!snaleBtnNotAvailPanel.activeSelf)
            {
                snaleBtnNotAvailPanel.SetActive(true);
            }
            else
            {
                snaleBtnNotAvailPanel.SetActive(false);
            }
        }
        else if (snales <= 0)
        {
            // Reached only when the button is available but no snales remain; each press toggles
            // the low-snales panel.
            if (!snalesLowPanel.activeSelf)
            {
                snalesLowPanel.SetActive(true);
            }
            else
            {
                snalesLowPanel.SetActive(false);
            }
        }   
    }

    IEnumerator TimerOne()
    {
        Debug.Log("Timeone");
        // Both stage timers are stopped so that their pending steps cannot raise the speed during
        // the slow-down; BgLooper is not stopped here and keeps cycling if it was running.
        StopCoroutine("TimerFive");
        StopCoroutine("TimerMiddle");
        BgImgs[0].SetActive(true);
        isSnaleBtnAvail = false;
        isSnalebtnActive = true;
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);
        Time.timeScale = 1f;
        scoreIncrement = 1;
        speeder1.SetActive(false);
        speeder2.SetActive(false);
        speeder3.SetActive(false);

        // Ten scaled seconds at scale 1.0 are ten real seconds; TimerMiddle then takes over and
        // makes the button available again one second later.
        yield return new WaitForSeconds(10);
        isSnalebtnActive = false;
        StartCoroutine("TimerMiddle");
    }
    IEnumerator TimerMiddle()
    {
        // TimerOne has already reached its last statement when it starts this coroutine.
        StopCoroutine("TimerOne");
        
        
        yield return new WaitForSeconds(1);
        isSnaleBtnAvail = true;
        isSnalebtnActive = true;
        // Resumes at the 1.2 stage; the waits of 60, 100 and 120 bring 1.6 280 scaled seconds
        // after this point, against 300 in TimerFive.
        Time.timeScale = 1.2f;
        Debug.Log("2");
        speeder1.SetActive(true);
        speeder2.SetActive(false);
        speeder3.SetActive(false);
        scoreIncrement = 2;
        BgImgs[2].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);
        // 60 scaled seconds at scale 1.2 take 50 real seconds.
        yield return new WaitForSeconds(60);
        Time.timeScale = 1.3f;
        Debug.Log("3");
        speeder2.SetActive(true);
        speeder1.SetActive(false);
        speeder3.SetActive(false);
        scoreIncrement = 3;
        BgImgs[3].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[4].SetActive(false);
        yield return new WaitForSeconds(100);
        Time.timeScale = 1.4f;
        Debug.Log("4");
        // The 1.4 stage changes only the scale and the increment; the speeders and background stay
        // as set at 1.3.
        scoreIncrement = 4;
        yield return new WaitForSeconds(120);
        Time.timeScale = 1.6f;
        Debug.Log("6");
        speeder3.SetActive(true);
        speeder1.SetActive(false);
        speeder2.SetActive(false);
        scoreIncrement = 5;
        BgImgs[4].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);

        StartCoroutine("BgLooper");
    }

    /// <summary>
    /// Progression from the start of a round: waits of 30, 60, 80, 100 and 120 scaled seconds lead
    /// to scales 1.1, 1.2, 1.3, 1.4 and 1.6, so top speed comes 390 scaled seconds in if no snale
    /// is spent.
    /// </summary>
    IEnumerator TimerFive()
    {
        isSnaleBtnAvail = false;
        StopCoroutine("TimerOne");
        StopCoroutine("BgLooper");
       
        yield return new WaitForSeconds(30);
        Time.timeScale = 1.1f;
        Debug.Log("100");
        scoreIncrement = 1;
        BgImgs[1].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);
        yield return new WaitForSeconds(60);
        Time.timeScale = 1.2f;
        Debug.Log("2");
        speeder1.SetActive(true);
        speeder2.SetActive(false);
        speeder3.SetActive(false);
        scoreIncrement = 2;
        BgImgs[2].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);
        // A snale can be spent only from this stage on.
        isSnaleBtnAvail = true;
        isSnalebtnActive = true;
        yield return new WaitForSeconds(80);
        Time.timeScale = 1.3f;
        Debug.Log("3");
        speeder2.SetActive(true);
        speeder1.SetActive(false);
        speeder3.SetActive(false);
        scoreIncrement = 3;
        BgImgs[3].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[4].SetActive(false);
        yield return new WaitForSeconds(100);
        Time.timeScale = 1.4f;
        Debug.Log("4");
        scoreIncrement = 4;
        yield return new WaitForSeconds(120);
        Time.timeScale = 1.6f;
        Debug.Log("6");
        speeder3.SetActive(true);
        speeder1.SetActive(false);
        speeder2.SetActive(false);
        scoreIncrement = 5;
        BgImgs[4].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);

        StartCoroutine("BgLooper");


    }
    /// <summary>
    /// Shows backgrounds 1 to 4 in turn, one every 60 scaled seconds (37.5 real seconds at 1.6),
    /// then restarts itself by name so that TimerFive can stop it; background 0 never comes back in
    /// this loop.
    /// </summary>
    IEnumerator BgLooper()
    {
        
        yield return new WaitForSeconds(60);
        BgImgs[1].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);
        yield return new WaitForSeconds(60);
        BgImgs[2].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[3].SetActive(false);
        BgImgs[4].SetActive(false);
        yield return new WaitForSeconds(60);
        BgImgs[3].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[4].SetActive(false);
        yield return new WaitForSeconds(60);
        BgImgs[4].SetActive(true);
        BgImgs[0].SetActive(false);
        BgImgs[1].SetActive(false);
        BgImgs[2].SetActive(false);
        BgImgs[3].SetActive(false);

        StartCoroutine("BgLooper");
    }
}
