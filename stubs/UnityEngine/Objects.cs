// A stand-in for Unity's engine: objects, components and the scene that holds them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Gone, bNull = b is null || b.Gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => o is Object other && this == other;

        public override int GetHashCode() => base.GetHashCode();

        static GameObject ObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ObjectOf(original).Copy(null);
            copy.name += "(Clone)";
            // The clone is always active here, whereas Unity's Instantiate keeps the original's
            // active state.
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removes the object at once in this stub; Unity destroys it at the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component c) c.gameObject.components.Remove(c);
            else ((GameObject)obj).Remove();
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object obj) => ObjectOf(obj).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Scene.Objects.Where(g => g.Active).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    // The objects in the loaded scene; a prefab is kept out of it.
    static class Scene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Scene.Objects.Add(this);
        }

        public bool activeSelf => active;

        internal bool Active => !destroyed && active && (transform.parent == null || transform.parent.gameObject.Active);

        internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;

        public void SetActive(bool value) => active = value;

        public static GameObject Find(string name) => Scene.Objects.FirstOrDefault(g => g.name == name && g.Active);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();

        internal void Remove()
        {
            destroyed = true;
            Scene.Objects.Remove(this);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components) copy.components.Add(c.CloneTo(copy));
            foreach (Transform child in transform.children.ToList()) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool Gone => gameObject.Gone;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();

        // Field values are copied as they are.
        internal virtual Component CloneTo(GameObject owner)
        {
            // References into the copied object still point at the original here, whereas Unity's
            // Instantiate points them at the copy.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CloneTo(GameObject owner)
        {
            var c = (MonoBehaviour)base.CloneTo(owner);
            c.awoken = c.started = false;
            return c;
        }

        public void Invoke(string methodName, float time) => Host.Schedule(this, methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, methodName, time, repeatRate);

        public static void print(object message) => Host.Out.WriteLine(message);
    }

    // World values only: moving a parent leaves its children where they are.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }
}
