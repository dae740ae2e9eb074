/*
 * Drives shared scene components frame by frame through Host and EngineHost and checks what each
 * one does. The components are audio, the quit hint, the camera, looping movers, dragging, screen
 * set-up, line drawing, weather particles, the two dog puppets and the operation tip. Each test
 * opens a scene, builds objects by hand, assigns the serialized fields the component needs, calls
 * Host.Wake and then advances time with Run, Step or RunUntil. EngineHost.Played records the name
 * of every clip started, and tests compare it to the order they expect. Most tests end with
 * Host.NoErrors.
 */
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
    /// <summary>
    /// Compares only x and y, each within the tolerance; the failure message shows the actual
    /// vector.
    /// </summary>
    static void Near(float x, float y, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True(Mathf.Abs(actual.x - x) <= tolerance && Mathf.Abs(actual.y - y) <= tolerance, "was " + actual);
    }

    static AudioManager OpenAudio()
    {
        Host.Open("Game");
        return AudioManager.GetInstance();
    }

    [Fact]
    public void AudioKeepsOneBgmAndReusesFinishedSounds()
    {
        AudioManager audio = OpenAudio();
        // Two BGM plays share one source, and two sounds add two more; their 0.5 s clips have
        // ended after 0.7 s, which leaves those sources disabled.
        foreach (string clip in new[] { "bgm", "bgm" }) audio.Play(AudioType.BGM, Host.Clip(clip, 10f));
        foreach (string clip in new[] { "s1", "s2" }) audio.Play(AudioType.sound, Host.Clip(clip, 0.5f));
        Host.Run(0.7f);
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        Assert.True(sources.Length == 3 && sources[0].isPlaying && sources[0].loop);
        Assert.False(sources[1].enabled || sources[2].enabled);

        // s3 takes the first finished source (index 1), and bgm2 replaces bgm on source 0, so the
        // count stays at three.
        audio.Play(AudioType.sound, Host.Clip("s3", 0.5f));
        audio.Play(AudioType.BGM, Host.Clip("bgm2", 10f));
        Assert.Equal(3, audio.GetComponents<AudioSource>().Length);
        Assert.True(sources[1].isPlaying && sources[1].clip.name == "s3" && sources[0].clip.name == "bgm2");
        Assert.Equal(new[] { "bgm", "s1", "s2", "s3", "bgm2" }, EngineHost.Played);
        Host.NoErrors();
    }

    [Fact]
    public void AudioClearAndRecyclingSkipOnlyTheBgmWhateverItsOrder()
    {
        AudioManager audio = OpenAudio();
        // The BGM comes last here, so it sits on source 2 and not 0; clearing and reuse must find
        // it by type, not by position.
        audio.Play(AudioType.sound, Host.Clip("sound", 0.5f));
        audio.Play(AudioType.Voice, Host.Clip("voice", 5f));
        audio.Play(AudioType.BGM, Host.Clip("bgm", 5f));
        AudioSource[] sources = audio.GetComponents<AudioSource>();
        Host.Run(0.7f);
        Assert.False(sources[0].enabled);
        // Clearing stops and disables the voice even though its 5 s clip is still playing, but
        // leaves the BGM running.
        audio.ClearAudioComponents();
        Assert.True(sources[2].enabled && sources[2].isPlaying);
        Assert.False(sources[1].enabled || sources[1].isPlaying);

        // The new sound and voice reuse sources 0 and 1 instead of adding a fourth.
        audio.Play(AudioType.sound, Host.Clip("again", 1f));
        audio.Play(AudioType.Voice, Host.Clip("again", 1f));
        Assert.Equal(3, audio.GetComponents<AudioSource>().Length);
        Assert.True(sources[0].isPlaying && sources[1].isPlaying);
        Host.NoErrors();
    }

    [Fact]
    public void AudioSequencePlaysClipsBackToBack()
    {
        AudioManager audio = OpenAudio();
        audio.StartCoroutine(audio.Play(AudioType.Voice, Host.Clip("a", 1f), Host.Clip("b", 0.5f), Host.Clip("c", 1f)));
        // Clips are 1, 0.5 and 1 s long, so b starts at 1.0 s and c at 1.5 s: at 0.9 s only a has
        // started, at 1.4 s b has, and at 1.6 s c has.
        Host.Run(0.9f);
        Assert.Equal(new[] { "a" }, EngineHost.Played);
        Host.Run(0.5f);
        Assert.Equal(new[] { "a", "b" }, EngineHost.Played);
        Host.Run(0.2f);
        Assert.Equal(new[] { "a", "b", "c" }, EngineHost.Played);
        Host.NoErrors();
    }

    static Image OpenQuit()
    {
        Host.Open("Game");
        GameObject root = Host.Root("GameQuit");
        GameQuit quit = root.AddComponent<GameQuit>();
        quit.imageTip = Host.Object("tip", root.transform, typeof(Image)).GetComponent<Image>();
        // The hint starts fully transparent, so a later alpha above zero can only come from an
        // Escape press.
        quit.imageTip.color = new Color(1, 1, 1, 0);
        Host.Wake(root);
        return quit.imageTip;
    }

    static void Escape() { EngineHost.KeyDown(KeyCode.Escape); EngineHost.Step(); }

    [Fact]
    public void QuitOnlyOnASecondEscapeWhileTheHintFades()
    {
        Image tip = OpenQuit();
        Escape();
        // A press shows the hint at full alpha; it is about half faded after 0.5 s and fully gone
        // by 1.1 s.
        Assert.True(tip.color.a > 0.95f);
        Host.Run(0.5f);
        Assert.InRange(tip.color.a, 0.4f, 0.6f);
        Host.Run(0.6f);
        Assert.Equal(0f, tip.color.a);
        // After the fade a press is a first one again.
        Escape();
        Assert.False(EngineHost.QuitRequested);
        Assert.True(tip.color.a > 0.95f);
        Escape();
        Assert.True(EngineHost.QuitRequested);
        Host.NoErrors();
    }

    [Fact]
    public void CameraFollowsItsLookPointWithinItsBounds()
    {
        Host.Open("Game");
        GameObject root = Host.Root("Main Camera");
        root.tag = "MainCamera";
        root.AddComponent<Camera>();
        // The camera starts at x 0 and z -10 while the look point is at x 1.5, with speed 3 and
        // bounds -1 and 2.
        root.transform.position = new Vector3(0, 0, -10);
        CameraMove move = root.AddComponent<CameraMove>();
        move.lookPoint = Host.Object("look").transform;
        move.lookPoint.position = new Vector3(1.5f, 0, 0);
        move.speed = 3;
        move.left = -1;
        move.right = 2;
        Host.Wake(root);

        Host.Run(0.25f);
        // After 0.25 s it is expected at about 0.75, roughly half the distance, within 0.06.
        Near(0.75f, 0, root.transform.position, 0.06f);
        foreach (float x in new[] { -6f, 6f })
        {
            Transform far = Host.Object("far").transform;
            far.position = new Vector3(x, 0, 0);
            move.SetLookAtPoint(far);
            Host.Run(3f);
            // Far look points at -6 and 6 are clamped, so the camera stops at the left bound -1
            // and the right bound 2.
            Near(x < 0 ? -1 : 2, 0, root.transform.position);
        }
        // With null the camera goes back to the first look point at 1.5, and z never leaves -10.
        move.SetLookAtPoint(null);
        Host.Run(1f);
        Near(1.5f, 0, root.transform.position);
        Assert.Equal(-10f, root.transform.position.z);
        Host.NoErrors();
    }

    [Fact]
    public void LoopMoveGoesBackAndForthOverItsRange()
    {
        Host.Open("Game");
        GameObject root = Host.Root("mover");
        LoopMoveSelf move = root.AddComponent<LoopMoveSelf>();
        root.transform.localPosition = new Vector3(1, 2, 0);
        move.moveSpeed = 1;
        move.range = 0.25f;
        move.direction = 1;
        Host.Wake(root);

        List<Vector3> seen = new List<Vector3>();
        // Records the position before each of 120 steps; x must stay between the start 1 and start
        // plus range 1.25, and y must never change.
        for (int frame = 0; frame < 120; frame++, EngineHost.Step()) seen.Add(root.transform.localPosition);
        Assert.Equal(1f, seen.Min(p => p.x), 4);
        Assert.Equal(1.25f, seen.Max(p => p.x), 4);
        Assert.All(seen, p => Assert.Equal(2f, p.y));
        Host.NoErrors();
    }

    [Fact]
    public void CloudTurnsOnceAtABoundWhenTheNextFrameIsShorter()
    {
        Host.Open("Game");
        GameObject root = Host.Root("cloud");
        CloudMove cloud = root.AddComponent<CloudMove>();
        cloud.FirstX = 0;
        cloud.SecondX = 1;
        cloud.speed = 1;
        // If each step moves speed times frame time, 0.9 goes to 1.1, then back by 0.05 twice to
        // 1.0; turning again at 1.05, still past the bound, would leave it at 1.1.
        root.transform.position = new Vector3(0.9f, 0, 0);
        Host.Wake(root);

        EngineHost.Step(0.2f);
        EngineHost.Step(0.05f);
        EngineHost.Step(0.05f);
        Assert.Equal(1f, root.transform.position.x, 4);
        Host.NoErrors();
    }

    [Fact]
    public void LoopRotationTurnsItsDirectionOnTenthFrames()
    {
        Host.Open("Game");
        GameObject root = Host.Root("spinner");
        LoopRoationSelf spin = root.AddComponent<LoopRoationSelf>();
        Host.Wake(root);
        // Lines up on a frame whose count ends in 1, so the tenth-frame turn comes at a known
        // step.
        Host.RunUntil(() => Time.frameCount % 10 == 1);
        Quaternion start = root.transform.rotation;

        spin.SetCurDirect(LoopRoationSelf.r_direct.forward);
        Host.Run(8 / 60f);
        // Eight steps of -3 degrees give -24; the next step's -21 shows the direction has flipped.
        Assert.True(root.transform.rotation == Quaternion.Euler(0, 0, -24) * start);
        EngineHost.Step();
        Assert.True(root.transform.rotation == Quaternion.Euler(0, 0, -21) * start);
        spin.SetCurDirect(LoopRoationSelf.r_direct.Zero);
        Host.Run(15 / 60f);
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
        // A frame after waking, the object has gained a BoxCollider2D to take mouse hits.
        EngineHost.Step();
        Assert.NotNull(root.GetComponent<BoxCollider2D>());

        // Pressing at (0.2, 0.1) keeps that offset from the object while dragging: the last
        // pointer at (-0.8, 1.6) puts the object at (-1, 1.5), with z kept at 0.
        EngineHost.MouseDown(new Vector3(0.2f, 0.1f, 0));
        Host.Run(2 / 60f);
        foreach (Vector3 p in new[] { new Vector3(1.2f, 0.6f, 0), new Vector3(-0.8f, 1.6f, 0) })
        {
            EngineHost.MouseMove(p);
            EngineHost.Step();
        }
        EngineHost.MouseUp();
        EngineHost.Step();
        Near(-1, 1.5f, root.transform.position);
        Assert.Equal(0f, root.transform.position.z);
        Host.NoErrors();
    }

    static void OpenSmartScale(NetworkReachability network)
    {
        Host.Open("Game");
        EngineHost.InternetReachability = network;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Host.Camera();
        GameObject root = Host.Root("SmartScale");
        AudioSource nowifi = root.AddComponent<AudioSource>();
        nowifi.playOnAwake = false;
        // The clip on the component's own AudioSource is what plays when there is no network.
        nowifi.clip = Host.Clip("nowifi", 2f);
        root.AddComponent<SmartScale>();
        Host.Wake(root);
        EngineHost.Step();
    }

    [Fact]
    public void SmartScaleSetsTheCameraAndWarnsWithoutNetwork()
    {
        OpenSmartScale(NetworkReachability.NotReachable);
        // With no network the camera gets orthographic size 3.6, the screen is set never to sleep,
        // and the nowifi clip plays once.
        Assert.Equal(3.6f, Camera.main.orthographicSize, 4);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(new[] { "nowifi" }, EngineHost.Played);

        // Reopening starts a fresh Played list, so the empty list shows no warning over a local
        // network.
        OpenSmartScale(NetworkReachability.ReachableViaLocalAreaNetwork);
        Assert.Empty(EngineHost.Played);
        Host.NoErrors();
    }

    static IEnumerable<Vector3> Points(Line line)
    {
        LineRenderer r = line.GetComponent<LineRenderer>();
        // Reads the LineRenderer's positions in index order.
        return Enumerable.Range(0, r.positionCount).Select(r.GetPosition);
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
        Transform[] path = points.Select(p => { Transform t = Host.Object("point").transform; t.position = p; return t; }).ToArray();
        Host.Wake(root);

        // Split indices 2 and 4 end lines at points 2 and 4, which gives points 0 to 2 and then
        // points 3 to 4; the last argument becomes the renderer's sorting order.
        brush.StartCoroutine(brush.DrowLineAI(path, new[] { 2, 4 }, 0.04f, true, 5));
        // Reads the private CurLines list, which holds the lines drawn so far.
        List<Line> lines = Host.Field<List<Line>>(brush, "CurLines");
        Host.RunUntil(() => root.transform.position == points[4], 2f);
        Host.Run(0.1f);
        Line[] drawn = lines.ToArray();
        Assert.Equal(2, drawn.Length);
        Assert.Equal(points.Take(3), Points(drawn[0]));
        Assert.Equal(points.Skip(3), Points(drawn[1]));
        LineRenderer r = drawn[1].GetComponent<LineRenderer>();
        Assert.True(r.startWidth == 0.4f && r.sortingOrder == 5 && r.material.name == "Sprites/Default");
        Host.Run(0.5f);
        // With the fourth argument true, the lines are destroyed and the list emptied after the
        // drawing ends.
        Assert.True(lines.Count == 0 && drawn[0] == null && drawn[1] == null);

        // With false the single line is kept, so its two points can still be read a second later.
        brush.StartCoroutine(brush.DrowLineAI(path.Take(2).ToArray(), new[] { 1 }, 0.04f, false));
        Host.Run(1f);
        Assert.Equal(points.Take(2), Points(lines.Single()));
        Host.NoErrors();
    }

    static T Weather<T>(string name, bool sound) where T : ParticleBase
    {
        GameObject root = Host.Root(name);
        // Each particle gets a 2 s duration and no play on awake, so only Play starts it; the
        // looping sound is optional.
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
            Assert.True(weather.GetComponent<ParticleSystem>().isPlaying);
            // The sound plays for the particle's 2 s duration: still on at 1.9 s, off by 2.1 s.
            Host.Run(1.9f);
            Assert.True(audio.isPlaying);
            Host.Run(0.2f);
            Assert.False(audio.isPlaying);
            // Stop ends both the effect and the sound of a play that has just begun.
            weather.StartCoroutine(weather.Play());
            weather.Stop();
            Assert.False(weather.GetComponent<ParticleSystem>().isPlaying || audio.isPlaying);
        }
        sun.StartCoroutine(sun.Play());
        Assert.True(sun.GetComponent<ParticleSystem>().isPlaying);
        sun.Stop();
        Assert.False(sun.GetComponent<ParticleSystem>().isPlaying);
        // Each Play starts the clip again, including the one stopped at once, so rain and thunder
        // are each logged twice; the silent sun logs nothing.
        Assert.Equal(new[] { "rain", "rain", "thunder", "thunder" }, EngineHost.Played);
        Host.NoErrors();
    }

    // The five armature children, put in the dog's DogArmature_* fields.
    static UnityArmatureComponent[] Armatures(MonoBehaviour dog)
    {
        // The array order matches the names, so index 3 is the z armature and index 1 the b
        // armature.
        return new[] { "4fen3", "b", "c", "z", "cRun" }.Select(n =>
        {
            UnityArmatureComponent a = Host.Object(n, dog.transform, typeof(UnityArmatureComponent)).GetComponent<UnityArmatureComponent>();
            dog.GetType().GetField("DogArmature_" + n).SetValue(dog, a);
            return a;
        }).ToArray();
    }

    static bool[] Active(IEnumerable<Component> parts) { return parts.Select(x => x.gameObject.activeSelf).ToArray(); }

    [Fact]
    public void DogShowsTheArmatureOfItsStateFacesItAndPlaysItsClip()
    {
        Host.Open("Game");
        GameObject root = Host.Root("Dog");
        Dog dog = root.AddComponent<Dog>();
        UnityArmatureComponent[] a = Armatures(dog);
        dog.orderInLayer = 7;
        Host.Wake(root);
        // On waking, the dog passes orderInLayer to every armature's sorting order.
        Assert.All(a, x => Assert.Equal(7, x.sortingOrder));

        dog.PlayAnimation(new Dog.DogState(Dog.D_Type.type_z, Dog.d_st.HappyHand_z, Dog.Direct.left));
        // A type_z state shows only the z armature; facing left flips x scale to -1, and its clip
        // 08_1 plays.
        Assert.Equal(new[] { false, false, false, true, false }, Active(a));
        Assert.Equal(-1f, root.transform.localScale.x);
        Assert.Equal("08_1", a[3].animation.lastAnimationName);

        // A state of another armature's group shows the armature but plays nothing.
        dog.PlayAnimation(new Dog.DogState(Dog.D_Type.type_c, Dog.d_st.Walk_b));
        // Without a direction the dog faces right with scale 1; the type_c armature is shown, but
        // a Walk_b state starts no animation on it.
        Assert.Equal(new[] { false, false, true, false, false }, Active(a));
        Assert.Equal(1f, root.transform.localScale.x);
        Assert.Null(a[2].animation.lastAnimationName);
        Host.NoErrors();
    }

    [Fact]
    public void DogUguiTalksThenReturnsToItsOldState()
    {
        Host.Open("Game");
        GameObject root = Host.Root("DogUGUI");
        DogUGUI dog = root.AddComponent<DogUGUI>();
        UnityArmatureComponent[] a = Armatures(dog);
        Host.Wake(root);
        DogUGUI.DogState old = new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Stand1_b);
        // Talk shows the b armature, faces left and plays the voice clip at once.
        dog.StartCoroutine(dog.Talk(new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Talk2_b, DogUGUI.Direct.left), old, Host.Clip("hello", 1.5f)));
        Assert.Equal(new[] { false, true, false, false, false }, Active(a));
        Assert.Equal(-1f, root.transform.localScale.x);
        Assert.Equal(new[] { "hello" }, EngineHost.Played);
        // The talk animation lasts the 1.5 s clip; afterwards the old Stand1_b state and its
        // default right facing come back.
        Host.Run(1.4f);
        Assert.Equal("talk2", a[1].animation.lastAnimationName);
        Host.Run(0.2f);
        Assert.Equal("stand1", a[1].animation.lastAnimationName);
        Assert.Equal(1f, root.transform.localScale.x);
        Host.NoErrors();
    }

    [Fact]
    public void OperationTipMovesAndShowsItsArrows()
    {
        Host.Open("Game");
        GameObject root = Host.Root("OperationTip");
        OperationTip tip = root.AddComponent<OperationTip>();
        Transform[] arrows = Enumerable.Range(0, 4).Select(i => Host.Object("arrow", root.transform).transform).ToArray();
        foreach (Transform arrow in arrows) arrow.gameObject.SetActive(false);
        Host.Wake(root);
        EngineHost.Step();

        // The tip moves to the given point, and tone3 shows the third arrow.
        tip.ShowOperationTip(new Vector3(3, -1, 0), OperationTip.TipState.tone3);
        Near(3, -1, root.transform.position);
        Assert.Equal(new[] { false, false, true, false }, Active(arrows));
        // With no state given, the first arrow is shown as well, and the earlier arrow stays on.
        tip.ShowOperationTip(Vector3.zero);
        Assert.Equal(new[] { true, false, true, false }, Active(arrows));
        tip.SetTipActiveFlase();
        // SetTipActiveFlase hides all four arrows.
        Assert.Equal(new bool[4], Active(arrows));
        Host.NoErrors();
    }
}
