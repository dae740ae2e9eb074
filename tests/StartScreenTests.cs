/*
 * Runs the home screen's Home component in a built scene and checks its intro, its buttons and the
 * scene loads they start. OpenHome builds the mask, buttons, button animator and clips into the
 * component, and records each scene loaded. Home.b_first is set before opening and decides whether
 * the intro plays.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelvoNix;
using Xunit;

public class StartScreenTests
{
    Home home;
    Button place;
    /// <summary>
    /// Names of scenes loaded, filled by the sceneLoaded handler added in OpenHome.
    /// </summary>
    readonly List<string> loaded = new List<string>();

    void OpenHome()
    {
        Host.Open("Home");
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        Host.Camera();
        GameObject root = Host.Root("Home");
        home = root.AddComponent<Home>();
        home.mask = Host.Object("mask", root.transform, typeof(Image), typeof(Animator));
        home.mask.GetComponent<Animator>().enabled = false;
        // The mask's animator state is made 3 s long, which sets when the intro ends.
        EngineHost.SetStateLength(home.mask.GetComponent<Animator>(), 3f);
        home.Button_Start = Host.Object("Button_Start", root.transform, typeof(Button)).GetComponent<Button>();
        place = Host.Object("Button_ClassRoom", root.transform, typeof(Button)).GetComponent<Button>();
        place.onClick.AddListener(home.Button_ClassRoomFuc);
        home.ButtonAnimas = new[] { Host.Object("anima", root.transform, typeof(Animator)).GetComponent<Animator>() };
        home.ButtonAnimas[0].enabled = false;
        home.BGM = Host.Clip("BGM", 60f);
        home.clickaudio = Host.Clip("click", 0.2f);
        home.title42 = Host.Clip("title42", 2f);
        Host.Wake(root);
    }

    [Fact]
    public void FirstLoadPlaysTheIntroThenStartLoadsClassRoom()
    {
        Home.b_first = true;
        OpenHome();
        // During the intro, BGM and title42 play and the mask blocks raycasts; after 3.5 s the
        // button animator is on and the mask no longer blocks.
        Host.Run(1f);
        Assert.Equal(new[] { "BGM", "title42" }, EngineHost.Played);
        Assert.True(home.mask.GetComponent<Animator>().enabled);
        Assert.True(home.mask.GetComponent<Image>().raycastTarget);
        Host.Run(2.5f);
        Assert.True(home.ButtonAnimas[0].enabled);
        Assert.False(home.mask.GetComponent<Image>().raycastTarget);

        // Start fires the mask's play trigger; the scene is still Home after 0.4 s, ClassRoom
        // loads within a second after that, and b_first is cleared.
        EngineHost.Click(home.Button_Start);
        Assert.Contains("play", EngineHost.Triggers(home.mask.GetComponent<Animator>()));
        Host.Run(0.4f);
        Assert.Equal("Home", Host.Scene);
        Host.RunUntil(() => Host.Scene == "ClassRoom", 1f);
        Assert.False(Home.b_first);
        Host.NoErrors();
    }

    [Fact]
    public void StartIgnoredDuringTheIntroAndPlacesIgnoredAfterIt()
    {
        Home.b_first = true;
        OpenHome();
        Host.Run(1f);
        // Clicks made one second into the intro play one click sound in all, and no scene loads in
        // the next 3 s.
        EngineHost.Click(home.Button_Start);
        EngineHost.Click(place);
        Host.Run(3f);
        Assert.Equal("Home", Host.Scene);
        Assert.Equal(1, EngineHost.Played.Count(c => c == "click"));
    }

    [Fact]
    public void LaterLoadSkipsTheIntroAndAPlaceLoadsClassRoomOnce()
    {
        Home.b_first = false;
        OpenHome();
        Host.Run(0.5f);
        Assert.DoesNotContain("title42", EngineHost.Played);
        Assert.False(home.mask.GetComponent<Animator>().enabled);

        // Without the intro, two place clicks each play a click sound, but ClassRoom loads only
        // once.
        EngineHost.Click(place);
        EngineHost.Click(place);
        Host.Run(0.1f);
        Assert.Equal("ClassRoom", Host.Scene);
        Assert.Equal(new[] { "ClassRoom" }, loaded);
        Assert.Equal(2, EngineHost.Played.Count(c => c == "click"));
        Host.NoErrors();
    }
}
