/*
 * Spawns background decorations for the menu. Start launches two endless coroutines: one creates a
 * copy of the first balloon prefab about once per second, and the other creates a copy of the
 * first flake prefab every four seconds. Each copy is made at the world origin and parented to the
 * object tagged MenuCanvas, which is looked up again on every spawn. Only element 0 of each array
 * is used, so each array needs at least one entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGEffectdownMain : MonoBehaviour
{
    public GameObject[] balloons;
    public GameObject[] flakes;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(BalloonSpawner());

        StartCoroutine(FlakeSpawner());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator BalloonSpawner()
    {
        // Yielding a zero-second wait moves the first spawn out of Start and onto a later frame.
        yield return new WaitForSeconds(0f);

        while (true)
        {
            GameObject new_balloon = Instantiate(balloons[0], new Vector3(0f, 0f, 0f),
     Quaternion.identity);
            new_balloon.transform.SetParent(
                GameObject.FindGameObjectWithTag("MenuCanvas").transform);
            yield return new WaitForSeconds(1f);

            new_balloon = Instantiate(balloons[0], new Vector3(0f, 0f, 0f),
     Quaternion.identity);
            new_balloon.transform.SetParent(
                GameObject.FindGameObjectWithTag("MenuCanvas").transform);
            yield return new WaitForSeconds(1f);

            new_balloon = Instantiate(balloons[0], new Vector3(0f, 0f, 0f),
     Quaternion.identity);
            new_balloon.transform.SetParent(
                GameObject.FindGameObjectWithTag("MenuCanvas").transform);
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator FlakeSpawner()
    {
        yield return new WaitForSeconds(0f);

        while (true)
        {
            GameObject new_flake = Instantiate(flakes[0], new Vector3(0f, 0f, 0f),
     Quaternion.identity);
            new_flake.transform.SetParent(
                GameObject.FindGameObjectWithTag("MenuCanvas").transform);
            yield return new WaitForSeconds(4f);
        }
    }
}
