/*
 * Settles a finished run when this panel starts. It loads the stored best score for the current
 * scene, and if the run beat it, saves the new best and shows the new-high marker. It also adds
 * the run's gems to the saved total and clears leftover score popups. Because all of this happens
 * in Start, the player's score and gems must be final when the panel is first activated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathPanel : MonoBehaviour
{
    public GameObject newH;

    Player p;
    int score;
    int bestScore;
    int sceneNum;

    // Use this for initialization
    void Start()
    {
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        sceneNum = SceneManager.GetActiveScene().buildIndex;

        // Build indexes 1 to 5 each keep their own best-score key. For any other index bestScore
        // stays 0 and the switch below saves nothing.
        if (sceneNum == 1)
        {
            bestScore = PlayerPrefs.GetInt("bestScoreClassic");
        }

        else if (sceneNum == 2)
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

        score = p.score;

        // Only a strictly higher score counts: with a stored best of 10, a score of 12 is saved
        // and shows newH, while a score of 10 does neither.
        if (score > bestScore)
        {
            newH.SetActive(true);

            bestScore = score;

            switch (sceneNum)
            {
                case 1:
                    Debug.Log("classic");
                    PlayerPrefs.SetInt("bestScoreClassic", bestScore);
                    break;

                case 2:
                    Debug.Log("lava");
                    PlayerPrefs.SetInt("bestScoreLava", bestScore);
                    break;

                case 3:
                    Debug.Log("wood");
                    PlayerPrefs.SetInt("bestScoreWood", bestScore);
                    break;

                case 4:
                    Debug.Log("snow");
                    PlayerPrefs.SetInt("bestScoreSnow", bestScore);
                    break;

                case 5:
                    Debug.Log("night");
                    PlayerPrefs.SetInt("bestScoreStarryNight", bestScore);
                    break;

                default:
                    break;
            }
        }


        // Gems accumulate across runs; for example, 30 saved plus 5 collected stores 35.
        int gemHave = PlayerPrefs.GetInt("gems");
        gemHave += p.gems;

        PlayerPrefs.SetInt("gems", gemHave);

        var textInstances = GameObject.FindGameObjectsWithTag("scoreGainTxt");
        if (textInstances.Length >= 0)
        {
            foreach (var textInstance in textInstances)
            {
                Destroy(textInstance);
            }
        }
        

      
    }

    // Update is called once per frame
    void Update()
    {

    }
}
