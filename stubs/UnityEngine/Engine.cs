// Stand-in for the game engine (Unity): the player loop (lifecycle calls, coroutines, a main-thread
// SynchronizationContext, end-of-frame destruction), cloning, and the host side that the start and
// the tests drive: register and load scenes, run frames, set input, print the active screen.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> s_All = new List<GameObject>();
        private static readonly List<Object> s_ToDestroy = new List<Object>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<FieldInfo, object> s_Statics = new Dictionary<FieldInfo, object>();
        private static readonly List<string> s_Log = new List<string>();
        private static Stopwatch s_Clock = Stopwatch.StartNew();
        private static MainThreadContext s_Context = new MainThreadContext();
        internal static Scene.Data s_Loading;
        internal static string s_PendingLoad;

        public static float FrameSeconds = 0.01f;
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static Scene.Data CreationScene { get { return s_Loading ?? SceneManager.s_Active; } }
        internal static void Register(GameObject go) { s_All.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return s_All.Where(go => go.IsLive).ToList(); }
        internal static IEnumerable<GameObject> AllObjects() { return s_All.ToList(); }

        // ---- host side ----

        /// <summary>Starts a new play: no objects or scenes, the clock at zero, and the static fields
        /// of the game's assemblies back at their first values, as a fresh domain would have them.</summary>
        public static void Reset(params Assembly[] gameAssemblies)
        {
            foreach (GameObject go in s_All.ToList()) DestroyNow(go);
            s_All.Clear();
            s_ToDestroy.Clear();
            s_Coroutines.Clear();
            SceneManager.Clear();
            s_PendingLoad = null;
            OpenedUrls.Clear();
            Input.Clear();
            lock (s_Log) s_Log.Clear();
            s_Context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_Clock = Stopwatch.StartNew();
            Time.time = 0;
            Time.deltaTime = 0;
            foreach (Type type in gameAssemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains("<")))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (s_Statics.TryGetValue(f, out object first)) f.SetValue(null, CopyList(first));
                    else s_Statics[f] = CopyList(f.GetValue(null));
                }
            }
        }

        private static object CopyList(object value)
        {
            return value is IList list && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), list) : value;
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!SceneManager.s_Builders.ContainsKey(name)) SceneManager.s_BuildOrder.Add(name);
            SceneManager.s_Builders[name] = build;
        }

        /// <summary>An object in no scene, as a prefab asset: it gets no lifecycle calls until cloned.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.m_Scene = null;
            return go;
        }
        public static Scene LoadSceneAdditive(string name) { return new Scene(SceneManager.Load(name)); }

        public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }
        public static void SetAxis(string axis, float value) { Input.s_Axes[axis] = value; }
        public static void ClickMouse(float x, float y) { Input.s_MousePosition = new Vector3(x, y, 0); Input.s_PendingMouse = true; }

        public static void RunFor(float seconds)
        {
            var watch = Stopwatch.StartNew();
            do Frame(); while (watch.Elapsed.TotalSeconds < seconds);
        }

        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Frame();
            }
            return true;
        }

        public static string[] Logs { get { lock (s_Log) return s_Log.ToArray(); } }

        internal static void WriteLog(string line)
        {
            lock (s_Log)
            {
                s_Log.Add(line);
                Console.WriteLine(line);
            }
        }

        /// <summary>Each active object of the loaded scenes, as a tree, with its texts, slider values,
        /// image fills and colours, animation state, and a position and scale other than the default.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (Scene.Data scene in SceneManager.s_Loaded.Append(SceneManager.s_DontDestroy))
            {
                sb.Append("[").Append(scene.name).Append(scene == SceneManager.s_Active ? ", active" : "").AppendLine("]");
                foreach (GameObject root in LiveObjects().Where(g => g.transform.parent == null && g.m_Scene == scene))
                    Print(root, 1, sb);
            }
            return sb.ToString();
        }

        private static void Print(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (Component c in go.m_Components)
            {
                if (c is UI.Text t) sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
                if (c is UI.Slider s) sb.Append(" slider=").Append(s.value.ToString("0.###"));
                if (c is UI.Image i) sb.Append(" fill=").Append(i.fillAmount.ToString("0.###")).Append(" color=").Append(i.color);
                if (c is Animator a && a.CurrentState != null) sb.Append(" animation=").Append(a.CurrentState);
            }
            Vector3 at = go.transform.localPosition;
            if (at.x != 0 || at.y != 0 || at.z != 0) sb.Append(" position=").Append(at);
            Vector3 scale = go.transform.localScale;
            if (scale.x != 1 || scale.y != 1 || scale.z != 1) sb.Append(" scale=").Append(scale);
            sb.AppendLine();
            foreach (Transform child in go.transform.m_Children.ToList()) Print(child.gameObject, depth + 1, sb);
        }

        // ---- the player loop ----

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            float now = (float)s_Clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            Input.BeginFrame();
            s_Context.Drain();

            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
                if (Runs(mb) && !mb.m_Started) { mb.m_Started = true; Invoke(mb, "Start", null); }
            // FixedUpdate runs exactly once per frame here, followed by one physics step, whereas
            // Unity runs it on a fixed timestep, zero or several times in a frame.
            foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) Invoke(mb, "FixedUpdate", null);
            Physics.Step();
            foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) Invoke(mb, "Update", null);
            StepCoroutines();

            foreach (Object o in s_ToDestroy.ToList()) DestroyNow(o);
            s_ToDestroy.Clear();
            if (s_PendingLoad != null)
            {
                string name = s_PendingLoad;
                s_PendingLoad = null;
                SceneManager.LoadSingle(name);
            }
            Input.EndFrame();
            int rest = (int)((FrameSeconds - (s_Clock.Elapsed.TotalSeconds - now)) * 1000);
            if (rest > 0) Thread.Sleep(rest);
        }

        private static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.gameObject.IsLive; }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return LiveObjects().SelectMany(go => go.m_Components.OfType<MonoBehaviour>()).ToList();
        }

        // Awake and OnEnable for the components that are now active in a loaded scene.
        internal static void Wake(GameObject go)
        {
            if (go == null || !go.IsLive) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (mb.m_Destroyed || !mb.gameObject.IsLive) continue;
                if (!mb.m_Awoken) { mb.m_Awoken = true; Invoke(mb, "Awake", null); }
                if (mb.enabled && !mb.m_EnableCalled && !mb.m_Destroyed) { mb.m_EnableCalled = true; Invoke(mb, "OnEnable", null); }
            }
        }

        /// <summary>
        /// No OnDisable is called here, whereas Unity calls it when a script's object is
        /// deactivated.
        /// </summary>
        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>()) mb.m_EnableCalled = false;
            foreach (Transform child in go.transform.m_Children) Sleep(child.gameObject);
        }

        /// <summary>Calls a script's message method (private ones too, the most derived first); an
        /// exception is logged and the frame goes on.</summary>
        internal static void Invoke(MonoBehaviour target, string method, object argument)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return s_Methods[(type, name)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            if (Step(co)) s_Coroutines.Add(co);
            return co;
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToList())
            {
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.IsLive) { s_Coroutines.Remove(co); continue; }
                // Only a CustomYieldInstruction holds a coroutine back; any other yielded value, a
                // nested IEnumerator or Coroutine included, resumes it next frame, whereas Unity
                // waits for a yielded coroutine to finish.
                if (co.m_Routine.Current is CustomYieldInstruction wait && wait.keepWaiting) continue;
                if (!Step(co)) s_Coroutines.Remove(co);
            }
        }

        private static bool Step(Coroutine co)
        {
            try { return co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        // ---- destruction and cloning ----

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (obj != null) s_ToDestroy.Add(obj);
        }

        /// <summary>
        /// Destroying here calls no OnDisable or OnDestroy on the scripts, unlike Unity.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            if (!(obj is GameObject go) || go.m_Destroyed) return;
            foreach (Transform child in go.transform.m_Children.ToList()) DestroyNow(child.gameObject);
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            foreach (Component comp in go.m_Components) comp.m_Destroyed = true;
            go.m_Destroyed = true;
            s_All.Remove(go);
        }

        /// <summary>Clones the whole hierarchy: new components with their serialized fields copied, and
        /// every reference into the cloned hierarchy pointed at its clone.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObject(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            if (parent != null)
            {
                clone.transform.m_Parent = parent;
                parent.m_Children.Add(clone.transform);
            }
            else clone.m_Scene = CreationScene;
            Wake(clone);
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            Transform src = source.transform, t = (Transform)Activator.CreateInstance(src.GetType());
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            if (src is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            var go = new GameObject(source.name, t) { tag = source.tag };
            go.SetActiveWithoutCalls(source.activeSelf);
            map[source] = go;
            map[src] = t;
            foreach (Component c in source.m_Components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.m_Children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.m_Parent = t;
                t.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other object, such as an instance of a serializable class, stays shared between
            // original and clone, whereas Unity's Instantiate gives the clone its own copy.
            return value;
        }

        /// <summary>Runs posted continuations on the frame loop: an await in a script resumes there,
        /// and Task.Yield resumes on the next frame.</summary>
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) { m_Queue.Enqueue((d, state)); }

            public override void Send(SendOrPostCallback d, object state)
            {
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() { return this; }

            public void Drain()
            {
                for (int n = m_Queue.Count; n > 0 && m_Queue.TryDequeue(out var item); n--)
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { E, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static bool s_PendingMouse;
        private static bool s_MouseDown;
        internal static Vector3 s_MousePosition;

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// An axis never set gives 0 here, whereas Unity throws for a name not defined in its input
        /// settings; a set value holds until changed, with none of Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// Only button 0 can report a press here; in Unity the other buttons report theirs too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        internal static void BeginFrame()
        {
            s_Down.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_MouseDown = s_PendingMouse;
            s_PendingMouse = false;
        }

        internal static void EndFrame() { s_Down.Clear(); s_MouseDown = false; }
        internal static void Clear() { EndFrame(); s_PendingKeys.Clear(); s_Axes.Clear(); s_PendingMouse = false; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable and fixed at 1920 by 1080 here; in Unity these are read-only and follow the
        /// real window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { lock (s_Random) return s_Random.Next(minInclusive, maxExclusive); }
        /// <summary>
        /// max is never returned here, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) { lock (s_Random) return min + (float)s_Random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.WriteLog(message == null ? "Null" : message.ToString()); }
        public static void LogException(Exception exception) { Engine.WriteLog("Exception: " + exception); }
    }

    public static class Application
    {
        /// <summary>
        /// Records and logs the address but opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            lock (Engine.OpenedUrls) Engine.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Here public fields and public properties are filled, whereas Unity's JsonUtility
            // sets no properties but does fill private fields marked SerializeField.
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }
        public void Play(string stateName) { CurrentState = stateName; }
    }
}
