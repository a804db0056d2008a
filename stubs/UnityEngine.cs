// Stand-in for the Unity engine (UnityEngine), which is the host of this game and is not rebuilt
// here: scene objects, components, the frame loop (Host.Frame), input (Host.PressKey), time,
// logging and the few platform services the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsDestroyed;
            bool bNull = (object)b == null || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.destroyRequests.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned in this stub, and any other Object fails the cast
            // with InvalidCastException. Unity also accepts a component: it clones that
            // component's whole GameObject and returns the matching component of the copy.
            return (T)(Object)((GameObject)(Object)original).Clone(null);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get; internal set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // No OnEnable, OnDisable or deferred Awake is sent on the change, unlike Unity, which
            // sends them to the object's behaviours when it is activated or deactivated.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // The name is copied once, so renaming the GameObject later leaves its components'
            // names unchanged. In Unity, a component's name is always its GameObject's name.
            c.name = name;
            if (c is Transform)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                    ((Transform)c).CopyFrom(transform);
                }
                transform = (Transform)c;
            }
            components.Add(c);
            // Awake runs at once even on an inactive GameObject. Unity defers Awake until the
            // object first becomes active.
            Host.Invoke(c, "Awake");
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public static GameObject Find(string name)
        {
            // Only exact names are matched. Unity also treats a name containing '/' as a path and
            // walks the hierarchy along it.
            return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
            copy.active = active;
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent);
            foreach (Component c in components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                Host.Invoke(cc, "Awake");
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        internal override bool IsDestroyed { get { return destroyed || gameObject.destroyed; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            // MemberwiseClone copies fields shallowly, so reference fields, lists included, still
            // point at the original's objects. Unity builds a new instance, copies only serialized
            // fields and remaps references within the cloned hierarchy to the clone.
            Component c = (Component)MemberwiseClone();
            c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>Runs the routine to its first yield, then once a frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // The routine starts even when the GameObject is inactive. Unity logs an error in that
            // case and does not start it.
            coroutines.Add(routine);
            Step(routine);
        }

        internal void RunCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                // Any yielded value other than a CustomYieldInstruction waits one frame here.
                // Unity runs a yielded IEnumerator as a nested coroutine and resumes only when
                // that coroutine ends.
                CustomYieldInstruction wait = routine.Current as CustomYieldInstruction;
                if (wait == null || !wait.keepWaiting)
                {
                    Step(routine);
                }
            }
        }

        void Step(IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            coroutines.Remove(routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, not relative to the parent, so moving a parent leaves its children where
        /// they are. Unity's position is a world position that follows the parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get; private set; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        public void SetAsLastSibling()
        {
            if (parent != null)
            {
                parent.children.Remove(this);
                parent.children.Add(this);
            }
        }

        internal void CopyFrom(Transform t)
        {
            position = t.position;
            localScale = t.localScale;
        }
    }

    public class RectTransform : Transform
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }

    /// <summary>
    /// The host's part of the engine: runs frames and feeds input.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Object>> destroyRequests = new List<KeyValuePair<float, Object>>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>Runs one frame: Start, Update, due Destroy requests, then time advances.</summary>
        public static void Frame()
        {
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.enabled)
                        {
                            live.Add(b);
                        }
                    }
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b)
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Invoke(b, "Update");
                    // Coroutines advance only while the behaviour is enabled, and they resume
                    // after a deactivated GameObject is activated again. Unity keeps a disabled
                    // behaviour's coroutines running and stops them for good when the GameObject
                    // is deactivated.
                    b.RunCoroutines();
                }
            }
            foreach (KeyValuePair<float, Object> request in destroyRequests.ToArray())
            {
                if (request.Key <= Time.time)
                {
                    destroyRequests.Remove(request);
                    Kill(request.Value);
                }
            }
            Time.time += Time.deltaTime * Time.timeScale;
        }

        static void Kill(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
                objects.Remove(go);
            }
            // No OnDestroy or OnDisable message is sent to the object's behaviours, unlike Unity.
            obj.destroyed = true;
        }

        internal static void Invoke(Component c, string method)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(c, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at one sixtieth of a second and never scaled by timeScale. Unity's deltaTime is
        /// the measured frame time already multiplied by timeScale.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture, rect and pivot are ignored and an empty sprite is returned, where Unity
            // builds the sprite from that region of the texture.
            return new Sprite();
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any name is stored and read back. Unity's Animator holds only the parameters its
            // controller defines and warns when another name is used.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool overrideSorting;
    }

    /// <summary>Plays until the host calls Stop.</summary>
    public class ParticleSystem : Component
    {
        public bool isStopped { get; private set; }

        public void Stop()
        {
            isStopped = true;
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class ParticleSystemRenderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Indonesian, Japanese, Korean, Thai,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class SystemInfo
    {
        /// <summary>This machine's id.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed value here. Unity reports the bundle identifier set for the build.
        /// </summary>
        public static string identifier = "com.example.fishing";
        /// <summary>
        /// A fixed value that never changes. Unity reports the device's current network state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The last URL that OpenURL opened.</summary>
        public static string openedURL;

        public static void OpenURL(string url)
        {
            // Nothing is opened; the URL is only printed and recorded. Unity hands it to the
            // platform's browser or URL handler.
            Console.WriteLine("OpenURL: " + url);
            openedURL = url;
        }

        /// <summary>The folder of the running program.</summary>
        public static string dataPath
        {
            // Unity's dataPath is the game's data folder instead, such as the project's Assets
            // folder in the editor.
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.Name.StartsWith("zh-Hant") || culture.Name == "zh-TW")
                {
                    return SystemLanguage.ChineseTraditional;
                }
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "id": return SystemLanguage.Indonesian;
                    case "th": return SystemLanguage.Thai;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    /// <summary>Keeps its values in a file, so a later launch sees what an earlier one stored.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Path.GetTempPath(), "playerprefs.txt");

        /// <summary>
        /// The whole file is read on every call, and SetInt rewrites it at once. Unity keeps
        /// preferences in memory and writes them to platform storage on Save or when the
        /// application quits.
        /// </summary>
        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Load().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value.ToString();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(path, lines);
        }
    }

    /// <summary>
    /// Device stand-in for Android's Java classes: only UnityPlayer.currentActivity, its "phone"
    /// system service, and that TelephonyManager's getNetworkCountryIso, which answers the current
    /// culture's region. As on a device, TelephonyManager has no constructor an app can call.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(false, className)
        {
            if (className == "android.telephony.TelephonyManager")
            {
                throw new Exception("java.lang.NoSuchMethodError: no constructor in " + className);
            }
        }

        // An object the system hands out, such as a system service.
        private AndroidJavaObject(bool system, string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject(true, "com.unity3d.player.UnityPlayerActivity");
            }
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "com.unity3d.player.UnityPlayerActivity" && methodName == "getSystemService" && "phone".Equals(args[0]))
            {
                return (T)(object)new AndroidJavaObject(true, "android.telephony.TelephonyManager");
            }
            if (className == "android.telephony.TelephonyManager" && methodName == "getNetworkCountryIso")
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                string region = culture.IsNeutralCulture || culture.Name == "" ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName.ToLowerInvariant();
                return (T)(object)region;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAs : Attribute
    {
        /// <summary>
        /// The old name is dropped. Unity's attribute keeps it in an oldName property, which its
        /// serializer uses to load data saved under that name.
        /// </summary>
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}
