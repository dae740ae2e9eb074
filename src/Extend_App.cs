/*
 * Describes one promoted Android app and acts on it through Unity's Java bridge. Instances are
 * filled from the config with a name, package, icon and url. isInstalled asks the PackageManager
 * for the package, Open launches it, and GetFromStore and GetFromUrl start a VIEW intent for a
 * market link or the given url. The current activity and package manager are cached in static
 * fields, so every instance shares them after the first lookup.
 */
using UnityEngine;

public class Extend_App
{
    static AndroidJavaObject currentActivity = null;
    static AndroidJavaObject packageManager;

    public string name, packageName, icon, url;

    /// <summary>
    /// app已安装
    /// </summary>
    public bool isInstalled
    {
        // A null or empty packageName throws instead of returning false. Any exception from the
        // Java calls, including the one getPackageInfo raises for an unknown package, is caught
        // and reported as not installed.
        get
        {
            if (string.IsNullOrEmpty(packageName))
            {
                throw new System.ArgumentNullException();
            }

            try
            {
                AndroidJavaObject pm = GetPackageManager();
                var packageManagerClass = new AndroidJavaClass("android/app/ApplicationPackageManager");
                AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, packageManagerClass.GetStatic<int>("GET_ACTIVITIES"));
                if (packageInfo != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 打开已安装app
    /// </summary>
    public void Open()
    {
        if (string.IsNullOrEmpty(packageName))
        {
            throw new System.ArgumentNullException();
        }
        try
        {
            //打开应用
            AndroidJavaObject currentActivity = GetCurrentActivity();
            AndroidJavaObject pm = GetPackageManager();
            AndroidJavaObject intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
            currentActivity.Call("startActivity", intent);
        }
        catch
        {
            // Rethrows so callers see the original Java bridge exception.
            throw;
        }
    }

    /// <summary>
    /// 通过商店
    /// </summary>
    public void GetFromStore()
    {
        if (string.IsNullOrEmpty(packageName))
        {
            throw new System.ArgumentNullException();
        }

        try
        {
            //商店
            AndroidJavaObject currentActivity = GetCurrentActivity();
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + packageName);
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            // These two arguments select the Intent(String action, Uri data) constructor.
            object[] param = new object[2] { intentClass.GetStatic<string>("ACTION_VIEW"), uri };
            var intent = new AndroidJavaObject("android.content.Intent", param);
            currentActivity.Call("startActivity", intent);
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// 通过链接
    /// </summary>
    public void GetFromUrl()
    {
        // Requires url; packageName is not checked on this path.
        if (string.IsNullOrEmpty(url))
        {
            throw new System.ArgumentNullException();
        }

        try
        {
            //链接
            AndroidJavaObject currentActivity = GetCurrentActivity();
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", url);
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            object[] param = new object[2] { intentClass.GetStatic<string>("ACTION_VIEW"), uri };
            var intent = new AndroidJavaObject("android.content.Intent", param);
            // CATEGORY_BROWSABLE restricts the intent to activities that can be opened from a
            // link, such as a browser.
            intent.Call<AndroidJavaObject>("addCategory", intentClass.GetStatic<string>("CATEGORY_BROWSABLE"));
            currentActivity.Call("startActivity", intent);
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// 当前Activity对象
    /// </summary>
    private AndroidJavaObject GetCurrentActivity()
    {
        // Looked up once from UnityPlayer's static currentActivity and reused by every later call.
        if (currentActivity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return currentActivity;
    }

    private AndroidJavaObject GetPackageManager()
    {
        // Also cached in a static field; its first lookup depends on GetCurrentActivity.
        if (packageManager == null)
        {
            AndroidJavaObject currentActivity = GetCurrentActivity();
            packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        }
        return packageManager;
    }
}
