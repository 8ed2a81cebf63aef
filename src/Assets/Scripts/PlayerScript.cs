/*
 * Controls the ball in a level. It loads the best score for the current build index and shows the
 * crown once the Player component's score beats it. It bounces on helix_N with a 0.5-second
 * cooldown, and on touching helix_D it pauses the game and shows the death panel. A finished
 * rewarded video revives the run with a 3-2-1 countdown before speed is restored. It also cycles a
 * counter on counter triggers and serves the restart, resume and menu buttons.
 */
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Rigidbody))]
public class PlayerScript : MonoBehaviour
{
    public float speed;
    Player p;
    public GameObject crown;
    /// <summary>
    /// True while a bounce may fire. A bounce clears it, and Fix sets it again after 0.5 seconds.
    /// </summary>
    bool isForce;
    public GameObject deathPanel;
    public GameObject countTxt;
    public  AudioSource[] audS;

    Rigidbody rb;
    public int counter;

    int score;
    int bestScore;
    int sceneNum;

    InterstitialAds iAds;

    void Start()
    {
        Time.timeScale = 1;
        p = gameObject.GetComponent<Player>();
        rb = GetComponent<Rigidbody>();

        isForce = true;

       // An object tagged Ad with InterstitialAds must exist, or this line throws. RestartBtn uses
       // it.
       iAds= GameObject.FindGameObjectWithTag("Ad").GetComponent<InterstitialAds>();
        sceneNum = SceneManager.GetActiveScene().buildIndex;

        // Build indices 1 to 5 map to the five best-score keys. Any other index leaves bestScore
        // at 0.
        if(sceneNum==1)
        {
            bestScore = PlayerPrefs.GetInt("bestScoreClassic");
        }
        else if(sceneNum ==2)
        {
            bestScore = PlayerPrefs.GetInt("bestScoreLava");
        }
        else if (sceneNum == 3)
        {
            bestScore = PlayerPrefs.GetInt("bestScoreWood");
        }
        else if (sceneNum == 4)
        {
            bestScore = PlayerPrefs.GetInt("bestScoreSnow");
        }
        else if (sceneNum == 5)
        {
            bestScore = PlayerPrefs.GetInt("bestScoreStarryNight");
        }
    }


    void Update()
    {


        score = p.score;
        if (score > bestScore)
        {
            crown.SetActive(true);
        }


    }
    private void FixedUpdate()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("helix_N"))
        {
            if (isForce == true)
            {
                audS[0].Play();
                isForce = false;
                Invoke("Fix", 0.5f);
                // In a physics callback deltaTime is the fixed step. At speed 1500 and a step of
                // 0.02 the push is 30 upward, and speed 0 gives no push.
                rb.AddForce(Vector3.up * Time.deltaTime * speed);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("helix_D"))
        {
            audS[1].Play();
            // With timeScale 0, physics, the Invoke of Fix and WaitForSeconds all stop until a
            // button resets the scale.
            Time.timeScale = 0;
            deathPanel.SetActive(true);

        }
        if (col.gameObject.CompareTag("counter"))
        {
            // Example: two entries give 2, and a third wraps to 0.
            counter = counter + 1;
            if (counter > 2)
            {
                counter = 0;
            }
        }
    }

    public void showRewardVideoAd()
    {


        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (result == ShowResult.Finished)
                {
                    // Time resumes while speed is 0, so helix_N contacts push nothing until
                    // Starter restores speed.
                    deathPanel.SetActive(false);
                    GetComponent<PlayerScript>().speed = 0;
                    Time.timeScale = 1;
                    StartCoroutine(Starter());
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;

        }
    }



    /// <summary>
    /// Waits in scaled seconds, so it only runs because timeScale was set back to 1 first. The
    /// sequence lasts about four seconds and ends with speed 1500.
    /// </summary>
    IEnumerator Starter()
    {
        yield return new WaitForSeconds(1);
        countTxt.SetActive(true);
        countTxt.GetComponent<Text>().text = "3";
        yield return new WaitForSeconds(1);
        countTxt.GetComponent<Text>().text = "2";
        yield return new WaitForSeconds(1);
        countTxt.GetComponent<Text>().text = "1";
        yield return new WaitForSeconds(1);
        countTxt.SetActive(false);
        GetComponent<PlayerScript>().speed = 1500;
    }


    public void Fix()
    {
        isForce = true;
    }
    /// <summary>
    /// LoadScene takes effect in a later frame, so the ad call below still runs on this object.
    /// </summary>
    public void RestartBtn()
    {

        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
       
      iAds.ShowAd();
    }
    public void ResumeVideoBtn()
    {
        showRewardVideoAd();
    }
    public void MainMenuBtn()
    {
        SceneManager.LoadScene(0);
    }
}
