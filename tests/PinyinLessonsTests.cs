/*
 * Builds each pinyin lesson scene by hand and drives it on the test host. Each Open method creates
 * the camera, buttons, prefabs and rows of points one screen apart, wires them into the lesson
 * component, and wakes the root only after every field is set. Tests then move time forward and
 * tap or swipe. They wait on the lesson's private b_wait flag and pick answers from Heard, which
 * filters EngineHost.Played down to the clips made through Voice. The full-run tests end in
 * Finish, which checks the crystal reward, the saved progress and the next scene.
 */
using System.Collections.Generic;
using System.Linq;
using BranoNex;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using WelvoNix;
using Xunit;
using Object = UnityEngine.Object;

// The four pinyin lessons, built as their scenes load and answered as a child would: by what was spoken.
public class PinyinLessonsTests
{
    GameObject root, cam;
    ButtonBack back;
    ButtonSkip skip;
    ButtonVoice voice;
    /// <summary>
    /// Names of every answer voice made through Voice. Heard and the Played filters use it to set
    /// aside clicks, dog lines and effect sounds.
    /// </summary>
    readonly HashSet<string> voices = new HashSet<string>();

    void Open(string scene)
    {
        Host.Open(scene);
        cam = Host.Camera();
        root = Host.Root(scene);
        Host.Object("RayCast", root.transform, typeof(RayCast));
        back = Host.Object("ButtonBack", root.transform, typeof(Image), typeof(Button), typeof(ButtonBack)).GetComponent<ButtonBack>();
        // Every lesson gets the same frame: Back leads to ClassRoom, plus Skip and Voice buttons.
        back.BackSceneName = "ClassRoom";
        skip = Host.Object("ButtonSkip", root.transform, typeof(Image), typeof(Button), typeof(Animator), typeof(ButtonSkip)).GetComponent<ButtonSkip>();
        // Skip starts with its image and animator off, so a test can check whether the lesson
        // turns the image on.
        skip.GetComponent<Image>().enabled = false;
        skip.GetComponent<Animator>().enabled = false;
        voice = Host.Object("ButtonVoice", root.transform, typeof(Image), typeof(Button), typeof(ButtonVoice)).GetComponent<ButtonVoice>();
    }

    AudioClip Voice(string name)
    {
        voices.Add(name);
        // Registers the name before making a 0.5-second clip, so Heard can recognise it when it
        // plays.
        return Host.Clip(name, 0.5f);
    }

    // A final as its prefab holds it: letter and tone marks, a voice per tone, its box off until a lesson turns it on.
    GameObject Final(string name)
    {
        GameObject f = Host.Prefab(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Finals));
        f.GetComponent<BoxCollider2D>().enabled = false;
        Finals final = f.GetComponent<Finals>();
        final.curname = name;
        final.Curletter = Host.Object("letter", f.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        final.CurTone = Host.Object("tone", f.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        final.CurTone.gameObject.SetActive(false);
        // Four tone sprites and four voices named name + 0..3. MonkeyMountain prompts with the
        // tone-0 voice, which Climb relies on.
        final.ToneSprites = Enumerable.Range(0, 4).Select(i => Host.Sprite("tone" + i)).ToArray();
        final.CurToneVoice = Enumerable.Range(0, 4).Select(i => Voice(name + i)).ToArray();
        final.letterPoints = new Sprite[0];
        return f;
    }

    GameObject Initial(string name)
    {
        GameObject i = Host.Prefab(name, typeof(SpriteRenderer), typeof(Initials));
        i.GetComponent<Initials>().curname = name;
        i.GetComponent<Initials>().CurToneVoice = Voice(name);
        return i;
    }

    static GameObject Item<T>(string name) where T : ResItemBase
    {
        GameObject r = Host.Prefab(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(T));
        Host.Object("bubble", r.transform);
        ResItemBase item = r.GetComponent<T>();
        item.curletter = Host.Object("curletter", r.transform).transform;
        // Each item gets a bubble child and a curletter child, with scales 1 and 0.8.
        item.curScale2 = 1f;
        item.curScale3 = 0.8f;
        return r;
    }

    Transform[] Panel(string[] names)
    {
        Transform panel = Host.Object("panel", root.transform).transform;
        return names.Select((n, i) =>
        {
            GameObject tile = Host.Object(n, panel, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
            // Tiles sit at x = -3, 0, 3 and so on, at y 3. Their animators start off so a test can
            // see which tile the lesson turns on.
            tile.transform.position = new Vector3(3 * i - 3, 3, 0);
            tile.GetComponent<Animator>().enabled = false;
            return tile.transform;
        }).ToArray();
    }

    // One point per round, a screen (12.7) apart.
    Transform[] Points(string name, float x, float y)
    {
        // Ten points at x = 12.7·i + x. For example, the L row (x -5) has round 3 at 33.1.
        return Enumerable.Range(0, 10).Select(i =>
        {
            Transform t = Host.Object(name + i, root.transform).transform;
            t.position = new Vector3(12.7f * i + x, y, 0);
            return t;
        }).ToArray();
    }

    ParticleSystem Particle(string name) { return Host.Object(name, root.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>(); }

    /// <summary>
    /// Reads the lesson's private b_wait field by name.
    /// </summary>
    static bool Waiting(object lesson) { return Host.Field<bool>(lesson, "b_wait"); }

    /// <summary>
    /// Last throws if no answer voice has played yet, so call this only after the lesson has
    /// spoken.
    /// </summary>
    string Heard() { return EngineHost.Played.Last(voices.Contains); }

    static CCPermanentData Saved()
    {
        // LoadPermanentData runs before PermanentData is read, so the checks see the data as
        // reloaded.
        SaveManager.GetInstance().LoadPermanentData();
        return SaveManager.GetInstance().PermanentData;
    }

    // The reward: Back is dead while the crystal shows; its tap saves the lesson and the crystal, then the next scene loads.
    void Finish(object lesson, string scene, string next)
    {
        Host.RunUntil(() => Object.FindObjectOfType<CurCryStal>() != null);
        // Back is clicked while the crystal shows; after 1.2 seconds the scene must not have
        // changed.
        EngineHost.Click(back.GetComponent<Button>());
        Host.Run(1.2f);
        Assert.Equal(scene, Host.Scene);
        // The crystal is tapped only once the lesson is waiting again.
        Host.RunUntil(() => Waiting(lesson));
        EngineHost.Tap(Object.FindObjectOfType<CurCryStal>().transform.position);
        // Allows up to 5 seconds for the next scene to load.
        Host.RunUntil(() => Host.Scene == next, 5f);
        CCPermanentData data = Saved();
        // The scene's LevelLock entry is true and exactly one crystal is counted.
        Assert.True(data.LevelLock[scene]);
        Assert.Equal(1, data.iAllcrystal);
        Host.NoErrors();
    }

    // ---- LearnFinals and LearnInitials

    LearnFinals OpenFinals()
    {
        Open("LearnFinals");
        LearnFinals l = root.AddComponent<LearnFinals>();
        l.buttonBack = back;
        l.buttonSkip = skip;
        l.CurcrystalPrefab = Host.Crystal();
        l.mask = Host.Object("mask", root.transform);
        l.mask.SetActive(false);
        // Two item prefabs and two finals, a and ang; every field is set before Host.Wake.
        l.ResItems = new[] { Item<ResItem1>("ResItem1"), Item<ResItem4>("ResItem4") };
        string[] names = { "a", "ang" };
        l.Finals = names.Select(Final).ToArray();
        l.Panelfinals = Panel(names);
        l.hintpoint = Host.Object("hintpoint", root.transform);
        l.hintpoint.SetActive(false);
        l.Clickparticle = Particle("click");
        l.clickaudio = Host.Clip("click", 0.1f);
        l.dogVoice20 = Host.Clip("dogVoice20");
        l.dogVoice28 = Host.Clip("dogVoice28");
        Host.Wake(root);
        return l;
    }

    LearnInitials OpenInitials()
    {
        Open("LearnInitials");
        LearnInitials l = root.AddComponent<LearnInitials>();
        l.buttonBack = back;
        l.buttonSkip = skip;
        l.CurcrystalPrefab = Host.Crystal();
        l.mask = Host.Object("mask", root.transform);
        l.mask.SetActive(false);
        l.ResItems = new[] { Item<ResItem1>("ResItem1"), Item<ResItem4>("ResItem4") };
        string[] names = { "b", "zh" };
        l.Initals = names.Select(Initial).ToArray();
        l.PanelInitals = Panel(names);
        l.hintpoint = Host.Object("hintpoint", root.transform);
        l.hintpoint.SetActive(false);
        l.Clickparticle = Particle("click");
        l.clickaudio = Host.Clip("click", 0.1f);
        l.dogVoice19 = Host.Clip("dogVoice19");
        l.dogVoice28 = Host.Clip("dogVoice28");
        Host.Wake(root);
        return l;
    }

    // Taps the hinted tile, lets its items drop in, taps each item left to right.
    static void LearnTile(object lesson, GameObject hint, Transform tile, float[] itemsX)
    {
        // The hint must be showing and the lesson waiting, and the hint must sit on the tile that
        // is about to be tapped.
        Host.RunUntil(() => hint.activeSelf && Waiting(lesson));
        Assert.Equal(tile.position, hint.transform.position);
        EngineHost.Tap(tile.position);
        // Two seconds lets the items drop into place before they are tapped at y -0.8.
        Host.Run(2f);
        foreach (float x in itemsX) EngineHost.Tap(new Vector3(x, -0.8f, 0));
    }

    /// <summary>
    /// One item x per tone, from left to right.
    /// </summary>
    static readonly float[] FourItems = { -4f, -1.5f, 1.5f, 4f };

    [Fact]
    public void FinalsLessonLearnsEachTileByItsFourTonesThenSavesAndLoadsInitials()
    {
        // A static keeps its value across tests, so b_first is set explicitly before the scene
        // wakes.
        Host.SetStatic(typeof(LearnFinals), "b_first", true);
        LearnFinals l = OpenFinals();
        Host.Run(0.05f);
        // After a short moment, only the first tile's animator is running.
        Assert.True(l.Panelfinals[0].GetComponent<Animator>().enabled);
        Assert.False(l.Panelfinals[1].GetComponent<Animator>().enabled);

        LearnTile(l, l.hintpoint, l.Panelfinals[0], FourItems);
        // The mask is on while the tone voices play. It is off again once the hint returns, and by
        // then all four tones have played in order.
        Assert.True(l.mask.activeSelf);
        Host.RunUntil(() => l.hintpoint.activeSelf);
        Assert.Equal(new[] { "a0", "a1", "a2", "a3" }, EngineHost.Played.Where(voices.Contains));
        Assert.False(l.mask.activeSelf);
        // A learned tile's red channel is set to 108/255.
        Assert.Equal(108 / 255f, l.Panelfinals[0].GetComponent<SpriteRenderer>().color.r, 4);
        // LevelLock is not set in this test, so Skip stays hidden; the next test sets it.
        Assert.False(skip.GetComponent<Image>().enabled);

        LearnTile(l, l.hintpoint, l.Panelfinals[1], FourItems);
        Finish(l, "LearnFinals", "LearnInitials");
        // The ang tones follow the four tones of a.
        Assert.Equal(new[] { "ang0", "ang1", "ang2", "ang3" }, EngineHost.Played.Where(voices.Contains).Skip(4));
        Assert.Contains("dogVoice28", EngineHost.Played);
    }

    [Fact]
    public void FinalsSkipShowsAfterTheFirstRoundWhenDoneBefore()
    {
        LearnFinals l = OpenFinals();
        // Marks the lesson as done before play starts. Skip must stay hidden during round one and
        // appear when the hint comes back.
        SaveManager.GetInstance().PermanentData.LevelLock["LearnFinals"] = true;
        LearnTile(l, l.hintpoint, l.Panelfinals[0], FourItems);
        Assert.False(skip.GetComponent<Image>().enabled);
        Host.RunUntil(() => l.hintpoint.activeSelf);
        Assert.True(skip.GetComponent<Image>().enabled);
        EngineHost.Click(skip.GetComponent<Button>());
        // One step after the click, LearnInitials has loaded.
        EngineHost.Step();
        Assert.Equal("LearnInitials", Host.Scene);
        Host.NoErrors();
    }

    [Fact]
    public void InitialsLessonLearnsEachTileByItsItemThenSavesAndLoadsMonkeyMountain()
    {
        LearnInitials l = OpenInitials();
        // Each initial tile has a single item at x 0, and each initial voice plays once.
        LearnTile(l, l.hintpoint, l.PanelInitals[0], new[] { 0f });
        Host.RunUntil(() => l.hintpoint.activeSelf);
        Assert.False(l.mask.activeSelf);
        Assert.Equal(108 / 255f, l.PanelInitals[0].GetComponent<SpriteRenderer>().color.r, 4);
        LearnTile(l, l.hintpoint, l.PanelInitals[1], new[] { 0f });
        Finish(l, "LearnInitials", "MonkeyMountain");
        Assert.Equal(new[] { "b", "zh" }, EngineHost.Played.Where(voices.Contains));
    }

    // ---- MonkeyMountain

    MonkeyMountain OpenMountain()
    {
        Open("MonkeyMountain");
        MonkeyMountain m = root.AddComponent<MonkeyMountain>();
        m.buttonBack = back;
        m.buttonSkip = skip;
        m.buttonVoice = voice;
        m.CurcrystalPrefab = Host.Crystal();
        m.m_camera = cam;
        m.BackGround = Host.Object("BackGround", root.transform);
        // Ten backgrounds, with only the first two active; the full run checks that the far end
        // has been switched on.
        for (int i = 0; i < 10; i++) Host.Object("bg" + i, m.BackGround.transform).SetActive(i < 2);
        m.Monkey = Host.Object("Monkey", root.transform);
        Host.Object("armature", m.Monkey.transform, typeof(UnityArmatureComponent));
        m.Monkey.transform.position = new Vector3(-8, -1, 0);
        m.MonkeySpeed = 6f;
        m.PosLs = Points("L", -5, -1);
        m.PosCs = Points("C", 0, -1);
        m.PosRs = Points("R", 5, -1);
        m.PosFalls = Points("F", 0, -4);
        m.FinalPrefabs = new[] { "a", "o", "e", "ai" }.Select(Final).ToArray();
        // Three stones with starting positions at y 2.5, 0 and -2.5.
        m.stoneOptions = new[] { 2.5f, 0f, -2.5f }.Select((y, i) =>
        {
            StoneOptions stone = Host.Object("stone" + i, root.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(StoneOptions)).GetComponent<StoneOptions>();
            stone.creatpos = Host.Object("creatpos", stone.transform).transform;
            stone.firstPoss = new Vector3(0, y, 0);
            return stone;
        }).ToArray();
        m.Clickparticle = Particle("click");
        m.rightparitcle = Particle("right");
        m.errorparticle = Particle("error");
        m.clickaudio = Host.Clip("click", 0.1f);
        m.rightaudio1 = Host.Clip("right1");
        m.rightaudio2 = Host.Clip("right2");
        m.erroraudio1 = Host.Clip("error1");
        m.erroraudio2 = Host.Clip("error2");
        m.Cem_jumpDown = Host.Clip("jumpDown");
        m.stoneDownMove = Host.Clip("stoneDown");
        foreach (string v in new[] { "dogVoice29", "dogVoice31", "dogVoice19", "dogVoice20" })
            typeof(MonkeyMountain).GetField(v).SetValue(m, Host.Clip(v));
        Host.Wake(root);
        return m;
    }

    // Taps the stone whose final was spoken (or another), then its tone that was spoken (or another).
    void Climb(MonkeyMountain m, bool rightStone = true, bool rightTone = true)
    {
        Host.RunUntil(() => Waiting(m));
        // The stone prompt is the final's tone-0 voice, so trimming '0' gives the final's name, as
        // in "ai0" becoming "ai".
        string final = Heard().TrimEnd('0');
        StoneOptions stone = m.stoneOptions.First(s => (s.CurPyName == final) == rightStone);
        EngineHost.Tap(stone.transform.position);
        // A wrong stone ends the attempt before any tones are offered.
        if (!rightStone) return;
        Host.RunUntil(() => Waiting(m));
        string tone = Heard();
        // The tone choices are the first four children of the stone's creatpos. Each is compared
        // by name with the tone voice just heard.
        Transform pick = Enumerable.Range(0, 4).Select(i => stone.creatpos.GetChild(i)).First(t => (t.name == tone) == rightTone);
        EngineHost.Tap(pick.position);
    }

    void AssertMountainRound(MonkeyMountain m, int round)
    {
        Host.RunUntil(() => Waiting(m));
        // Round n puts the camera at 12.7·n and every stone 4.22 beyond it. For example, round 3
        // gives 38.1 and 42.32.
        Assert.Equal(12.7f * round, cam.transform.position.x, 3);
        Assert.All(m.stoneOptions, s => Assert.Equal(12.7f * round + 4.22f, s.transform.position.x, 3));
    }

    [Fact]
    public void MountainTenRoundsOfStoneAndToneThenSavesAndLoadsMonkeyRive()
    {
        MonkeyMountain m = OpenMountain();
        for (int round = 0; round < 10; round++)
        {
            AssertMountainRound(m, round);
            Climb(m);
        }
        // After ten rounds the monkey must reach the last right point; the wait allows 10 seconds.
        Host.RunUntil(() => m.Monkey.transform.position == m.PosRs[9].position, 10f);
        // The last background is on and background 7 is off.
        Assert.True(m.BackGround.transform.GetChild(9).gameObject.activeSelf);
        Assert.False(m.BackGround.transform.GetChild(7).gameObject.activeSelf);
        Finish(m, "MonkeyMountain", "MonkeyRive");
        Assert.DoesNotContain("error1", EngineHost.Played);
    }

    [Fact]
    public void MountainWrongStonesRedrawTheRoundWithMissSoundsByCount()
    {
        MonkeyMountain m = OpenMountain();
        for (int miss = 0; miss < 4; miss++)
        {
            Climb(m, rightStone: false);
            AssertMountainRound(m, 0);
        }
        // Four misses leave only three error clips: error1, then error2 twice.
        Assert.Equal(new[] { "error1", "error2", "error2" }, EngineHost.Played.Where(c => c.StartsWith("error")));
        Climb(m);
        AssertMountainRound(m, 1);
        Host.NoErrors();
    }

    [Fact]
    public void MountainWrongToneDropsTheMonkeyAndRedrawsTheRound()
    {
        MonkeyMountain m = OpenMountain();
        Climb(m, rightTone: false);
        // Waits until the monkey has fallen to y -8, allowing a small float tolerance.
        Host.RunUntil(() => m.Monkey.transform.position.y <= -8f + 1e-4f);
        AssertMountainRound(m, 0);
        // After the fall the round is drawn again and the monkey is back on its left point.
        Assert.Equal(m.PosLs[0].position, m.Monkey.transform.position);
        Assert.Equal("error1", EngineHost.Played.Last(c => c.StartsWith("error")));
        Climb(m);
        AssertMountainRound(m, 1);
        // A falling stone tapped while the tones wait is no tone: the monkey falls, it does not cross.
        Host.RunUntil(() => Waiting(m));
        StoneOptions stone = m.stoneOptions.First(s => s.CurPyName == Heard().TrimEnd('0'));
        EngineHost.Tap(stone.transform.position);
        Host.RunUntil(() => Waiting(m));
        // Taps another active stone while the tones are waiting, instead of a tone.
        EngineHost.Tap(m.stoneOptions.First(s => s != stone && s.gameObject.activeSelf).transform.position);
        Host.RunUntil(() => m.Monkey.transform.position.y <= -8f + 1e-4f);
        AssertMountainRound(m, 1);
        Host.NoErrors();
    }

    // ---- MonkeyRive

    MonkeyRive OpenRive()
    {
        Open("MonkeyRive");
        MonkeyRive r = root.AddComponent<MonkeyRive>();
        r.buttonBack = back;
        r.buttonSkip = skip;
        r.buttonVoice = voice;
        r.CurcrystalPrefab = Host.Crystal();
        r.m_camera = cam;
        // Ten background points, with only the first two active.
        r.bg = Points("bg", 0, 0).Select(t => t.gameObject).ToArray();
        for (int i = 2; i < 10; i++) r.bg[i].SetActive(false);
        r.Standpoints = Points("S", -4, -1);
        r.StandpointEnd = Host.Object("end", root.transform).transform;
        // The end stand point is at 12.7·9 + 5 = 119.3.
        r.StandpointEnd.position = new Vector3(12.7f * 9 + 5, -1, 0);
        r.Handpoints1 = Points("H1", -3, 2);
        r.Handpoints2 = Points("H2", 0, 2);
        r.Handpoints3 = Points("H3", 3, 2);
        // Each hand point gets its own animator, used as the rattan animator for that round.
        r.rattanAnimators1 = r.Handpoints1.Select(t => t.gameObject.AddComponent<Animator>()).ToArray();
        r.rattanAnimators2 = r.Handpoints2.Select(t => t.gameObject.AddComponent<Animator>()).ToArray();
        r.rattanAnimators3 = r.Handpoints3.Select(t => t.gameObject.AddComponent<Animator>()).ToArray();
        r.LeafPoss = Points("leaves", 0, -2.5f);
        // Each round has three leaf slots at local x -3, 0 and 3, with their animators off until
        // the lesson uses them.
        foreach (Transform p in r.LeafPoss)
            for (int k = 0; k < 3; k++)
            {
                GameObject slot = Host.Object("slot" + k, p, typeof(Animator));
                slot.transform.localPosition = new Vector3(3 * k - 3, 0, 0);
                slot.GetComponent<Animator>().enabled = false;
            }
        r.initialprefabs = new[] { "b", "p", "m", "f", "zh", "ch" }.Select(Initial).ToArray();
        r.leafPrefab = Host.Prefab("leaf", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(leaf));
        r.leafPrefab.GetComponent<leaf>().creatpos = Host.Object("creatpos", r.leafPrefab.transform).transform;

        Monkey2 monkey = Host.Object("Monkey", root.transform, typeof(Monkey2)).GetComponent<Monkey2>();
        monkey.curArmature = Host.Object("armature", monkey.transform, typeof(UnityArmatureComponent)).GetComponent<UnityArmatureComponent>();
        monkey.Hand = Host.Object("Hand", monkey.transform);
        monkey.rattan1 = Host.Object("rattan", monkey.transform);
        monkey.Hand.SetActive(false);
        monkey.rattan1.SetActive(false);
        monkey.waterparticle = Particle("water");
        monkey.wateraudio = Host.Clip("water");
        // The monkey starts on the first stand point, and the camera follows it up to x 114.3.
        monkey.transform.position = r.Standpoints[0].position;
        r.monkey = monkey;
        r.cameraMove = cam.AddComponent<CameraMove>();
        r.cameraMove.lookPoint = monkey.transform;
        r.cameraMove.speed = 6f;
        r.cameraMove.right = 12.7f * 9;

        r.operation_tip = Host.Object("tip", root.transform);
        r.operation_tip.SetActive(false);
        r.Clickparticle = Particle("click");
        r.rightparticle = Particle("right");
        r.errorparticle = Particle("error");
        r.clickaudio = Host.Clip("click", 0.1f);
        r.rightaudio = Host.Clip("right");
        r.erroraudio1 = Host.Clip("error1");
        r.erroraudio2 = Host.Clip("error2");
        foreach (string v in new[] { "dogVoice30", "dogVoice32", "dogVoice19", "dogVoice20" })
            typeof(MonkeyRive).GetField(v).SetValue(r, Host.Clip(v));
        Host.Wake(root);
        return r;
    }

    // Taps the leaf whose initial was spoken (or another).
    void PickLeaf(MonkeyRive r, int round, bool right = true)
    {
        Host.RunUntil(() => Waiting(r));
        string heard = Heard();
        // The leaf is the first child of each slot. It is chosen by whether its Curname matches
        // the initial just heard.
        Transform pick = Enumerable.Range(0, 3).Select(i => r.LeafPoss[round].GetChild(i).GetChild(0))
            .First(t => (t.GetComponent<leaf>().Curname == heard) == right);
        EngineHost.Tap(pick.position);
    }

    // A drag of the given world units to the right, pressed at height y left of the view's centre.
    void Swipe(float units, float y = 0.5f)
    {
        // Pressed 2 units left of the camera's x, held for 0.1 seconds, then dragged and released;
        // the final step lets the release be handled.
        float x = cam.transform.position.x - 2f;
        EngineHost.MouseDown(new Vector3(x, y, 0));
        Host.Run(0.1f);
        EngineHost.MouseMove(new Vector3(x + units, y, 0));
        EngineHost.MouseUp();
        EngineHost.Step();
    }

    [Fact]
    public void RiverTenRoundsOfLeafAndSwipesThenSavesAndLoadsClassRoom()
    {
        MonkeyRive r = OpenRive();
        for (int round = 0; round < 10; round++)
        {
            PickLeaf(r, round);
            // A right leaf hangs the monkey on the middle rattan. One swipe sends it to the third
            // rattan, and after 1.1 seconds another swipe sends it to the next round's first
            // rattan.
            Host.RunUntil(() => Waiting(r) && r.monkey.transform.parent == r.Handpoints2[round]);
            Swipe(4f);
            Host.RunUntil(() => r.monkey.transform.parent == r.Handpoints3[round]);
            // The last round gets no second swipe.
            if (round == 9) break;
            Host.Run(1.1f);
            Swipe(4f);
            Host.RunUntil(() => r.monkey.transform.parent == r.Handpoints1[round + 1]);
        }
        // Waits for the stand animation, which means the monkey has reached the end point.
        Host.RunUntil(() => r.monkey.curArmature.animation.lastAnimationName == "stand", 10f);
        Assert.Equal(r.StandpointEnd.position, r.monkey.transform.position);
        Assert.True(r.bg[9].activeSelf);
        Assert.False(r.bg[7].activeSelf);
        Finish(r, "MonkeyRive", "ClassRoom");
        Assert.DoesNotContain("error1", EngineHost.Played);
    }

    [Fact]
    public void RiverWrongLeafDropsTheMonkeyAndRedrawsTheRound()
    {
        MonkeyRive r = OpenRive();
        PickLeaf(r, 0, right: false);
        Host.RunUntil(() => r.monkey.transform.position.y <= -8f + 1e-4f);
        Host.RunUntil(() => Waiting(r));
        Assert.Equal("error1", EngineHost.Played.Last(c => c.StartsWith("error")));
        // After a wrong leaf, round 0's first slot receives the show trigger, and the monkey
        // returns to its stand point's x.
        Assert.Contains("show", EngineHost.Triggers(r.LeafPoss[0].GetChild(0).GetComponent<Animator>()));
        Assert.Equal(r.Standpoints[0].position.x, r.monkey.transform.position.x, 3);
        PickLeaf(r, 0);
        Host.RunUntil(() => Waiting(r) && r.monkey.transform.parent == r.Handpoints2[0]);
        // The next round's slot animator is still off.
        Assert.False(r.LeafPoss[1].GetChild(0).GetComponent<Animator>().enabled);
        Host.NoErrors();
    }

    [Fact]
    public void RiverSwipeCountsOnlyFromEmptySpaceAndOver80Pixels()
    {
        MonkeyRive r = OpenRive();
        // A collider is placed where a swipe pressed at height 3.5 will land.
        Host.Object("dog", null, typeof(BoxCollider2D)).transform.position = new Vector3(-2f, 3.5f, 0);
        PickLeaf(r, 0);
        Host.RunUntil(() => Waiting(r) && r.monkey.transform.parent == r.Handpoints2[0]);
        Swipe(1f);          // 72 pixels at this camera
        Swipe(4f, 3.5f);    // pressed on the dog
        Host.Run(2f);
        // Neither the short swipe nor the swipe pressed on the collider moved the monkey.
        Assert.Same(r.Handpoints2[0], r.monkey.transform.parent);
        Swipe(4f);
        Host.RunUntil(() => r.monkey.transform.parent == r.Handpoints3[0], 3f);
        Host.NoErrors();
    }
}
