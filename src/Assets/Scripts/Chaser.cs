using UnityEngine;

public class Chaser : MonoBehaviour {

    public float speed;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Multiplying by deltaTime makes speed units per second at any frame rate.
        transform.Translate(Vector3.down * Time.deltaTime * speed);
    }
}
