// Stand-in for Unity (not Unity itself): the object model, that is scene objects, components,
// transforms, Instantiate and Destroy, as far as the game's scripts and the host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null and for destroyed objects, as in Unity.
        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        // Copies a GameObject into the scene: name, tag, layer, active state, local scale and a
        // memberwise copy of each component; children are not copied.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects are accepted, so a component fails the cast and throws. In Unity,
            // destroying a component removes just that component.
            Engine.destroying.Add((GameObject)obj);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Attach((Component)Activator.CreateInstance(componentType));
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (inScene && activeInHierarchy)
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        // Finders see the active scene objects, in creation order.
        public static GameObject Find(string name)
        {
            // Only a whole name matches; Unity's Find also takes a slash-separated path below a
            // parent.
            return Active().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, where Unity throws.
            return Active().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Active().Where(o => o.tag == tag).ToArray();
        }

        static IEnumerable<GameObject> Active()
        {
            return Engine.objects.Where(o => o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here; in Unity, setting it on a MonoBehaviour calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.Run(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.Run(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in Engine.coroutines)
            {
                if (coroutine.owner == this && coroutine.name == methodName)
                {
                    coroutine.done = true;
                }
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // World position, rotation and scale; a parent does not move its children.
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Quaternion currentRotation = Quaternion.identity;
        Transform currentParent;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation
        {
            get { return currentRotation; }
            set { currentRotation = value.Normalized(); }
        }

        public Transform parent
        {
            get { return currentParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, since children never follow their parent here. Unity
            // uses it to choose between keeping the world pose and keeping the local pose.
            currentParent?.children.Remove(this);
            currentParent = parent;
            parent?.children.Add(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = currentRotation * Quaternion.Euler(eulers);
        }
    }
}
