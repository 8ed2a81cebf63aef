/*
 * Turns about local Z by -90 times speed degrees per second. Example: speed 2 gives 180 degrees
 * per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float speed;
    void Start()
    {
        
    }

    void Update()
    {
        RotateLeft();
    }
    void RotateLeft()
    {
        transform.Rotate(Vector3.forward * -90 * speed * Time.deltaTime);
    }
}
