// The host side of the engine stand-in: what Unity and the device would do, driven by the
// example and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public sealed class Intent
        {
            public readonly string Action, Data, Package;
            public readonly string[] Categories;
            public Intent(string action, string data, string package, string[] categories)
            {
                Action = action;
                Data = data;
                Package = package;
                Categories = categories;
            }
        }

        public static readonly List<string> Played = new List<string>();
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<Intent> Intents = new List<Intent>();
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>();
        public static bool QuitRequested;
        /// <summary>
        /// Stays NotReachable, whatever the machine's network, until a test sets it; Reset puts it
        /// back.
        /// </summary>
        public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;
        /// <summary>
        /// Stands in for Application.persistentDataPath. It is one fixed folder under the system
        /// temp directory, while Unity gives each app its own folder on the device.
        /// </summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in", "persistent");

        public static void Step(float dt = 1f / 60f) { Engine.Frame(dt); }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            double end = Time.timeValue + seconds - 1e-6;
            while (Time.timeValue < end) Step(dt);
        }

        public static void MouseMove(Vector3 world) { Input.pointerWorld = world; }

        public static void MouseDown(Vector3 world)
        {
            Input.pointerWorld = world;
            Input.pendingDown = true;
        }

        public static void MouseUp() { Input.pendingUp = true; }

        public static void Tap(Vector3 world)
        {
            MouseDown(world);
            Step();
            MouseUp();
            Step();
        }

        public static void KeyDown(KeyCode key) { Input.pendingKeys.Add(key); }

        // The app gains or loses focus (as on leaving for or coming back from another app):
        // every active behaviour gets OnApplicationFocus.
        public static void Focus(bool focus)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Send(c, "OnApplicationFocus", focus);
            }
        }

        // A tap on a UI button runs its onClick when it is active, enabled and interactable.
        public static bool Click(Button button)
        {
            if (button == null || !button.isActiveAndEnabled || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        public static void SetStateLength(Animator animator, float seconds) { animator.stateLength = seconds; }

        public static IList<string> Triggers(Animator animator) { return animator.triggers; }

        public static void Reset()
        {
            Engine.Clear();
            SceneManager.Reset();
            Input.Reset();
            Time.Reset();
            Played.Clear();
            Logs.Clear();
            Errors.Clear();
            Intents.Clear();
            InstalledPackages.Clear();
            QuitRequested = false;
            InternetReachability = NetworkReachability.NotReachable;
        }
    }
}
