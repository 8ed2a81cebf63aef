/*
 * Drives the main menu. On Start it loads saved gems, snales and the best score for each mode from
 * PlayerPrefs into the UI, and sends the highest best score to the leaderboard when the player is
 * signed in. Each frame it handles Escape for the panels, refreshes the shown name and removes the
 * lock overlays of modes whose unlock flag is 1. Button handlers spend gems to set those flags,
 * save the ball choice and the name, grant a snale for a finished rewarded video, and start a mode
 * by showing an interstitial and loading its scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Linq;

public class MainMenuManager : MonoBehaviour
{
    private AsyncOperation async;
    bool loadScene;

    public GameObject loadingPanel;
    public GameObject ballsSelectionPanel;
    public GameObject fbPanel;
    public GameObject GPSPanel;

    public Text bestScoreTextClassic;
    public Text bestScoreTextLava;
    public Text bestScoreTextWood;
    public Text bestScoreTextSnow;
    public Text bestScoreTextStarryNight;

    public GameObject LockSnow;
    public GameObject LockStarryNight;
    public GameObject LockClassic;
    public GameObject LockLava;

    public Text snowTxt;
    public Text nightTxt;
    public Text classicTxt;
    public Text lavaTxt;

    public GameObject quitPanel;

    public Text gemstxt;
    private string userName;
    public GameObject inputField;
    public Text inputTxt;
    public Text usrName;
    public Text quitText;
    private int bestScoreClassic;
    private int bestScoreLava;
    private int bestScoreWood;
    private int bestScoreSnow;
    private int bestScoreStarryNight;
    public AudioSource Aud;

    bool isOnce;

    /// <summary>
    /// Cached gem balance. The unlock buttons test this copy, subtract from the freshly read stored
    /// value, then resync the copy.
    /// </summary>
    private int gems;

    private int snales;
    public Text snalesTxt;

    /// <summary>
    /// Found once in Start and may be null if no InterstitialAds exists, which is why every start
    /// button checks it.
    /// </summary>
    InterstitialAds iAd;


    void Start()
    {
        // The game scenes set timeScale to 0 on death, and MainMenuBtn returns here without
        // resetting it, so normal time is restored here.
        Time.timeScale = 1;
        iAd = FindObjectOfType<InterstitialAds>();
        // Missing keys read as 0, so a fresh install starts with no gems, no snales and every best
        // score at 0.
        gems = PlayerPrefs.GetInt("gems");
        gemstxt.text = gems.ToString();
        snales = PlayerPrefs.GetInt("snales");

        bestScoreClassic = PlayerPrefs.GetInt("bestScoreClassic");
        bestScoreLava = PlayerPrefs.GetInt("bestScoreLava");
        bestScoreWood = PlayerPrefs.GetInt("bestScoreWood");
        bestScoreSnow = PlayerPrefs.GetInt("bestScoreSnow");
        bestScoreStarryNight = PlayerPrefs.GetInt("bestScoreStarryNight");

        bestScoreTextClassic.text = bestScoreClassic.ToString();
        bestScoreTextLava.text = bestScoreLava.ToString();
        bestScoreTextWood.text = bestScoreWood.ToString();
        bestScoreTextSnow.text = bestScoreSnow.ToString();
        bestScoreTextStarryNight.text = bestScoreStarryNight.ToString();

        int maxScore = 0;
        // Example: best scores 12, 40, 7, 0 and 25 give maxScore 40. The list always holds five
        // entries, so Max never sees it empty.
        List<int> bestScores = new List<int>() { bestScoreClassic, bestScoreLava, bestScoreSnow, bestScoreStarryNight, bestScoreWood };
        maxScore = bestScores.Max();
        Debug.Log(maxScore);
        // instance is assigned in PlayServicesManager.Awake, so a PlayServicesManager must exist
        // in this scene.
        if (PlayServicesManager.instance.isSignInGPS)
        {
            PlayServicesManager.instance.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", maxScore);
        }

    }

    void Update()
    {
        // Escape first closes the ball panel if it is open; otherwise it toggles the quit panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ballsSelectionPanel.activeSelf == true)
            {
                ballsSelectionPanel.SetActive(false);
            }
            else if (quitPanel.activeSelf == false)
            {

                quitPanel.SetActive(true);
            }
            else
            {
                quitPanel.SetActive(false);
            }
        }
        // Uses the usrName text from the previous frame, because usrName is refreshed only below.
        quitText.text = usrName.text + " , quit Helix King?";
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("UserName")))
        {
            usrName.text = "Enter Name";

        }
        else
        {
            usrName.text = PlayerPrefs.GetString("UserName");
        }



        // The flags are checked every frame, so a lock disappears as soon as its flag is 1,
        // whether it was bought now or earlier.
        if (PlayerPrefs.GetInt("snowU") == 1)
        {
            Destroy(LockSnow);
        }
        if (PlayerPrefs.GetInt("nightU") == 1)
        {
            Destroy(LockStarryNight);
        }
        if (PlayerPrefs.GetInt("classicU") == 1)
        {
            Destroy(LockClassic);
        }
        if (PlayerPrefs.GetInt("lavaU") == 1)
        {
            Destroy(LockLava);
        }

        snalesTxt.text = snales.ToString();
    }



    /// <summary>
    /// The loading panel is shown before the async load of build index n starts. Indices 1 to 5 are
    /// the five modes.
    /// </summary>
    public void LoadScene(int n)
    {
        loadingPanel.SetActive(true);
        loadScene = true;
        StartCoroutine(LoadNewScene(n));
    }
    IEnumerator LoadNewScene(int n)
    {

        // LoadSceneAsync activates the scene by itself once loaded, so the coroutine does not wait
        // on it.
        async = SceneManager.LoadSceneAsync(n);

        yield return null;
    }

    public void showRewardVideoAd()
    {


        // If no video is ready nothing happens. The result arrives later through HandleShowResult.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Only Finished grants a reward. Skipped matches no case and does nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (result == ShowResult.Finished)
                {

                    // Reads the stored count rather than the cached field, then saves and shows
                    // the new value. Example: a stored 3 becomes 4.
                    int _snale = PlayerPrefs.GetInt("snales");
                    snales = _snale + 1;
                    PlayerPrefs.SetInt("snales", snales);
                    snalesTxt.text = snales.ToString();


                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;

        }
    }


    public void BallSelectionBtn()
    {
        Aud.Play();
        // This only opens the panel. Escape in Update closes it.
        if (ballsSelectionPanel.activeSelf == false)
        {
            ballsSelectionPanel.SetActive(true);

        }

    }
    public void BallSelectBtn(int ball)
    {
        Aud.Play();
        PlayerPrefs.SetInt("BallSelected", ball);
    }
    public void FbBtn()
    {

        Aud.Play();
        if (fbPanel.activeSelf == false)
        {
            fbPanel.SetActive(true);
        }
        else
        {
            fbPanel.SetActive(false);
        }
    }
    public void GPSBtn()
    {
        Aud.Play();
        // Opening the panel also starts sign-in if the player is not yet signed in. Closing it
        // signs nothing out.
        if (GPSPanel.activeSelf == false)
        {
            GPSPanel.SetActive(true);

            if (!PlayServicesManager.instance.isSignInGPS)
            {

                PlayServicesManager.instance.SignIn();
            }

        }
        else
        {
            GPSPanel.SetActive(false);
        }
    }

    public void ShowLeaderboard()
    {
        PlayServicesManager.instance.ShowLeaderboardsUI();
    }
    public void ShowAchievements()
    {
        PlayServicesManager.instance.ShowAchievementsUI();
    }
    /// <summary>
    /// OnEntry and OnValueChangeedTxt both save the field text as UserName, which Update then shows
    /// in usrName.
    /// </summary>
    public void OnEntry()
    {

        userName = inputField.GetComponent<InputField>().text;
        PlayerPrefs.SetString("UserName", userName);

    }
    public void OnValueChangeedTxt()
    {
        userName = inputField.GetComponent<InputField>().text;
        PlayerPrefs.SetString("UserName", userName);
    }
    public void EditBtn()
    {
        inputField.SetActive(true);
    }

    /// <summary>
    /// All four unlock buttons follow one pattern, each with its own price: snow 200, night 500,
    /// classic 700, lava 999. Example: 750 gems spent on classic leaves 50 and sets classicU to 1.
    /// Too few gems turns the mode's label red-orange instead.
    /// </summary>
    public void UnlockSnowBtn()
    {
        Aud.Play();
        // The check uses the cached gems but subtracts from the stored value. The two agree while
        // nothing else changes the gems key during the menu.
        if (gems >= 200)
        {
            int _gems = PlayerPrefs.GetInt("gems");
            _gems -= 200;
            PlayerPrefs.SetInt("gems", _gems);
            gems = _gems;
            gemstxt.text = gems.ToString();
            PlayerPrefs.SetInt("snowU", 1);
            Destroy(LockSnow);
        }
        else
        {
            snowTxt.color = new Color(1, 0.15f, 0);
        }
    }
    public void UnlockNightBtn()
    {
        Aud.Play();
        if (gems >= 500)
        {
            int _gems = PlayerPrefs.GetInt("gems");
            _gems -= 500;
            PlayerPrefs.SetInt("gems", _gems);
            gems = _gems;
            gemstxt.text = gems.ToString();
            PlayerPrefs.SetInt("nightU", 1);
            Destroy(LockStarryNight);
        }
        else
        {

            nightTxt.color = new Color(1, 0.15f, 0);
        }
    }
    public void UnlockClassicBtn()
    {
        Aud.Play();
        if (gems >= 700)
        {
            int _gems = PlayerPrefs.GetInt("gems");
            _gems -= 700;
            PlayerPrefs.SetInt("gems", _gems);
            gems = _gems;
            gemstxt.text = gems.ToString();
            PlayerPrefs.SetInt("classicU", 1);
            Destroy(LockClassic);
        }
        else
        {
            classicTxt.color = new Color(1, 0.15f, 0);

        }
    }
    public void UnlockLavaBtn()
    {
        Aud.Play();
        if (gems >= 999)
        {
            int _gems = PlayerPrefs.GetInt("gems");
            _gems -= 999;
            PlayerPrefs.SetInt("gems", _gems);
            gems = _gems;
            gemstxt.text = gems.ToString();
            PlayerPrefs.SetInt("lavaU", 1);
            Destroy(LockLava);
        }
        else
        {
            lavaTxt.color = new Color(1, 0.15f, 0);

        }
    }
    /// <summary>
    /// Each start button shows an interstitial if one is loaded and otherwise has ShowAd request a
    /// new one, then loads the mode's scene: classic 1, lava 2, wood 3, snow 4, starry night 5.
    /// These indices match the best-score keys that PlayerScript and ProgressSaver read by build
    /// index.
    /// </summary>
    public void ClassicStartBtn()
    {
        Aud.Play();

       if (iAd != null) iAd.ShowAd();


        LoadScene(1);

    }
    public void LavaStartBtn()
    {
        Aud.Play();

        if (iAd != null) iAd.ShowAd();

        LoadScene(2);
    }
    public void WoodStartBtn()
    {
        Aud.Play();
       

        if (iAd != null) iAd.ShowAd();

        LoadScene(3);
    }
    public void SnowStartBtn()
    {
        Aud.Play();
      

           if (iAd != null) iAd.ShowAd();

        LoadScene(4);
    }
    public void StarryNightStartBtn()
    {
        Aud.Play();


            if (iAd != null) iAd.ShowAd();

        LoadScene(5);
    }
}
