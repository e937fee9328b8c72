/*
 * Stand-in for the Unity engine's object model: Object (with Unity's null rule), GameObject,
 * Component, Behaviour, MonoBehaviour, Transform and RectTransform, the attributes and the yield
 * instructions. Only the members that src/ and start/ call; the life cycle itself runs in World.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject enters World.objects when it is built and keeps its components in a list
    /// with its Transform first. A MonoBehaviour also joins World.behaviours and is woken at once
    /// if its object is active in the hierarchy. Parenting lives in Transform's parentT and
    /// children lists, and any change to whether an object is active in the hierarchy is passed to
    /// World.HierarchyChanged.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        // Unity's null rule: a destroyed object equals null and tests false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { World.QueueDestroy(obj, t); }
        /// <summary>
        /// Marks the root of the target's whole tree as kept, even when the target is a child;
        /// Unity keeps only root objects, or components on them, this way and only warns for a
        /// child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = World.CloneTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component) { World.CopyFields(pair.Key, pair.Value, map); }
            }
            if (copy.activeInHierarchy) { World.Activate(copy); }
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return World.FindAll(typeof(T)).Cast<T>().FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type) { return World.FindAll(type).ToArray(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool keep;
        /// <summary>
        /// Any string is accepted here, whereas Unity reports an error for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            SetTransform(new Transform());
            World.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void SetTransform(Transform t)
        {
            Transform old = transform;
            t.go = this;
            if (old != null)
            {
                t.CopyPlacement(old);
                components.Remove(old);
                old.destroyed = true;
            }
            components.Insert(0, t);
            transform = t;
        }

        public void SetActive(bool value)
        {
            if (active == value) { return; }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) { World.HierarchyChanged(this, !was); }
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(r.m_Type0) == null) { AddComponent(r.m_Type0); }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t) { SetTransform(t); return t; }
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) { World.behaviours.Add(mb); if (activeInHierarchy) { World.Wake(mb); } }
            return c;
        }

        internal Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        public T GetComponent<T>()
        {
            foreach (var c in components) { if (!c.destroyed && c is T t) { return t; } }
            return default(T);
        }

        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) { yield break; }
            yield return this;
            foreach (var child in transform.children.ToArray())
            {
                foreach (var go in child.gameObject.Tree(activeOnly)) { yield return go; }
            }
        }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            return Tree(true).SelectMany(go => go.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        /// <summary>
        /// Compares whole names only, so a name with '/' is not read as a path; Unity's
        /// GameObject.Find walks the hierarchy for such names.
        /// </summary>
        public static GameObject Find(string name)
        {
            return World.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb) { World.Send(mb, methodName, value); }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal int epoch;

        /// <summary>
        /// The returned Coroutine holds no link to the routine, so it cannot stand for it later; in
        /// Unity that handle is what StopCoroutine takes and what a yield waits on.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            World.Advance(new World.Routine { owner = this, epoch = epoch, body = routine });
            return new Coroutine();
        }

        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new World.Invocation { owner = this, method = methodName, at = Time.time + time });
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyPlacement(Transform old)
        {
            localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
            parentT = old.parentT; children = old.children;
            foreach (var c in children) { c.parentT = this; }
            if (parentT != null) { parentT.children[parentT.children.IndexOf(old)] = this; }
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/')) { t = t?.children.FirstOrDefault(c => c.name == part); }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (was != gameObject.activeInHierarchy) { World.HierarchyChanged(gameObject, !was); }
        }

        internal Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = parentT == null ? w : parentT.InverseTransformPoint(w);
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        // A parent mirrored on one axis mirrors its children's world rotation too.
        static Quaternion Mirror(Quaternion q, Vector3 s)
        {
            float sx = Mathf.Sign(s.x), sy = Mathf.Sign(s.y), sz = Mathf.Sign(s.z);
            return new Quaternion(q.x * sy * sz, q.y * sx * sz, q.z * sx * sy, q.w);
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * Mirror(localRotation, parentT.lossyScale); }
            set { localRotation = parentT == null ? value.Normalized() : Mirror(Quaternion.Inverse(parentT.rotation) * value.Normalized(), parentT.lossyScale); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields here and never move localPosition or position; in Unity,
        /// anchoredPosition is part of the RectTransform's placement.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
