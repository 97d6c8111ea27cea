// Stand-in for the Unity engine: scene objects, components and their lifetime, only as far as
// the game's scripts and the example use them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No == overload here, so a destroyed object does not compare equal to null as it does in
    /// Unity.
    /// </summary>
    public class Object
    {
        internal static readonly List<Object> Live = new List<Object>();
        internal float diesAt = float.MaxValue;

        public virtual string name { get; set; }

        internal virtual bool alive => diesAt > Time.time;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component part in original.components)
            {
                // Shallow copy: fields pointing into the original's hierarchy still point there,
                // whereas Unity's Instantiate redirects them to the copies.
                var clone = (Component)part.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                Live.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // With no delay the object is dead at once, since alive needs diesAt above Time.time.
            // Unity destroys only after the current Update loop.
            obj.diesAt = Mathf.Min(obj.diesAt, Time.time + t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Live.RemoveAll(o => !o.alive);
            return Live.OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Live.Add(this);
        }

        internal override bool alive => base.alive && (transform.parent == null || transform.parent.gameObject.alive);

        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T { gameObject = this };
            components.Add(part);
            Live.Add(part);
            return part;
        }

        public T GetComponent<T>() where T : Component
        {
            // The transform is not in components, so GetComponent<Transform> gives null here,
            // unlike Unity.
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool alive => base.alive && gameObject.alive;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentT;
        public Vector3 localPosition;

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        /// <summary>The sound device: says which clip it plays.</summary>
        public void Play()
        {
            Debug.Log("sound: " + clip?.name);
        }
    }

    public class Camera : Component
    {
        /// <summary>Orthographic: 100 pixels a world unit, the screen's middle (400, 300) at the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - 400) / 100, (p.y - 300) / 100, p.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }
}
