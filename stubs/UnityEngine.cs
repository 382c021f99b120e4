// Stand-in for the Unity 4 engine, which no package registry serves; no part of the game.
// Only the members that src/ and host/ call, with plain behaviour: no rendering, sound or nav mesh.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// Only null tests false here, while in Unity a destroyed object also tests false.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;
    internal Object Clone() => (Object)MemberwiseClone();

    /// <summary>
    /// Only a GameObject can be destroyed here, since a component makes the cast throw, whereas
    /// Unity removes just that component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) { Engine.removals.Add(((GameObject)obj, Time.time + t)); }

    public static Object FindObjectOfType(Type type) => Engine.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

    // Copies the object and its children; fields that point inside the original point at the copies.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<Object, Object>();
        foreach (GameObject g in ((GameObject)original).Tree())
        {
            map[g] = g.Clone();
            foreach (Component c in g.components) map[c] = c.Clone();
        }
        foreach (Object copy in map.Values)
        {
            foreach (FieldInfo field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(copy, Remap(field.GetValue(copy), map));
            if (copy is Behaviour behaviour) behaviour.started = false;
            if (copy is GameObject g)
            {
                g.components = g.components.Select(c => (Component)map[c]).ToList();
                Engine.objects.Add(g);
            }
        }
        var root = (GameObject)map[original];
        root.name += "(Clone)";
        // The copy is always made active here, while in Unity a clone keeps the original's active
        // state.
        root.active = true;
        root.transform.position = position;
        root.transform.rotation = rotation;
        return root;
    }

    static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o && map.ContainsKey(o)) return map[o];
        if (!(value is Object[] array)) return value;
        array = (Object[])array.Clone();
        for (int i = 0; i < array.Length; i++) array[i] = (Object)Remap(array[i], map);
        return array;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Renderer renderer => GetComponent<Renderer>();
    public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) { active = value; }
    internal List<GameObject> Tree() => new[] { this }.Concat(Engine.objects.Where(g => g.transform.parent == transform).SelectMany(g => g.Tree())).ToList();

    public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    // As the engine's serializer does, public GUIStyle fields get an instance (named after the field).
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
            field.SetValue(component, new GUIStyle { name = field.Name });
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value = null)
    {
        // With no receiver this throws MissingMethodException, while Unity by default logs an
        // error and goes on.
        if (components.Count(c => Engine.Call(c, methodName, value)) == 0)
            throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public Renderer renderer => GetComponent<Renderer>();
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public Animation animation => GetComponent<Animation>();
    public AudioSource audio => GetComponent<AudioSource>();
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour { }

public class Transform : Component
{
    /// <summary>
    /// A plain field: setting it keeps localPosition, so the world position moves, unlike Unity's
    /// setter, which keeps the world position.
    /// </summary>
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion rotation;

    public Vector3 position
    {
        // Adds only the parent's position and ignores the parent's rotation, unlike Unity. Each
        // transform's rotation is also its own and is not combined with the parent's.
        get { return parent ? parent.position + localPosition : localPosition; }
        set { localPosition = parent ? value - parent.position : value; }
    }

    public Vector3 localEulerAngles { get { return rotation.eulerAngles; } set { rotation.eulerAngles = value; } }
    public void Rotate(float x, float y, float z) { rotation.eulerAngles += new Vector3(x, y, z); }

    public Vector3 forward
    {
        get
        {
            double pitch = rotation.eulerAngles.x * Mathf.Deg2Rad, yaw = rotation.eulerAngles.y * Mathf.Deg2Rad;
            return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
        }
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3();
    public float magnitude => (float)Math.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

// Keeps a rotation as its Euler angles (pitch x, yaw y, roll z), which is all the scripts turn.
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion identity => new Quaternion();

    public static Quaternion LookRotation(Vector3 forward)
    {
        forward = forward.normalized;
        return new Quaternion { eulerAngles = new Vector3((float)-Math.Asin(forward.y), (float)Math.Atan2(forward.x, forward.z), 0) * Mathf.Rad2Deg };
    }

    public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
    {
        // Turns each Euler angle separately by the shortest way, not along the single arc that
        // Unity's quaternion Slerp follows.
        Vector3 turn = to.eulerAngles - from.eulerAngles;
        turn = new Vector3(Shortest(turn.x), Shortest(turn.y), Shortest(turn.z));
        return new Quaternion { eulerAngles = from.eulerAngles + turn * Mathf.Clamp(t, 0, 1) };
    }

    static float Shortest(float angle) => angle - 360 * (float)Math.Floor((angle + 180) / 360);
}

// Holds only the scale, all that the scripts' GUI.matrix sets.
public struct Matrix4x4
{
    public Vector3 scale;
    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { scale = s };
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

/// <summary>
/// Gives an all-zero colour, not Unity's opaque red; the only user here is DrawLine, which draws
/// nothing.
/// </summary>
public struct Color { public static Color red => new Color(); }

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity, Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Random
{
    static System.Random generator = new System.Random();
    public static int seed { set { generator = new System.Random(value); } }
    public static int Range(int min, int max) => generator.Next(min, max);
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1;
}

public static class Screen
{
    public static int width, height;
}

public enum KeyCode { Escape }
public enum TouchPhase { Began, Moved }
public struct Touch
{
    public TouchPhase phase;
    public Vector2 position, deltaPosition;
}

// The host sets this frame's input; the frame clears it at its end.
public static class Input
{
    public static HashSet<string> keys = new HashSet<string>();
    public static Touch[] touches = new Touch[0];
    public static Vector2? click;
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
    public static bool GetKeyDown(string name) => keys.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
}

public class Texture : Object { }
public class GUIStyle { public string name; public int fontSize; }
public class GUISkin : Object { public GUIStyle button = new GUIStyle(); }

// Records what is drawn this frame, in screen pixels, for the host to print.
public static class GUI
{
    public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
    public static List<string> drawn = new List<string>();
    static GUISkin chosenSkin, defaultSkin = new GUISkin();
    public static GUISkin skin { get { return chosenSkin ?? defaultSkin; } set { chosenSkin = value; } }

    public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, style.name, text); }
    public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, style.name, text); }
    public static void DrawTexture(Rect position, Texture image) { Draw("Texture", position, image.name, ""); }

    public static bool Button(Rect position, string text, GUIStyle style)
    {
        Rect r = Draw("Button", position, style.name, text);
        return Input.click is Vector2 c && c.x >= r.x && c.x <= r.x + r.width && c.y >= r.y && c.y <= r.y + r.height;
    }

    static Rect Draw(string kind, Rect p, string style, string text)
    {
        var r = new Rect(p.x * matrix.scale.x, p.y * matrix.scale.y, p.width * matrix.scale.x, p.height * matrix.scale.y);
        drawn.Add(string.Join(" ", new[] { kind, style, text }.Where(s => s != "")) + $" at {r.x:0},{r.y:0} size {r.width:0}x{r.height:0}");
        return r;
    }
}

public static class Application
{
    public static string[] levels;
    public static Action<string> buildLevel;
    public static int loadedLevel;
    public static bool quit;
    internal static string pendingLevel;

    public static void LoadLevel(string name) { pendingLevel = name; }
    public static void LoadLevel(int index) { pendingLevel = levels[index]; }
    public static void Quit() { quit = true; Console.WriteLine("Application.Quit"); }
    public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
}

public class Renderer : Component { public bool enabled = true; }
public class Rigidbody : Component { public bool freezeRotation; }
// A sphere around its transform's position.
public class Collider : Component { public float radius = 0.5f; }
public class AudioClip : Object { }
public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound " + clip.name); }
}

public class AnimationState { public bool enabled; public float speed = 1; }
public class Animation : Behaviour
{
    Dictionary<string, AnimationState> states;
    public AnimationState this[string name]
    {
        get
        {
            states = states ?? new Dictionary<string, AnimationState>();
            if (!states.ContainsKey(name)) states[name] = new AnimationState();
            return states[name];
        }
    }

    public bool Play(string name)
    {
        AnimationState playing = this[name];
        foreach (AnimationState state in states.Values) state.enabled = state == playing;
        return true;
    }
}

public struct RaycastHit
{
    public Vector3 point;
    public Collider collider;
    public Transform transform;
}

public static class Physics
{
    // The nearest collider that the ray enters; one it starts inside is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
    {
        hitInfo = new RaycastHit();
        direction = direction.normalized;
        foreach (Collider collider in Engine.Live().SelectMany(g => g.components.OfType<Collider>()))
        {
            Vector3 toCenter = collider.transform.position - origin;
            float along = Vector3.Dot(toCenter, direction);
            float inside = collider.radius * collider.radius - Vector3.Dot(toCenter, toCenter) + along * along;
            float enter = along - (float)Math.Sqrt(Math.Max(inside, 0));
            if (inside >= 0 && enter >= 0 && enter < distance)
            {
                distance = enter;
                hitInfo = new RaycastHit { point = origin + direction * enter, collider = collider, transform = collider.transform };
            }
        }
        return hitInfo.collider;
    }
}

// No nav mesh: walks straight toward its destination.
public class NavMeshAgent : Behaviour
{
    public float speed = 3.5f;
    public Vector3 velocity;
    Vector3 destination;

    public bool SetDestination(Vector3 target) { destination = target; return true; }

    void Update()
    {
        Vector3 way = destination - transform.position;
        float step = Math.Min(speed * Time.deltaTime, way.magnitude);
        velocity = Time.deltaTime > 0 ? way.normalized * (step / Time.deltaTime) : Vector3.zero;
        transform.position = transform.position + way.normalized * step;
    }
}

// The engine's scene and frame, driven by the host.
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    internal static List<(GameObject gameObject, float time)> removals = new List<(GameObject, float)>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

    internal static bool Call(object target, string methodName, object argument = null)
    {
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null) return false;
        try { method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument }); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        return true;
    }

    public static void Frame(float seconds = 1 / 30f)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        List<Behaviour> behaviours = Live().SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
        foreach (Behaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (Behaviour behaviour in behaviours.Where(b => b.enabled)) Call(behaviour, "Update");

        List<Collider> colliders = Live().SelectMany(g => g.components.OfType<Collider>()).ToList();
        var overlapping = new HashSet<(Collider, Collider)>();
        // OnTriggerEnter is sent for any newly overlapping pair of spheres, with no isTrigger flag
        // or Rigidbody needed as in Unity.
        foreach (Collider a in colliders)
            foreach (Collider b in colliders)
                if (a != b && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius
                    && overlapping.Add((a, b)) && !touching.Contains((a, b)))
                    foreach (Component component in a.gameObject.components) Call(component, "OnTriggerEnter", b);
        touching = overlapping;

        GUI.drawn.Clear();
        foreach (Behaviour behaviour in behaviours.Where(b => b.enabled)) Call(behaviour, "OnGUI");

        foreach (var removal in removals.Where(r => r.time <= Time.time).ToList())
        {
            removals.Remove(removal);
            foreach (GameObject g in removal.gameObject.Tree()) objects.Remove(g);
        }

        if (Application.pendingLevel != null)
        {
            string level = Application.pendingLevel;
            Application.pendingLevel = null;
            objects.Clear();
            removals.Clear();
            Application.loadedLevel = Array.IndexOf(Application.levels, level);
            Console.WriteLine("Loaded level " + level);
            Application.buildLevel(level);
        }
        Input.keys.Clear();
        Input.touches = new Touch[0];
        Input.click = null;
    }
}
