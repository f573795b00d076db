// Stand-in for the game engine (Unity can't be had here): its objects, components and the
// hierarchy, with only the members the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {

        public string name;

        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        /// <summary>
        /// Copies the object with its components and children; the copy starts on its next frame.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity calls Awake on an active copy during Instantiate itself; this stub calls it
            // only on the engine's next frame.
            GameObject copy = original.Copy(null, position - original.transform.position);
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Engine.destroying.Add(obj);
        }

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object {

        public string tag = "Untagged";

        bool active = true;

        internal readonly List<Component> components = new List<Component>();

        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal GameObject Copy(Transform parent, Vector3 offset)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.position = transform.position + offset;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1))
            {
                // MemberwiseClone is shallow, so a field that points into the original's hierarchy
                // still points at the original; Unity's Instantiate redirects such references to
                // the copies.
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform, offset);
            }
            return copy;
        }
    }

    public class Component : Object {

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool Gone => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Unity's version returns only components on active objects; this one ignores whether
        /// objects are active.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found == null)
            {
                foreach (Transform child in transform)
                {
                    found = child.GetComponentInChildren<T>();
                    if (found != null) { break; }
                }
            }
            return found;
        }

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable {

        public Vector3 position;

        public Quaternion rotation = Quaternion.identity;

        readonly List<Transform> children = new List<Transform>();

        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component {

        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {

        public static void print(object message)
        {
            System.Console.WriteLine(message);
        }

        /// <summary>
        /// Calls that method of this behaviour after that much game time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Camera : Behaviour {

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioSource : Behaviour {

        // Plays nothing.
        public void Play()
        {
        }
    }
}
