using System;
using System.Collections.Generic;
using System.Linq;
using BranoNex;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using WelvoNix;
using Xunit;
using AudioType = BranoNex.AudioManager.AudioType;

public class SharedPartsTests
{
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " but was " + actual);
    }

    static AudioSource[] Sources(AudioManager audio) { return audio.GetComponents<AudioSource>(); }

    [Fact]
    public void AudioKeepsOneBgmAndReusesFinishedSounds()
    {
        Host.Open("Game");
        AudioManager audio = AudioManager.GetInstance();
        audio.Play(AudioType.BGM, Host.Clip("bgm", 10f));
        audio.Play(AudioType.BGM, Host.Clip("bgm", 10f));
        audio.Play(AudioType.sound, Host.Clip("s1", 0.5f));
        audio.Play(AudioType.sound, Host.Clip("s2", 0.5f));
        Assert.Equal(3, Sources(audio).Length);

        Host.Run(0.7f);
        AudioSource[] sources = Sources(audio);
        Assert.True(sources[0].isPlaying && sources[0].loop);
        Assert.False(sources[1].enabled || sources[2].enabled);

        audio.Play(AudioType.sound, Host.Clip("s3", 0.5f));
        audio.Play(AudioType.BGM, Host.Clip("bgm2", 10f));
        Assert.Equal(3, Sources(audio).Length);
        Assert.True(sources[1].enabled && sources[1].isPlaying && sources[1].clip.name == "s3");
        Assert.Equal("bgm2", sources[0].clip.name);
        Assert.Equal(new[] { "bgm", "s1", "s2", "s3", "bgm2" }, EngineHost.Played);
        Host.NoErrors();
    }

    [Fact]
    public void AudioClearAndRecyclingSkipTheFirstChannelAdded()
    {
        Host.Open("Game");
        AudioManager audio = AudioManager.GetInstance();
        audio.Play(AudioType.sound, Host.Clip("sound", 5f));
        audio.Play(AudioType.Voice, Host.Clip("voice", 5f));
        audio.Play(AudioType.BGM, Host.Clip("bgm", 5f));
        AudioSource[] sources = Sources(audio);
        audio.ClearAudioComponents();
        Assert.True(sources[0].enabled && sources[0].isPlaying);
        Assert.False(sources[1].enabled || sources[1].isPlaying || sources[2].enabled);

        Host.Run(5.2f);
        Assert.True(sources[0].enabled);
        audio.Play(AudioType.sound, Host.Clip("again", 1f));
        Assert.Equal(4, Sources(audio).Length);
        Host.NoErrors();
    }

    [Fact]
    public void AudioSequencePlaysClipsBackToBack()
    {
        Host.Open("Game");
        AudioManager audio = AudioManager.GetInstance();
        audio.StartCoroutine(audio.Play(AudioType.Voice, Host.Clip("a", 1f), Host.Clip("b", 0.5f), Host.Clip("c", 1f)));
        Assert.Equal(new[] { "a" }, EngineHost.Played);
        Host.Run(0.9f);
        Assert.Equal(new[] { "a" }, EngineHost.Played);
        Host.Run(0.2f);
        Assert.Equal(new[] { "a", "b" }, EngineHost.Played);
        Host.Run(0.3f);
        Assert.Equal(2, EngineHost.Played.Count);
        Host.Run(0.2f);
        Assert.Equal(new[] { "a", "b", "c" }, EngineHost.Played);
        Host.NoErrors();
    }

    GameQuit OpenQuit()
    {
        Host.Open("Game");
        GameObject root = Host.Root("GameQuit");
        GameQuit quit = root.AddComponent<GameQuit>();
        quit.imageTip = Host.Object("tip", root.transform, typeof(Image)).GetComponent<Image>();
        quit.imageTip.color = new Color(1, 1, 1, 0);
        Host.Wake(root);
        return quit;
    }

    static void Escape() { EngineHost.KeyDown(KeyCode.Escape); EngineHost.Step(); }

    [Fact]
    public void QuitOnASecondEscapeWhileTheHintFades()
    {
        GameQuit quit = OpenQuit();
        Escape();
        Assert.True(quit.imageTip.color.a > 0.95f);
        Host.Run(0.5f);
        Assert.InRange(quit.imageTip.color.a, 0.4f, 0.6f);
        Assert.False(EngineHost.QuitRequested);
        Escape();
        Assert.True(EngineHost.QuitRequested);
        Host.NoErrors();
    }

    [Fact]
    public void EscapeAfterTheFadeCountsAsAFirstPress()
    {
        GameQuit quit = OpenQuit();
        Escape();
        Host.Run(1.1f);
        Assert.Equal(0f, quit.imageTip.color.a);
        Escape();
        Assert.False(EngineHost.QuitRequested);
        Assert.True(quit.imageTip.color.a > 0.95f);
        Escape();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void CameraFollowsItsLookPointWithinItsBounds()
    {
        Host.Open("Game");
        GameObject root = Host.Root("Main Camera");
        root.tag = "MainCamera";
        root.AddComponent<Camera>();
        root.transform.position = new Vector3(0, 0, -10);
        CameraMove move = root.AddComponent<CameraMove>();
        move.lookPoint = Host.Object("look").transform;
        move.lookPoint.position = new Vector3(1.5f, 0, 0);
        move.speed = 3;
        move.left = -1;
        move.right = 2;
        Host.Wake(root);

        Host.Run(0.25f);
        Near(new Vector3(0.75f, 0, -10), root.transform.position, 0.06f);
        Host.Run(1f);
        Near(new Vector3(1.5f, 0, -10), root.transform.position);
        Transform farLeft = Host.Object("far left").transform, farRight = Host.Object("far right").transform;
        farLeft.position = new Vector3(-6, 0, 0);
        farRight.position = new Vector3(6, 0, 0);
        move.SetLookAtPoint(farLeft);
        Host.Run(2f);
        Near(new Vector3(-1, 0, -10), root.transform.position);
        move.SetLookAtPoint(null);
        Host.Run(1.2f);
        Near(new Vector3(1.5f, 0, -10), root.transform.position);
        move.SetLookAtPoint(farRight);
        Host.Run(1f);
        Near(new Vector3(2, 0, -10), root.transform.position);
        Host.NoErrors();
    }

    [Fact]
    public void LoopMoveGoesBackAndForthOverItsRange()
    {
        Host.Open("Game");
        GameObject root = Host.Root("movers");
        LoopMoveSelf sideways = Host.Object("sideways", root.transform, typeof(LoopMoveSelf)).GetComponent<LoopMoveSelf>();
        sideways.transform.localPosition = new Vector3(1, 2, 0);
        sideways.moveSpeed = 1;
        sideways.range = 0.25f;
        sideways.direction = 1;
        LoopMoveSelf upward = Host.Object("upward", root.transform, typeof(LoopMoveSelf)).GetComponent<LoopMoveSelf>();
        Host.Wake(root);

        float minX = 9, maxX = -9, drift = -9, upY = -9;
        for (int frame = 0; frame < 180; frame++)
        {
            EngineHost.Step();
            Vector3 p = sideways.transform.localPosition;
            minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x); drift = Math.Max(drift, Math.Abs(p.y - 2));
            upY = Math.Max(upY, upward.transform.localPosition.y);
            Assert.Equal(0f, upward.transform.localPosition.x);
        }
        Assert.Equal(1f, minX, 4);
        Assert.Equal(1.25f, maxX, 4);
        Assert.Equal(0f, drift);
        Assert.Equal(0.5f, upY, 4);
        Assert.True(upward.moveSpeed >= 0.5f && upward.moveSpeed <= 1f);
        Host.NoErrors();
    }

    [Fact]
    public void LoopRotationTurnsItsDirectionOnTenthFrames()
    {
        Host.Open("Game");
        GameObject root = Host.Root("spinner");
        LoopRoationSelf spin = root.AddComponent<LoopRoationSelf>();
        Host.Wake(root);
        Host.RunUntil(() => Time.frameCount % 10 == 1);
        Quaternion start = root.transform.rotation;

        spin.SetCurDirect(LoopRoationSelf.r_direct.forward);
        for (int i = 0; i < 8; i++) EngineHost.Step();
        Assert.True(root.transform.rotation == Quaternion.Euler(0, 0, -24) * start);
        EngineHost.Step();
        Assert.True(root.transform.rotation == Quaternion.Euler(0, 0, -21) * start);
        spin.SetCurDirect(LoopRoationSelf.r_direct.Zero);
        for (int i = 0; i < 15; i++) EngineHost.Step();
        Assert.True(root.transform.rotation == Quaternion.Euler(0, 0, 6) * start);
        Host.NoErrors();
    }

    [Fact]
    public void MouseDragAddsAColliderAndFollowsThePointer()
    {
        Host.Open("Game");
        Host.Camera();
        GameObject root = Host.Root("drag");
        root.AddComponent<MouseDrag>();
        Host.Wake(root);
        EngineHost.Step();
        Assert.NotNull(root.GetComponent<BoxCollider2D>());

        EngineHost.MouseDown(new Vector3(0.2f, 0.1f, 0));
        EngineHost.Step();
        EngineHost.Step();
        EngineHost.MouseMove(new Vector3(1.2f, 0.6f, 0));
        EngineHost.Step();
        EngineHost.MouseMove(new Vector3(-0.8f, 1.6f, 0));
        EngineHost.Step();
        EngineHost.MouseUp();
        EngineHost.Step();
        Near(new Vector3(-1, 1.5f, 0), root.transform.position);
        EngineHost.MouseMove(new Vector3(3, 3, 0));
        EngineHost.Step();
        Near(new Vector3(-1, 1.5f, 0), root.transform.position);
        Host.NoErrors();
    }

    static AudioSource OpenSmartScale(NetworkReachability network)
    {
        Host.Open("Game");
        EngineHost.InternetReachability = network;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Host.Camera();
        GameObject root = Host.Root("SmartScale");
        AudioSource nowifi = root.AddComponent<AudioSource>();
        nowifi.playOnAwake = false;
        nowifi.clip = Host.Clip("nowifi", 2f);
        root.AddComponent<SmartScale>();
        Host.Wake(root);
        EngineHost.Step();
        return nowifi;
    }

    [Fact]
    public void SmartScaleSetsTheCameraAndWarnsWithoutNetwork()
    {
        OpenSmartScale(NetworkReachability.NotReachable);
        Assert.Equal(3.6f, Camera.main.orthographicSize, 4);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(new[] { "nowifi" }, EngineHost.Played);

        OpenSmartScale(NetworkReachability.ReachableViaLocalAreaNetwork);
        Assert.Equal(3.6f, Camera.main.orthographicSize, 4);
        Assert.Empty(EngineHost.Played);
        Host.NoErrors();
    }

    [Fact]
    public void PaintbrushDrawsAPathIntoLinesSplitAtTurns()
    {
        Host.Open("Game");
        GameObject root = Host.Root("Paintbrush");
        Paintbrush brush = root.AddComponent<Paintbrush>();
        brush.movestar = Host.Object("movestar", root.transform);
        brush.LinePrefab = Host.Prefab("Line", typeof(LineRenderer), typeof(Line));
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 1, 0), new Vector3(2, 2, 0) };
        Transform[] path = points.Select((p, i) => { Transform t = Host.Object("p" + i).transform; t.position = p; return t; }).ToArray();
        Host.Wake(root);

        brush.StartCoroutine(brush.DrowLineAI(path, new[] { 2, 4 }, 0.04f, true, 5));
        List<Line> lines = Host.Field<List<Line>>(brush, "CurLines");
        Host.RunUntil(() => root.transform.position == points[4], 2f);
        Host.Run(0.1f);
        LineRenderer[] renderers = lines.Select(l => l.GetComponent<LineRenderer>()).ToArray();
        Assert.Equal(2, renderers.Length);
        Assert.Equal(points.Take(3), Enumerable.Range(0, renderers[0].positionCount).Select(renderers[0].GetPosition));
        Assert.Equal(points.Skip(3), Enumerable.Range(0, renderers[1].positionCount).Select(renderers[1].GetPosition));
        Assert.All(renderers, r => Assert.True(r.startWidth == 0.4f && r.endWidth == 0.4f && r.sortingOrder == 5 && r.material.name == "Sprites/Default"));

        Host.Run(0.5f);
        Assert.Empty(lines);
        Assert.All(renderers, r => Assert.True(r == null));

        brush.StartCoroutine(brush.DrowLineAI(path.Take(2).ToArray(), new[] { 1 }, 0.04f, false));
        Host.Run(1f);
        Assert.Single(lines);
        Assert.Equal(2, lines[0].GetPositionCount());
        Host.NoErrors();
    }

    static T Weather<T>(string name, bool sound) where T : ParticleBase
    {
        GameObject root = Host.Root(name);
        ParticleSystem.MainModule main = root.AddComponent<ParticleSystem>().main;
        main.playOnAwake = false;
        main.duration = 2f;
        if (sound)
        {
            AudioSource audio = root.AddComponent<AudioSource>();
            audio.playOnAwake = false;
            audio.loop = true;
            audio.clip = Host.Clip(name, 1f);
        }
        T particle = root.AddComponent<T>();
        Host.Wake(root);
        return particle;
    }

    [Fact]
    public void WeatherParticlesPlayTheirEffectAndSoundForTheirDuration()
    {
        Host.Open("Game");
        ParticleBase[] sounding = { Weather<RainParticle>("rain", true), Weather<ThunderParticle>("thunder", true) };
        SunLightParticle sun = Weather<SunLightParticle>("sun", false);
        EngineHost.Step();
        foreach (ParticleBase weather in sounding)
        {
            AudioSource audio = weather.GetComponent<AudioSource>();
            weather.StartCoroutine(weather.Play());
            Assert.True(weather.GetComponent<ParticleSystem>().isPlaying && audio.isPlaying);
            Host.Run(1.9f);
            Assert.True(audio.isPlaying);
            Host.Run(0.2f);
            Assert.False(audio.isPlaying);

            weather.StartCoroutine(weather.Play());
            weather.Stop();
            Assert.False(weather.GetComponent<ParticleSystem>().isPlaying || audio.isPlaying);
        }
        sun.StartCoroutine(sun.Play());
        Assert.True(sun.GetComponent<ParticleSystem>().isPlaying);
        sun.Stop();
        Assert.False(sun.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new[] { "rain", "rain", "thunder", "thunder" }, EngineHost.Played);
        Host.NoErrors();
    }

    static UnityArmatureComponent[] Armatures(GameObject root)
    {
        return new[] { "4fen3", "b", "c", "z", "cRun" }
            .Select(n => Host.Object(n, root.transform, typeof(UnityArmatureComponent)).GetComponent<UnityArmatureComponent>()).ToArray();
    }

    [Fact]
    public void DogShowsTheArmatureOfItsStateFacesItAndPlaysItsClip()
    {
        Host.Open("Game");
        GameObject root = Host.Root("Dog");
        Dog dog = root.AddComponent<Dog>();
        UnityArmatureComponent[] a = Armatures(root);
        dog.DogArmature_4fen3 = a[0]; dog.DogArmature_b = a[1]; dog.DogArmature_c = a[2]; dog.DogArmature_z = a[3]; dog.DogArmature_cRun = a[4];
        dog.orderInLayer = 7;
        root.transform.position = new Vector3(2, 1, 0);
        Host.Wake(root);
        Assert.All(a, x => Assert.Equal(7, x.sortingOrder));
        Assert.Equal(new Vector3(2, 2, 0), dog.CenterPos);

        dog.PlayAnimation(new Dog.DogState(Dog.D_Type.type_z, Dog.d_st.HappyHand_z, Dog.Direct.left));
        Assert.Equal(new[] { false, false, false, true, false }, a.Select(x => x.gameObject.activeSelf));
        Assert.Equal(-1f, root.transform.localScale.x);
        Assert.Equal("08_1", a[3].animation.lastAnimationName);

        // A state of another armature's group shows the armature but plays nothing.
        dog.PlayAnimation(new Dog.DogState(Dog.D_Type.type_c, Dog.d_st.Walk_b));
        Assert.Equal(new[] { false, false, true, false, false }, a.Select(x => x.gameObject.activeSelf));
        Assert.Equal(1f, root.transform.localScale.x);
        Assert.Null(a[2].animation.lastAnimationName);
        Assert.Equal(Dog.d_st.Walk_b, dog.GetRst().dog_st);
        Host.NoErrors();
    }

    [Fact]
    public void DogUguiTalksThenReturnsToItsOldState()
    {
        Host.Open("Game");
        GameObject root = Host.Root("DogUGUI");
        Button button = root.AddComponent<Button>();
        DogUGUI dog = root.AddComponent<DogUGUI>();
        UnityArmatureComponent[] a = Armatures(root);
        dog.DogArmature_4fen3 = a[0]; dog.DogArmature_b = a[1]; dog.DogArmature_c = a[2]; dog.DogArmature_z = a[3]; dog.DogArmature_cRun = a[4];
        Host.Wake(root);
        int clicks = 0;
        dog.ButtonClickAction(() => clicks++);
        EngineHost.Click(button);
        Assert.Equal(1, clicks);

        DogUGUI.DogState old = new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Stand1_b);
        dog.StartCoroutine(dog.Talk(new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Talk2_b, DogUGUI.Direct.left), old, Host.Clip("hello", 1.5f)));
        Assert.Equal("talk2", a[1].animation.lastAnimationName);
        Assert.True(a[1].gameObject.activeSelf && !a[0].gameObject.activeSelf);
        Assert.Equal(-1f, root.transform.localScale.x);
        Assert.Equal(new[] { "hello" }, EngineHost.Played);
        Host.Run(1.4f);
        Assert.Equal("talk2", a[1].animation.lastAnimationName);
        Host.Run(0.2f);
        Assert.Equal("stand1", a[1].animation.lastAnimationName);
        Assert.Equal(1f, root.transform.localScale.x);
        Assert.Equal(old.dog_st, dog.GetRst().dog_st);
        Host.NoErrors();
    }

    [Fact]
    public void OperationTipMovesAndShowsItsArrows()
    {
        Host.Open("Game");
        GameObject root = Host.Root("OperationTip");
        OperationTip tip = root.AddComponent<OperationTip>();
        GameObject[] arrows = Enumerable.Range(0, 4).Select(i => Host.Object("arrow" + i, root.transform)).ToArray();
        foreach (GameObject arrow in arrows) arrow.SetActive(false);
        Host.Wake(root);
        EngineHost.Step();

        tip.ShowOperationTip(new Vector3(3, -1, 0), OperationTip.TipState.tone3);
        Assert.Equal(new Vector3(3, -1, 0), root.transform.position);
        Assert.Equal(new[] { false, false, true, false }, arrows.Select(x => x.activeSelf));
        tip.ShowOperationTip(Vector3.zero);
        Assert.Equal(new[] { true, false, true, false }, arrows.Select(x => x.activeSelf));
        tip.SetTipActiveFlase();
        Assert.All(arrows, x => Assert.False(x.activeSelf));
        Host.NoErrors();
    }
}
