// Stand-in for the part of the Unity engine that src/, example/ and the tests call: the scene is a
// list of objects, nothing is drawn, and the caller sends the messages (Awake, Update...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }
public enum CameraClearFlags { Skybox, SolidColor }
public enum HideFlags { HideAndDontSave = 61 }

public class Object
{
    public string name;
    public HideFlags hideFlags;
    internal bool destroyed, kept;

    public static implicit operator bool(Object o) => (object)o != null && !o.destroyed && (o as Component)?.gameObject.destroyed != true;

    /// <summary>
    /// Unlike Unity, which destroys at the end of the frame, this stub removes the object and its
    /// children at once.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (!o)
            return;
        o.destroyed = true;
        if (o is Component c)
            c.gameObject.components.Remove(c);
        if (o is GameObject g && GameObject.all.Remove(g))
            foreach (Transform child in g.transform)
                Destroy(child.gameObject);
    }

    public static void DestroyImmediate(Object o) => Destroy(o);

    public static void DontDestroyOnLoad(Object o) => o.kept = true;

    public static T[] FindObjectsOfType<T>() =>
        GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public static List<GameObject> all = new List<GameObject>();
    public string tag;
    public int layer;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        all.Add(this);
        transform = AddComponent<Transform>();
        foreach (Type type in components)
            AddComponent(type);
    }

    public void SetActive(bool value) => activeSelf = value;

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    /// <summary>
    /// Only activeSelf is checked here, so an active child of an inactive parent is still found,
    /// unlike Unity.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        all.Where(g => g.tag == tag && g.activeSelf).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class Collider : Component { }

public class Renderer : Component
{
    public Material[] materials;
}

public class Canvas : Component
{
    public RenderMode renderMode;
}

public class Transform : Component, IEnumerable
{
    public Vector3 position, eulerAngles;
    public Quaternion rotation;
    Transform parentTransform;
    List<Transform> children = new List<Transform>();

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class Camera : Behaviour
{
    public CameraClearFlags clearFlags;
    public Color backgroundColor;
    public int cullingMask;
    public float farClipPlane;

    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

    /// <summary>
    /// Unity renders the six faces into the cubemap and returns a bool; this stub only records the
    /// face mask in faces.
    /// </summary>
    public void RenderToCubemap(RenderTexture cubemap, int faceMask) => cubemap.faces = faceMask;
}

public class RenderTexture : Object
{
    public bool isPowerOfTwo, isCubemap;
    public int faces;

    public RenderTexture(int width, int height, int depth) { }
}

public class Material : Object
{
    Dictionary<string, RenderTexture> textures = new Dictionary<string, RenderTexture>();

    public void SetTexture(string name, RenderTexture texture) => textures[name] = texture;

    public RenderTexture GetTexture(string name) => textures.GetValueOrDefault(name);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Color
{
    public float r, g, b;
}

public struct LayerMask
{
    int mask;

    public static implicit operator int(LayerMask layers) => layers.mask;

    public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };
}

public static class Time
{
    public static float timeScale = 1, unscaledDeltaTime;
    public static int frameCount;

    public static float deltaTime => unscaledDeltaTime * timeScale;
}

public static class Application
{
    public static string loadedLevelName;
    public static event Action quitting;

    /// <summary>
    /// Unlike Unity, nothing of the new scene is built here: root objects not kept are destroyed at
    /// once and only the name changes, leaving the caller to build the scene.
    /// </summary>
    public static void LoadLevel(string name)
    {
        foreach (GameObject g in GameObject.all.ToArray())
            if (g.transform.parent == null && !g.kept)
                Object.Destroy(g);
        loadedLevelName = name;
    }

    public static void Quit() => quitting?.Invoke();
}

public static class SystemInfo
{
    public static bool supportsRenderTextures = true;
}

public static class Random
{
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Debug
{
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}
