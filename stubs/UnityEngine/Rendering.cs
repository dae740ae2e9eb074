// Stand-in for Unity's rendering and animation components: state is kept, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        float pixelsPerUnit;
        internal Vector2 worldSize { get { return new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public int sortingOrder;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
            public bool loop { get { return system.loopValue; } set { system.loopValue = value; } }
            public bool playOnAwake { get { return system.playOnAwakeValue; } set { system.playOnAwakeValue = value; } }
        }

        internal float durationValue = 5f;
        internal bool loopValue = true, playOnAwakeValue = true;
        [NonSerialized] bool playing;
        [NonSerialized] double playStart;

        public MainModule main { get { return new MainModule { system = this }; } }
        public bool isPlaying { get { return playing && (loopValue || Time.timeValue < playStart + durationValue); } }
        public void Play()
        {
            if (!gameObject.activeInHierarchy) return;
            playing = true;
            playStart = Time.timeValue;
        }
        public void Stop() { playing = false; }

        internal override void EngineEnabled() { if (playOnAwakeValue && !playing) Play(); }
        internal override void EngineDisabled() { playing = false; }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal float stateLength = 1f;
        [NonSerialized] internal readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public static int StringToHash(string name)
        {
            // FNV-1a, stable across runs.
            uint h = 2166136261;
            foreach (char ch in name) { h ^= ch; h *= 16777619; }
            int id = (int)h;
            names[id] = name;
            return id;
        }
        static string NameOf(int id) { return names.TryGetValue(id, out string n) ? n : id.ToString(); }

        /// <summary>
        /// Any name is recorded in triggers and never consumed. Unity warns about a parameter the
        /// controller does not have and resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public bool GetBool(int id) { return GetBool(NameOf(id)); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored, and length is whatever SetStateLength last set (1 by
            // default), not the current state's clip length as in Unity.
            return new AnimatorStateInfo { length = stateLength };
        }
    }
}
