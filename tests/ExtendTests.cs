/*
 * Tests the home screen's extension panel, its flying dog, the scrollable app list and the pooled
 * audio player by building each in code and advancing the engine. Open loads the Home scene and
 * sets AdManager's flags and cfg1_info.sh to values that let the panel enable. Individual tests
 * then change one of them. BuildPanel and BuildList wire the objects and return once they have
 * woken. Item and TogglesOn read the built list back. The last three tests call
 * AudioPlayer.GetInstance() directly to check how sources are lent, stopped and returned.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtendTests
{
    /// <summary>
    /// Expected app names, in the order the list builds its items.
    /// </summary>
    static readonly string[] names = { "Number Garden", "Letter Train", "Shape Farm", "Color Puzzle", "Music Blocks", "Star Counting", "Story Time" };

    Extend extend;
    Animator panel;
    Extend_FlyDog dog;
    Extend_ScrollViewApps list;
    Transform content, toggleParent;

    static void Open()
    {
        Host.Open("Home");
        AdManager.Instance.isConfigReady = true;
        AdManager.Instance.isAdOpened = true;
        AdManager.Instance.cfg1_info.sh = 1;
        // Clears Extend_AppsConfig's static appsConfig so no config held from an earlier test
        // remains.
        Host.SetStatic(typeof(Extend_AppsConfig), "appsConfig", null);
        Host.Camera();
    }

    // The panel with its animator, open and close buttons and the dog.
    Button[] BuildPanel(params AudioClip[] talks)
    {
        GameObject root = Host.Root("Extend");
        extend = root.AddComponent<Extend>();
        // The animator sits on the panel root. Tests read its Enable and Show bools.
        extend.animator = panel = root.AddComponent<Animator>();
        extend.audioBtnClose = Host.Clip("close", 0.2f);
        Button show = Host.Object("Button_Show", root.transform, typeof(Button)).GetComponent<Button>();
        show.onClick.AddListener(extend.ShowExtend);
        Button hide = Host.Object("Button_Hide", root.transform, typeof(Button)).GetComponent<Button>();
        hide.onClick.AddListener(extend.HideExtend);
        // The box collider is what lets EngineHost.Tap reach the dog at its position.
        GameObject dogObject = Host.Object("FlyDog", root.transform, typeof(UnityArmatureComponent), typeof(BoxCollider2D), typeof(Extend_FlyDog));
        dogObject.transform.position = new Vector3(3, 2, 0);
        extend.dog = dog = dogObject.GetComponent<Extend_FlyDog>();
        dog.dragonbone = dogObject.GetComponent<UnityArmatureComponent>();
        dog.extend = extend;
        dog.audioTalks = talks;
        Host.Wake(root);
        // A 0.1 s run lets the panel react to the ad flags before the test checks them.
        Host.Run(0.1f);
        return new[] { show, hide };
    }

    // The app list with its item and toggle prefabs, then runs until the items are in.
    void BuildList()
    {
        GameObject root = Host.Root("Apps");
        list = root.AddComponent<Extend_ScrollViewApps>();
        list.scrollRect = Host.Object("ScrollView", root.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        // Content is a plain RectTransform parented without keeping its world position. Item and
        // the list test read the built items from its children.
        GameObject contentObject = new GameObject("Content", typeof(RectTransform));
        contentObject.transform.SetParent(list.scrollRect.transform, false);
        list.scrollRect.content = (RectTransform)contentObject.transform;
        content = contentObject.transform;
        toggleParent = list.toggleParent = Host.Object("Toggles", root.transform).transform;
        list.togglePrefab = Host.Prefab("Toggle", typeof(Toggle)).GetComponent<Toggle>();
        list.audioClick = Host.Clip("page", 0.2f);

        GameObject itemObject = Host.Prefab("AppItem", typeof(Image), typeof(Button), typeof(Extend_ScrollViewAppsItem));
        Extend_ScrollViewAppsItem item = itemObject.GetComponent<Extend_ScrollViewAppsItem>();
        item.imageIcon = Host.Object("Icon", itemObject.transform, typeof(Image)).GetComponent<Image>();
        item.imageDownload = Host.Object("Download", itemObject.transform, typeof(Image)).GetComponent<Image>();
        item.imageDownloaded = Host.Object("Downloaded", itemObject.transform, typeof(Image)).GetComponent<Image>();
        item.audioClick = Host.Clip("click", 0.2f);
        itemObject.GetComponent<Button>().onClick.AddListener(item.OnButtonDown);
        list.appItemPrefab = item;
        Host.Wake(root);
        // setInteractable marks the list ready. RunUntil allows at most 1 second for it.
        Host.RunUntil(() => list.setInteractable, 1f);
        Host.Run(0.1f);
    }

    Extend_ScrollViewAppsItem Item(string name)
    {
        // Single throws unless exactly one item has that app name.
        return content.GetComponentsInChildren<Extend_ScrollViewAppsItem>().Single(i => i.app.name == name);
    }

    int[] TogglesOn()
    {
        // Indices of toggles that are on. One page in view gives one index.
        return Enumerable.Range(0, toggleParent.childCount).Where(i => toggleParent.GetChild(i).GetComponent<Toggle>().isOn).ToArray();
    }

    [Fact]
    public void TheAdConfigEnablesThePanelAndItsButtonsShowAndHideIt()
    {
        Open();
        AdManager.Instance.isConfigReady = false;
        Button[] buttons = BuildPanel();
        // With the config not ready, Enable stays false through 0.5 s. It turns true within 0.1 s
        // of the config becoming ready.
        Host.Run(0.5f);
        Assert.False(panel.GetBool("Enable"));
        AdManager.Instance.isConfigReady = true;
        Host.Run(0.1f);
        Assert.True(panel.GetBool("Enable"));

        EngineHost.Click(buttons[0]);
        Assert.True(panel.GetBool("Show"));
        Host.Run(0.5f);
        EngineHost.Click(buttons[1]);
        Assert.False(panel.GetBool("Show"));
        // Show and hide each play the close clip.
        Assert.Equal(new[] { "close", "close" }, EngineHost.Played);
        Host.NoErrors();
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void ThePanelStaysOffWithoutAdsOrSh(bool adOpened, int sh)
    {
        Open();
        AdManager.Instance.isAdOpened = adOpened;
        AdManager.Instance.cfg1_info.sh = sh;
        BuildPanel();
        // Either ads closed or sh of 0 keeps Enable false.
        Assert.False(panel.GetBool("Enable"));
    }

    [Fact]
    public void TheDogIdlesOnceInteractableAndATapTalksAndShowsThePanel()
    {
        Open();
        BuildPanel(Host.Clip("talk", 4f));
        // Before SetDogInteractable, a tap causes nothing: no animation, no clip and no panel.
        EngineHost.Tap(dog.transform.position);
        Host.Run(3.5f);
        Assert.Null(dog.dragonbone.animation.lastAnimationName);
        Assert.Empty(EngineHost.Played);
        Assert.False(panel.GetBool("Show"));

        extend.SetDogInteractable();
        Host.Run(3f);
        Assert.Contains(dog.dragonbone.animation.lastAnimationName, new[] { "stand", "run" });
        EngineHost.Tap(dog.transform.position);
        Assert.Equal(new[] { "talk", "close" }, EngineHost.Played);
        Assert.True(panel.GetBool("Show"));
        // 3.5 s later the 4 s talk clip is still within its length, and the second tap adds only
        // close and the stand_talk animation.
        Host.Run(3.5f);
        EngineHost.Tap(dog.transform.position);
        Assert.Equal(new[] { "talk", "close", "close" }, EngineHost.Played);
        Assert.Equal("stand_talk", dog.dragonbone.animation.lastAnimationName);
        Host.Run(1f);
        Assert.Equal("stand", dog.dragonbone.animation.lastAnimationName);
        Host.NoErrors();
    }

    [Fact]
    public void TheListShowsEachBundledAppWithItsIconAndMarkAndPagesMoveTheToggle()
    {
        Open();
        EngineHost.InstalledPackages.Add("com.example.lettertrain");
        BuildList();
        Assert.Equal(names, content.GetComponentsInChildren<Extend_ScrollViewAppsItem>().Select(i => i.app.name));
        foreach (Extend_ScrollViewAppsItem item in content.GetComponentsInChildren<Extend_ScrollViewAppsItem>())
        {
            Assert.True(item.gameObject.activeInHierarchy);
            Assert.Equal(64, item.imageIcon.sprite.texture.width);
            bool installed = item.app.name == "Letter Train";
            // Only Letter Train's package is installed, so only it shows the downloaded mark and
            // all others show the download mark.
            Assert.Equal(installed, item.imageDownloaded.enabled);
            Assert.Equal(!installed, item.imageDownload.enabled);
        }
        // Three toggles, with only the first on.
        Assert.Equal(3, toggleParent.childCount);
        Assert.Equal(new[] { 0 }, TogglesOn());

        list.NextPage();
        Host.Run(0.6f);
        Assert.Equal(new[] { 1 }, TogglesOn());
        list.NextPage();
        Host.Run(0.6f);
        // Two pages on, the scroll rect reaches its horizontal end, 1.
        Assert.Equal(1f, list.scrollRect.horizontalNormalizedPosition);
        Assert.Equal(new[] { 2 }, TogglesOn());
        list.PreviousPage();
        Host.Run(0.6f);
        Assert.Equal(new[] { 1 }, TogglesOn());
        Assert.Equal(new[] { "page", "page", "page" }, EngineHost.Played);
        Host.NoErrors();
    }

    [Fact]
    public void ATapOpensTheInstalledAppElseItsLinkElseItsStorePage()
    {
        Open();
        EngineHost.InstalledPackages.Add("com.example.lettertrain");
        BuildList();
        EngineHost.Click(Item("Letter Train").GetComponent<Button>());
        EngineHost.Click(Item("Number Garden").GetComponent<Button>());
        EngineHost.Click(Item("Shape Farm").GetComponent<Button>());
        EngineHost.Intent[] intents = EngineHost.Intents.ToArray();
        Assert.Equal(3, intents.Length);
        Assert.Equal(("android.intent.action.MAIN", "com.example.lettertrain"), (intents[0].Action, intents[0].Package));
        Assert.Equal(("android.intent.action.VIEW", "https://example.com/apps/numbergarden"), (intents[1].Action, intents[1].Data));
        Assert.Equal(new[] { "android.intent.category.BROWSABLE" }, intents[1].Categories);
        Assert.Equal(("android.intent.action.VIEW", "market://details?id=com.example.shapefarm"), (intents[2].Action, intents[2].Data));
        Assert.Equal(3, EngineHost.Played.Count(c => c == "click"));

        // Back from the store with the app installed: the mark follows, and a tap opens it.
        EngineHost.InstalledPackages.Add("com.example.shapefarm");
        // After focus returns, the marks show the newly installed app, and a tap launches it by
        // package.
        EngineHost.Focus(true);
        Assert.True(Item("Shape Farm").imageDownloaded.enabled);
        Assert.False(Item("Shape Farm").imageDownload.enabled);
        EngineHost.Click(Item("Shape Farm").GetComponent<Button>());
        Assert.Equal("com.example.shapefarm", EngineHost.Intents.Last().Package);
        Host.NoErrors();
    }

    static AudioSource[] Sources() { return AudioPlayer.GetInstance().GetComponents<AudioSource>(); }

    [Fact]
    public void ThePoolLendsIdleSourcesAndKeepsAtMostFour()
    {
        Open();
        Component user = Host.Object("user").transform;
        AudioPlayer player = AudioPlayer.GetInstance();
        AudioSource[] lent = Enumerable.Range(0, 6).Select(i => player.PlayAudio(user, Host.Clip("c" + i, 0.5f))).ToArray();
        Assert.Equal(6, lent.Distinct().Count());
        Assert.All(lent, s => Assert.True(s.isPlaying));
        Host.Run(0.6f);
        Assert.Equal(4, Sources().Length);
        Assert.Equal(lent.Take(4), Sources());
        Assert.Same(lent[0], player.PlayAudio(user, Host.Clip("again", 0.5f)));
        Host.NoErrors();
    }

    [Fact]
    public void StopByUserStopsAllItsSoundsAndStopBySourceJustThatOne()
    {
        Open();
        Component a = Host.Object("a").transform, b = Host.Object("b").transform;
        AudioPlayer player = AudioPlayer.GetInstance();
        AudioSource a1 = player.PlayAudio(a, Host.Clip("a1", 5f));
        AudioSource a2 = player.PlayAudio(a, Host.Clip("a2", 5f));
        AudioSource b1 = player.PlayAudio(b, Host.Clip("b1", 5f));
        AudioSource b2 = player.PlayAudio(b, Host.Clip("b2", 5f));
        // Stopping by user stops every source that user started. Stopping by source stops only
        // that source.
        player.StopAudio(a);
        Assert.False(a1.isPlaying || a2.isPlaying);
        Assert.True(b1.isPlaying && b2.isPlaying);
        player.StopAudio(b1);
        Assert.False(b1.isPlaying);
        Assert.True(b2.isPlaying);
        player.StopAllAudios();
        Assert.False(b2.isPlaying);
        // After StopAllAudios every source is idle, and the next play gets a1 again.
        Assert.Same(a1, player.PlayAudio(b, Host.Clip("b3", 1f)));
        Host.NoErrors();
    }

    [Fact]
    public void ADelayedTimedSoundLoopsForItsTimeThenReturnsItsSource()
    {
        Open();
        AudioPlayer player = AudioPlayer.GetInstance();
        // Read with the checks below, 0.5 acts as the delay, 2.5 as the play time and 0.4 as the
        // volume. Nothing plays at 0.4 s, the clip loops at 2.9 s, and it has stopped by 3.1 s,
        // past 0.5 + 2.5 = 3.0 s.
        AudioSource source = player.PlayAudio(Host.Object("user").transform, Host.Clip("loop", 1f), 2.5f, 0.5f, 0.4f);
        Host.Run(0.4f);
        Assert.Empty(EngineHost.Played);
        Host.Run(2.5f);
        Assert.Equal(new[] { "loop" }, EngineHost.Played);
        Assert.True(source.isPlaying && source.loop);
        Assert.Equal(0.4f, source.volume);
        Host.Run(0.2f);
        Assert.False(source.isPlaying);
        // The freed source is lent again, and 0.1 s later it no longer loops.
        Assert.Same(source, player.PlayAudio(player, Host.Clip("once", 1f)));
        Host.Run(0.1f);
        Assert.False(source.loop);
        Host.NoErrors();
    }
}
