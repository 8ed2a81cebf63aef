/*
 * When the Player first enters this trigger, it spawns the helix prefab 77 units below this
 * object's parent. Later entries are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelixTriggerW : MonoBehaviour
{
    [Header("Transform Type")]
    public Transform helixPrefab;

    private bool isColliding;
   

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

         
            if (isColliding)
            {
                return;
            }
            // The flag is set before spawning, so repeated entries never add a second helix.
            isColliding = true;
            Instantiate(helixPrefab, new Vector3(-0.08f, transform.parent.position.y - 77f, -1.52f), helixPrefab.rotation);
            Debug.Log("Collision: " + gameObject.name);
        }

    }
}
