/*
 * Shows one promoted app as a clickable item with its icon and an installed or download badge.
 * Init stores the app, sets the badge, and loads the icon from the local icon folder. A click
 * opens the app if it is installed, otherwise its url if one is set, otherwise its store page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Extend_ScrollViewAppsItem : MonoBehaviour
{
    public Extend_App app;
    public Image imageIcon;
    public Image imageDownload;
    public Image imageDownloaded;

    public AudioClip audioClick;

    public void Init(ref Extend_App app)
    {
        this.app = app;
        CheckIsDownloadAndSetImage();
        StartCoroutine(LoadIcon());
    }

    public void CheckIsDownloadAndSetImage()
    {
        if (app.isInstalled)
        {
            imageDownload.enabled = false;
            imageDownloaded.enabled = true;
        }
        else
        {
            imageDownload.enabled = true;
            imageDownloaded.enabled = false;
        }
    }

    IEnumerator LoadIcon()
    {
        // Only the file name after the last slash is used, so icons/a.png becomes a.png; a name
        // without a slash is kept whole.
        string iconName = app.icon.Substring(app.icon.LastIndexOf('/') + 1);
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(Extend_AppsConfig.iconPrefabPath + "/" + iconName);
        yield return request.Send();
        Texture2D textureLoaded = DownloadHandlerTexture.GetContent(request);
        request.Dispose();

        Sprite newSprite = Sprite.Create(textureLoaded, new Rect(0, 0, textureLoaded.width, textureLoaded.height), new Vector2(0.5f, 0.5f));
        imageIcon.sprite = newSprite;
        // The item is activated only after its sprite is assigned.
        gameObject.SetActive(true);
    }

    public void OnButtonDown()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        if (app.isInstalled)
        {
            app.Open();
        }
        else if (!string.IsNullOrEmpty(app.url))
        {
            app.GetFromUrl();
        }
        else
        {
            app.GetFromStore();
        }
    }
    /// <summary>
    /// Rechecks install state whenever focus changes, so the badge updates after returning from the
    /// store.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        CheckIsDownloadAndSetImage();
    }
}
