// Stand-in for an Android device behind AndroidJavaObject: activity, package manager, Uri, Intent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        internal readonly string className;
        internal string action, data, package;
        internal readonly List<string> categories = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className.Replace('/', '.');
            if (this.className == "android.content.Intent" && args.Length == 2)
            {
                action = (string)args[0];
                data = ((AndroidJavaObject)args[1]).data;
            }
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        /// <summary>
        /// Only the calls listed below are answered, and any other method or static field throws
        /// NoSuchMethodError or NoSuchFieldError, where a device would run the real Java member.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "activity.getPackageManager":
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getPackageInfo":
                    if (!EngineHost.InstalledPackages.Contains((string)args[0]))
                        throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageInfo") { package = (string)args[0] };
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    if (!EngineHost.InstalledPackages.Contains((string)args[0])) return default(T);
                    return (T)(object)new AndroidJavaObject("android.content.Intent") { action = AndroidJavaClass.ActionMain, package = (string)args[0] };
                case "android.content.Intent.addCategory":
                    categories.Add((string)args[0]);
                    return (T)(object)this;
                // Starting an activity here only records the intent in EngineHost.Intents, and no
                // app opens as it would on a device.
                case "activity.startActivity":
                    AndroidJavaObject intent = (AndroidJavaObject)args[0];
                    if (intent == null) throw new AndroidJavaException("java.lang.NullPointerException: startActivity");
                    EngineHost.Intents.Add(new EngineHost.Intent(intent.action, intent.data, intent.package, intent.categories.ToArray()));
                    return default(T);
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal const string ActionMain = "android.intent.action.MAIN";

        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return (T)(object)new AndroidJavaObject("activity");
                case "android.app.ApplicationPackageManager.GET_ACTIVITIES":
                    return (T)(object)1;
                case "android.content.Intent.ACTION_VIEW":
                    return (T)(object)"android.intent.action.VIEW";
                case "android.content.Intent.CATEGORY_BROWSABLE":
                    return (T)(object)"android.intent.category.BROWSABLE";
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className + "." + methodName == "android.net.Uri.parse")
            {
                return (T)(object)new AndroidJavaObject("android.net.Uri") { data = (string)args[0] };
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }
}
