/*
 * Scores a ring when the player passes through this trigger. It shows a score popup on the Canvas,
 * adds points and plays a sound. It then fires the parent's animation trigger, named after this
 * object's tag, and destroys the parent one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EdgeDetector : MonoBehaviour {

   

    public GameObject text;
    int num;
    public AudioSource aud;

    Animator anim;
    string animName;
    Player p;

    // Use this for initialization
    void Start () {
        // The points per ring equal the scene's build index, so in scene 3 each pass adds 3.
        num = SceneManager.GetActiveScene().buildIndex;
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        anim = gameObject.transform.parent.GetComponent<Animator>();
        animName = gameObject.tag;
    }
	
	// Update is called once per frame
	void Update () {
       
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {


            GameObject new_scoreGainTxt = Instantiate(text, new Vector3(230f, 450f, 0), Quaternion.identity);

            new_scoreGainTxt.transform.SetParent(
                GameObject.FindGameObjectWithTag("Canvas").transform);
            p.score += num;
            aud.Play();
            anim.SetTrigger(animName);
            Destroy(gameObject.transform.parent.gameObject, 1f);
          

        }
    }
}
