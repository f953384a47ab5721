// The host side of the engine stand-in: the frame loop, object lifecycle, scene table and host calls (no Unity counterpart).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FRAME_TIME = 1f / 60f;

        internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        internal static readonly List<Component> s_components = new List<Component>(); // in-scene components, creation order
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type[]> s_scenes = new Dictionary<string, Type[]>();
        static readonly ConcurrentQueue<string[]> s_nativeMessages = new ConcurrentQueue<string[]>();
        internal static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();
        internal static readonly Dictionary<string, object> s_javaClasses = new Dictionary<string, object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static float s_fixedAccumulator;

        public static bool quitRequested { get; internal set; }

        // ---------------------------------------------------------------- host API
        public static void registerScene(string sceneName, params Type[] rootScripts) { s_scenes[sceneName] = rootScripts; }

        public static void step()
        {
            WWW.awaitInFlight();
            // Every step advances the clock by the fixed FRAME_TIME, unlike Unity, where deltaTime
            // follows the measured real time of each frame.
            Time.beginFrame(FRAME_TIME);
            Input.beginFrame();
            runStarts();
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                broadcast("FixedUpdate", true);
                try { Physics2D.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                Coroutines.resume(Coroutines.Wait.Fixed);
                Time.s_inFixedStep = false;
                runStarts();
            }
            broadcast("Update", true);
            Coroutines.resume(Coroutines.Wait.NextFrame);
            broadcast("LateUpdate", true);
            Coroutines.resume(Coroutines.Wait.EndOfFrame);
            endOfFrame();
        }

        public static void run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end && !quitRequested) step();
        }

        public static void reset()
        {
            // the old world is unloaded as a scene is: OnDisable and OnDestroy run
            foreach (GameObject go in s_gameObjects.ToArray()) if (go.m_transform.m_parent is null) destroyNow(go, true);
            foreach (GameObject go in s_gameObjects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
            foreach (Object o in Object.s_assets) o.m_destroyed = true;
            s_gameObjects.Clear(); s_components.Clear(); Object.s_assets.Clear();
            s_destroyQueue.Clear(); s_scenes.Clear(); s_pendingOps.Clear();
            while (s_nativeMessages.TryDequeue(out _)) { }
            Coroutines.clear();
            Resources.clearCache();
            Wiring.clear();
            SceneManager.reset();
            Time.reset();
            Input.reset();
            Physics2D.reset();
            s_fixedAccumulator = 0f;
            quitRequested = false;
            Random.InitState(Environment.TickCount);
        }

        public static void setMouseButton(int button, bool held) { Input.s_mouseWanted[button] = held; }
        public static void pressKey(KeyCode key) { lock (Input.s_pressed) Input.s_pressed.Add(key); }
        public static void sendApplicationFocus(bool focus) { broadcast("OnApplicationFocus", false, focus); }
        public static void registerJavaClass(string javaClassName, object standIn) { lock (s_javaClasses) s_javaClasses[javaClassName] = standIn; }
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            s_nativeMessages.Enqueue(new[] { gameObjectName, methodName, message });
        }

        // ---------------------------------------------------------------- messages
        internal static MethodInfo findMessage(Type type, string name, object arg)
        {
            return findMessage(type, name, arg == null ? -1 : 1);
        }

        // argCount -1: any method of that name with at most one parameter
        internal static MethodInfo findMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            lock (s_messageCache)
            {
                if (s_messageCache.TryGetValue(key, out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (argCount < 0 ? n <= 1 : n == argCount) { found = m; break; }
                    }
                    if (found != null) break;
                }
                s_messageCache[key] = found;
                return found;
            }
        }

        internal static void invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(m.IsStatic ? null : target, args);
                if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // sends a script message to one component if it has it; returns false if it has none
        internal static bool sendMessage(Object target, string name, params object[] args)
        {
            MethodInfo m = findMessage(target.GetType(), name, args.Length);
            if (m == null) return false;
            invoke(target, m, args.Length == 0 ? null : args);
            return true;
        }

        // a behaviour enabled while the message goes round gets it from the next frame on, as in Unity
        static void broadcast(string name, bool runningOnly, params object[] args)
        {
            foreach (Component c in s_components.Where(x => !runningOnly || x.m_running && x.m_started).ToArray())
            {
                if (c.m_destroyed) continue;
                if (runningOnly ? !(c.m_running && c.m_started) : !c.m_gameObject.activeInHierarchy) continue;
                sendMessage(c, name, args);
            }
        }

        static void runStarts()
        {
            foreach (Component c in s_components.ToArray())
            {
                if (c.m_started || !c.m_running || c.m_destroyed) continue;
                c.m_started = true;
                sendMessage(c, "Start");
            }
        }

        internal static void applicationQuit()
        {
            broadcast("OnApplicationQuit", false);
            quitRequested = true;
        }

        // ---------------------------------------------------------------- components and activation
        internal static Component addComponent(GameObject go, Type type, bool wire)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + type.FullName);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) is null) addComponent(go, t, wire);
            Component c = (Component)Activator.CreateInstance(type, true);
            go.attach(c);
            if (go.m_inScene)
            {
                s_components.Add(c);
                if (wire) Wiring.wire(c);
                refreshComponent(c);
            }
            return c;
        }

        internal static void refreshComponent(Component c)
        {
            if (c.m_destroyed || c.m_gameObject is null || !c.m_gameObject.m_inScene) return;
            GameObject go = c.m_gameObject;
            if (go.activeInHierarchy && !c.m_awoken)
            {
                c.m_awoken = true;
                sendMessage(c, "Awake");
                if (c.m_destroyed) return;
            }
            bool active = go.activeInHierarchy;
            bool run = active && c.isEnabledSelf && c.m_awoken;
            if (run != c.m_running)
            {
                c.m_running = run;
                sendMessage(c, run ? "OnEnable" : "OnDisable");
            }
            if (!active && c is MonoBehaviour mb) Coroutines.stopAll(mb);
        }

        internal static void refreshHierarchy(GameObject go)
        {
            if (go.m_destroyed || !go.m_inScene) return;
            foreach (Component c in go.m_components.ToArray()) refreshComponent(c);
            foreach (Transform child in go.m_transform.m_children.ToArray()) refreshHierarchy(child.m_gameObject);
        }

        // makes a template hierarchy (prefab copy) part of the scene: wiring, then Awake/OnEnable
        internal static void enterScene(GameObject root)
        {
            List<Component> added = new List<Component>();
            markInScene(root, added);
            foreach (Component c in added) Wiring.wire(c);
            refreshHierarchy(root);
        }
        static void markInScene(GameObject go, List<Component> added)
        {
            go.m_inScene = true;
            foreach (Component c in go.m_components) { s_components.Add(c); added.Add(c); }
            foreach (Transform child in go.m_transform.m_children) markInScene(child.m_gameObject, added);
        }

        internal static void sendScriptableAwake(ScriptableObject so)
        {
            sendMessage(so, "Awake");
            sendMessage(so, "OnEnable");
        }

        // ---------------------------------------------------------------- destruction
        internal static void queueDestroy(Object obj, float due)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, due));
        }

        internal static void destroyNow(Object obj, bool callbacks)
        {
            if (obj is GameObject go) destroyGameObject(go, callbacks);
            else if (obj is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
            else if (obj is Component c) destroyComponent(c, callbacks, true);
            else if (!obj.m_destroyed)
            {
                if (callbacks && obj is ScriptableObject) { sendMessage(obj, "OnDisable"); sendMessage(obj, "OnDestroy"); }
                obj.m_destroyed = true;
                Object.s_assets.Remove(obj);
                Resources.forget(obj);
            }
        }

        static void destroyGameObject(GameObject go, bool callbacks)
        {
            if (go.m_destroyed) return;
            go.m_destroyed = true;
            foreach (Transform child in go.m_transform.m_children.ToArray()) destroyGameObject(child.m_gameObject, callbacks);
            foreach (Component c in go.m_components.ToArray()) destroyComponent(c, callbacks, false);
            Transform parent = go.m_transform.m_parent;
            if (!(parent is null)) parent.m_children.Remove(go.m_transform);
            s_gameObjects.Remove(go);
        }

        static void destroyComponent(Component c, bool callbacks, bool detach)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb) Coroutines.stopAll(mb);
            if (callbacks && c.m_running) { c.m_running = false; sendMessage(c, "OnDisable"); }
            if (callbacks && c.m_awoken) sendMessage(c, "OnDestroy");
            c.m_running = false;
            c.m_destroyed = true;
            s_components.Remove(c);
            if (detach) c.m_gameObject.m_components.Remove(c);
        }

        // ---------------------------------------------------------------- end of frame
        static void endOfFrame()
        {
            foreach (var d in s_destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_destroyQueue.Remove(d);
                if (Object.alive(d.Key)) destroyNow(d.Key, true);
            }
            foreach (AsyncOperation op in s_pendingOps.ToArray())
            {
                if (op.tryComplete()) s_pendingOps.Remove(op);
            }
            while (s_nativeMessages.TryDequeue(out string[] msg))
            {
                GameObject go = GameObject.Find(msg[0]);
                if (go is null) Debug.LogError("SendMessage: object " + msg[0] + " not found!");
                else go.SendMessage(msg[1], msg[2], SendMessageOptions.RequireReceiver);
            }
        }

        // ---------------------------------------------------------------- scenes
        internal static void loadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_gameObjects.ToArray())
                    if (go.m_inScene && !go.m_destroyed && go.m_transform.m_parent is null && !go.m_dontDestroy
                        && (go.hideFlags & HideFlags.DontSave) != HideFlags.DontSave) destroyGameObject(go, true);
                s_destroyQueue.RemoveAll(d => !Object.alive(d.Key));
            }
            Scene scene = SceneManager.setActive(name);
            if (s_scenes.TryGetValue(name, out Type[] roots))
                foreach (Type t in roots) new GameObject(t.Name).AddComponent(t);
            SceneManager.fireLoaded(scene, mode);
        }

        // ---------------------------------------------------------------- lookups
        // live in-scene objects of a type (GameObject or component type, or interface), creation order
        internal static IEnumerable<Object> sceneObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (GameObject go in s_gameObjects.ToArray())
                    if (go.m_inScene && !go.m_destroyed && (includeInactive || go.activeInHierarchy)) yield return go;
                if (type == typeof(GameObject)) yield break;
            }
            foreach (Component c in s_components.ToArray())
                if (!c.m_destroyed && type.IsInstanceOfType(c) && (includeInactive || c.m_gameObject.activeInHierarchy)) yield return c;
        }

        internal static Object[] toArray(IEnumerable<Object> items, Type type)
        {
            List<Object> list = items.ToList();
            Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
            return (Object[])a;
        }

        static readonly Dictionary<string, Type> s_typeCache = new Dictionary<string, Type>();
        // a type by its name (plain or full), looked up in every loaded assembly, the game's ("Game") first
        internal static Type findType(string name)
        {
            lock (s_typeCache)
            {
                if (s_typeCache.TryGetValue(name, out Type found)) return found;
                try { Assembly.Load("Game"); } catch (Exception) { }
                IEnumerable<Assembly> asms = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Game" ? 0 : a.GetName().Name == "UnityEngine" ? 1 : 2);
                foreach (Assembly a in asms)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    found = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
                    if (found != null) break;
                }
                if (found != null) s_typeCache[name] = found;
                return found;
            }
        }
    }
}
