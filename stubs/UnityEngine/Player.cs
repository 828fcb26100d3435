// Stand-in for the Unity player itself: the levels the host registers, the frame loop (Awake, Start, Update,
// coroutines, LateUpdate at 60 frames a second), the rigidbodies and trigger contacts, what the camera sees,
// Destroy at the end of the frame, Instantiate, and the device's pointer, keys, suspend and quit (which, as
// Unity does, writes the PlayerPrefs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        // 60 frames a second, each lasting what a device measures for one: 0.0167 s. An exact 1/60 s would
        // stop the splash camera 4e-6 short of its mark, where Vector3's approximate == freezes CameraHandler.
        public const float FrameTime = 0.0167f;
        public static TextWriter Output = Console.Out;
        public static readonly List<string> Events = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool HasQuit { get; private set; }

        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int pendingLevel = -1;
        static bool loading;
        internal static int templateDepth;

        public static void Print(string deviceEvent)
        {
            Events.Add(deviceEvent);
            Output?.WriteLine(deviceEvent);
        }

        public static void RegisterLevel(int index, Action build) { levels[index] = build; }

        // Forgets the running game (objects, coroutines, events, quit) so that a level can be loaded afresh.
        public static void Reset()
        {
            foreach (var go in scene) go.destroyed = true;
            scene.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            Events.Clear();
            Errors.Clear();
            levels.Clear();
            pendingLevel = -1;
            HasQuit = false;
            Time.time = 0;
            Time.frameCount = 0;
        }

        public static void LoadLevel(int index)
        {
            foreach (var go in scene) go.destroyed = true;
            scene.Clear();
            coroutines.Clear();
            contacts.Clear();
            loading = true;
            try { levels[index](); }
            finally { loading = false; }
            foreach (var go in scene.ToList()) AwakenTree(go, false);
        }

        internal static void RequestLevel(int index) { pendingLevel = index; }

        internal static void Quit()
        {
            if (HasQuit) return;
            Print("quit");
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !HasQuit; i--) Frame();
        }

        public static void Frame()
        {
            if (HasQuit) return;
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.time += Time.deltaTime;
            if (Time.deltaTime > 0)
            {
                // Bodies move once per rendered frame by Time.deltaTime, and not at all while
                // timeScale is 0, unlike Unity, which steps physics on its own fixed timestep.
                MoveBodies(Time.deltaTime);
                Contacts();
            }
            var behaviours = Behaviours();
            foreach (var b in behaviours) Awaken(b);
            foreach (var b in behaviours)
                if (Live(b) && b.enabled && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            foreach (var b in behaviours) if (Live(b) && b.enabled && b.started) Send(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.owner.destroyed) coroutines.Remove(c);
                else if (Time.time >= c.resumeAt) Step(c);
            foreach (var b in behaviours) if (Live(b) && b.enabled && b.started) Send(b, "LateUpdate");
            foreach (var emitter in Objects().Select(go => go.GetComponent<ParticleEmitter>()).Where(e => e != null).ToList())
                if (emitter.GetComponent<ParticleAnimator>()?.autodestruct == true && (emitter.age += Time.deltaTime) >= emitter.maxEnergy)
                    Object.Destroy(emitter.gameObject);
            See();
            FlushDestroy();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
        }

        // The pointer goes down at a screen point and comes up: a touch (began, ended) on phones, a mouse
        // button (down, held, up) elsewhere.
        public static void Click(Vector3 screenPoint)
        {
            Input.pointer = screenPoint;
            // On phones this stub only fills the touch list and the mouse-button queries stay
            // false, whereas Unity by default also reports a touch as mouse button 0.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
                {
                    Input.touchList = new[] { new Touch { position = screenPoint, phase = phase } };
                    Frame();
                }
                Input.touchList = new Touch[0];
                return;
            }
            Input.buttonDown = Input.button = true;
            Frame();
            Input.buttonDown = false;
            Frame();
            Input.button = false;
            Input.buttonUp = true;
            Frame();
            Input.buttonUp = false;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
            Input.keysDown.Clear();
        }

        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static IEnumerable<GameObject> Objects() => scene.Where(go => !go.destroyed && go.activeInHierarchy);

        internal static IEnumerable<Collider> Colliders() =>
            Objects().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        internal static Camera MainCamera() =>
            Objects().Where(go => go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        internal static GameObject Find(string name) => Objects().FirstOrDefault(go => go.name == name);

        internal static void Register(GameObject go)
        {
            if (templateDepth > 0) return;
            go.inScene = true;
            scene.Add(go);
        }

        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(e); more = false; c.stack.Clear(); }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait: c.resumeAt = Time.time + wait.seconds; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WWW _: continue;
                    default: return;
                }
            }
            coroutines.Remove(c);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() => Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || loading || !Live(b)) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        static void AwakenTree(GameObject go, bool children)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Awaken(b);
            if (children) foreach (var child in go.transform.children.ToList()) AwakenTree(child.gameObject, true);
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours()) Send(b, message, args);
        }

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Send(b, message, args);
        }

        static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message + args.Length);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
            if (method == null) return null;
            try { return method.Invoke(b, args); }
            catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
        }

        static void Fail(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("exception: " + e);
        }

        static void MoveBodies(float dt)
        {
            foreach (var body in Objects().Select(go => go.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList())
            {
                if (body.useGravity) body.velocity += Physics.gravity * dt;
                body.velocity *= Math.Max(0f, 1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }
        }

        // Pairs where one collider is a trigger: OnTriggerEnter on the first frame they overlap, OnTriggerStay after.
        static void Contacts()
        {
            var list = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    // This stub fires trigger messages for any overlapping pair with a trigger,
                    // even when neither object has a Rigidbody, which Unity requires, and it never
                    // sends OnTriggerExit when a pair separates.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || a.destroyed || b.destroyed || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    string message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
            contacts = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return (sa.WorldCenter - sb.WorldCenter).magnitude <= sa.WorldRadius + sb.WorldRadius;
            if (a is SphereCollider || b is SphereCollider)
            {
                var sphere = a as SphereCollider ?? (SphereCollider)b;
                var (min, max) = (a is SphereCollider ? b : a).Bounds();
                var c = sphere.WorldCenter;
                var closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
                return (closest - c).magnitude <= sphere.WorldRadius;
            }
            var (amin, amax) = a.Bounds();
            var (bmin, bmax) = b.Bounds();
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        // What the main camera sees this frame: isVisible, and OnBecameInvisible when a renderer leaves the view.
        static void See()
        {
            var cam = MainCamera();
            foreach (var go in scene.ToList())
                foreach (var r in go.components.OfType<Renderer>().ToList())
                {
                    var s = go.transform.lossyScale;
                    float half = Math.Max(Math.Abs(s.x), Math.Abs(s.y)) / 2;
                    // Visibility here comes only from the main camera and a box half the larger of
                    // the x and y scales wide, while Unity counts any camera and the renderer's
                    // real bounds; OnBecameVisible is never sent.
                    bool seen = !go.destroyed && !r.destroyed && r.enabled && go.activeInHierarchy && cam != null && cam.Sees(go.transform.position, new Vector3(half, half, half));
                    if (r.visible && !seen && !go.destroyed) SendAll(go, "OnBecameInvisible");
                    r.visible = seen;
                }
        }

        static void FlushDestroy()
        {
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var obj in queue)
            {
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            scene.RemoveAll(go => go.destroyed);
        }

        /// <summary>
        /// Destroyed objects and components get no OnDisable or OnDestroy message in this stub,
        /// unlike Unity, which sends both.
        /// </summary>
        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (var child in go.transform.children.ToList()) DestroyTree(child.gameObject);
        }

        internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? pose)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, null, map);
            foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            if (pose.HasValue)
            {
                root.transform.localPosition = pose.Value.position;
                root.transform.localRotation = pose.Value.rotation;
            }
            if (!loading) AwakenTree(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, selfActive = source.selfActive };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly HashSet<string> engineOnly = new HashSet<string> { "children", "parentTransform", "<gameObject>k__BackingField", "awoken", "started", "visible", "destroyed", "inScene" };

        // Unity copies what it serializes: the engine's own state, and the public fields of the game's scripts.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields marked SerializeField are not copied here, though Unity's
                    // Instantiate copies them.
                    if (engineOnly.Contains(f.Name) || t.Namespace != "UnityEngine" && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute)))) continue;
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // Materials and meshes are copied for each clone here, where Unity's Instantiate
                // keeps pointing at the same shared assets.
                case Material m: return m.Copy();
                case Mesh mesh: return new Mesh { name = mesh.name, vertices = mesh.vertices };
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Object[] array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array[i], map), i);
                    return copy;
                default: return value;
            }
        }
    }
}
