/*
 * Any collider entering this trigger adds a gem to the Player, spawns starEffect nearby and
 * destroys the gem object.
 */
using UnityEngine;

public class GemDetector : MonoBehaviour {
    private Player p;
    public GameObject starEffect;

	// Use this for initialization
	void Start () {
        p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider col)
    {
        p.gems++;
        Vector3 pos = gameObject.transform.position;
        Quaternion rot = new Quaternion(180, 0, 0, 0);
        // Shifts only the local copy: -0.5 on x, +1.5 on y.
        Instantiate(starEffect, new Vector3(pos.x -=0.5f, pos.y += 1.5f, pos.z), rot);
        Destroy(gameObject);
    }
}
