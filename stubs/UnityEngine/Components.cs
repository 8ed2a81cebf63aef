// A plain stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI), not Unity itself: a falling
// Rigidbody, colliders and contacts, Animator, AudioSource, Sprite and the UI's Text, Image and InputField.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        // A force over one fixed step of 0.02 s.
        public void AddForce(Vector3 force) => velocity = velocity + force * (Engine.FrameSeconds / mass);

        internal void Step(float seconds)
        {
            velocity = velocity + new Vector3(0, -9.81f, 0) * seconds;
            transform.position = transform.position + velocity * seconds;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Animator : Component
    {
        public string trigger { get; private set; }
        public void SetTrigger(string name) => trigger = name;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class InputField : Component
    {
        public string text = "";
    }
}
