// Stand-in for the Unity player loop: object registry, messages, the frame, coroutines, Invoke, destroys, Instantiate and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Engine keeps every GameObject, Behaviour, coroutine, pending Invoke and queued destroy in
    /// static lists and drives them from Step. Step runs, in this order: Start, the fixed steps,
    /// Update, coroutines, Invokes, the animation and tween hooks, LateUpdate, then destroys and
    /// any pending scene load. Build holds back Awake and OnEnable while objects are being made, so
    /// Instantiate and scene loads wake a whole tree at once. Reset clears all of it and raises
    /// Resetting so other classes restore their static settings.
    /// </summary>
    internal static class Engine
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<(Object obj, double time)> delayedDestroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly List<GameObject> builtObjects = new List<GameObject>();
        private static int building;

        internal static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        internal static int ActiveScene = -1;
        internal static int? PendingLoad;

        /// <summary>Per-frame hooks of other stand-ins (tweens, physics), run at their place in the frame.</summary>
        internal static event Action FrameBegin;
        internal static event Action AnimationUpdate;
        internal static event Action TweenUpdate;
        internal static event Action PhysicsUpdate;
        internal static event Action Resetting;

        internal static double TimeNow, LevelLoadTime;
        internal static float DeltaTime, UnscaledDeltaTime, TimeScale = 1f;
        /// <summary>
        /// The fixed timestep is a constant here, where Unity's Time.fixedDeltaTime can be set.
        /// Step also neither caps deltaTime nor limits fixed steps per frame, as Unity's
        /// maximumDeltaTime does. Example: dt 0.1 at time scale 1 runs five FixedUpdates.
        /// </summary>
        private const float FixedDeltaTime = 0.02f;
        internal static int FrameCount;
        private static double fixedAccumulator;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
        }

        // ---- registry -------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
            if (building > 0) builtObjects.Add(go);
        }

        internal static IEnumerable<GameObject> AllGameObjects() => gameObjects.Where(g => !g.destroyed).ToArray();

        internal static IEnumerable<T> FindObjects<T>(bool includeInactive) where T : Object
        {
            foreach (var go in AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go is T t) yield return t;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && c is T tc)
                        yield return tc;
            }
        }

        internal static IEnumerable<GameObject> Descendants(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (var child in root.transform.children.ToArray())
                foreach (var g in Descendants(child.gameObject, includeInactive))
                    yield return g;
        }

        internal static IEnumerable<GameObject> Ancestors(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent) yield return t.gameObject;
        }

        internal static int RootIndex(Transform t) => gameObjects.Where(g => !g.destroyed && g.transform.parent == null).ToList().IndexOf(t.gameObject);

        // ---- messages and activation ----------------------------------------------------------

        /// <summary>Runs a callback of the game's as the player loop and the event system do: an exception is logged and play goes on.</summary>
        internal static void Guarded(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object CallMessage(object target, string name, object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount)
                        ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static void ComponentAdded(Component component)
        {
            if (building > 0) builtObjects.Add(component.go);
            if (!(component is Behaviour behaviour)) return;
            behaviours.Add(behaviour);
            RefreshBehaviour(behaviour);
        }

        internal static void RefreshActivation(GameObject go)
        {
            if (building > 0 || go.destroyed) return;
            foreach (var g in Descendants(go, true).ToArray())
            {
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b) RefreshBehaviour(b);
                if (!g.activeInHierarchy) StopCoroutinesOf(g);
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (building > 0 || b.destroyed || b.go == null) return;
            var active = b.go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                CallMessage(b, "Awake", Array.Empty<object>());
                if (b.destroyed) return;
                active = b.go.activeInHierarchy;
            }
            var shouldBeEnabled = active && b.enabled;
            if (shouldBeEnabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                CallMessage(b, "OnEnable", Array.Empty<object>());
            }
            else if (!shouldBeEnabled && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                CallMessage(b, "OnDisable", Array.Empty<object>());
            }
        }

        /// <summary>Runs a builder with Awake and OnEnable held back until it returns, as a scene load does.</summary>
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0) return;
            var roots = builtObjects.Select(g => g.transform.root.gameObject).Distinct().ToArray();
            builtObjects.Clear();
            foreach (var root in roots) RefreshActivation(root);
        }

        // ---- the frame ------------------------------------------------------------------------

        internal static void Step(float dt)
        {
            FrameCount++;
            Input.BeginFrame();
            FrameBegin?.Invoke();
            UnscaledDeltaTime = dt;
            DeltaTime = dt * TimeScale;
            TimeNow += DeltaTime;

            RunStarts();
            fixedAccumulator += DeltaTime;
            while (fixedAccumulator >= FixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= FixedDeltaTime;
                foreach (var b in Live()) CallMessage(b, "FixedUpdate", Array.Empty<object>());
                PhysicsUpdate?.Invoke();
            }

            foreach (var b in Live()) CallMessage(b, "Update", Array.Empty<object>());
            RunCoroutines();
            RunInvokes();
            AnimationUpdate?.Invoke();
            TweenUpdate?.Invoke();
            foreach (var b in Live()) CallMessage(b, "LateUpdate", Array.Empty<object>());

            foreach (var (obj, _) in delayedDestroys.Where(d => d.time <= TimeNow).ToArray())
            {
                delayedDestroys.RemoveAll(d => ReferenceEquals(d.obj, obj));
                QueueDestroy(obj);
            }
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (PendingLoad != null) LoadPending();
        }

        private static IEnumerable<Behaviour> Live() =>
            behaviours.ToArray().Where(b => !b.destroyed && b.onEnableCalled && b.started && b is MonoBehaviour);

        private static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed || !b.onEnableCalled || b.started || !(b is MonoBehaviour mono)) continue;
                b.started = true;
                if (CallMessage(b, "Start", Array.Empty<object>()) is IEnumerator routine && !mono.destroyed)
                    StartCoroutine(mono, routine);
            }
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                var top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Wait = current;
                c.WaitFrame = FrameCount;
                if (current is WaitForSeconds seconds) c.ResumeAt = TimeNow + seconds.Seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            coroutines.Remove(c);
        }

        private static bool Ready(Coroutine c)
        {
            if (FrameCount <= c.WaitFrame) return false;
            switch (c.Wait)
            {
                case null: return true;
                case WaitForSeconds _: return TimeNow >= c.ResumeAt - 1e-6;
                case Coroutine other: return other.Done;
                // A value Unity treats specially, such as WaitForEndOfFrame, resumes after the
                // next frame's Update here. Unity resumes it at the end of its own frame.
                default: return true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.Done) continue;
                if (c.Owner.destroyed)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c)) Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.Owner, owner)) Finish(routine);
        }


        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.Owner, owner)).ToArray()) Finish(c);
        }

        private static void StopCoroutinesOf(GameObject go)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.Owner.go, go)).ToArray()) Finish(c);
        }

        // ---- Invoke ---------------------------------------------------------------------------

        internal static void Invoke(MonoBehaviour owner, string method, float time) =>
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = TimeNow + time });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));

        private static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.Owner.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (entry.Due > TimeNow + 1e-6 || !invokes.Contains(entry)) continue;
                invokes.Remove(entry);
                // A method name that is not found is skipped silently here, where Unity logs an
                // error that the method couldn't be called.
                CallMessage(entry.Owner, entry.Method, Array.Empty<object>());
            }
        }

        // ---- destroy --------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float t) => delayedDestroys.Add((obj, TimeNow + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var tree = Descendants(go, true).ToArray();
                    foreach (var g in tree)
                        foreach (var b in g.components.OfType<Behaviour>().ToArray())
                            if (b.onEnableCalled)
                            {
                                b.onEnableCalled = false;
                                CallMessage(b, "OnDisable", Array.Empty<object>());
                            }
                    foreach (var g in tree)
                        foreach (var b in g.components.OfType<Behaviour>().ToArray())
                            if (b.awoken) CallMessage(b, "OnDestroy", Array.Empty<object>());
                    foreach (var g in tree)
                    {
                        StopCoroutinesOf(g);
                        foreach (var c in g.components) Forget(c);
                        g.destroyed = true;
                        gameObjects.Remove(g);
                    }
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is Behaviour behaviour)
                    {
                        if (behaviour.onEnableCalled)
                        {
                            behaviour.onEnableCalled = false;
                            CallMessage(behaviour, "OnDisable", Array.Empty<object>());
                        }
                        if (behaviour.awoken) CallMessage(behaviour, "OnDestroy", Array.Empty<object>());
                    }
                    Forget(c);
                    c.go?.components.Remove(c);
                    break;
                default:
                    CallMessage(obj, "OnDisable", Array.Empty<object>());
                    CallMessage(obj, "OnDestroy", Array.Empty<object>());
                    obj.destroyed = true;
                    break;
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            if (c is MonoBehaviour m)
            {
                foreach (var co in coroutines.Where(co => ReferenceEquals(co.Owner, m)).ToArray()) Finish(co);
                invokes.RemoveAll(i => ReferenceEquals(i.Owner, m));
            }
        }

        // ---- Instantiate ----------------------------------------------------------------------

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var asset = (Object)CopyObject(original, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.activeSelf_ = source.activeSelf_;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform from && copy.transform is RectTransform to)
            {
                to.anchorMin = from.anchorMin;
                to.anchorMax = from.anchorMax;
                to.pivot = from.pivot;
            }
            foreach (var component in source.components.ToArray())
            {
                if (component is Transform || component.destroyed) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.go = copy;
                if (component is Behaviour b) ((Behaviour)clone).enabled_ = b.enabled;
                copy.components.Add(clone);
                ComponentAdded(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static readonly Type[] engineBaseTypes =
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(ScriptableObject) };

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object) && !engineBaseTypes.Contains(t); t = t.BaseType)
            {
                var stubType = t.Assembly == typeof(Engine).Assembly;
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || (!stubType && !IsSerialized(field))) continue;
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !stubType) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsNotSerialized || field.IsInitOnly || field.IsLiteral) return false;
            if (field.IsPublic) return true;
            return field.GetCustomAttributes(true).Any(a =>
                a is SerializeField || a.GetType().Name == "OdinSerializeAttribute");
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                // A null field stays null in the clone here. Unity's serializer fills a null
                // serializable class field with a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Delegate _: return value;
                case Type _: return value;
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            // The map keeps shared references shared in the clone. Unity's serializer, without
            // SerializeReference, copies a plain class separately at each place it is referenced.
            if (map.TryGetValue(value, out var done)) return done;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Other System types, such as Dictionary, are shared by reference between original and
            // clone here. Unity does not serialize them, so its clone keeps the value its field
            // initializer gives.
            if (type.Namespace != null && type.Namespace.StartsWith("System")) return value;
            // Any remaining class is deep-copied field by field here, whether or not it is marked
            // Serializable, which Unity requires.
            return CopyObject(value, map);
        }

        private static object CopyObject(object value, Dictionary<object, object> map)
        {
            var type = value.GetType();
            object copy;
            try
            {
                copy = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
            }
            map[value] = copy;
            CopyFields(value, copy, map);
            return copy;
        }

        // ---- scenes ---------------------------------------------------------------------------

        internal static void RequestLoad(int index)
        {
            if (index >= 0 && index < Scenes.Count) PendingLoad = index;
            else Debug.LogError($"Scene with build index {index} couldn't be loaded because it is not in the build settings.");
        }

        internal static void LoadPending()
        {
            var index = PendingLoad.Value;
            PendingLoad = null;
            foreach (var go in AllGameObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToArray())
                DestroyNow(go);
            ActiveScene = index;
            LevelLoadTime = TimeNow;
            Build(Scenes[index].build);
            SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
        }

        internal static void Reset()
        {
            foreach (var go in AllGameObjects().Where(g => g.transform.parent == null).ToArray())
            {
                foreach (var g in Descendants(go, true).ToArray())
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            builtObjects.Clear();
            Scenes.Clear();
            ActiveScene = -1;
            PendingLoad = null;
            TimeNow = LevelLoadTime = fixedAccumulator = 0;
            DeltaTime = UnscaledDeltaTime = 0f;
            TimeScale = 1f;
            FrameCount = 0;
            Resetting?.Invoke();
        }
    }
}
