using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalChecker : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            var currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
            // Loads the next scene in build order, so a scene must exist at the current index plus
            // one.
            SceneManager.LoadScene(currentSceneIndex + 1);
            

        }
    }
}
