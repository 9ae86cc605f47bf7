/*
 * Stand-in for the Unity engine's player loop (the host's part, not the engine): scenes that the
 * host registers, one frame at a time (Awake, OnEnable, Start, Update, coroutines, tweens,
 * triggers, OnGUI, OnRenderImage), cloning, destroying and touches. Nothing in src/ calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static readonly RenderTexture screenSource = new RenderTexture(), screen = new RenderTexture();
        internal static string pendingScene;
        static string guiClick;

        /// <summary>True when the last frame's GUI click found no button of its text.</summary>
        public static bool GuiClickMissed { get; private set; }
        static bool loading;

        public static RenderTexture Screen { get { return screen; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys every object and clears time, saved settings, tweens and input.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) Destroy(go);
            kept.Clear(); touching.Clear(); PlayerPrefs.DeleteAll(); DG.Tweening.DOTween.KillAll();
            Time.time = 0f; Time.timeScale = 1f; pendingScene = guiClick = null;
            Input.down = Input.held = Input.up = false;
        }

        /// <summary>Destroys the scene's objects, except those kept, and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList()) Destroy(go);
            loading = true;
            try { scenes[name](); } finally { loading = false; }
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) Wake(go);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float seconds)
        {
            if (pendingScene != null) LoadScene(pendingScene);
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var mb in Live()) if (!mb.started && mb.awoken) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in Live()) Send(mb, "Update");
            foreach (var mb in Live()) foreach (var c in mb.routines.ToList()) Advance(mb, c, Time.deltaTime);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            CheckTriggers();
            // OnGUI runs once per frame here, with no layout or event passes, unlike Unity, which
            // calls it several times a frame.
            foreach (var mb in Live()) Send(mb, "OnGUI");
            // Every live script gets OnRenderImage here, unlike Unity, which sends it only to
            // scripts on a camera.
            foreach (var mb in Live()) Send(mb, "OnRenderImage", screenSource, screen);
            GuiClickMissed = guiClick != null;
            guiClick = null;
            Input.down = Input.up = false;
        }

        /// <summary>Runs frames of 1/30 s for the given time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += 1f / 30f) Step(1f / 30f);
        }

        public static void Press(Vector3 at) { Input.mousePosition = at; Input.down = Input.held = true; }
        public static void Move(Vector3 to) { Input.mousePosition = to; }
        public static void Release() { Input.held = false; Input.up = true; }
        public static void Tap() { Press(Input.mousePosition); Step(1f / 30f); Release(); Step(1f / 30f); }

        /// <summary>A touch that moves dx pixels sideways over 0.3 s.</summary>
        public static void Drag(float dx)
        {
            Vector3 start = Input.mousePosition;
            Press(start);
            Step(1f / 30f);
            for (int i = 1; i <= 9; i++) { Move(start + new Vector3(dx * i / 9f, 0, 0)); Step(1f / 30f); }
            Release();
            Step(1f / 30f);
        }

        /// <summary>Clicks the OnGUI button with this text in the next frame.</summary>
        public static void ClickGui(string text) { guiClick = text; }

        internal static bool TakeGuiClick(string text)
        {
            if (guiClick != text) return false;
            guiClick = null;
            return true;
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.isEnabled).ToList();
        }

        internal static void Advance(MonoBehaviour mb, Coroutine c, float dt)
        {
            if (!mb.routines.Contains(c) || !mb || !mb.gameObject.activeInHierarchy) return;
            c.wait -= dt;
            if (c.wait > 0f) return;
            if (!c.routine.MoveNext()) { mb.routines.Remove(c); return; }
            var w = c.routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, including a nested coroutine or IEnumerator,
            // resumes on the next frame here, unlike Unity, which waits for the nested one to
            // finish.
            c.wait = w != null ? w.seconds : 0f;
        }

        static void CheckTriggers()
        {
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            foreach (var pair in touching.ToList())
            {
                if (!pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy) { touching.Remove(pair); continue; }
                if (pair.Item1.Overlaps(pair.Item2)) continue;
                touching.Remove(pair);
                Tell(pair.Item1, pair.Item2, "OnTriggerExit");
            }
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var pair = Tuple.Create(live[i], live[j]);
                    // Any two overlapping colliders on different objects raise a trigger here,
                    // once per frame after Update and tweens. Unity instead needs a trigger
                    // collider and a Rigidbody, and reports the contact in its physics step.
                    if (live[i].gameObject == live[j].gameObject || touching.Contains(pair) || !live[i].Overlaps(live[j])) continue;
                    touching.Add(pair);
                    Tell(live[i], live[j], "OnTriggerEnter");
                }
        }

        static void Tell(Collider a, Collider b, string message)
        {
            if (a.gameObject.activeInHierarchy) foreach (var mb in a.gameObject.GetComponents<MonoBehaviour>()) if (mb.isEnabled) Send(mb, message, b);
            if (b.gameObject.activeInHierarchy) foreach (var mb in b.gameObject.GetComponents<MonoBehaviour>()) if (mb.isEnabled) Send(mb, message, a);
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = Tuple.Create(mb.GetType(), message);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                methods[key] = m;
            }
            if (m == null || !mb) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList()) foreach (var g in Tree(child.gameObject)) yield return g;
        }

        /// <summary>Awake and OnEnable for the scripts of an active tree, once the scene is built.</summary>
        internal static void Wake(GameObject root)
        {
            if (loading || !root.activeInHierarchy) return;
            foreach (var go in Tree(root).Where(g => g.activeInHierarchy))
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                    if (mb.isEnabled && !mb.onEnabled && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Send(mb, "OnEnable"); }
                }
        }

        /// <summary>OnDisable for the scripts that are no longer active; their coroutines stop.</summary>
        internal static void Sleep(GameObject root, bool stopRoutines)
        {
            foreach (var go in Tree(root))
                foreach (var mb in go.components.OfType<MonoBehaviour>())
                {
                    bool off = !go.activeInHierarchy;
                    if (off && stopRoutines) mb.routines.Clear();
                    if (mb.onEnabled && (off || !mb.isEnabled)) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (was == go.activeInHierarchy) return;
            if (was) Sleep(go, true); else Wake(go);
        }

        internal static void Keep(Object o)
        {
            var go = o as GameObject ?? ((Component)o).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            kept.Add(go);
        }

        /// <summary>The components of this type on every object, active ones first (for the host).</summary>
        public static List<Component> FindAll(Type type)
        {
            return objects.OrderBy(o => !o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToList();
        }

        internal static Object Find(Type type)
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Destruction takes effect at once here and sends no OnDestroy, unlike Unity, which delays
        /// it until after the current Update loop and calls OnDestroy.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (!o) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = o as Component;
                if (c != null) { c.gameObject.components.Remove(c); var mb = c as MonoBehaviour; if (mb != null && mb.onEnabled) Send(mb, "OnDisable"); }
                o.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) { go.self = false; Sleep(go, true); }
            foreach (var g in Tree(go).ToList())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
                kept.Remove(g);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        /// <summary>Instantiate: copies a tree with its components; references inside it point at the copies.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var comp = original as Component;
            var go = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (go == null)
            {
                var material = original as Material;
                // An object that is not a GameObject, a component or a material comes back as
                // itself here, unlike Unity, whose Instantiate makes a copy.
                if (material == null) return original;
                var copy = new Material(material.shader);
                copy.CopyPropertiesFromMaterial(material);
                return (T)(Object)copy;
            }
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            var clone = CloneTree(go, map);
            loading = wasLoading;
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            clone.name = go.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            Wake(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(go.name, go.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[go] = clone;
            map[go.transform] = clone.transform;
            clone.tag = go.tag;
            clone.self = go.self;
            clone.transform.localPosition = go.transform.localPosition;
            clone.transform.localRotation = go.transform.localRotation;
            clone.transform.localScale = go.transform.localScale;
            foreach (var c in go.components.Where(c => !(c is Transform)))
            {
                var copy = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = copy;
                if (c is Behaviour) ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
            }
            if (go.transform is RectTransform) ((RectTransform)clone.transform).rect = ((RectTransform)go.transform).rect;
            foreach (var child in go.transform.children) CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var o = value as Object;
            if (o != null) { Object copy; return map.TryGetValue(o, out copy) ? copy : o; }
            var array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Arrays and lists of plain values, and other field objects, are shared by the
            // original and the clone here, unlike Unity, which copies serialized fields.
            return value;
        }
    }
}
