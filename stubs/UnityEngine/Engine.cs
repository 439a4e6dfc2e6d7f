// Stand-in for the Unity engine's player loop: the life cycle of components (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy), coroutines, deferred destruction, Instantiate and scene
// loading. The host drives it one frame at a time with Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static int? pendingScene;

        /// <summary>Exceptions thrown by game code during frames, logged as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        /// <summary>Clears the whole world: objects, coroutines, time, input, scenes and assets.</summary>
        public static void Reset()
        {
            // The old world's objects are gone: references still held to them compare equal to null.
            foreach (var go in AllObjects()) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            roots.Clear(); behaviours.Clear(); awoken.Clear(); started.Clear();
            coroutines.Clear(); destroyQueue.Clear(); Errors.Clear(); Scenes.Clear();
            loading = 0; pendingScene = null; SceneManagement.SceneManager.loaded = -1;
            Time.Reset(); Input.Reset(); Resources.ClearCache(); PlayerPrefs.Unload();
            Random.InitState(Environment.TickCount);
            Cursor.current = null;
        }

        /// <summary>Runs one frame: Start for new components, Update, coroutines, then the end of frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            foreach (var b in behaviours.ToList())
            {
                if (b.isActiveAndEnabled && started.Add(b)) Send(b, "Start");
            }
            foreach (var b in behaviours.ToList())
            {
                if (b.isActiveAndEnabled && started.Contains(b)) Send(b, "Update");
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && c.step < Time.frameCount && c.Ready()) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var entry in destroyQueue.Where(e => e.time <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.obj);
            }
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (var go in roots.Where(r => !r.keptOnLoad).ToList()) DestroyNow(go);
                Build(Scenes[index]);
                SceneManagement.SceneManager.loaded = index;
            }
        }

        internal static void RequestScene(int index) => pendingScene = index;

        /// <summary>Builds a scene as a scene file would: objects and fields first, then Awake and OnEnable.</summary>
        public static void Build(Action builder)
        {
            loading++;
            try { builder(); }
            finally { loading--; }
            if (loading == 0)
            {
                foreach (var root in roots.ToList()) Wake(root, true);
            }
        }

        internal static void Send(Behaviour b, string message)
        {
            var method = FindMessage(b.GetType(), message);
            if (method == null) return;
            try { method.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            return messages[(type, message)] = found;
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var d in Tree(child.gameObject)) yield return d;
            }
        }

        internal static IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(Tree);
        public static IReadOnlyList<GameObject> Roots => roots;

        internal static string PathOf(GameObject go) =>
            go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        internal static void AddRoot(GameObject go) => roots.Add(go);

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (loading == 0 && go.activeInHierarchy && c is Behaviour b) WakeComponent(b);
            return c;
        }

        // onlyNew wakes just the components that never woke (a scene or a copy coming alive);
        // an activation sends OnEnable again to those that already did.
        static void Wake(GameObject go, bool onlyNew = false)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b && !c.destroyed && !(onlyNew && awoken.Contains(b))) WakeComponent(b);
            }
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject, onlyNew);
        }

        static void WakeComponent(Behaviour b)
        {
            if (awoken.Add(b)) Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Sleep(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b && b.enabled && awoken.Contains(b)) Send(b, "OnDisable");
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (loading > 0 || wasActive == go.activeInHierarchy) return;
            if (wasActive) Sleep(go); else Wake(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading > 0 || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.enabled) { if (awoken.Contains(b)) Send(b, "OnDisable"); }
            else WakeComponent(b);
        }

        internal static void Reparent(Transform t, Transform newParent, bool worldPositionStays)
        {
            bool wasActive = t.gameObject.activeInHierarchy;
            var world = t.position;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(t.gameObject);
            t.parentTransform = newParent;
            if (newParent != null) newParent.children.Add(t);
            else roots.Add(t.gameObject);
            if (worldPositionStays) t.position = world;
            ActiveChanged(t.gameObject, wasActive);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keptOnLoad = true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Sleep(go);
                foreach (var d in Tree(go).ToList())
                {
                    foreach (var c in d.components.ToList()) Remove(c);
                    d.destroyed = true;
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && awoken.Contains(b) && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Remove(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                if (awoken.Contains(mb)) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            if (c is Behaviour b) { awoken.Remove(b); started.Remove(b); }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null) c.done = true;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && c.Runs(routine))) c.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner))) c.done = true;
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original is Component comp ? comp.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                }
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            }
            finally { loading--; }
            if (loading == 0) Wake(copy, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)go.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta; to.pivot = from.pivot;
            map[from] = to;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (serialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when !(o is null):
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }
}
