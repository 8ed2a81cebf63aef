/*
 * Breaks a ring once the player's counter has reached 2 or more. When the player enters the
 * trigger it resets that counter, spawns a random helix 9.1 units below this object under struc1,
 * and shows a score popup on the Canvas. It then adds num to the player's score, plays an
 * animation and removes itself a second later.
 */
using UnityEngine;

public class BreakDetector : MonoBehaviour
{
    public GameObject text;
    public GameObject[] helixes;
    public int num;

    Animator anim;

    string animName;
    Player p;
    PlayerScript ps;
    int s;

    // Use this for initialization
    void Start()
    {
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        ps = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
        s = ps.counter;
        anim = gameObject.GetComponent<Animator>();
        // The object's tag doubles as the Animator trigger fired on break, so the controller needs
        // a trigger with the same name.
        animName = gameObject.tag;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    { 
        Debug.Log(ps.counter);
        // The counter must exceed 1: a value of 2 breaks the ring, while a value of 1 lets the
        // player pass untouched.
        if ((col.gameObject.CompareTag("Player")) && (ps.counter > 1))
        {
            ps.counter = 0;
            Debug.Log(gameObject.tag);

            var quaternion = new Quaternion(0, 90, 0, 0);

            GameObject new_obstacle = Instantiate(helixes[Random.Range(0, helixes.Length)],
                                                   new Vector3(-0.1f, gameObject.transform.position.y - 9.1f, -1.22f), quaternion);
            new_obstacle.transform.SetParent(
              GameObject.FindGameObjectWithTag("struc1").transform);


            GameObject new_scoreGainTxt = Instantiate(text, new Vector3(230f, 450f, 0), Quaternion.identity);

            new_scoreGainTxt.transform.SetParent(
                GameObject.FindGameObjectWithTag("Canvas").transform);
            p.score += num;
            anim.SetTrigger(animName);
            Destroy(gameObject.transform.gameObject, 1f);
        }
    }
}
