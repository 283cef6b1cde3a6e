// Stand-in for Unity 4's UnityEngine (the engine is not on any registry): the host's part of the engine, that is the scene,
// the frame loop, script messages, coroutines and destruction, with time, input, resources and the application.
// Host is not Unity's: it is what the program that plays Unity's part calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<Object> toDestroy = new List<Object>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loaded;
        static GameObject mouseOver;

        public static bool QuitRequested { get; internal set; }
        public static string OpenedURL { get; internal set; }

        // an empty scene at time 0, as at each start of play
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            resources.Clear();
            toDestroy.Clear();
            loaded = false;
            mouseOver = null;
            QuitRequested = false;
            OpenedURL = null;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
        }

        // a prefab: never sent messages, found, hit or drawn; Instantiate makes scene objects of it
        public static void MakeAsset(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
            {
                go.asset = true;
                objects.Remove(go);
            }
        }

        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        // the scene is built: Awake and OnEnable to every active object in creation order
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToArray())
                Wake(go);
        }

        public static void Step()
        {
            Time.Advance();
            MouseOver();
            Tick(null);
            if (Time.timeScale > 0f)
            {
                Tick("FixedUpdate");
                Physics2D.Step();
            }
            // No LateUpdate is sent after Update, unlike Unity, and FixedUpdate runs exactly once
            // a frame whenever timeScale is above 0, rather than as often as scaled time calls
            // for.
            Tick("Update");
            RunCoroutines(false);
            RunCoroutines(true);
            DestroyPending();
            Input.EndFrame();
        }

        internal static bool Live(GameObject go)
        {
            return loaded && !go.asset && !go.destroyed && go.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Hierarchy(child.gameObject))
                    yield return go;
        }

        // Awake on first activation, then OnEnable, to each script of a live object
        static void Wake(GameObject go)
        {
            if (Live(go))
                foreach (Component c in go.components.ToArray())
                    Wake(c);
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        internal static void Activated(GameObject go, bool active)
        {
            if (!loaded || go.asset)
                return;
            if (active)
                Wake(go);
            else
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour)
                    {
                        Send(c, "OnDisable");
                        coroutines.ForEach(r => r.done |= r.owner == c);
                    }
        }

        static void Tick(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.destroyed || !Live(go))
                        continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                    if (message != null && Live(go))
                        Send(b, message);
                }
        }

        internal static void SendToAll(GameObject go, string message, params object[] arguments)
        {
            foreach (Component c in go.components.ToArray())
                Send(c, message, arguments);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, parameters), out found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters)
                        found = m;
            methods[(type, name, parameters)] = found;
            return found;
        }

        internal static object Send(Component c, string message, params object[] arguments)
        {
            if (!(c is MonoBehaviour))
                return null;
            MethodInfo m = FindMethod(c.GetType(), message, arguments.Length);
            try
            {
                return m == null ? null : m.Invoke(c, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.waitingFor = c.routine.Current;
            c.frame = Time.frameCount;
            WaitForSeconds wait = c.waitingFor as WaitForSeconds;
            c.resumeAt = wait == null ? 0 : Time.exactTime + wait.seconds;
        }

        // yield return null and WaitForSeconds after Update, WaitForEndOfFrame at the end of the frame
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !Live(c.owner.gameObject))
                    continue;
                bool atEnd = c.waitingFor is WaitForEndOfFrame;
                if (endOfFrame ? atEnd : !atEnd && c.frame < Time.frameCount && Time.exactTime >= c.resumeAt - 1e-6)
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        /// <summary>
        /// Only OnMouseEnter and OnMouseExit are sent here; Unity also sends OnMouseOver each
        /// frame, and OnMouseDown and OnMouseUp.
        /// </summary>
        static void MouseOver()
        {
            GameObject now = null;
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            {
                RaycastHit hit;
                if (now == null && Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), cam.transform.rotation * Vector3.forward, out hit))
                    now = hit.collider.gameObject;
            }
            if (now == mouseOver)
                return;
            if (mouseOver != null && Live(mouseOver))
                SendToAll(mouseOver, "OnMouseExit");
            mouseOver = now;
            if (now != null)
                SendToAll(now, "OnMouseEnter");
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        // Destroy takes effect at the end of the frame: OnDisable and OnDestroy, children too
        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed)
                    continue;
                Component component = obj as Component;
                if (component != null)
                {
                    // A component destroyed on its own gets no OnDisable or OnDestroy here, unlike
                    // Unity, which sends both to a MonoBehaviour.
                    component.destroyed = true;
                    component.go.components.Remove(component);
                    continue;
                }
                GameObject root = (GameObject)obj;
                List<GameObject> all = new List<GameObject>(Hierarchy(root));
                foreach (GameObject go in all)
                    if (Live(go))
                        foreach (Component c in go.components.ToArray())
                            Send(c, "OnDisable");
                foreach (GameObject go in all)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                            Send(c, "OnDestroy");
                foreach (GameObject go in all)
                {
                    go.destroyed = true;
                    go.components.ForEach(c => c.destroyed = true);
                    objects.Remove(go);
                }
                root.transform.SetParent(null);
            }
        }

        // the whole hierarchy with its components; public fields copied, references into the hierarchy pointing into the clone
        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in Hierarchy(source))
            {
                GameObject copy = new GameObject(go.name) { layer = go.layer, tag = go.tag };
                copy.activeSelf = go.activeSelf;
                map[go] = copy;
                map[go.transform] = copy.transform;
                foreach (Component c in go.components)
                    if (!(c is Transform))
                    {
                        Component cc = (Component)Activator.CreateInstance(c.GetType());
                        cc.go = copy;
                        copy.components.Add(cc);
                        map[c] = cc;
                    }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            foreach (GameObject go in Hierarchy(source))
                if (go != source)
                    ((GameObject)map[go]).transform.SetParent((Transform)map[go.transform.parent]);
            GameObject clone = (GameObject)map[source];
            clone.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                clone.transform.localPosition = position.Value;
                clone.transform.localRotation = rotation.Value;
            }
            foreach (GameObject go in Hierarchy(clone))
                Wake(go);
            return map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null)
                return map.ContainsKey(obj) ? map[obj] : obj;
            IList list = value as IList;
            if (list == null)
                return value;
            IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
                if (value is Array)
                    copy[i] = Remap(list[i], map);
                else
                    copy.Add(Remap(list[i], map));
            return copy;
        }
    }

    public static class Time
    {
        static double now;
        static double realtime;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This is read-only here and tied to FrameTime; Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return Host.FrameTime; } }
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static int frameCount { get; private set; }
        internal static double exactTime { get { return now; } }

        internal static void Reset()
        {
            now = realtime = 0;
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }

        /// <summary>
        /// Every frame lasts exactly 0.02 s here, real time included, so deltaTime is 0.02 times
        /// timeScale and realtimeSinceStartup counts frames; in Unity, both follow the clock.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            realtime += Host.FrameTime;
            deltaTime = Host.FrameTime * timeScale;
            now += (double)Host.FrameTime * timeScale;
        }
    }

    /// <summary>
    /// Only Space and Escape exist here; Unity's KeyCode has a member for each key and button.
    /// </summary>
    public enum KeyCode
    {
        Space,
        Escape
    }

    // set by the host: keys by name ("w", "space"), mouse buttons 0 left, 1 right
    public static class Input
    {
        static HashSet<string> keys = new HashSet<string>();
        static HashSet<string> keysDown = new HashSet<string>();
        static bool[] buttons = new bool[3];
        static bool[] buttonsDown = new bool[3];
        static bool[] buttonsUp = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Any name is accepted here and unknown ones give false, where Unity throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return keys.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }

        public static void SetMouse(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (buttons[button] != pressed)
                (pressed ? buttonsDown : buttonsUp)[button] = true;
            buttons[button] = pressed;
        }

        public static void SetKey(string name, bool pressed)
        {
            if (pressed && keys.Add(name))
                keysDown.Add(name);
            if (!pressed)
                keys.Remove(name);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown = new bool[3];
            buttonsUp = new bool[3];
        }

        internal static void Reset()
        {
            EndFrame();
            keys.Clear();
            buttons = new bool[3];
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// These are fixed at 1280 by 720 here, where Unity reports the window's size.
    /// </summary>
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // no network and no window: the host is told
    public static class Application
    {
        public static void OpenURL(string url)
        {
            Host.OpenedURL = url;
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            // This only sets a flag for the host program, and nothing stops until it ceases
            // stepping, while Unity closes the player.
            Host.QuitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// This finds only what AddResource registered under that exact path; Unity loads assets
        /// from Resources folders.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object found;
            Host.resources.TryGetValue(path, out found);
            return found as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, Object> pair in Host.resources)
                if (pair.Key.StartsWith(path + "/") && pair.Value is T)
                    found.Add((T)pair.Value);
            return found.ToArray();
        }
    }
}
