// Engine stand-in (UnityEngine): the player loop the host drives. Nothing runs while the host
// builds the scene; Load wakes it; Frame runs one frame (Start, FixedUpdate, Update, Invokes,
// coroutines, tweens, LateUpdate); Unload tears everything down.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float fixedTime;

        /// <summary>True once loading has begun: new objects then wake at once.</summary>
        public static bool loading { get; private set; }

        /// <summary>Exceptions thrown by the game's scripts, logged and survived as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IList<GameObject> RootObjects { get { return roots.AsReadOnly(); } }

        /// <summary>The host marks a built object as a prefab: it never gets messages and is not in the scene.</summary>
        public static void MarkPrefab(GameObject go)
        {
            Mark(go);
            roots.Remove(go);
            prefabs.Add(go);
        }

        static void Mark(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform child in go.transform.children) Mark(child.gameObject);
        }

        public static void Load()
        {
            Time.timeScale = 1f;
            loading = true;
            foreach (Component c in all.ToArray())
            {
                CanvasScaler scaler = c as CanvasScaler;
                // Only the width ratio is used. Unity's CanvasScaler in scale-with-screen-size
                // mode blends the width and height ratios by its match setting.
                if (scaler != null) scaler.transform.localScale = Vector3.one * (Screen.width / scaler.referenceResolution.x);
            }
            foreach (Component c in all.ToArray())
            {
                if (!c.go.isPrefab && !c.destroyed && c.go.activeInHierarchy) Wake(c);
            }
        }

        public static void Unload()
        {
            foreach (GameObject go in roots.ToArray()) Kill(go);
            foreach (GameObject go in prefabs) Kill(go);
            roots.Clear();
            prefabs.Clear();
            all.Clear();
            coroutines.Clear();
            invokes.Clear();
            DG.Tweening.DOTween.KillAll();
            Resources.Clear();
            Input.Reset();
            Exceptions.Clear();
            loading = false;
            Time.timeScale = 1f;
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            float dt = 1f / 60f;
            Time.Advance(dt);
            foreach (Component c in all.ToArray())
            {
                if (c.live && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Message("FixedUpdate");
            }
            Message("Update");
            foreach (KeyValuePair<float, Action> invoke in invokes.ToArray())
            {
                if (invoke.Key <= Time.time + 1e-5f)
                {
                    invokes.Remove(invoke);
                    Guard(invoke.Value);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Waiting(co)) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            Message("LateUpdate");
            Input.EndFrame();
            all.RemoveAll(c => c.destroyed);
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int n = Mathf.Max(1, (int)Math.Round(seconds * 60f));
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>A tap on an object: its nearest click handler runs while the pointer is over it.</summary>
        public static void Tap(GameObject target)
        {
            if (target == null || !target.activeInHierarchy || target.isPrefab) return;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    EventSystems.IPointerClickHandler handler = c as EventSystems.IPointerClickHandler;
                    if (handler == null || c.destroyed) continue;
                    EventSystems.EventSystem.current.pointerOver = target;
                    try
                    {
                        Guard(() => handler.OnPointerClick(new EventSystems.PointerEventData(EventSystems.EventSystem.current)));
                    }
                    finally { EventSystems.EventSystem.current.pointerOver = null; }
                    return;
                }
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            c.name = go.name;
            go.components.Add(c);
            all.Add(c);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            Behaviour b = c as Behaviour;
            if (!c.destroyed && c.go.activeInHierarchy && (b == null || b.enabled)) SetLive(c, true);
        }

        internal static void SetLive(Component c, bool value)
        {
            if (c.live == value) return;
            c.live = value;
            Call(c, value ? "OnEnable" : "OnDisable");
            // Every switch to not-live stops the component's coroutines. In Unity, deactivating
            // the GameObject stops them, but setting the behaviour's enabled to false does not.
            if (!value) StopCoroutines(c as MonoBehaviour, null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!loading || go.isPrefab) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || go.activeInHierarchy != active) continue;
                Behaviour b = c as Behaviour;
                if (active && !c.awoken) Wake(c);
                else if (c.awoken && (b == null || b.enabled || !active)) SetLive(c, active);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfField) ActiveChanged(child.gameObject, active);
            }
        }

        /// <summary>
        /// Destruction happens at once, while Unity defers it to the end of the frame. OnDisable
        /// runs for components that were live, but no OnDestroy message is sent, unlike Unity.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Transform) go = c.go;
                else
                {
                    if (c.live) SetLive(c, false);
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    return;
                }
            }
            if (go.activeInHierarchy) ActiveChanged(go, false);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Kill(go);
            roots.Remove(go);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) Kill(child.gameObject);
        }

        /// <summary>Deep-copies an object with its children and components, repointing references inside the copy.</summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is GameObject ? (GameObject)(Object)original : ((Component)(Object)original).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = Clone(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent, false);
            if (loading && copy.activeInHierarchy) ActiveChanged(copy, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelfField = source.activeSelfField;
            map[source] = go;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = Clone(child.gameObject, map, pairs);
                cg.transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>Scripts get their serialized fields (public or [SerializeField]); engine components all their data.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Public fields marked NonSerialized are still copied, unlike Unity. Only
                    // arrays are cloned, so a List or other non-Object reference ends up shared by
                    // the original and the copy, whereas Unity's Instantiate gives the copy its
                    // own list.
                    if (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    Array array = value as Array;
                    if (value is Object && map.ContainsKey((Object)value)) value = map[(Object)value];
                    else if (array != null)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object o = copy.GetValue(i) as Object;
                            if (!ReferenceEquals(o, null) && map.ContainsKey(o)) copy.SetValue(map[o], i);
                        }
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
            }
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length == 0) { m = mi; break; }
                }
            }
            methods[key] = m;
            return m;
        }

        static void Call(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), message);
            // The return value is discarded, so an IEnumerator Start never runs its body here,
            // whereas Unity runs an IEnumerator Start as a coroutine.
            if (m != null) Guard(() => m.Invoke(c, null));
        }

        static void Message(string message)
        {
            foreach (Component c in all.ToArray())
            {
                if (c.started && c.live && !c.destroyed) Call(c, message);
            }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Console.Error.WriteLine("[exception] " + e);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName);
            invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () =>
            {
                if (!owner.destroyed) m.Invoke(owner, null);
            }));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (methodName == null || co.methodName == methodName)) co.done = true;
            }
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more || co.done) { co.done = true; return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)co.wait).seconds;
            else if (co.wait is WaitForSecondsRealtime) co.waitUntil = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)co.wait).seconds;
        }

        /// <summary>
        /// Only WaitForSeconds and WaitForSecondsRealtime hold a coroutine back. Any other yielded
        /// value, including a nested IEnumerator, another Coroutine or WaitForEndOfFrame, just
        /// resumes it next frame, whereas Unity waits for a yielded routine or Coroutine to finish
        /// first.
        /// </summary>
        static bool Waiting(Coroutine co)
        {
            if (co.wait is WaitForSeconds) return Time.time + 1e-5f < co.waitUntil;
            if (co.wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup + 1e-5f < co.waitUntil;
            return false;
        }
    }
}
