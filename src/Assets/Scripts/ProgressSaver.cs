/*
 * Saves a run once, when this component starts. It reads the Player's score and gems, stores the
 * score as the best for the current build index when it is higher, and adds the run's gems to the
 * saved total. Indices 1 to 5 use the same keys as the menu and the player scripts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProgressSaver : MonoBehaviour
{
    Player p;
    int score;
    int bestScore;
    int sceneNum;
    
    void Start()
    {
        // Needs an object tagged Player that carries a Player component.
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
       
        sceneNum = SceneManager.GetActiveScene().buildIndex;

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
        // Example: a saved best of 30 and a score of 42 in scene 2 write 42 to bestScoreLava. A
        // score of 30 writes nothing.
        if (score > bestScore)
        {
            bestScore = score;
            switch(sceneNum)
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

        // Gems are added on every start, even when no best is set, so starting this twice adds
        // them twice.
        int _gems = PlayerPrefs.GetInt("gems");
        _gems = _gems + p.gems;
        PlayerPrefs.SetInt("gems", _gems);

    }


    void Update()
    {

    }
}
