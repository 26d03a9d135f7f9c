// Stand-in for the Unity engine (UnityEngine): objects, components and the frame loop, only the members SOD calls.
// `Engine` is the host's side: it boots, runs frames at a fixed 1/60 s and builds the scenes registered in `scenes`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum WrapMode { Default, Once, Loop }
    public enum ForceMode { Force, Impulse }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, A, D, Escape, Home, Space, LeftArrow, RightArrow }

    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// This stub destroys at once and ignores the delay t, unlike Unity, which destroys at the
        /// end of the frame or after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is GameObject)
            {
                ((GameObject)obj).Kill();
            }
            else if (obj is Component && !obj.destroyed)
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                Engine.Send(c, "OnDestroy");
                c.destroyed = true;
            }
        }

        public static void DestroyImmediate(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
            go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : original as GameObject;
            GameObject go = Clone(src, null);
            Engine.Wake();
            return comp != null ? (T)(Object)go.components[src.components.IndexOf(comp)] : (T)(Object)go;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = o is Component ? ((Component)o).transform : ((GameObject)o).transform;
            t.position = position;
            t.rotation = rotation;
            return o;
        }

        static GameObject Clone(GameObject src, Transform parent)
        {
            // The copy keeps the source's name, unlike Unity, which appends "(Clone)".
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            Transform t = go.transform, s = src.transform;
            t.SetParent(parent, false);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            foreach (Component c in src.components.Skip(1))
            {
                // MemberwiseClone is shallow, so fields holding lists, dictionaries or references
                // are shared with the original. References into the source's own hierarchy are not
                // redirected to the copy, as Unity does.
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = go;
                if (copy is Behaviour)
                {
                    ((Behaviour)copy).awoken = ((Behaviour)copy).started = false;
                }
                if (copy is MonoBehaviour)
                {
                    ((MonoBehaviour)copy).coroutines = new List<IEnumerator>();
                }
                go.components.Add(copy);
            }
            foreach (Transform child in s.children)
            {
                Clone(child.gameObject, t);
            }
            return go;
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool keep;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake();
        }

        public void SetActiveRecursively(bool value)
        {
            activeSelf = value;
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetActiveRecursively(value);
            }
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Wake();
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        /// <summary>
        /// options is ignored, so a message that no component handles passes silently, unlike
        /// Unity, which logs an error under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Send(c, methodName, value);
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public static GameObject Find(string name)
        {
            GameObject go = name.Contains("/") ? Engine.Find(name) : all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            return go != null && go.activeInHierarchy ? go : null;
        }

        public static GameObject FindWithTag(string tag) { return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        internal void Kill()
        {
            if (destroyed)
            {
                return;
            }
            transform.SetParent(null, false);
            foreach (GameObject g in Tree().ToList())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is Behaviour) || ((Behaviour)c).awoken)
                    {
                        Engine.Send(c, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                g.destroyed = true;
                all.Remove(g);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
            // The returned Coroutine is not tied to routine, so yielding it never waits, unlike
            // Unity, where it waits for the routine to finish. A yielded IEnumerator is not run as
            // a nested coroutine either.
            return new Coroutine();
        }
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public class Coroutine : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
        internal override bool keepWaiting { get { return Time.time < until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        public float progress;
        public bool isDone;
        internal override bool keepWaiting { get { return !isDone; } }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = (worldPosition - position).normalized;
            rotation = Quaternion.Euler(-Mathf.Asin(d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Colliders other than BoxCollider get zero-size bounds at their position, unlike Unity,
        /// which sizes bounds to the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
        }

        /// <summary>
        /// Only velocity and drag are applied, with no gravity and no collisions, unlike a Unity
        /// Rigidbody, which falls under gravity by default.
        /// </summary>
        void FixedUpdate()
        {
            transform.position += velocity * Time.fixedDeltaTime;
            velocity *= Mathf.Clamp01(1 - drag * Time.fixedDeltaTime);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string current;
        float time;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public bool isPlaying { get { return current != null; } }
        public bool IsPlaying(string name) { return current == name; }

        public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (!clips.ContainsKey(name))
            {
                return false;
            }
            current = name;
            time = 0;
            return true;
        }

        void Update()
        {
            if (current != null && (time += Time.deltaTime) >= clips[current].length && clips[current].wrapMode != WrapMode.Loop)
            {
                current = null;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name yields a shader, created on first request, unlike Unity, which returns null for
        /// a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.ContainsKey(name))
            {
                shaders[name] = new Shader { name = name };
            }
            return shaders[name];
        }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return colors[propertyName]; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // a plain projection: world units are pixels, the camera's position is the screen's centre
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x + Screen.width / 2, d.y + Screen.height / 2, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3(p.x - Screen.width / 2, p.y - Screen.height / 2, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        public bool isPlaying;

        /// <summary>
        /// Nothing is played; the call only logs.
        /// </summary>
        public void Play()
        {
            isPlaying = !mute;
            if (isPlaying)
            {
                Debug.Log("Audio: " + clip.name + (loop ? " (loop)" : "") + " at volume " + volume);
            }
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Debug.Log("Audio: stop " + clip.name);
            }
            isPlaying = false;
        }

        /// <summary>
        /// For a clip that doesn't loop, isPlaying clears at the first Update after Play, whatever
        /// the clip's length, unlike Unity, where it stays true until the clip ends.
        /// </summary>
        void Update()
        {
            if (!loop)
            {
                isPlaying = false;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
            {
                float d;
                if (c.enabled && c.bounds.IntersectRay(ray, out d) && d <= maxDistance && d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector3 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool mouse, mouseDown;
        public static Vector3 acceleration;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        /// <summary>
        /// The left mouse button stands in for a single touch, phase Began on its first frame and
        /// Stationary afterwards, never Moved or Ended. Unity does not report the mouse as touches.
        /// </summary>
        public static int touchCount { get { return mouse ? 1 : 0; } }

        public static Touch[] touches
        {
            get { return mouse ? new[] { new Touch { phase = mouseDown ? TouchPhase.Began : TouchPhase.Stationary, position = mousePosition } } : new Touch[0]; }
        }

        // the host's side: a key down for the next frame, a key held or let go, a finger on the screen or lifted
        public static void KeyDown(KeyCode key) { down.Add(key); }
        public static void Hold(KeyCode key, bool hold) { if (hold) held.Add(key); else held.Remove(key); }
        public static void Touch(bool on) { mouseDown = on && !mouse; mouse = on; }
    }

    public static class Time
    {
        public const float deltaTime = 1f / 60;
        public const float fixedDeltaTime = 1f / 60;
        public static float time;
        public static int frameCount;
        /// <summary>
        /// Here this equals game time, unlike Unity, where it is wall-clock time unaffected by
        /// timeScale; so IceTimer's realTime flag changes nothing under this stub.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Screen
    {
        public static int width = 480;
        public static int height = 854;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName;
        public static string persistentDataPath { get { return Engine.dataDir; } }

        public static void LoadLevel(string name) { Engine.pending = new AsyncOperation { level = name, progress = 0.9f }; }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.pending = new AsyncOperation { level = name };
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return assets.ContainsKey(path) ? assets[path] : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        // the scene stand-in's side: a prefab or clip that Load hands out; a prefab leaves the scene
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject)
            {
                GameObject.all.RemoveAll(((GameObject)asset).Tree().Contains);
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file { get { return Path.Combine(Engine.dataDir, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static void Save() { File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value)); }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { prefs[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { prefs[key] = value; }
        /// <summary>
        /// A value stored with SetFloat or SetString that is not integer text makes int.Parse throw
        /// FormatException, unlike Unity, which returns defaultValue for a key of another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(prefs[key]) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(prefs[key], System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? prefs[key] : defaultValue; }
    }

    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float next, rate;
        }

        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string dataDir;
        public static bool quit;
        internal static AsyncOperation pending;
        internal static List<Invocation> invokes = new List<Invocation>();
        static bool building;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // a fresh start of the player: no objects, time 0, the saved PlayerPrefs read from dataDir
        public static void Boot(string dir)
        {
            dataDir = dir;
            Directory.CreateDirectory(dir);
            foreach (GameObject go in GameObject.all.ToArray())
            {
                go.Kill();
            }
            invokes.Clear();
            pending = null;
            quit = false;
            Time.time = Time.frameCount = 0;
            Input.held.Clear();
            Input.down.Clear();
            Input.mouse = Input.mouseDown = false;
            Random.rng = new System.Random(0);
            PlayerPrefs.Load();
        }

        // an object by path from its root, shown or not
        public static GameObject Find(string path)
        {
            string root = path.Split('/')[0];
            Transform t = GameObject.all.Where(g => g.transform.parent == null && g.name == root)
                .Select(g => root == path ? g.transform : g.transform.Find(path.Substring(root.Length + 1))).FirstOrDefault(f => f != null);
            return t == null ? null : t.gameObject;
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToArray())
            {
                go.Kill();
            }
            Application.loadedLevelName = name;
            building = true;
            scenes[name]();
            building = false;
            Wake();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !quit; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Wake();
            foreach (Behaviour b in Live().OfType<Behaviour>().Where(b => b.enabled && !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            // Exactly one FixedUpdate pass runs before each Update pass, unlike Unity, which runs
            // as many fixed steps as elapsed time requires, zero or several.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (Component c in Live().ToList())
                {
                    if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    {
                        Send(c, message);
                    }
                }
            }
            foreach (Invocation i in invokes.Where(i => Time.time >= i.next).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed)
                {
                    Send(i.target, i.method);
                    if (i.rate > 0)
                    {
                        i.next += i.rate;
                        invokes.Add(i);
                    }
                }
            }
            // Coroutines of behaviours in inactive objects are skipped and resume once the object
            // is active again, unlike Unity, which stops them when the object is deactivated.
            foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>().Where(m => m.coroutines.Count > 0).ToList())
            {
                foreach (IEnumerator e in m.coroutines.ToList())
                {
                    YieldInstruction y = e.Current as YieldInstruction;
                    if ((y == null || !y.keepWaiting) && !e.MoveNext())
                    {
                        m.coroutines.Remove(e);
                    }
                }
            }
            Input.down.Clear();
            Input.mouseDown = false;
            if (pending != null && (pending.progress = Mathf.Min(pending.progress + 0.1f, 0.9f)) >= 0.9f)
            {
                AsyncOperation op = pending;
                pending = null;
                LoadScene(op.level);
                op.progress = 1;
                op.isDone = true;
            }
        }

        static IEnumerable<Component> Live()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList());
        }

        // Awake for every behaviour that is in an active object and has not had it (not while a scene is being built)
        internal static void Wake()
        {
            if (building)
            {
                return;
            }
            foreach (Behaviour b in Live().OfType<Behaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        // a message called by name, as Unity does: the method may be private and may take the value or nothing
        internal static void Send(Component c, string name, object value = null)
        {
            string key = c.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                }
                methods[key] = m;
            }
            if (m != null)
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}
