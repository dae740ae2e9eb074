// Stand-in for Unity's Time, Input, Screen, Application, Debug, Camera and 2D physics queries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeValue;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeValue; } }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            timeValue += dt;
        }
        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0;
            timeValue = 0;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static Vector3 pointerWorld;
        internal static bool held, down, up, pendingDown, pendingUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static GameObject pressed;

        public static Vector3 mousePosition
        {
            get
            {
                Camera cam = Camera.main;
                Vector3 s = cam == null ? pointerWorld : cam.WorldToScreenPoint(pointerWorld);
                return new Vector3(s.x, s.y, 0);
            }
        }
        /// <summary>
        /// Only button 0 is ever reported in this stub; Unity also reports the right and middle
        /// buttons, 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void Dispatch()
        {
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            if (pendingDown)
            {
                pendingDown = false;
                down = held = true;
                pressed = Under();
                if (pressed != null) SendAll(pressed, "OnMouseDown");
            }
            else if (held && !pendingUp && pressed)
            {
                SendAll(pressed, "OnMouseDrag");
            }
            if (pendingUp)
            {
                pendingUp = false;
                up = true;
                held = false;
                GameObject target = pressed;
                pressed = null;
                if (target)
                {
                    SendAll(target, "OnMouseUp");
                    if (Under() == target) SendAll(target, "OnMouseUpAsButton");
                }
            }
        }

        static GameObject Under()
        {
            Collider2D top = Physics2D.Hits(pointerWorld).FirstOrDefault();
            return top == null ? null : top.gameObject;
        }

        static void SendAll(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Send(c, message);
            }
        }

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            held = down = up = pendingDown = pendingUp = false;
            keysDown.Clear();
            pendingKeys.Clear();
            pressed = null;
            pointerWorld = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the real screen or window
        /// size; Camera.aspect and the screen-to-world mapping both use these numbers.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
        /// <summary>
        /// In this stub Quit only raises a flag on the host, while Unity's Quit shuts the player
        /// down.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Logs.Add(Convert.ToString(message)); }
        /// <summary>
        /// Warnings land in the same list as Log messages here, while Unity keeps them as a
        /// separate warning type.
        /// </summary>
        public static void LogWarning(object message) { EngineHost.Logs.Add(Convert.ToString(message)); }
        public static void LogError(object message) { EngineHost.Errors.Add(Convert.ToString(message)); }
        public static void LogException(Exception exception) { EngineHost.Errors.Add(exception.ToString()); }
    }

    public class Camera : Behaviour
    {
        float? aspectValue;
        public float orthographicSize = 5f;
        public float aspect { get { return aspectValue ?? (float)Screen.width / Screen.height; } set { aspectValue = value; } }

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                {
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        // Orthographic projection from the screen's pixels, ignoring the camera's rotation.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal abstract bool Contains(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public BoxCollider2D()
        {
            SpriteRenderer r = constructing == null ? null : constructing.GetComponent<SpriteRenderer>();
            if (r != null && r.sprite != null) size = r.sprite.worldSize;
        }

        internal override bool Contains(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(offset);
            float hw = Math.Abs(size.x * s.x) / 2f, hh = Math.Abs(size.y * s.y) / 2f;
            return point.x >= c.x - hw && point.x <= c.x + hw && point.y >= c.y - hh && point.y <= c.y + hh;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // Only the point query (a zero direction) is modelled: every collider containing the origin.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Hits(origin).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        internal static List<Collider2D> Hits(Vector2 point)
        {
            return Engine.components.OfType<Collider2D>()
                .Where(c => !c.destroyed && c.isActiveAndEnabled && c.Contains(point))
                .OrderBy(c => c.transform.position.z).ToList();
        }
    }
}
