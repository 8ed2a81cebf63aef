/*
 * Deactivates its GameObject sec seconds after Start, through a coroutine that waits on scaled
 * game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InActiveByTime : MonoBehaviour
{
    public float sec;
    void Awake()
    {
    }

    void Start()
    {
        StartCoroutine(LateCall());
    }

    IEnumerator LateCall()
    {

        yield return new WaitForSeconds(sec);

        gameObject.SetActive(false);
    }
}
