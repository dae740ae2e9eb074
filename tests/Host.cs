// Test helpers: a fresh engine and save folder per test, and scene objects built as Unity loads them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
    // Starts a test: empty engine, own save folder, seeded Random, the named scene active.
    public static void Open(string scene, int seed = 1)
    {
        EngineHost.Reset();
        DragonBones.Animation.Lengths.Clear();
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in-tests", Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene(scene);
        EngineHost.Step();
    }

    public static GameObject Camera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    // An object under parent (or a root), with components added before it wakes.
    public static GameObject Object(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // A root that stays inactive until Wake, as a scene's objects are filled before Awake.
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static void Wake(GameObject root) { root.SetActive(true); }

    // A template for Instantiate, kept out of play under an inactive holder, as a prefab asset is.
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject holder = new GameObject("prefab " + name);
        holder.SetActive(false);
        return Object(name, holder.transform, components);
    }

    // The lessons' crystal prefab, with the parts CurCryStal reads.
    public static GameObject Crystal()
    {
        GameObject c = Prefab("CurCrystal", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(WelvoNix.CurCryStal));
        WelvoNix.CurCryStal crystal = c.GetComponent<WelvoNix.CurCryStal>();
        crystal.curAnima = c.GetComponent<Animator>();
        crystal.curAnima.enabled = false;
        crystal.CurCrystalSpriteRenderer = c.GetComponent<SpriteRenderer>();
        crystal.Loop = Object("Loop", c.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        crystal.GetcrystalAudio = Clip("getcrystal");
        return c;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    public static Sprite Sprite(string name, int width = 100, int height = 100)
    {
        Texture2D texture = new Texture2D(width, height);
        texture.name = name;
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }

    public static void Run(float seconds) { EngineHost.Run(seconds); }

    // Steps until the condition holds, failing after the given simulated seconds.
    public static void RunUntil(Func<bool> done, float seconds = 60f)
    {
        double end = Time.time + seconds;
        while (!done())
        {
            Assert.True(Time.time < end, "timed out after " + seconds + " s");
            EngineHost.Step();
        }
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    public static T Field<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    public static void NoErrors() { Assert.Empty(EngineHost.Errors); }
}
