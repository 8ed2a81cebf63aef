using UnityEngine;

public class DestroyByTime : MonoBehaviour {

    public float time;

	// Use this for initialization
	void Start () {
        // Destroys this object time seconds after it starts. Zero removes it at the end of the
        // current frame.
        Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
