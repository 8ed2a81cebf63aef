using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    Transform _player;
    Vector3 initialPos;
    float deltaY;

    // Use this for initialization
    void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player").transform;
        initialPos = transform.position;
        // This is the player-to-camera y offset. For example, player 5 and camera 8 give -3, so
        // when the player falls to 2 the camera moves to 5.
        deltaY = _player.position.y - initialPos.y;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // This method will only move the camera downwards, not upwards.

        float playerY = _player.position.y;

        // The border camera y position.
        if (transform.position.y + deltaY > playerY)
        {
            // Direct update the new camera y position.
            initialPos.y = playerY - deltaY;
            // initialPos keeps its starting x and z, so only y changes.
            transform.position = initialPos;
        }
    }
}
