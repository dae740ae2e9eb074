/*
 * Drives three English lesson scenes end to end by building each scene's objects in code, filling
 * the lesson's fields, then advancing the engine and tapping or clicking as a child would. Open
 * sets up the parts every lesson shares and returns the lesson component. Each Open method for a
 * lesson then fills that lesson's own fields and calls Wake. After that the tests poll lesson
 * state, through public fields or private ones read by reflection, with Host.RunUntil. The tests
 * compare the ordered names of played clips, so clips are built with distinguishing names.
 * CollectCrystal ends a full run by tapping the crystal, waiting for the next scene and reading
 * the saved data back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoNex;
using UnityEngine;
using UnityEngine.UI;
using WelvoNix;
using Xunit;

// The English lessons: LearnEnglish with its four panels and weather, DessertStation, ClipBiscuits.
public class EnglishLessonsTests
{
    /// <summary>
    /// The 26 uppercase letters as one-character strings: index 0 is "A" and 25 is "Z". They serve
    /// as name suffixes for sprites, clips and path points, and as the texts the tests compare
    /// against.
    /// </summary>
    static readonly string[] Letters = Enumerable.Range(0, 26).Select(i => ((char)('A' + i)).ToString()).ToArray();

    /// <summary>
    /// One clip per letter, named prefix plus letter, so Clips("letter", 0.2f)[0] is "letterA", the
    /// name the played-clip sequences expect.
    /// </summary>
    static AudioClip[] Clips(string prefix, float seconds) => Letters.Select(l => Host.Clip(prefix + l, seconds)).ToArray();

    /// <summary>
    /// One sprite per letter, named prefix plus letter. With an empty prefix the names are the bare
    /// letters, and the ClipBiscuits test compares such a sprite name with RightName.
    /// </summary>
    static Sprite[] Sprites(string prefix) => Letters.Select(l => Host.Sprite(prefix + l)).ToArray();

    /// <summary>
    /// Creates a child under parent with the extra component types, adds T last and returns it.
    /// </summary>
    static T Add<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        return Host.Object(name, parent, more).AddComponent<T>();
    }

    // Fills the named clip fields, each with a clip named after its field.
    static void Voices(object target, float seconds, params string[] fields)
    {
        // GetField(string) finds only public fields, so each name must match a public field of the
        // target's runtime type exactly. A misspelt name yields null, and the SetValue call then
        // throws.
        foreach (string f in fields) target.GetType().GetField(f).SetValue(target, Host.Clip(f, seconds));
    }

    // An object that waits inactive until the lesson shows it.
    static T Hidden<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        GameObject go = Host.Object(name, parent, more);
        // The object is deactivated before T is added, so T's Awake waits until the lesson
        // activates the object.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static T Part<T>(string name, Transform parent) where T : Component
    {
        // T is created with the object, so the existing component is fetched instead of a second
        // one being added.
        return Host.Object(name, parent, typeof(T)).GetComponent<T>();
    }

    // Opens the lesson's scene: its root holds the lesson, the controls, the ray caster and the crystal prefab.
    static T Open<T>() where T : MonoBehaviour
    {
        // The scene is named after the lesson type. CollectCrystal later checks the save's
        // LevelLock under that same name.
        string scene = typeof(T).Name;
        Host.Open(scene);
        // A static field outlives scene loads, so b_dogvoice19 is set again each time a lesson
        // opens.
        Host.SetStatic(typeof(T), "b_dogvoice19", true);
        Host.Camera();
        Transform root = Host.Root(scene).transform;
        T lesson = root.gameObject.AddComponent<T>();
        Add<RayCast>("RayCast", root);
        ButtonBack back = Add<ButtonBack>("ButtonBack", root, typeof(Button));
        back.BackSceneName = "ClassRoom";
        ButtonSkip skip = Add<ButtonSkip>("ButtonSkip", root, typeof(Button), typeof(Image), typeof(Animator));
        skip.GetComponent<Animator>().enabled = false;
        GameObject crystal = Host.Crystal();
        // The crystal sits at z = -1 while lesson objects stay at z = 0. CollectCrystal taps it at
        // this position.
        crystal.transform.position = new Vector3(0, 0, -1);
        EngineHost.SetStateLength(crystal.GetComponent<Animator>(), 0.3f);
        object[] parts = { back, skip, Add<ButtonVoice>("ButtonVoice", root, typeof(Button), typeof(Image)), crystal };
        string[] fields = { "buttonBack", "buttonSkip", "buttonVoice", "CurcrystalPrefab" };
        // parts and fields pair by index. The null-conditional skips any field the lesson type
        // lacks, so a lesson without one of these four fields still opens.
        for (int i = 0; i < 4; i++) typeof(T).GetField(fields[i])?.SetValue(lesson, parts[i]);
        return lesson;
    }

    static void Wake(Transform root)
    {
        // Passing true includes inactive children, so the hidden panels' animators also get the
        // 0.3 second state length before the root wakes.
        foreach (Animator a in root.GetComponentsInChildren<Animator>(true)) EngineHost.SetStateLength(a, 0.3f);
        Host.Wake(root.gameObject);
    }

    // Taps the crystal once it waits, then runs until the next scene is loaded and checks the save.
    static void CollectCrystal(Func<bool> waiting, string lesson, string next)
    {
        // waiting reads each lesson's own ready flag: b_wait for LearnEnglish and ClipBiscuits,
        // b_ClickCrystal for DessertStation.
        Host.RunUntil(waiting);
        CurCryStal crystal = UnityEngine.Object.FindObjectOfType<CurCryStal>();
        EngineHost.Tap(crystal.transform.position);
        // Allows at most 5 seconds for the lesson to load the next scene after the tap.
        Host.RunUntil(() => Host.Scene == next, 5f);
        // Reloads permanent data so the asserts read what was saved, not only what is held in
        // memory.
        SaveManager.GetInstance().LoadPermanentData();
        Assert.True(SaveManager.GetInstance().PermanentData.LevelLock[lesson]);
        Assert.Equal(1, SaveManager.GetInstance().PermanentData.iAllcrystal);
        Assert.Contains("dogVoice19", EngineHost.Played);
        Host.NoErrors();
    }

    // ---- LearnEnglish ----

    LearnEnglish le;
    /// <summary>
    /// The 26 letter items in letter order. Tests click them by index.
    /// </summary>
    EnglishItemBase[] items;
    /// <summary>
    /// Weather buttons by index: 0 sun, 1 rain, 2 thunder.
    /// </summary>
    Button[] weather;

    /// <summary>
    /// Builds the whole LearnEnglish scene: panel 1 with 26 letter items, each with a four-point
    /// stroke path. It also builds hidden panels 2 to 4 with their images, texts and voices, a
    /// brush prefab, and four weather effects with three buttons.
    /// </summary>
    void OpenLearnEnglish()
    {
        le = Open<LearnEnglish>();
        Transform root = le.transform;
        le.HintPoint = Host.Object("HintPoint", root);
        le.BigLetterSprites = Sprites("big");
        le.SmallLetterSprites = Sprites("small");
        le.ItemSprites = Sprites("item");
        le.LetterAudios = Clips("letter", 0.2f);
        le.EnglishAudios = Clips("word", 0.2f);
        le.ChineseAudios = Clips("chinese", 0.2f);
        Voices(le, 0.1f, "dogVoice19", "dogVoice20", "clickaudio1", "clickaudio2", "clickaudio3");

        le.panel1 = Add<LearnEnglishPanel1>("Panel1", root, typeof(Animator));
        le.englishItems = items = new EnglishItemBase[26];
        for (int i = 0; i < 26; i++)
        {
            // Each item is named after its letter and has a Text child showing that letter.
            GameObject item = Host.Object("Item" + Letters[i], le.panel1.transform, typeof(Animator), typeof(Image), typeof(Button));
            Part<Text>("Text", item.transform).text = Letters[i];
            EnglishItem ei = item.AddComponent<EnglishItem>();
            ei.learnEnglishpanel1 = le.panel1;
            ei.Cem_dateAudio = Host.Clip("pick", 0.1f);
            items[i] = ei;
            // Four stroke points per letter with turns at points 1 and 3.
            Transform[] path = Enumerable.Range(0, 4).Select(k => Host.Object(Letters[i] + k, root).transform).ToArray();
            // Point k of letter i sits at (i, k, 0). For example, C (i = 2) runs from (2,0,0) to
            // (2,3,0) in unit steps, so the tracing test can compare positions exactly.
            for (int k = 0; k < 4; k++) path[k].position = new Vector3(i, k, 0);
            // The fields are looked up by name, LetterPathA to LetterPathZ and GuaidianIndexsA to
            // GuaidianIndexsZ, one pair per letter.
            typeof(LearnEnglish).GetField("LetterPath" + Letters[i]).SetValue(le, path);
            typeof(LearnEnglish).GetField("GuaidianIndexs" + Letters[i]).SetValue(le, new[] { 1, 3 });
        }

        Transform p2 = (le.panel2 = Hidden<LearnEnglishPanel2>("Panel2", root, typeof(Animator))).transform;
        le.panel2.CurLetter = Part<Image>("Letter", p2);
        le.panel2.CurItems = Part<Image>("Item", p2);
        le.panel2.EnglishText = Part<Text>("English", p2);
        le.panel2.ChineseText = Part<Text>("Chinese", p2);
        Voices(le.panel2, 0.2f, "dogVoice33", "dogVoice34", "dogVoice35");

        Transform p3 = (le.panel3 = Hidden<LearnEnglishPanel3>("Panel3", root, typeof(Animator))).transform;
        le.panel3.smallAnimator = Part<Animator>("Small", p3);
        le.panel3.bigLetterImage = Part<Image>("Big", p3);
        le.panel3.smallLetterImage = Part<Image>("SmallImage", p3);
        Voices(le.panel3, 0.2f, "dogVoice", "dogVoice36", "dogVoice37");
        // Panel 3 receives only the brush prefab. The tracing test reads the live brush from panel
        // 3's private brush field.
        Paintbrush pb = Host.Prefab("Paintbrush", typeof(Paintbrush)).GetComponent<Paintbrush>();
        pb.movestar = Host.Object("star", pb.transform);
        pb.LinePrefab = Host.Prefab("Line", typeof(LineRenderer), typeof(Line));
        le.panel3.BrushPrefab = pb.gameObject;

        le.panel4 = Hidden<LearnEnglishPanel4>("Panel4", root);
        // Passing true finds the ButtonVoice that Open added to the root, so the lesson and panel
        // 4 share one voice button.
        le.panel4.buttonVoice = root.GetComponentInChildren<ButtonVoice>(true);
        Voices(le.panel4, 0.2f, "dogVoice31");
        le.panel4.buttonItems = new ButtonItem[6];
        for (int i = 0; i < 6; i++)
        {
            // Each answer button sits inside its own active slot object, and only the button
            // itself starts inactive.
            ButtonItem bi = Hidden<ButtonItem>("Button" + i, Host.Object("Slot" + i, le.panel4.transform).transform, typeof(Animator), typeof(Image), typeof(Button));
            bi.CurImage = bi.GetComponent<Image>();
            bi.Curbutton = bi.GetComponent<Button>();
            bi.CurText = Part<Text>("Text", bi.transform);
            Voices(bi, 0.1f, "dogVoice38", "waterClickAudio");
            le.panel4.buttonItems[i] = bi;
        }

        // Sun gets no sound. Rain, RainStorm and Thunder get looping clips named rain, storm and
        // thunder, which the weather test expects to hear.
        le.SunParticle = Particle<SunLightParticle>("Sun", root, null);
        le.RainParticle = Particle<RainParticle>("Rain", root, "rain");
        le.RainStormParticle = Particle<RainParticle>("RainStorm", root, "storm");
        le.ThunderParticle = Particle<ThunderParticle>("Thunder", root, "thunder");
        weather = new Button[3];
        // The listener order matches the weather array's index order.
        UnityEngine.Events.UnityAction[] calls = { le.Button_Sun, le.Button_Rain, le.Button_Thunder };
        for (int i = 0; i < 3; i++)
        {
            weather[i] = Part<Button>("Weather" + i, root);
            weather[i].onClick.AddListener(calls[i]);
        }
        Wake(root);
    }

    /// <summary>
    /// With playOnAwake off, no effect plays before a button starts it. The 2 second duration is
    /// what the weather test runs past with 2.1 s. An AudioSource is added only when a sound name
    /// is given, so only those effects can add a sound entry in Running.
    /// </summary>
    static ParticleBase Particle<T>(string name, Transform parent, string sound) where T : ParticleBase
    {
        GameObject go = Host.Object(name, parent, typeof(ParticleSystem));
        ParticleSystem.MainModule main = go.GetComponent<ParticleSystem>().main;
        main.playOnAwake = false;
        main.duration = 2f;
        if (sound != null)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = true;
            source.clip = Host.Clip(sound, 1f);
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Lists what is playing in the fixed order Sun, Rain, RainStorm, Thunder. Each effect adds its
    /// own name, then its name plus " sound" when its AudioSource plays. With thunder and its sound
    /// both running, the result is ["Thunder", "Thunder sound"]. Sun has no AudioSource, so it can
    /// only add "Sun".
    /// </summary>
    IEnumerable<string> Running()
    {
        return new[] { le.SunParticle, le.RainParticle, le.RainStormParticle, le.ThunderParticle }.SelectMany(p => new[] {
            p.GetComponent<ParticleSystem>().isPlaying ? p.name : null,
            p.GetComponent<AudioSource>() != null && p.GetComponent<AudioSource>().isPlaying ? p.name + " sound" : null }).Where(n => n != null);
    }

    /// <summary>
    /// Counts only active answer buttons whose text is the current letter. A tapped button that was
    /// hidden drops out of the count.
    /// </summary>
    List<ButtonItem> RightButtons() => le.panel4.buttonItems.Where(b => b.gameObject.activeSelf && b.CurText.text == le.CurLetterName).ToList();

    // Picks the letter and runs panels 1 to 3 until panel 4 takes answers.
    void OpenLetter(int i)
    {
        // Waits for panel 1's b_choice before clicking. Afterwards it waits until panel 4 is
        // active and its static b_buttonItem flag is set.
        Host.RunUntil(() => le.panel1.b_choice);
        // Asserts that EngineHost.Click returned true for the item's button.
        Assert.True(EngineHost.Click(items[i].GetComponent<Button>()));
        Host.RunUntil(() => le.panel4.gameObject.activeSelf && LearnEnglishPanel4.b_buttonItem);
    }

    void AnswerRight()
    {
        List<ButtonItem> right = RightButtons();
        // Each deal must hold exactly three right buttons among the six. After all three are
        // clicked, panel 4 closing marks the letter done.
        Assert.Equal(3, right.Count);
        foreach (ButtonItem b in right) EngineHost.Click(b.Curbutton);
        Host.RunUntil(() => !le.panel4.gameObject.activeSelf);
    }

    [Fact]
    public void LearnEnglishRunsEachLetterThroughTheFourPanelsThenLoadsDessertStation()
    {
        OpenLearnEnglish();
        Host.RunUntil(() => le.panel1.b_choice);
        // Records how many clips have played so far, so only the sequence caused by choosing A is
        // compared.
        int start = EngineHost.Played.Count;
        OpenLetter(0);
        Host.Run(0.3f);
        // The expected order: the pick clip, then panel 2's voices around letterA, wordA and
        // chineseA, then panel 3's voices and letter while tracing, then panel 4's dogVoice31 and
        // letterA.
        Assert.Equal(new[] { "pick", "dogVoice33", "letterA", "dogVoice34", "wordA", "chineseA", "letterA", "wordA",
            "dogVoice35", "dogVoice36", "dogVoice37", "letterA", "dogVoice", "letterA", "wordA", "dogVoice31", "letterA" },
            EngineHost.Played.Skip(start));
        // The test sets no words, so "apple" comes from the lesson itself.
        Assert.Equal("apple", le.panel2.EnglishText.text);
        Assert.Same(le.BigLetterSprites[0], le.panel3.bigLetterImage.sprite);
        AnswerRight();
        // The sequence above holds three wordA plays. The count of six includes those made while
        // answering.
        Assert.Equal(6, EngineHost.Played.Count(c => c == "wordA"));
        for (int i = 1; i < 26; i++)
        {
            OpenLetter(i);
            AnswerRight();
        }
        // LearnEnglishNum reaches 26 only when each letter has been learnt once.
        Assert.Equal(26, le.LearnEnglishNum);
        CollectCrystal(() => Host.Field<bool>(le, "b_wait"), "LearnEnglish", "DessertStation");
    }

    [Fact]
    public void TracingDrawsOneLinePerStrokeAlongTheLetterPath()
    {
        OpenLearnEnglish();
        Host.RunUntil(() => le.panel1.b_choice);
        EngineHost.Click(items[2].GetComponent<Button>());
        // LetterPaths is keyed by letter, so "C" gives the path built for index 2 at x = 2.
        Transform[] path = le.LetterPaths["C"];
        Host.RunUntil(() => le.panel3.gameObject.activeSelf);
        Paintbrush brush = Host.Field<Paintbrush>(le.panel3, "brush");
        // Allows at most 2 seconds for the brush to reach the last stroke point.
        Host.RunUntil(() => brush.transform.position == path[3].position, 2f);
        List<Line> lines = Host.Field<List<Line>>(brush, "CurLines");
        // A new line starts after the turn at point 1; none after the last point.
        Assert.Equal(2, lines.Count);
        LineRenderer first = lines[0].GetComponent<LineRenderer>(), second = lines[1].GetComponent<LineRenderer>();
        // Each line ends where its stroke stopped: the first at turn point 1, the second at the
        // last point 3.
        Assert.Equal(path[1].position, first.GetPosition(first.positionCount - 1));
        Assert.Equal(path[3].position, second.GetPosition(second.positionCount - 1));
        Assert.Equal(600, second.sortingOrder);
        // By 0.6 s after the stroke ends, the brush has emptied its line list and is inactive.
        Host.Run(0.6f);
        Assert.Empty(lines);
        Assert.False(brush.gameObject.activeSelf);
        Host.NoErrors();
    }

    [Fact]
    public void PanelFourDealsThreeRightButtonsAWrongTapDealsAgainAndALetterCountsOnce()
    {
        OpenLearnEnglish();
        OpenLetter(4);
        for (int deal = 1; deal <= 5; deal++)
        {
            List<ButtonItem> right = RightButtons();
            Assert.Equal(3, right.Count);
            List<string> others = le.panel4.buttonItems.Except(right).Select(b => b.CurText.text).ToList();
            // The three wrong texts must differ from one another and from E.
            Assert.Equal(3, others.Where(t => t != "E").Distinct().Count());
            EngineHost.Click(right[0].Curbutton);
            // 0.7 s after the right tap, Num is 1 and that button is hidden.
            Host.Run(0.7f);
            Assert.Equal(1, le.panel4.Num);
            Assert.False(right[0].gameObject.activeSelf);
            // The wrong tap goes to the first active button whose text is not E.
            EngineHost.Click(le.panel4.buttonItems.First(b => b.gameObject.activeSelf && b.CurText.text != "E").Curbutton);
            Host.Run(1.1f);
            // Each wrong tap plays dogVoice38 once, so after deal n there have been n plays. Num
            // is back to 0 and all six buttons are active again, which is the next deal.
            Assert.Equal(deal, EngineHost.Played.Count(c => c == "dogVoice38"));
            Assert.Equal(0, le.panel4.Num);
            Assert.All(le.panel4.buttonItems, b => Assert.True(b.gameObject.activeSelf));
        }
        // Five wrong deals leave the letter unlearnt.
        Assert.Equal(0, le.LearnEnglishNum);
        AnswerRight();
        OpenLetter(4);
        AnswerRight();
        // Learnt twice, the letter is tinted and counted once.
        Assert.Equal(1, le.LearnEnglishNum);
        Assert.Equal(0.75686276f, items[4].GetComponent<Image>().color.g);
        Host.NoErrors();
    }

    [Fact]
    public void WeatherButtonsStopTheRunningEffectAndPlayTheirOwn()
    {
        OpenLearnEnglish();
        // A short run lets the lesson wake before any button is clicked.
        Host.Run(0.1f);
        EngineHost.Click(weather[1]);
        // The rain button starts either Rain or RainStorm. The test takes whichever runs and
        // checks that it and its sound are the only entries.
        string rain = Running().First();
        Assert.Contains(rain, new[] { "Rain", "RainStorm" });
        Assert.Equal(new[] { rain, rain + " sound" }, Running());
        Host.Run(0.5f);
        // Thunder replaces rain at once: both rain entries are gone right after the click.
        EngineHost.Click(weather[2]);
        Assert.Equal(new[] { "Thunder", "Thunder sound" }, Running());
        // Sun stops thunder and its sound, and adds no sound of its own.
        EngineHost.Click(weather[0]);
        Assert.Equal(new[] { "Sun" }, Running());
        EngineHost.Click(weather[2]);
        Host.Run(2.1f);
        // The sound ends with the effect's duration.
        Assert.Equal(new[] { "Thunder" }, Running());
        // Each click clip comes before its effect's sound: clickaudio2 with rain or storm,
        // clickaudio3 with thunder, and clickaudio1 alone for sun.
        Assert.Equal(new[] { "clickaudio2", rain == "Rain" ? "rain" : "storm", "clickaudio3", "thunder", "clickaudio1", "clickaudio3", "thunder" },
            EngineHost.Played);
        Host.NoErrors();
    }

    // ---- DessertStation ----

    DessertStation ds;

    /// <summary>
    /// Builds a tappable container at x = a * 3 - 3, so indices 0, 1 and 2 sit at -3, 0 and 3 on y
    /// = -2. Each container has a body animator one unit below, a letter sprite, a sprite mask and
    /// its error and right clips.
    /// </summary>
    static T Container<T>(string name, Transform view, int a) where T : DessertContainerBase
    {
        GameObject go = Host.Object(name + a, view, typeof(BoxCollider2D));
        go.transform.position = new Vector3(a * 3 - 3, -2, 0);
        Part<Animator>("body", go.transform).transform.localPosition = new Vector3(0, -1, 0);
        T c = go.AddComponent<T>();
        c.CurLetter = Part<SpriteRenderer>("letter", go.transform);
        c.spriteMask = Add<DessertSpriteMask>("mask", go.transform);
        c.spriteMask.endPos = Vector3.up;
        c.spriteMask.f_sp = 2;
        Voices(c, 1f, "erroraudio", "rightaudio");
        return c;
    }

    /// <summary>
    /// Three views, one per round. view1 holds the cream Machine and the cups, view2 the lollipop
    /// machine and the boxes, view3 the juice machine and the glasses.
    /// </summary>
    void OpenDessertStation()
    {
        ds = Open<DessertStation>();
        Transform root = ds.transform;
        // The empty prefix gives sprites named by bare letters.
        ds.LetterSprites = Sprites("");
        ds.LetterAudioClips = Clips("letter", 0.3f);
        Voices(ds, 1f, "dogVoice39", "dogVoice40", "dogVoice19", "dogVoice20");
        ds.view1 = Host.Object("view1", root);
        ds.view2 = Host.Object("view2", root);
        ds.view3 = Host.Object("view3", root);
        // Only view1 starts active. The test waits for the lesson to activate view2 and then
        // view3.
        ds.view2.SetActive(false);
        ds.view3.SetActive(false);

        Machine machine = Add<Machine>("Machine", ds.view1.transform, typeof(AudioSource), typeof(BoxCollider2D), typeof(Animator));
        machine.transform.position = new Vector3(5, 3, 0);
        machine.creamAnimator = Part<Animator>("cream", machine.transform);
        machine.CurMachineAnimator = machine.GetComponent<Animator>();
        machine.Rocker = Host.Object("Rocker", machine.transform).transform;
        machine.HintPoint = Host.Object("HintPoint", machine.transform);
        // HintPoint starts hidden. The test taps the machine only after the lesson shows it.
        machine.HintPoint.SetActive(false);
        Voices(machine, 1f, "machineRightAudio", "machineErrorAudio");

        lollipop_Machine lm = Add<lollipop_Machine>("Lollipop", ds.view2.transform, typeof(AudioSource));
        lm.GetComponent<AudioSource>().playOnAwake = false;
        lm.GetComponent<AudioSource>().clip = Host.Clip("stir");
        lm.stir = Host.Object("stir", lm.transform).transform;
        // Three syrup animators, named syrup1 to syrup3.
        lm.SyrupAnimators = new[] { 1, 2, 3 }.Select(n => Part<Animator>("syrup" + n, lm.transform)).ToArray();
        Voices(lm, 1f, "syrupAudio");

        Transform juiceBase = Host.Object("JuiceBase", ds.view3.transform).transform;
        juice_Machine jm = Add<juice_Machine>("Juice", juiceBase, typeof(AudioSource), typeof(Animator));
        jm.tfJuiceBase = juiceBase;
        Voices(jm, 1f, "drinkWater1", "drinkWater2", "drinkWater3");

        ds.Cups = new DessertContainerBase[3];
        ds.Boxs = new DessertContainerBase[3];
        ds.Glasss = new DessertContainerBase[3];
        for (int a = 0; a < 3; a++)
        {
            DessertCup cup = Container<DessertCup>("Cup", ds.view1.transform, a);
            cup.machine = machine;
            cup.destpos1 = new Vector3(4, 1, 0);
            cup.destpos2 = new Vector3(4.3f, 1, 0);
            ds.Cups[a] = cup;
            DessertBox box = Container<DessertBox>("Box", ds.view2.transform, a);
            box.machine = lm;
            box.syrup = Part<SpriteRenderer>("syrup", box.transform);
            lollipopShow show = box.lollipop = Add<lollipopShow>("lollipop", box.transform, typeof(SpriteRenderer), typeof(Animator));
            show.sprender = show.GetComponent<SpriteRenderer>();
            show.Curanimator = show.GetComponent<Animator>();
            show.partilce = Host.Object("particle", show.transform);
            ds.Boxs[a] = box;
            ds.Glasss[a] = Container<DessertGlass>("Glass", ds.view3.transform, a);
            ((DessertGlass)ds.Glasss[a]).machine = jm;
        }
        Wake(root);
    }

    // Waits for a deal, taps a container showing (or not) the spoken letter and waits for its click;
    // another container tapped during that click is ignored.
    void Pick(DessertContainerBase[] set, bool right, bool tapAnother = false)
    {
        Host.RunUntil(() => ds.B_wait);
        // With right true this takes the first container showing RightName, otherwise the first
        // that does not. First throws if no such container exists.
        DessertContainerBase picked = set.First(c => (c.CurLetterName == ds.RightName) == right);
        EngineHost.Tap(picked.transform.position);
        // The stray tap lands on a different container while the first is still handled. The
        // assert below proves CurDessert stayed the picked one.
        if (tapAnother) EngineHost.Tap(set.First(c => c != picked).transform.position);
        Assert.Same(picked, ds.CurDessert);
        // Waiting for B_wait to fall makes the next Pick wait for a fresh deal.
        Host.RunUntil(() => !ds.B_wait);
    }

    [Fact]
    public void DessertStationJudgesThreeViewsByTheSpokenLetterThenLoadsClipBiscuits()
    {
        OpenDessertStation();
        DessertCup cup = (DessertCup)ds.Cups[0];
        for (int n = 0; n < 3; n++)
        {
            Pick(ds.Cups, true);
            Host.RunUntil(() => cup.machine.HintPoint.activeSelf);
            EngineHost.Tap(cup.machine.transform.position);
        }
        Assert.Equal(3, EngineHost.Triggers(cup.machine.creamAnimator).Count(t => t == "Show"));
        Host.RunUntil(() => ds.view2.activeSelf);
        // A wrong box plays erroraudio and leaves curviewNum at 0.
        Pick(ds.Boxs, false);
        Assert.Equal("erroraudio", EngineHost.Played.Last());
        Host.RunUntil(() => ds.B_wait);
        Assert.Equal(0, Host.Field<int>(ds, "curviewNum"));
        // Four right boxes follow, each counted by a syrupAudio play, before view3 opens.
        for (int n = 0; n < 4; n++) Pick(ds.Boxs, true);
        Host.RunUntil(() => ds.view3.activeSelf);
        Assert.Equal(4, EngineHost.Played.Count(c => c == "syrupAudio"));
        // The first of three right glasses also gets a stray tap on another glass.
        for (int n = 0; n < 3; n++) Pick(ds.Glasss, true, n == 0);
        CollectCrystal(() => Host.Field<bool>(ds, "b_ClickCrystal"), "DessertStation", "ClipBiscuits");
        Assert.Equal(3, EngineHost.Played.Count(c => c.StartsWith("drinkWater")));
        // Ten rightaudio plays: 3 cups, 4 boxes and 3 glasses. The wrong box played erroraudio
        // instead.
        Assert.Equal(10, EngineHost.Played.Count(c => c == "rightaudio"));
    }

    // ---- ClipBiscuits ----

    ClipBiscuits cb;

    /// <summary>
    /// Builds one word of six hidden letter slots, a glove that starts at y = -6, and three hidden
    /// choices at x -3, 0 and 3 on y = -3.
    /// </summary>
    void OpenClipBiscuits()
    {
        cb = Open<ClipBiscuits>();
        Transform root = cb.transform;
        cb.LetterSprites = Sprites("");
        cb.EnglishAudios = Clips("letter", 1f);
        cb.ChineseAudios = Clips("chinese", 1f);
        Voices(cb, 2.5f, "dogVoice41");
        Voices(cb, 1f, "dogVoice19", "dogVoice20", "erroraudio1", "erroraudio2", "rightaudio", "clickaudio");
        cb.RightClickparticle = Part<ParticleSystem>("rightFx", root);
        cb.ErrorClickparticle = Part<ParticleSystem>("errorFx", root);

        // The glove holds the same EnglishWords component as the lesson, so its clipping fills the
        // slots the tests read.
        EnglishWords word = cb.englishword = Add<EnglishWords>("Word", root);
        word.transform.position = new Vector3(8, 0.63f, 0);
        word.shadownSprite = Host.Sprite("shadow");
        word.cookiesprite = Host.Sprite("cookie");
        word.englishLetters = new EnglishLetters[6];
        for (int i = 0; i < 6; i++)
        {
            EnglishLetters l = word.englishLetters[i] = Hidden<EnglishLetters>("Slot" + i, word.transform);
            l.CurLetter = Part<SpriteRenderer>("letter", l.transform);
            l.cookies = Part<SpriteRenderer>("cookie", l.transform);
        }
        word.lights = new[] { Add<LightMove>("Light", root) };
        word.roats = new[] { Add<LoopRoationSelf>("Wheel", root) };
        cb.Glove = Add<ClipBiscuitGlove>("Glove", root);
        cb.Glove.transform.position = new Vector3(0, -6, 0);
        cb.Glove.englishWord = word;
        cb.Choices = new ChoiceLetter[3];
        for (int a = 0; a < 3; a++)
        {
            ChoiceLetter c = cb.Choices[a] = Hidden<ChoiceLetter>("Choice" + a, root, typeof(BoxCollider2D), typeof(Animator));
            c.transform.position = new Vector3(a * 3 - 3, -3, 0);
            c.CurLetter = Part<SpriteRenderer>("letter", c.transform);
            c.curanimator = c.GetComponent<Animator>();
        }
        Wake(root);
    }

    // Waits for the three choices, then taps the one named after the word's first letter (or not).
    ChoiceLetter Choose(bool right)
    {
        // b_wait and RightName are private and read by reflection. Exactly one choice must carry
        // RightName: right picks it, false picks the first of the other two.
        Host.RunUntil(() => Host.Field<bool>(cb, "b_wait"));
        string first = Host.Field<string>(cb, "RightName");
        Assert.Single(cb.Choices, c => c.CurName == first);
        ChoiceLetter choice = cb.Choices.First(c => (c.CurName == first) == right);
        EngineHost.Tap(choice.transform.position);
        return choice;
    }

    [Fact]
    public void ClipBiscuitsJudgesTenWordsByTheirFirstLetterThenLoadsClassRoom()
    {
        OpenClipBiscuits();
        for (int n = 0; n < 10; n++) Choose(true);
        // After ten right answers englishWordIndex holds ten distinct values, so no word came
        // twice.
        Assert.Equal(10, Host.Field<int[]>(cb, "englishWordIndex").Distinct().Count());
        Assert.Equal(10, EngineHost.Played.Count(c => c == "rightaudio"));
        CollectCrystal(() => Host.Field<bool>(cb, "b_wait"), "ClipBiscuits", "ClassRoom");
    }

    [Fact]
    public void AWrongFirstLetterWobblesAndTheRightOneIsClippedIntoTheWord()
    {
        OpenClipBiscuits();
        ChoiceLetter wrong = Choose(false);
        Assert.Equal("erroraudio1", EngineHost.Played.Last());
        // A wrong tap sets two triggers on that choice's animator.
        Assert.Equal(2, EngineHost.Triggers(wrong.curanimator).Count);
        // The word shows without its first letter until the glove clips it in.
        EnglishLetters slot = cb.englishword.englishLetters[0];
        Assert.Same(cb.englishword.shadownSprite, slot.cookies.sprite);
        Assert.Null(slot.CurLetter.sprite);
        Host.Run(0.5f);
        // A second wrong answer plays erroraudio2 instead of erroraudio1.
        Choose(false);
        Assert.Equal("erroraudio2", EngineHost.Played.Last());
        string first = Host.Field<string>(cb, "RightName");
        Choose(true);
        Assert.Equal("rightaudio", EngineHost.Played.Last());
        // Waits for the glove to fill slot 0 with the sprite named RightName. The cookie sprite
        // then replaces the shadow.
        Host.RunUntil(() => slot.CurLetter.sprite != null);
        Assert.Equal(first, slot.CurLetter.sprite.name);
        Assert.Same(cb.englishword.cookiesprite, slot.cookies.sprite);
        // CurenglishWordIndex becoming 1 means the next word has started.
        Host.RunUntil(() => Host.Field<int>(cb, "CurenglishWordIndex") == 1);
        // After rightaudio, only the letter clip and the Chinese clip for RightName play, in that
        // order.
        Assert.Equal(new[] { "letter" + first, "chinese" + first }, EngineHost.Played.Skip(EngineHost.Played.LastIndexOf("rightaudio") + 1));
        Host.NoErrors();
    }
}
