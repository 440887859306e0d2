// Stand-in for Unity's engine (UnityEngine), written from the calls Swoopy Bird makes:
// objects, components, the transform hierarchy (translation only) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and anything else throws on the cast; Unity
            // also accepts a component and clones its object.
            return Engine.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone((GameObject)original, false);
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Engine.Enable(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Passing a component throws on the cast here; Unity lets a single component be
            // destroyed and leaves its object in place.
            Engine.destroying.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects)
                if (Engine.Live(go)) found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, destroyed;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Engine.Add(this, new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T) return (T)c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Engine.Add(this, new T());
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(g => g.name == name && Engine.Live(g));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.Find(g => g.tag == tag && Engine.Live(g));
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(g => g.tag == tag && Engine.Live(g)).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
        public Renderer renderer { get { return gameObject.renderer; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Returns only this transform's own rotation, with the parents' rotations not combined;
        /// Unity's rotation is the world rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
                Engine.ActiveChanged(gameObject, was);
            }
        }

        public Transform Find(string name)
        {
            // Only direct children whose name matches exactly are searched; Unity's Find also
            // takes a slash-separated path to deeper children.
            return children.Find(c => c.name == name);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            // Angles are added without wrapping, so eulerAngles can grow past 360; Unity reports
            // eulerAngles in the range 0 to 360.
            localRotation = Quaternion.Euler(localRotation.eulerAngles + eulerAngles);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        IEnumerator body;
        object waitingFor;
        float resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine(IEnumerator body)
        {
            this.body = body;
        }

        internal bool Ready
        {
            get
            {
                if (frame >= Engine.frame) return false;
                if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
                // Any other yielded value, including another Coroutine, resumes on the next frame;
                // Unity waits for a yielded coroutine to finish first.
                return true;
            }
        }

        internal void Step()
        {
            frame = Engine.frame;
            if (!body.MoveNext())
            {
                done = true;
                return;
            }
            waitingFor = body.Current;
            if (waitingFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitingFor).seconds;
        }
    }
}
