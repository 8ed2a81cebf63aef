using UnityEngine;

public class HelixAnimTrigger : MonoBehaviour {
    Animator anim;
    public string animName;

    /// <summary>
    /// The trigger fires once on start and needs an Animator on this object.
    /// </summary>
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger(animName);
    }

	// Update is called once per frame
	void Update () {
    }
}
