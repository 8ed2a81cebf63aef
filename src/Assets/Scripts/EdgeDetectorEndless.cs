/*
 * Scores a ring in endless play and keeps the level going. When the player passes through this
 * trigger it spawns a random helix 9.1 units below under struc1, shows a popup, adds points, plays
 * a sound, and animates and destroys the parent a second later. The points come from the
 * GameManager's scoreIncrement, which Update reads every frame and uses to pick the matching popup
 * prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EdgeDetectorEndless : MonoBehaviour
{

    GameObject scoreGainTxt; public GameObject text, text2, text3, text4, text5;
    public GameObject[] helixes;
    public int num;
    public AudioSource aud;

    Animator anim;
    string animName;
    Player p;
    GameManager GM;

    int scoreIncrement;
    bool i;
    // Use this for initialization
    void Start()
    {
        // Until Update runs, the popup defaults to text.
        scoreGainTxt = text;
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        GM = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();

        scoreIncrement = 1;

        anim = gameObject.transform.parent.GetComponent<Animator>();
        animName = gameObject.tag;
    }

    // Update is called once per frame
    void Update()
    {

        scoreIncrement = GM.scoreIncrement;

        // Values 1 to 5 select text to text5; for example, 3 shows text3 and adds 3. Any other
        // value keeps the previously chosen prefab, but that value is still added to the score.
        if (scoreIncrement == 1)
        {
            scoreGainTxt = text;
        }
        else if (scoreIncrement == 2)
        {
            scoreGainTxt = text2;
        }
        else if (scoreIncrement == 3)
        {
            scoreGainTxt = text3;
        }
        else if (scoreIncrement == 4)
        {
            scoreGainTxt = text4;
        }
        else if (scoreIncrement == 5)
        {
            scoreGainTxt = text5;
        }


    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {

            var quaternion = new Quaternion(0, 90, 0, 0);

            GameObject new_obstacle = Instantiate(helixes[Random.Range(0, helixes.Length)],
                                                   new Vector3(-0.1f, gameObject.transform.position.y - 9.1f, -1.22f), quaternion);
            new_obstacle.transform.SetParent(
              GameObject.FindGameObjectWithTag("struc1").transform);


            GameObject new_scoreGainTxt = Instantiate(scoreGainTxt, new Vector3(230f, 450f, 0), Quaternion.identity);

            new_scoreGainTxt.transform.SetParent(
                GameObject.FindGameObjectWithTag("Canvas").transform);
            p.score += scoreIncrement;
            aud.Play();
            anim.SetTrigger(animName);
            Destroy(gameObject.transform.parent.gameObject, 1f);

            

        }
    }
}
