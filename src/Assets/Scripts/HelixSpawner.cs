/*
 * Spawns one helix prefab picked at random from helixes at start, one unit above this object, and
 * parents it under the object tagged Struc1.
 */
using UnityEngine;

public class HelixSpawner : MonoBehaviour
{
    [Header("Array of combination Gameobject")]
    public GameObject[] helixes;

    void Start()
    {

        GameObject helix = Instantiate(helixes[Random.Range(0, helixes.Length)], new Vector3(-0.08f, gameObject.transform.position.y + 1f, -1.8f), transform.rotation);
        helix.transform.SetParent(GameObject.FindGameObjectWithTag("Struc1").transform);
        Debug.Log("a");

    }


    void Update()
    {

    }
}
