/*
 * Loads the promoted-apps XML from StreamingAssets once and turns its app elements into Extend_App
 * objects. GetAppsConfig must finish before GetApps, which returns null until the document is
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Extend_AppsConfig
{
    static XmlDocument appsConfig = null;
    static string xmlDownLoadUrl = string.Empty;

    //本地Xml文件目录
    static string xmlPrefabPath = Application.streamingAssetsPath + @"/Extend/Config/ExtendConfig.xml";
    public static string iconPrefabPath = Application.streamingAssetsPath + @"/Extend/Icon";

    public static IEnumerator GetAppsConfig()
    {
        if (appsConfig != null)
        {
            yield break;
        }

        // WWW reads the StreamingAssets path, which on Android sits inside the package and cannot
        // be opened as a plain file.
        WWW www = new WWW(xmlPrefabPath);
        yield return www;
        appsConfig = new XmlDocument();
        // A null XmlResolver stops the document from fetching external entities or DTDs while
        // parsing.
        appsConfig.XmlResolver = null;
        appsConfig.InnerXml = www.text;
        www.Dispose();
    }

    public static Extend_App[] GetApps()
    {
        if (appsConfig == null)
        {
            return null;
        }

        XmlNodeList nodeList = appsConfig.GetElementsByTagName("app");
        Extend_App[] apps = new Extend_App[nodeList.Count];
        for (int i = 0; i < nodeList.Count; i++)
        {
            apps[i] = new Extend_App();
            // Each app element needs name, icon, package and url children; a missing one yields a
            // null element and throws here.
            apps[i].name = nodeList[i]["name"].InnerText;
            apps[i].icon = nodeList[i]["icon"].InnerText;
            apps[i].packageName = nodeList[i]["package"].InnerText;
            apps[i].url = nodeList[i]["url"].InnerText;
        }

        return apps;
    }
}
