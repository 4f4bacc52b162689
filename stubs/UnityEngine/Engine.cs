// Stand-in for the engine's player loop (UnityEngine). The host registers scene builders, loads the
// first scene and drives the loop one fixed step at a time; Engine does the engine's bookkeeping:
// waking, starting and updating components, coroutines, physics, deferred destruction, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static bool building;
        internal static int suspended;

        static Engine()
        {
            // Number formatting and parsing then follow the invariant culture on the current
            // thread and on threads created later. The engine sets no such culture, so formatting
            // there follows the system culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Registers a scene builder; scenes are numbered in the order they are added.</summary>
        public static void AddScene(string name, Action builder)
        {
            if (!builders.ContainsKey(name)) sceneNames.Add(name);
            builders[name] = builder;
        }

        /// <summary>Makes a GameObject an asset: out of the scene, never found, woken or updated.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.asset = true;
            go.transform.parent = null;
            return go;
        }

        /// <summary>Destroys every object, clears scenes and resets time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) Kill(o);
            objects.Clear();
            sceneNames.Clear();
            builders.Clear();
            coroutines.Clear();
            doomed.Clear();
            pendingScene = null;
            Time.Reset();
            Input.Clear();
            Application.isEditor = false;
            Application.loadedLevel = -1;
        }

        public static void LoadScene(string name)
        {
            pendingScene = name;
            LoadPending();
        }

        internal static void RequestLoad(string name)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not a known scene.");
                return;
            }
            pendingScene = name;
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < sceneNames.Count ? sceneNames[index] : "#" + index;
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject o in objects.Where(o => !o.asset).ToList())
            {
                if (o.transform.parent == null) Kill(o);
            }
            objects.RemoveAll(o => o.destroyed);
            coroutines.Clear();
            Application.loadedLevel = sceneNames.IndexOf(name);
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { builders[name](); }
            finally { building = false; }
            // Awake for the whole scene at once, in the order the components were made.
            foreach (Component c in objects.Where(o => !o.IsAsset && o.activeInHierarchy).SelectMany(o => o.components)
                .OrderBy(c => c.GetInstanceID()).ToList())
            {
                if (c.gameObject.activeInHierarchy) Awaken(c);
            }
        }

        /// <summary>Plays one fixed step of real time.</summary>
        public static void Frame()
        {
            // Each frame advances time by the fixed Step, so deltaTime is always one thirtieth of
            // a second. The engine's deltaTime instead follows the real time between frames.
            Time.Advance(Step);
            for (int pass = 0; pass < 10; pass++)
            {
                List<Behaviour> toStart = Live().Where(c => !c.started && c.awoken).ToList();
                if (toStart.Count == 0) break;
                foreach (Behaviour b in toStart)
                {
                    if (b.started || !Running(b)) continue;
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (Component c in AllComponents())
            {
                if (c is Behaviour b && b.started && Running(b)) Call(b, "Update", null);
                if (!c.destroyed && c.gameObject.activeInHierarchy) c.EngineUpdate(Time.deltaTime);
            }
            foreach (Coroutine co in coroutines.ToList()) Advance(co);
            // Physics is simulated once per frame here, after Update and the coroutines. The
            // engine runs its physics steps before Update.
            Physics.Simulate(Time.deltaTime);
            foreach (var d in doomed.ToList())
            {
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    Kill(d.Key);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            Input.Clear();
            if (pendingScene != null) LoadPending();
        }

        static bool Running(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;
        }

        static IEnumerable<Component> AllComponents()
        {
            return objects.Where(o => !o.asset && !o.destroyed).SelectMany(o => o.components).ToList();
        }

        static IEnumerable<Behaviour> Live()
        {
            return AllComponents().OfType<Behaviour>().Where(Running);
        }

        internal static IEnumerable<Component> FindAll(Type type)
        {
            return objects.Where(o => !o.destroyed && !o.IsAsset && o.activeInHierarchy)
                .SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        internal static void Wake(GameObject go)
        {
            if (building || suspended > 0 || go.destroyed || go.IsAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake", null);
        }

        // Finds a method by name in the type or its bases, private ones included, that takes no
        // argument or one that the value fits, and calls it. Exceptions are logged, as the engine does.
        internal static bool Call(Component c, string name, object value)
        {
            MethodInfo m = Find(c.GetType(), name, value);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        static MethodInfo Find(Type type, string name, object value)
        {
            string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(flags).Where(mi => mi.Name == name && !mi.IsGenericMethodDefinition).ToArray();
                found = candidates.FirstOrDefault(mi => mi.GetParameters().Length == 1 && Fits(mi.GetParameters()[0].ParameterType, value))
                    ?? candidates.FirstOrDefault(mi => mi.GetParameters().Length == 0);
            }
            methods[key] = found;
            return found;
        }

        static bool Fits(Type parameter, object value)
        {
            return value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co, true);
            return co;
        }

        static void Advance(Coroutine co, bool first = false)
        {
            if (!first)
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    return;
                }
                co.wait -= Time.deltaTime;
                if (co.wait > 0) return;
            }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            // Only WaitForSeconds delays the next resumption. Any other yielded value, a nested
            // Coroutine included, resumes the routine on the next frame. The engine instead waits
            // for a yielded coroutine to finish.
            co.wait = co.routine.Current is WaitForSeconds w ? w.seconds : 0;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static bool Removed(Object obj)
        {
            return doomed.Any(d => ReferenceEquals(d.Key, obj) && d.Value <= Time.time);
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) Kill(child.gameObject);
                go.transform.SetParent(null, false);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // Public and [SerializeField] fields of List, array and string type that are null get an
        // empty value, as the engine's serialisation gives them.
        internal static void Serialised(Component c)
        {
            foreach (FieldInfo f in Cloner.SerialisedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}
