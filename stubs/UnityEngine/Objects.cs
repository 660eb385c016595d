// Engine stand-in (UnityEngine): objects, components, behaviours and the transform hierarchy.
// A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Instantiate(original, parent); }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab;
        private readonly RectTransform _transform;

        public GameObject(string name)
        {
            this.name = name;
            // Each GameObject here gets a RectTransform, including ones that are not UI. In Unity,
            // a plain new GameObject has a Transform that is not a RectTransform.
            _transform = new RectTransform();
            Engine.Attach(this, _transform);
            Engine.roots.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            if (Engine.loading && !isPrefab && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, live;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && !destroyed && go.activeInHierarchy && !go.isPrefab) Engine.SetLive(this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentField; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Mul(parentField.lossyScale, localScale); }
        }

        /// <summary>World position: the parent's position plus the parent's scale times the local position.</summary>
        public Vector3 position
        {
            // Parent rotation plays no part here: the world position uses offset and scale only.
            // In Unity, a parent's rotation also turns its children's local positions.
            get { return parentField == null ? localPosition : parentField.position + Mul(parentField.lossyScale, localPosition); }
            set
            {
                if (parentField == null) { localPosition = value; return; }
                Vector3 s = parentField.lossyScale, d = value - parentField.position;
                localPosition = new Vector3(s.x == 0 ? localPosition.x : d.x / s.x, s.y == 0 ? localPosition.y : d.y / s.y, s.z == 0 ? localPosition.z : d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // World Euler angles are the plain sum of each level's local angles, and the setter
            // subtracts the parent's sum the same way. Unity composes the rotations as quaternions
            // instead.
            get { return parentField == null ? localEulerAngles : parentField.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentField == null ? value : value - parentField.eulerAngles; }
        }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            bool was = go.activeInHierarchy;
            if (parentField != null) parentField.children.Remove(this);
            else Engine.roots.Remove(go);
            parentField = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                // Scale is kept by dividing by the new parent's lossy scale, but world rotation is
                // not kept. Unity also preserves world rotation when worldPositionStays is true.
                localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
        }

        public void SetAsLastSibling()
        {
            if (parentField != null) { parentField.children.Remove(this); parentField.children.Add(this); }
            else if (Engine.roots.Remove(go)) Engine.roots.Add(go);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    }

    /// <summary>Every object carries one; anchoredPosition is the local x,y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal float waitUntil;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
