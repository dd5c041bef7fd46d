// Stand-in for the Unity engine: the built-in components the scripts of src/ use. Nothing is
// drawn or heard: renderers keep what they are given, and an audio source plays a blank clip for
// one second of game time (a looping one until it is stopped).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private const float clipSeconds = 1;
        private bool playing;
        private double playStart;

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1;

        public bool isPlaying
        {
            get { return playing && (loop || Host.time < playStart + clipSeconds); }
        }

        public void Play()
        {
            playing = enabled && clip != null;
            playStart = Host.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        internal float duration = 5;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
        }

        /// <summary>
        /// A view of its particle system: setting duration changes that system.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                set { system.duration = value; }
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        /// <summary>
        /// Points from the other collider toward the one that receives the message.
        /// </summary>
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform;
        public ContactPoint[] contacts;
    }
}
