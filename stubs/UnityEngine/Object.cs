// Stand-in for the Unity engine (not Unity's code): objects, components and transforms, with the
// members the game's scripts call. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object equals null and converts to false, as the scripts' null checks expect.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        // Clones the object of original with copies of its components and children.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Clone(source);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return original is GameObject ? clone as T : clone.components[source.components.IndexOf(original as Component)] as T;
        }

        static GameObject Clone(GameObject source)
        {
            GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            clone.active = source.active;
            foreach (Component c in source.components.Skip(1))
                clone.Add(c.Copy());
            foreach (Transform child in source.transform.children.ToList())
            {
                // Each child clone also gets (Clone) added to its name, so Transform.Find with the
                // child's own name misses it. Unity adds (Clone) only to the top object.
                Transform copy = Clone(child.gameObject).transform;
                copy.parent = clone.transform;
                copy.localPosition = child.localPosition;
                copy.localRotation = child.localRotation;
            }
            return clone;
        }

        public static void Destroy(GameObject o) => Engine.destroyQueue.Add(o);

        public static void DontDestroyOnLoad(Object o) => Engine.kept.Add(o is Component c ? c.gameObject : (GameObject)o);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // OnEnable or OnDisable for the behaviours below that this switches; an object never
        // awoken gets Awake and OnEnable at the next frame's start. Deactivating stops coroutines.
        public void SetActive(bool value)
        {
            if (active == value) return;
            List<MonoBehaviour> before = Engine.Behaviours(this).Where(b => b.awoken && b.isActiveAndEnabled).ToList();
            active = value;
            foreach (MonoBehaviour b in Engine.Behaviours(this))
            {
                if (!value && before.Contains(b))
                {
                    Engine.StopCoroutines(b);
                    Engine.Send(b, "OnDisable");
                }
                else if (value && b.awoken && b.isActiveAndEnabled)
                    Engine.Send(b, "OnEnable");
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.type.IsInstanceOfType(c)))
                    Add((Component)Activator.CreateInstance(r.type));
            return (T)Add(new T());
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object carries gives an empty array here, and null from
        /// FindGameObjectWithTag. Unity throws UnityException when the tag is not defined in its
        /// tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Inactive objects are searched too. Unity's GetComponentInParent skips components on
        /// inactive objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        // Calls the method on every behaviour of this object and of its parents.
        public void SendMessageUpwards(string method, object value)
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(b, method, value);
        }

        /// <summary>
        /// A shallow copy: fields that point at other objects in the cloned hierarchy still point
        /// at the originals. Unity's Instantiate remaps such references to the clones.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    Engine.Send(b, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            // The copy has not had Awake, whereas Unity calls Awake on the active clone's
            // behaviours before Instantiate returns.
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    // Positions and rotations are kept relative to the parent; scale is not modelled.
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Matches only direct children whose name equals childName. Unity's Find also accepts a
        /// slash-separated path through several levels.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public Transform FindChild(string childName) => Find(childName);

        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }
}
