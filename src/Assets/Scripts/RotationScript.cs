/*
 * Spins this object about its Y axis while the first touch moves, turning it by the touch's
 * negative horizontal movement each frame.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour
{

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Moved)
            {
                gameObject.transform.Rotate(0f, -touch.deltaPosition.x, 0f);
            }
        }
    }
}
