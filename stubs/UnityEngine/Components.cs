// Stand-in for Unity's engine (UnityEngine): the built-in components and assets the game uses.
// Physics is plain: gravity and velocity on bodies, boxes that report when they begin to overlap.
// Art is a name and a size; sound prints what it plays.
using System;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1;

        public void AddForce(Vector2 force)
        {
            // Velocity changes at once by the force times 0.02, and mass is ignored; Unity applies
            // the force at the next physics step and divides it by the body's mass.
            velocity = velocity + force * 0.02f;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody2D != null) return t.rigidbody2D;
                return null;
            }
        }

        internal bool Overlaps(Collider2D other)
        {
            // Only box colliders can be tested here: any other collider type throws on the cast,
            // and rotation and scale are ignored.
            BoxCollider2D a = (BoxCollider2D)this, b = (BoxCollider2D)other;
            Vector2 d = a.transform.position - b.transform.position;
            return Mathf.Abs(d.x) < (a.size.x + b.size.x) / 2 && Mathf.Abs(d.y) < (a.size.y + b.size.y) / 2;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public sealed class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }

        internal Collision2D(Collider2D other)
        {
            collider = other;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class GUIText : Component
    {
        public string text = "";
    }

    public sealed class Animator : Component
    {
        /// <summary>
        /// Empty here, so no animation state changes, unlike Unity, which sets the trigger
        /// parameter on the controller.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public sealed class Camera : Component
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: play " + clip + " at volume " + volume);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine("sound: " + clip + " at volume " + volume);
        }
    }
}
