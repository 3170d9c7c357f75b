// Stand-in for the Unity engine's player loop, which the host example and the tests drive: fixed frames
// of 1/60 s, Unity's message order (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy),
// coroutines, deferred Destroy and scene loading by build index from builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int pendingScene = -1;
        static AsyncOperation pendingAsync;

        /// <summary>The build index of the scene loaded last, -1 before any.</summary>
        public static int ActiveScene { get; private set; } = -1;

        public static void RegisterScene(int buildIndex, Action builder) => scenes[buildIndex] = builder;

        /// <summary>A GameObject made outside any scene, as a prefab is: no messages, no Find sees it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        /// <summary>Loads a scene at once, as pressing Play on it does.</summary>
        public static void Load(int buildIndex)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.InScene && !go.transform.root.gameObject.persistent && go.transform.parent == null) DestroyNow(go);
            }
            ActiveScene = buildIndex;
            Application.isPlaying = true;
            building = true;
            try
            {
                scenes[buildIndex]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) SyncTree(go);
            }
            // As in Unity, what Awake destroyed during the load is gone before any Start.
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        internal static void RequestLoad(int buildIndex, AsyncOperation op)
        {
            pendingScene = buildIndex;
            pendingAsync = op;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            // Rigidbodies only move by their velocity here, with no gravity, forces, collisions or
            // FixedUpdate, all of which Unity's physics step provides.
            foreach (Rigidbody rb in FindAll<Rigidbody>().ToArray())
            {
                if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.deltaTime;
            }
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] toStart = behaviours.Where(b => !b.started && b.onEnableSent).ToArray();
                if (toStart.Length == 0) break;
                foreach (MonoBehaviour mb in toStart)
                {
                    if (mb.started || !mb.onEnableSent) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            // Only Update and LateUpdate are broadcast each frame; other per-frame Unity messages,
            // such as FixedUpdate or OnGUI, never arrive.
            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            ResumeCoroutines(true);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingScene >= 0 && (pendingAsync == null || pendingAsync.Step()))
            {
                int index = pendingScene;
                pendingScene = -1;
                pendingAsync = null;
                Load(index);
            }
        }

        /// <summary>Runs frames for that many seconds of frame time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !Application.quitRequested; i++) Frame();
        }

        /// <summary>Destroys everything and sets time, input, saved data and logs back, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = -1;
            pendingAsync = null;
            ActiveScene = -1;
            Application.isPlaying = false;
            Application.quitRequested = false;
            Time.timeScale = 1;
            Time.Restart();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Cursor.current = null;
            Debug.ErrorCount = 0;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.onEnableSent && !mb.destroyed) Send(mb, message);
            }
        }

        static MethodInfo Find(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            return messages[(type, message)] = found;
        }

        /// <summary>Calls the most derived message method; an exception is logged and the frame goes on.</summary>
        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Sync(MonoBehaviour mb)
        {
            bool live = !building && !mb.destroyed && mb.gameObject.Live;
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (live && mb.enabled && !mb.onEnableSent && !mb.destroyed)
            {
                mb.onEnableSent = true;
                Send(mb, "OnEnable");
            }
            else if ((!live || !mb.enabled) && mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>Brings the messages of an object and its children in line with their state.</summary>
        internal static void SyncTree(GameObject go)
        {
            if (building) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Sync(mb);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.Live) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is T t && !c.destroyed) yield return t;
                }
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.destroyed = true;
                go.transform.Detach();
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                // A Transform on a live GameObject is kept without any message, while Unity logs
                // an error when a Transform is destroyed.
                if (c is Transform && !c.gameObject.destroyed)
                {
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnableSent)
                    {
                        mb.onEnableSent = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    behaviours.Remove(mb);
                    coroutines.RemoveAll(r => r.owner == mb);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = owner };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield; false once it has finished.</summary>
        static bool Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            co.waiting = co.routine.Current;
            if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            return true;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                // Only WaitForSeconds and WaitForEndOfFrame are honored. Any other yielded value,
                // including another Coroutine, resumes after the next Update, while Unity waits
                // for a yielded Coroutine to finish.
                if ((co.waiting is WaitForEndOfFrame) != endOfFrame) continue;
                if (co.waiting is WaitForSeconds && Time.time < co.resumeAt) continue;
                if (!Step(co)) coroutines.Remove(co);
            }
        }
    }

    /// <summary>Instantiate's copy: the whole hierarchy, with each component's serialized fields.</summary>
    static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool sync = true) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (sync) EngineLoop.SyncTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                if (n is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    // A field is chosen by its own flags, not by its type. So a public field
                    // holding a type Unity does not serialize, such as a Dictionary, is copied by
                    // reference and shared with the clone; Unity leaves such a field at its
                    // initializer value in the copy.
                    if (IsEngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(type)) f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Map(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Map(item, map));
                    return newList;
            }
            // Structs reach this point and are returned as they are, so a serializable struct
            // keeps its references to objects of the original hierarchy, where Unity remaps them
            // to their clones.
            Type type = value.GetType();
            if (IsSerializableClass(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        /// <summary>Arrays, lists, strings and [Serializable] classes start empty, not null, as Unity's serializer leaves them.</summary>
        internal static void FillSerializedDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t)) f.SetValue(target, Activator.CreateInstance(t, true));
            }
        }
    }
}
