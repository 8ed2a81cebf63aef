/*
 * Runs a 10-second countdown shown in whole seconds. At zero it shows the failed panel and
 * deactivates itself, which stops further Update calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelFailedFinish : MonoBehaviour
{
    public GameObject LevelFailedFinishPanelF;
  public Text counterText;
    private float counter;
    private int count;
    void Start()
    {
        counter = 10;
    }

    // Update is called once per frame
    void Update()
    {
        // Resetting timeScale every frame keeps deltaTime, and so the countdown, from freezing if
        // something paused the game.
        Time.timeScale = 1;
        counter -= Time.deltaTime;
        // The cast truncates, so 9.7 shows as 9, and the last half second shows 0.
        count = (int)counter;
        counterText.text = count.ToString();
        if (counter <=0) {
            LevelFailedFinishPanelF.SetActive(true);
           gameObject.SetActive(false);
                              
        }
    }
}
