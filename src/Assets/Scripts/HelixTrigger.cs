/*
 * When the Player enters this trigger, it swaps the sprite on the Image tagged bgImg. Only on the
 * first entry does it also spawn the helix prefab 77 units below this object's parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelixTrigger : MonoBehaviour
{
    [Header("Transform Type")]
    public Transform helixPrefab;

    private bool isColliding;

    [Header("For background Sprites")]
    public Sprite bgImg;

    void Start()
    {

    }


    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("bgImg").GetComponent<Image>().sprite = bgImg;

            // The background swap above runs on every entry, but this flag limits the spawn to
            // once for each trigger instance.
            if (isColliding)
            {
                return;
            }
            isColliding = true;
            Instantiate(helixPrefab, new Vector3(-0.08f, transform.parent.position.y - 77f, -1.52f), helixPrefab.rotation);
            Debug.Log("Collision: " + gameObject.name);
        }

    }
}
