// Stand-in for UnityEngine's object model (Unity 4 API as the game calls it): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform. Destroy waits for the end of the frame; a destroyed object compares
// equal to null; Instantiate clones a whole hierarchy and remaps the references inside it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj) { if (obj is object) Player.QueueDestroy(obj); }
        public static Object Instantiate(Object original) => Player.Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Player.Clone(original, (position, rotation));

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Plain reference equality, so here a destroyed object is not Equals to null, although ==
        /// says it is; Unity's Equals treats it as null too.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name; Unity adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool inScene;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.Register(this);
        }

        public GameObject() : this("New Game Object") { }

        public Renderer renderer => GetComponent<Renderer>();
        public bool activeSelf => selfActive;
        public void SetActive(bool value) { selfActive = value; }
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Unity 4's deprecated flag: setting it is SetActive, reading it tells whether the object is active in the scene.
        public bool active { get => activeInHierarchy && inScene; set => selfActive = value; }

        public void SetActiveRecursively(bool state)
        {
            selfActive = state;
            foreach (var child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        /// <summary>
        /// An undefined tag simply gives false here, whereas Unity reports an error for a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Player.Awaken(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public static GameObject Find(string name) => Player.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUIText guiText => GetComponent<GUIText>();
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
    }
}
