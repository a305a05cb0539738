// Stand-in for the Unity engine's player loop: the host's interface to it (frames, scenes, prefab
// assets, output) and the lifecycle rules the scripts rely on: messages found by name (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy and any SendMessage), Destroy at the end of the
// frame, DontDestroyOnLoad, the serializer's defaults, Instantiate with references remapped, and
// coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<Coroutine, object> waits = new Dictionary<Coroutine, object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> suspended;
        private static string pendingScene;
        private static AsyncOperation pendingSceneOperation;
        internal static bool creatingAsset;

        /// <summary>
        /// Where Debug and every stand-in print what they do.
        /// </summary>
        public static TextWriter Output = Console.Out;

        /// <summary>
        /// Builds the named scene's objects; set by the host.
        /// </summary>
        public static Action<string> SceneBuilder;

        public static string ActiveScene { get; private set; }

        /// <summary>
        /// Live GameObjects of the scenes (not prefab assets), in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.isAsset).ToList();

        public static void Print(string line)
        {
            Output.WriteLine(line);
            Output.Flush();
        }

        /// <summary>
        /// A prefab asset: cloned by Instantiate, never active in a scene itself.
        /// </summary>
        public static GameObject CreateAsset(string name, params Type[] components)
        {
            creatingAsset = true;
            try { return new GameObject(name, components); }
            finally { creatingAsset = false; }
        }

        /// <summary>
        /// Loads a scene at once, as at start: the current scene's objects are destroyed, the builder
        /// makes the new ones, and they wake once all are in place.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in objects.Where(o => !o.destroyed && !o.isAsset && !o.persistent && o.transform.parent == null).ToList())
                DestroyNow(root);
            ActiveScene = name;
            suspended = new List<GameObject>();
            try { SceneBuilder?.Invoke(name); }
            finally
            {
                List<GameObject> built = suspended;
                suspended = null;
                foreach (GameObject go in built)
                    ActivateObject(go);
            }
            Print("scene loaded: " + name);
        }

        internal static AsyncOperation RequestSceneLoad(string name)
        {
            pendingScene = name;
            pendingSceneOperation = new AsyncOperation();
            return pendingSceneOperation;
        }

        /// <summary>
        /// Runs one frame: triggers, Start, Update, coroutines, animators, end of frame, destroys
        /// and a requested scene load.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            Physics.UpdateTriggers();

            foreach (Component c in LiveComponents())
            {
                if (c is MonoBehaviour && c.enableCalled && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }

            foreach (Component c in LiveComponents())
            {
                if (c is MonoBehaviour && c.enableCalled && !c.destroyed)
                {
                    if (!c.started)
                    {
                        c.started = true;
                        Call(c, "Start");
                    }
                    if (c.enableCalled && !c.destroyed)
                        Call(c, "Update");
                }
            }

            ResumeCoroutines(false);

            // No FixedUpdate or LateUpdate message is ever sent in this frame loop. Unity sends
            // FixedUpdate on its physics steps and LateUpdate each frame after animation.
            foreach (Component c in LiveComponents())
            {
                if (c is Animator animator && c.enableCalled && !c.destroyed)
                    animator.Advance(deltaTime);
            }

            ResumeCoroutines(true);

            while (pendingDestroy.Count > 0)
            {
                List<Object> toDestroy = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object obj in toDestroy)
                    DestroyNow(obj);
            }

            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation operation = pendingSceneOperation;
                pendingScene = null;
                LoadScene(name);
                operation.isDone = true;
            }

            Input.EndFrame();
        }

        /// <summary>
        /// Destroys every object, persistent ones too, and forgets all running work: a closed app.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(o => !o.destroyed && o.transform.parent == null).ToList())
                DestroyNow(root);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            waits.Clear();
            pendingScene = null;
            ActiveScene = null;
            Input.EndFrame();
        }

        private static List<Component> LiveComponents() =>
            objects.Where(o => !o.destroyed && !o.isAsset && o.activeInHierarchy).SelectMany(o => o.components).ToList();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (suspended != null)
                suspended.Add(go);
        }

        private static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        private static bool IsWaking(GameObject go) => !go.isAsset && (suspended == null || !suspended.Contains(go));

        internal static void ComponentAdded(Component c)
        {
            if (IsWaking(c.gameObject) && c.gameObject.activeInHierarchy)
                Activate(c);
        }

        private static void Activate(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!c.awakened)
            {
                c.awakened = true;
                Call(c, "Awake");
            }
            if (!c.destroyed && IsEnabled(c) && !c.enableCalled && c.gameObject.activeInHierarchy)
            {
                c.enableCalled = true;
                (c as Animator)?.Restart();
                Call(c, "OnEnable");
            }
        }

        private static void Deactivate(Component c)
        {
            if (!c.enableCalled)
                return;
            c.enableCalled = false;
            Call(c, "OnDisable");
        }

        private static void ActivateObject(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                Activate(c);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Subtree(child.gameObject)));

        internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
        {
            if (!IsWaking(go))
                return;
            foreach (GameObject member in Subtree(go).ToList())
            {
                if (nowActive)
                {
                    ActivateObject(member);
                }
                else
                {
                    foreach (Component c in member.components.ToList())
                        Deactivate(c);
                    coroutines.RemoveAll(co => co.owner.gameObject == member);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!IsWaking(b.gameObject) || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Activate(b);
            else
                Deactivate(b);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject || obj is Component)
                pendingDestroy.Add(obj);
            else
                obj.destroyed = true;
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is Component component)
            {
                Deactivate(component);
                coroutines.RemoveAll(co => co.owner == component);
                if (component.awakened)
                    Call(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }

            var go = (GameObject)obj;
            List<GameObject> members = Subtree(go).ToList();
            foreach (GameObject member in members)
            {
                foreach (Component c in member.components.ToList())
                    Deactivate(c);
                coroutines.RemoveAll(co => co.owner.gameObject == member);
            }
            foreach (GameObject member in members)
            {
                foreach (Component c in member.components.ToList())
                {
                    if (c.awakened)
                        Call(c, "OnDestroy");
                    c.destroyed = true;
                }
                member.destroyed = true;
                objects.Remove(member);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            // Unlike Unity, this stub silently marks the root of a child object as persistent.
            // Unity warns that DontDestroyOnLoad only works for root GameObjects or components on
            // them.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.persistent = true;
        }

        /// <summary>
        /// Calls a message on one component, private methods and base classes included. An
        /// exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Call(Component c, string message, object argument = null)
        {
            MethodInfo method = FindMessage(c.GetType(), message);
            if (method == null)
                return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Print("exception: " + e.InnerException);
            }
        }

        /// <summary>
        /// Sends a message to every script on the object that has it, enabled or not.
        /// </summary>
        public static void SendMessage(GameObject go, string message, object argument = null)
        {
            // Nothing is reported when no script has the method. Unity's SendMessage defaults to
            // requiring a receiver and logs an error in that case.
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour && !c.destroyed)
                    Call(c, message, argument);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messageCache.TryGetValue((type, message), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            }
            messageCache[(type, message)] = found;
            return found;
        }

        // ---- Serializer ----

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                        yield return f;
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type));
        }

        private static bool IsSerializableClass(Type type) =>
            type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !type.IsArray && !IsList(type);

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// What Unity's serializer gives a new component: empty lists and arrays, empty strings, and a
        /// new instance for each [Serializable] class field.
        /// </summary>
        internal static void ApplySerializerDefaults(object target, int depth = 0)
        {
            // This cut-off stops filling nested class fields after eight levels (depths 0 to 7).
            // Unity's serializer has a depth limit of 10.
            if (depth > 7)
                return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object value = f.GetValue(target);
                if (value == null)
                {
                    Type type = f.FieldType;
                    if (type == typeof(string))
                        value = string.Empty;
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (IsList(type) || (IsSerializableClass(type) && !type.IsAbstract))
                        value = Activator.CreateInstance(type);
                    f.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(value.GetType()))
                    ApplySerializerDefaults(value, depth + 1);
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clones = new List<GameObject>();
            creatingAsset = true;
            GameObject clone;
            try { clone = CloneTree(source, map, clones); }
            finally { creatingAsset = false; }

            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                    f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, 0));
                ApplySerializerDefaults(pair.Value);
            }

            if (parent != null)
                clone.transform.SetParent(parent, false);
            foreach (GameObject go in clones)
                go.isAsset = false;
            // During a scene build the clones wake with the rest of the scene.
            if (suspended == null)
                foreach (GameObject go in clones)
                    ActivateObject(go);
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> clones)
        {
            var clone = new GameObject(source.name + (clones.Count == 0 ? "(Clone)" : ""),
                source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clones.Add(clone);
            clone.layer = source.layer;
            clone.tag = source.tag;
            clone.SetActive(source.activeSelf);
            // Only the layer, tag, active state, local position, rotation and scale, and sizeDelta
            // are carried over to the new object. Unity's Instantiate copies every serialized
            // property, such as a RectTransform's anchors and pivot.
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sourceRect)
                ((RectTransform)clone.transform).sizeDelta = sourceRect.sizeDelta;
            map[source] = clone;
            map[source.transform] = clone.transform;

            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (c is Behaviour b)
                    ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map, clones).transform.SetParent(clone.transform, false);
            return clone;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    return arrayCopy;
                case IList list when IsList(value.GetType()):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(CopyValue(item, map, depth));
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 7 || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object copy = type.IsValueType ? value : Activator.CreateInstance(type);
            foreach (FieldInfo f in SerializedFields(type))
                f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            return copy;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            bool more;
            try { more = coroutine.routine.MoveNext(); }
            catch (Exception e)
            {
                Print("exception: " + e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                waits.Remove(coroutine);
                return;
            }
            object current = coroutine.routine.Current;
            switch (current)
            {
                case WaitForSeconds wait:
                    waits[coroutine] = Time.time + wait.seconds;
                    break;
                case WaitForEndOfFrame _:
                    waits[coroutine] = current;
                    break;
                case IEnumerator nested when !(current is CustomYieldInstruction):
                    waits[coroutine] = (object)StartCoroutine(coroutine.owner, nested) ?? Time.frameCount;
                    break;
                case null:
                    waits[coroutine] = Time.frameCount;
                    break;
                default:
                    waits[coroutine] = current;
                    break;
            }
        }

        private static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            object wait = waits[coroutine];
            switch (wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case float resumeTime:
                    return !endOfFrame && Time.time >= resumeTime;
                case int frame:
                    return !endOfFrame && Time.frameCount > frame;
                case Coroutine nested:
                    return nested.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return !endOfFrame;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutines.Contains(coroutine) && IsReady(coroutine, endOfFrame))
                    Step(coroutine);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) =>
            coroutines.RemoveAll(co => co.owner == owner && co.routine == routine);

        internal static void StopAllCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(co => co.owner == owner);
    }
}
