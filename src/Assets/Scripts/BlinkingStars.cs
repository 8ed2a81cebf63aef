/*
 * Every four seconds this lights one randomly chosen star for two seconds. The coroutine waits two
 * seconds, activates a star, waits two more, deactivates it, then starts a fresh copy of itself to
 * repeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlinkingStars : MonoBehaviour {

    public GameObject[] stars;

    // Use this for initialization
    void Start () {
        StartCoroutine(Blinker());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator Blinker()
    {
        yield return new WaitForSeconds(2f);

        int num = Random.Range(0, stars.Length);

        stars[num].SetActive(true);

        yield return new WaitForSeconds(2f);
        stars[num].SetActive(false);
        StartCoroutine(Blinker());
    }
}
