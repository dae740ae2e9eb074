/*
 * Checks the shared lesson controls (the back, skip and voice buttons and the crystal counter)
 * inside a lesson scene built as an inactive root and woken once its components are in place. Each
 * test drives the engine by clicks, key presses and simulated seconds. It then checks played clip
 * names, audio source state, saved data and which scenes load. Every test ends by requiring that
 * no errors were logged.
 */
using System.Collections.Generic;
using System.Linq;
using BranoNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelvoNix;
using Xunit;

public class LessonControlsTests
{
    /// <summary>
    /// Names of scenes loaded after OpenLesson subscribes. The lesson scene's own load happens
    /// inside Host.Open, before the handler is added, so it is never recorded here.
    /// </summary>
    readonly List<string> loaded = new List<string>();

    GameObject OpenLesson(string scene)
    {
        Host.Open(scene);
        SceneManager.sceneLoaded += (s, mode) => loaded.Add(s.name);
        Host.Camera();
        return Host.Root(scene);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BackClearsTheVoicesAndLoadsItsSceneOnceAfterItsSound(bool escape)
    {
        GameObject root = OpenLesson("MonkeyMountain");
        GameObject go = Host.Object("ButtonBack", root.transform, typeof(Button), typeof(AudioSource));
        go.GetComponent<AudioSource>().playOnAwake = false;
        go.GetComponent<AudioSource>().clip = Host.Clip("back", 0.5f);
        go.AddComponent<ButtonBack>().BackSceneName = "ClassRoom";
        Host.Wake(root);
        // A 60 s BGM and a 10 s voice are started so the back press can be seen to stop one and
        // leave the other.
        AudioManager.GetInstance().Play(AudioManager.AudioType.BGM, Host.Clip("BGM", 60f));
        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, Host.Clip("voice", 10f));
        Host.Run(0.1f);

        // Runs both ways round, Escape then click or click then Escape, so whichever press comes
        // second must be ignored.
        if (escape) EngineHost.KeyDown(KeyCode.Escape); else EngineHost.Click(go.GetComponent<Button>());
        EngineHost.Step();
        if (escape) EngineHost.Click(go.GetComponent<Button>()); else EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Step();
        AudioSource[] managed = GameManager.GetInstance().GetComponents<AudioSource>();
        // The manager's two sources end as one playing and one stopped: the voice is cleared while
        // the long BGM carries on.
        Assert.Equal(new[] { true, false }, managed.Select(s => s.isPlaying));
        // A single "back" clip across both presses shows the second press did nothing.
        Assert.Equal(1, EngineHost.Played.Count(c => c == "back"));
        Assert.True(GameManager.GetInstance().IsButtonBack);
        Assert.Equal("MonkeyMountain", GameManager.GetInstance().LastName);
        // The back clip lasts 0.5 s. At 0.4 s nothing has loaded, and RunUntil allows only 0.2 s
        // more, so the load must follow the end of the sound.
        Host.Run(0.4f);
        Assert.Empty(loaded);
        Host.RunUntil(() => Host.Scene == "ClassRoom", 0.2f);
        // A further second with the list still holding one entry shows ClassRoom is loaded only
        // once.
        Host.Run(1f);
        Assert.Equal(new[] { "ClassRoom" }, loaded);
        Host.NoErrors();
    }

    [Fact]
    public void SkipShowsAndRunsItsCallbackUntilItIsRemoved()
    {
        GameObject root = OpenLesson("LearnFinals");
        ButtonSkip skip = Host.Object("ButtonSkip", root.transform, typeof(Button), typeof(Image), typeof(Animator)).AddComponent<ButtonSkip>();
        // Image and Animator start disabled so the asserts below can see AddListenerFun turn them
        // on.
        skip.GetComponent<Image>().enabled = false;
        skip.GetComponent<Animator>().enabled = false;
        Host.Wake(root);
        int skipped = 0;

        skip.AddListenerFun(() => skipped++);
        Assert.True(skip.GetComponent<Image>().enabled);
        Assert.True(skip.GetComponent<Animator>().enabled);
        EngineHost.Click(skip.GetComponent<Button>());
        Assert.Equal(1, skipped);

        // Removing the listeners hides the button, and the next click leaves the count at 1.
        skip.RemoveAllListenerFun();
        Assert.False(skip.GetComponent<Image>().enabled);
        EngineHost.Click(skip.GetComponent<Button>());
        Assert.Equal(1, skipped);

        skip.AddListenerFun(() => skipped += 10);
        // Adding again records exactly one "Show" trigger on the animator. The click then adds
        // only 10 (1 + 10 = 11), so the first callback is gone.
        Assert.Equal(new[] { "Show" }, EngineHost.Triggers(skip.GetComponent<Animator>()));
        EngineHost.Click(skip.GetComponent<Button>());
        Assert.Equal(11, skipped);
        Host.NoErrors();
    }

    [Fact]
    public void VoiceReplaysItsClipAndIgnoresASecondPressWhileItPlays()
    {
        GameObject root = OpenLesson("MonkeyMountain");
        ButtonVoice voice = Host.Object("ButtonVoice", root.transform, typeof(Button), typeof(Image)).AddComponent<ButtonVoice>();
        Host.Wake(root);
        EngineHost.Step();
        // The clip lasts 1.5 s. A press at 1 s falls inside it and is ignored; one at 1.6 s falls
        // after it and plays the clip again.
        AudioClip clip = Host.Clip("tone", 1.5f);
        voice.AddListenerFun(() => voice.PlayCurVoice(clip));
        Button button = voice.GetComponent<Button>();

        EngineHost.Click(button);
        Host.Run(1f);
        EngineHost.Click(button);
        Assert.Equal(new[] { "tone" }, EngineHost.Played);
        Host.Run(0.6f);
        EngineHost.Click(button);
        Assert.Equal(new[] { "tone", "tone" }, EngineHost.Played);

        // With listeners removed the image is hidden, and a press long after the clip has ended
        // plays nothing.
        voice.RemoveAllListenerFun();
        Assert.False(voice.GetComponent<Image>().enabled);
        Host.Run(2f);
        EngineHost.Click(button);
        Assert.Equal(2, EngineHost.Played.Count);
        Host.NoErrors();
    }

    [Fact]
    public void ATappedCrystalFliesOffAndAddsOneToTheSavedTotalWhichAllcrystalShows()
    {
        GameObject root = OpenLesson("ThanSize");
        // Seeding the saved total with 4 gives the counter a known start, which the tap must raise
        // to 5.
        SaveManager.GetInstance().PermanentData.iAllcrystal = 4;
        Allcrystal all = Host.Object("Allcrystal", root.transform).AddComponent<Allcrystal>();
        all.CurAllcrystal = Host.Object("count", all.transform, typeof(Text)).GetComponent<Text>();
        all.CurCrystalImage = Host.Object("icon", all.transform, typeof(Image)).GetComponent<Image>();
        all.text_x = Host.Object("x", all.transform, typeof(Image)).GetComponent<Image>();
        Host.Wake(root);

        GameObject prefab = Host.Crystal();
        prefab.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        // The prefab sits under an inactive holder, so only this clone is active and runs.
        CurCryStal crystal = Object.Instantiate(prefab).GetComponent<CurCryStal>();
        Host.Run(1f);
        Assert.Equal("4", all.CurAllcrystal.text);

        // Starting the coroutine runs it up to its first yield at once, which is why the sound,
        // collider, particles and animator are checked before any step.
        crystal.StartCoroutine(crystal.Click());
        Assert.Equal("getcrystal", EngineHost.Played.Last());
        Assert.False(crystal.GetComponent<BoxCollider2D>().enabled);
        Assert.False(crystal.Loop.gameObject.activeSelf);
        Assert.True(crystal.curAnima.enabled);
        // The flight at speed 8 is not held back by the bob.
        Host.Run(0.78f);
        // Vector3 equality here is exact per component, so the crystal must be on that point after
        // 0.78 s.
        Assert.Equal(new Vector3(5.25f, 3.12f, 0), crystal.transform.position);
        Host.Run(0.42f);
        // The permanent data is reloaded through SaveManager before the total is read.
        SaveManager.GetInstance().LoadPermanentData();
        Assert.Equal(5, SaveManager.GetInstance().PermanentData.iAllcrystal);
        Assert.Equal("5", all.CurAllcrystal.text);
        Assert.False(crystal.GetComponent<SpriteRenderer>().enabled);
        Host.Run(1f);
        // Unity's == reports a destroyed object as null, so this passes once the crystal has
        // removed itself.
        Assert.True(crystal == null);
        Host.NoErrors();
    }
}
