/*
 * Turns about local Y by -90 times speed degrees per second, independent of frame rate through
 * deltaTime.
 */
using UnityEngine;

public class RotatorY : MonoBehaviour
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
        transform.Rotate(Vector3.up * -90 * speed * Time.deltaTime);
    }

}
