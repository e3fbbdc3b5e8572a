// Stand-in for the Unity engine, not rebuilt: an object tree and a frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static List<GameObject> gameObjects = new();
    internal static List<Func<bool>> updates = new();
    internal static List<GameObject> destroyed = new();

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        Time.time += seconds;
        // Selects objects by their own activeSelf. Unity updates only objects that are active in
        // the whole hierarchy, so here a child of an inactive parent still runs.
        foreach (MonoBehaviour behaviour in gameObjects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                call(behaviour, "Start");
            }
            call(behaviour, "Update");
        }
        updates.RemoveAll(update => update());
        destroyed.ForEach(gameObject => gameObject.transform.SetParent(null));
        gameObjects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
    }

    public static void Set(object target, string field, object value) => target.GetType().GetField(field, Members).SetValue(target, value);

    internal static void call(object target, string method) => target.GetType().GetMethod(method, Members)?.Invoke(target, null);
}

public class Object
{
    public virtual string name { get; set; }

    /// <summary>
    /// Only GameObjects can be passed here; Unity can also destroy a single component.
    /// </summary>
    public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

    public static T Instantiate<T>(T original) where T : Object
    {
        Dictionary<Object, Object> copies = new();
        copy((original as Component)?.gameObject ?? original as GameObject, copies);
        foreach (Object copied in copies.Values)
        {
            foreach (FieldInfo field in copied.GetType().GetFields(Engine.Members))
            {
                if (field.GetValue(copied) is Object value && copies.TryGetValue(value, out Object match))
                {
                    field.SetValue(copied, match);
                }
            }
        }
        return (T)copies[original];
    }

    private static void copy(GameObject original, Dictionary<Object, Object> copies)
    {
        // The clone keeps the original's name, whereas Unity appends "(Clone)".
        GameObject gameObject = (GameObject)original.MemberwiseClone();
        copies[original] = gameObject;
        gameObject.components = original.components.Select(delegate (Component component)
        {
            Component copied = (Component)component.MemberwiseClone();
            copied.Copied();
            return (Component)(copies[component] = copied);
        }).ToList();
        Engine.gameObjects.Add(gameObject);
        foreach (Transform child in original.transform.children)
        {
            copy(child.gameObject, copies);
            ((Transform)copies[child]).SetParent((Transform)copies[original.transform]);
        }
    }
}

public class GameObject : Object
{
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.gameObjects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        if (component is Transform transform)
        {
            components.Remove(this.transform);
            this.transform = transform;
        }
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal virtual void Copied()
    {
    }
}

public class Transform : Component, IEnumerable
{
    public Transform parent;
    internal List<Transform> children = new();
    /// <summary>
    /// These are plain fields. Unity's eulerAngles reads back within 0 to 360, so a -180 stored
    /// here would read as 180 there.
    /// </summary>
    public Vector3 localScale, localPosition, eulerAngles;

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Matches direct children by name only; Unity's Find also follows paths such as "a/b".
    /// </summary>
    public Transform Find(string name) => children.Find(child => child.name == name);

    public IEnumerator GetEnumerator() => children.GetEnumerator();

    public void SetParent(Transform parent)
    {
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
    }

    internal override void Copied()
    {
        parent = null;
        children = new();
    }
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time)
    {
        float due = Time.time + time;
        Engine.updates.Add(delegate
        {
            if (Time.time < due)
            {
                return false;
            }
            Engine.call(this, methodName);
            return true;
        });
    }
}

public static class Time
{
    public static float time;
    public static float deltaTime;
}

public class SerializeField : Attribute
{
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs
{
    private static Dictionary<string, string> values = new();

    public static string GetString(string key) => values.GetValueOrDefault(key, "");

    public static void SetString(string key, string value) => values[key] = value;
}

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z)
{
    public static readonly Vector3 one = new Vector3(1, 1, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public record struct Rect(float x, float y, float width, float height);

public class Texture2D(int width, int height) : Object
{
    public int width = width;
    public int height = height;
}

public class Sprite : Object
{
    public Texture2D texture;

    /// <summary>
    /// Ignores rect and pivot; Unity cuts the sprite from that region of the texture.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
}

public static class ScreenCapture
{
    // The renderer is not rebuilt: a blank texture of a phone screen's size.
    public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(1080, 1920);
}
