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
    static readonly string[] Letters = Enumerable.Range(0, 26).Select(i => ((char)('A' + i)).ToString()).ToArray();

    static AudioClip[] Clips(string prefix, float seconds)
    {
        return Letters.Select(l => Host.Clip(prefix + l, seconds)).ToArray();
    }

    static Sprite[] Sprites(string prefix)
    {
        return Letters.Select(l => Host.Sprite(prefix + l)).ToArray();
    }

    static T Add<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        return Host.Object(name, parent, more).AddComponent<T>();
    }

    static Animator Anim(string name, Transform parent)
    {
        return Host.Object(name, parent, typeof(Animator)).GetComponent<Animator>();
    }

    // The lesson controls, the ray caster and the crystal prefab every lesson scene holds.
    static GameObject Controls(Transform root, out ButtonBack back, out ButtonSkip skip, out ButtonVoice voice)
    {
        Host.Camera();
        Add<RayCast>("RayCast", root);
        back = Add<ButtonBack>("ButtonBack", root, typeof(Button));
        back.BackSceneName = "ClassRoom";
        skip = Add<ButtonSkip>("ButtonSkip", root, typeof(Button), typeof(Image), typeof(Animator));
        skip.GetComponent<Animator>().enabled = false;
        voice = Add<ButtonVoice>("ButtonVoice", root, typeof(Button), typeof(Image));
        GameObject crystal = Host.Prefab("CurCrystal", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
        crystal.transform.position = new Vector3(0, 0, -1);
        CurCryStal cc = crystal.AddComponent<CurCryStal>();
        cc.curAnima = crystal.GetComponent<Animator>();
        cc.curAnima.enabled = false;
        EngineHost.SetStateLength(cc.curAnima, 0.3f);
        cc.Loop = Host.Object("Loop", crystal.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        cc.CurCrystalSpriteRenderer = crystal.GetComponent<SpriteRenderer>();
        cc.GetcrystalAudio = Host.Clip("getCrystal");
        return crystal;
    }

    static void Shorten(GameObject root, float seconds)
    {
        foreach (Animator a in root.GetComponentsInChildren<Animator>(true)) EngineHost.SetStateLength(a, seconds);
    }

    // Taps the crystal once it waits, then runs until the next scene is loaded and checks the save.
    static void CollectCrystal(Func<bool> waiting, string lesson, string next)
    {
        Host.RunUntil(waiting);
        CurCryStal crystal = UnityEngine.Object.FindObjectOfType<CurCryStal>();
        EngineHost.Tap(crystal.transform.position);
        Host.RunUntil(() => Host.Scene == next, 5f);
        SaveManager.GetInstance().LoadPermanentData();
        Assert.True(SaveManager.GetInstance().PermanentData.LevelLock[lesson]);
        Assert.Equal(1, SaveManager.GetInstance().PermanentData.iAllcrystal);
        Assert.Contains("dogVoice19", EngineHost.Played);
        Host.NoErrors();
    }

    // ---- LearnEnglish ----

    LearnEnglish le;
    EnglishItemBase[] items;
    Button[] weather;

    void OpenLearnEnglish()
    {
        Host.Open("LearnEnglish");
        Host.SetStatic(typeof(LearnEnglish), "b_dogvoice19", true);
        GameObject root = Host.Root("LearnEnglish");
        le = root.AddComponent<LearnEnglish>();
        le.CurcrystalPrefab = Controls(root.transform, out le.buttonBack, out le.buttonSkip, out ButtonVoice voice);
        le.HintPoint = Host.Object("HintPoint", root.transform);
        le.BigLetterSprites = Sprites("big");
        le.SmallLetterSprites = Sprites("small");
        le.ItemSprites = Sprites("item");
        le.LetterAudios = Clips("letter", 0.2f);
        le.EnglishAudios = Clips("word", 0.2f);
        le.ChineseAudios = Clips("chinese", 0.2f);
        le.dogVoice19 = Host.Clip("dogVoice19");
        le.dogVoice20 = Host.Clip("dogVoice20");

        le.panel1 = Add<LearnEnglishPanel1>("Panel1", root.transform, typeof(Animator));
        le.englishItems = items = new EnglishItemBase[26];
        for (int i = 0; i < 26; i++)
        {
            GameObject item = Host.Object("Item" + Letters[i], le.panel1.transform, typeof(Animator), typeof(Image), typeof(Button));
            Host.Object("Text", item.transform, typeof(Text)).GetComponent<Text>().text = Letters[i];
            EnglishItem ei = item.AddComponent<EnglishItem>();
            ei.learnEnglishpanel1 = le.panel1;
            ei.Cem_dateAudio = Host.Clip("pick", 0.1f);
            items[i] = ei;
            // Four stroke points per letter with turns at points 1 and 3.
            Transform[] path = new Transform[4];
            for (int k = 0; k < 4; k++)
            {
                path[k] = Host.Object(Letters[i] + k, root.transform).transform;
                path[k].position = new Vector3(i, k, 0);
            }
            typeof(LearnEnglish).GetField("LetterPath" + Letters[i]).SetValue(le, path);
            typeof(LearnEnglish).GetField("GuaidianIndexs" + Letters[i]).SetValue(le, new[] { 1, 3 });
        }

        GameObject p2 = Host.Object("Panel2", root.transform, typeof(Animator));
        p2.SetActive(false);
        le.panel2 = p2.AddComponent<LearnEnglishPanel2>();
        le.panel2.CurLetter = Host.Object("Letter", p2.transform, typeof(Image)).GetComponent<Image>();
        le.panel2.CurItems = Host.Object("Item", p2.transform, typeof(Image)).GetComponent<Image>();
        le.panel2.EnglishText = Host.Object("English", p2.transform, typeof(Text)).GetComponent<Text>();
        le.panel2.ChineseText = Host.Object("Chinese", p2.transform, typeof(Text)).GetComponent<Text>();
        le.panel2.dogVoice33 = Host.Clip("dogVoice33", 0.2f);
        le.panel2.dogVoice34 = Host.Clip("dogVoice34", 0.2f);
        le.panel2.dogVoice35 = Host.Clip("dogVoice35", 0.2f);

        GameObject p3 = Host.Object("Panel3", root.transform, typeof(Animator));
        p3.SetActive(false);
        le.panel3 = p3.AddComponent<LearnEnglishPanel3>();
        le.panel3.smallAnimator = Anim("Small", p3.transform);
        le.panel3.bigLetterImage = Host.Object("Big", p3.transform, typeof(Image)).GetComponent<Image>();
        le.panel3.smallLetterImage = Host.Object("SmallImage", p3.transform, typeof(Image)).GetComponent<Image>();
        le.panel3.dogVoice = Host.Clip("dogVoice", 0.2f);
        le.panel3.dogVoice36 = Host.Clip("dogVoice36", 0.2f);
        le.panel3.dogVoice37 = Host.Clip("dogVoice37", 0.2f);
        GameObject brush = Host.Prefab("Paintbrush");
        Paintbrush pb = brush.AddComponent<Paintbrush>();
        pb.movestar = Host.Object("star", brush.transform);
        pb.LinePrefab = Host.Prefab("Line", typeof(LineRenderer), typeof(Line));
        le.panel3.BrushPrefab = brush;

        GameObject p4 = Host.Object("Panel4", root.transform);
        p4.SetActive(false);
        le.panel4 = p4.AddComponent<LearnEnglishPanel4>();
        le.panel4.buttonVoice = voice;
        le.panel4.dogVoice31 = Host.Clip("dogVoice31", 0.2f);
        le.panel4.buttonItems = new ButtonItem[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject b = Host.Object("Button" + i, Host.Object("Slot" + i, p4.transform).transform, typeof(Animator), typeof(Image), typeof(Button));
            b.SetActive(false);
            ButtonItem bi = b.AddComponent<ButtonItem>();
            bi.CurImage = b.GetComponent<Image>();
            bi.Curbutton = b.GetComponent<Button>();
            bi.CurText = Host.Object("Text", b.transform, typeof(Text)).GetComponent<Text>();
            bi.dogVoice38 = Host.Clip("dogVoice38");
            bi.waterClickAudio = Host.Clip("water", 0.1f);
            le.panel4.buttonItems[i] = bi;
        }

        le.clickaudio1 = Host.Clip("sunClick", 0.1f);
        le.clickaudio2 = Host.Clip("rainClick", 0.1f);
        le.clickaudio3 = Host.Clip("thunderClick", 0.1f);
        le.SunParticle = Particle<SunLightParticle>("Sun", root.transform, null);
        le.RainParticle = Particle<RainParticle>("Rain", root.transform, "rain");
        le.RainStormParticle = Particle<RainParticle>("RainStorm", root.transform, "storm");
        le.ThunderParticle = Particle<ThunderParticle>("Thunder", root.transform, "thunder");
        weather = new Button[3];
        UnityEngine.Events.UnityAction[] calls = { le.Button_Sun, le.Button_Rain, le.Button_Thunder };
        for (int i = 0; i < 3; i++)
        {
            weather[i] = Host.Object("Weather" + i, root.transform, typeof(Button)).GetComponent<Button>();
            weather[i].onClick.AddListener(calls[i]);
        }
        Shorten(root, 0.3f);
        Host.Wake(root);
    }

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

    List<ButtonItem> RightButtons()
    {
        return le.panel4.buttonItems.Where(b => b.gameObject.activeSelf && b.CurText.text == le.CurLetterName).ToList();
    }

    // Picks the letter and runs panels 1 to 3 until panel 4 takes answers.
    void OpenLetter(int i)
    {
        Host.RunUntil(() => le.panel1.b_choice);
        Assert.True(EngineHost.Click(items[i].GetComponent<Button>()));
        Host.RunUntil(() => le.panel4.gameObject.activeSelf && LearnEnglishPanel4.b_buttonItem);
    }

    void AnswerRight()
    {
        List<ButtonItem> right = RightButtons();
        Assert.Equal(3, right.Count);
        foreach (ButtonItem b in right) EngineHost.Click(b.Curbutton);
        Host.RunUntil(() => !le.panel4.gameObject.activeSelf);
    }

    [Fact]
    public void LearnEnglishRunsEachLetterThroughTheFourPanelsThenLoadsDessertStation()
    {
        OpenLearnEnglish();
        Host.RunUntil(() => le.panel1.b_choice);
        int start = EngineHost.Played.Count;
        OpenLetter(0);
        Host.Run(0.3f);
        Assert.Equal(new[] { "pick", "dogVoice33", "letterA", "dogVoice34", "wordA", "chineseA", "letterA", "wordA",
            "dogVoice35", "dogVoice36", "dogVoice37", "letterA", "dogVoice", "letterA", "wordA", "dogVoice31", "letterA" },
            EngineHost.Played.Skip(start));
        Assert.Equal("apple", le.panel2.EnglishText.text);
        Assert.Same(le.BigLetterSprites[0], le.panel3.bigLetterImage.sprite);
        AnswerRight();
        Assert.Equal(6, EngineHost.Played.Count(c => c == "wordA"));
        for (int i = 1; i < 26; i++)
        {
            OpenLetter(i);
            AnswerRight();
        }
        Assert.Equal(26, le.LearnEnglishNum);
        Assert.All(items, item => Assert.True(item.Getb_Learning()));
        CollectCrystal(() => Host.Field<bool>(le, "b_wait"), "LearnEnglish", "DessertStation");
    }

    [Fact]
    public void TracingDrawsOneLinePerStrokeAlongTheLetterPath()
    {
        OpenLearnEnglish();
        Host.RunUntil(() => le.panel1.b_choice);
        EngineHost.Click(items[2].GetComponent<Button>());
        Transform[] path = le.LetterPaths["C"];
        Host.RunUntil(() => le.panel3.gameObject.activeSelf);
        Paintbrush brush = Host.Field<Paintbrush>(le.panel3, "brush");
        Host.RunUntil(() => brush.transform.position == path[3].position, 2f);
        List<Line> lines = Host.Field<List<Line>>(brush, "CurLines");
        // A new line starts after the turn at point 1; none after the last point.
        Assert.Equal(2, lines.Count);
        LineRenderer first = lines[0].GetComponent<LineRenderer>(), second = lines[1].GetComponent<LineRenderer>();
        Assert.Equal(path[1].position, first.GetPosition(first.positionCount - 1));
        Assert.Equal(path[3].position, second.GetPosition(second.positionCount - 1));
        Assert.Equal(600, second.sortingOrder);
        Host.Run(0.6f);
        Assert.Empty(lines);
        Assert.False(brush.gameObject.activeSelf);
        Host.NoErrors();
    }

    [Fact]
    public void PanelFourDealsThreeRightButtonsAndAWrongTapResetsAndDealsAgain()
    {
        OpenLearnEnglish();
        OpenLetter(4);
        for (int deal = 1; deal <= 5; deal++)
        {
            List<ButtonItem> right = RightButtons();
            Assert.Equal(3, right.Count);
            List<string> others = le.panel4.buttonItems.Except(right).Select(b => b.CurText.text).ToList();
            Assert.Equal(3, others.Where(t => t != "E").Distinct().Count());
            EngineHost.Click(right[0].Curbutton);
            Host.Run(0.7f);
            Assert.Equal(1, le.panel4.Num);
            Assert.False(right[0].gameObject.activeSelf);
            EngineHost.Click(le.panel4.buttonItems.First(b => b.gameObject.activeSelf && b.CurText.text != "E").Curbutton);
            Host.Run(1.1f);
            Assert.Equal(deal, EngineHost.Played.Count(c => c == "dogVoice38"));
            Assert.Equal(0, le.panel4.Num);
            Assert.All(le.panel4.buttonItems, b => Assert.True(b.gameObject.activeSelf));
        }
        Assert.Equal(0, le.LearnEnglishNum);
        AnswerRight();
        Assert.Equal(1, le.LearnEnglishNum);
        Host.NoErrors();
    }

    [Fact]
    public void ALetterLearntTwiceIsTintedAndCountedOnce()
    {
        OpenLearnEnglish();
        OpenLetter(7);
        AnswerRight();
        Color tint = items[7].GetComponent<Image>().color;
        Assert.Equal(0.42352942f, tint.r);
        Assert.Equal(0.75686276f, tint.g);
        OpenLetter(7);
        AnswerRight();
        Assert.Equal(1, le.LearnEnglishNum);
        Host.NoErrors();
    }

    [Fact]
    public void WeatherButtonsStopTheRunningEffectAndPlayTheirOwn()
    {
        OpenLearnEnglish();
        Host.Run(0.1f);
        EngineHost.Click(weather[1]);
        ParticleBase rain = le.RainParticle.GetComponent<ParticleSystem>().isPlaying ? le.RainParticle : le.RainStormParticle;
        Assert.True(rain.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(rain.GetComponent<AudioSource>().isPlaying);
        Host.Run(0.5f);
        EngineHost.Click(weather[2]);
        Assert.False(rain.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(rain.GetComponent<AudioSource>().isPlaying);
        Assert.True(le.ThunderParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(le.ThunderParticle.GetComponent<AudioSource>().isPlaying);
        EngineHost.Click(weather[0]);
        Assert.False(le.ThunderParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(le.ThunderParticle.GetComponent<AudioSource>().isPlaying);
        Assert.True(le.SunParticle.GetComponent<ParticleSystem>().isPlaying);
        EngineHost.Click(weather[2]);
        Host.Run(2.1f);
        // The sound ends with the effect's duration.
        Assert.False(le.ThunderParticle.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { "rainClick", rain.GetComponent<AudioSource>().clip.name, "thunderClick", "thunder", "sunClick", "thunderClick", "thunder" },
            EngineHost.Played);
        Host.NoErrors();
    }

    // ---- DessertStation ----

    DessertStation ds;

    static T Container<T>(string name, Transform view, int a) where T : DessertContainerBase
    {
        GameObject go = Host.Object(name + a, view, typeof(BoxCollider2D));
        go.transform.position = new Vector3(a * 3 - 3, -2, 0);
        Anim("body", go.transform).transform.localPosition = new Vector3(0, -1, 0);
        T c = go.AddComponent<T>();
        c.CurLetter = Host.Object("letter", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        c.spriteMask = Add<DessertSpriteMask>("mask", go.transform);
        c.spriteMask.endPos = Vector3.up;
        c.spriteMask.f_sp = 2;
        c.erroraudio = Host.Clip("error");
        c.rightaudio = Host.Clip("right");
        return c;
    }

    void OpenDessertStation()
    {
        Host.Open("DessertStation");
        Host.SetStatic(typeof(DessertStation), "b_dogvoice19", true);
        GameObject root = Host.Root("DessertStation");
        ds = root.AddComponent<DessertStation>();
        ds.CurcrystalPrefab = Controls(root.transform, out ds.buttonBack, out ds.buttonSkip, out ds.buttonVoice);
        ds.LetterSprites = Sprites("");
        ds.LetterAudioClips = Clips("letter", 0.3f);
        foreach (string v in new[] { "39", "40", "19", "20" })
            typeof(DessertStation).GetField("dogVoice" + v).SetValue(ds, Host.Clip("dogVoice" + v));
        ds.view1 = Host.Object("view1", root.transform);
        ds.view2 = Host.Object("view2", root.transform);
        ds.view3 = Host.Object("view3", root.transform);
        ds.view2.SetActive(false);
        ds.view3.SetActive(false);

        Machine machine = Add<Machine>("Machine", ds.view1.transform, typeof(AudioSource), typeof(BoxCollider2D), typeof(Animator));
        machine.transform.position = new Vector3(5, 3, 0);
        machine.creamAnimator = Anim("cream", machine.transform);
        machine.CurMachineAnimator = machine.GetComponent<Animator>();
        machine.Rocker = Host.Object("Rocker", machine.transform).transform;
        machine.HintPoint = Host.Object("HintPoint", machine.transform);
        machine.HintPoint.SetActive(false);
        machine.machineRightAudio = Host.Clip("cream", 2f);
        machine.machineErrorAudio = Host.Clip("noCream");

        lollipop_Machine lm = Add<lollipop_Machine>("Lollipop", ds.view2.transform, typeof(AudioSource));
        lm.GetComponent<AudioSource>().playOnAwake = false;
        lm.GetComponent<AudioSource>().clip = Host.Clip("stir");
        lm.stir = Host.Object("stir", lm.transform).transform;
        lm.SyrupAnimators = new[] { Anim("syrup1", lm.transform), Anim("syrup2", lm.transform), Anim("syrup3", lm.transform) };
        lm.syrupAudio = Host.Clip("syrup");

        Transform juiceBase = Host.Object("JuiceBase", ds.view3.transform).transform;
        juice_Machine jm = Add<juice_Machine>("Juice", juiceBase, typeof(AudioSource), typeof(Animator));
        jm.tfJuiceBase = juiceBase;
        jm.drinkWater1 = jm.drinkWater2 = jm.drinkWater3 = Host.Clip("juice");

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
            box.syrup = Host.Object("syrup", box.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            box.lollipop = Add<lollipopShow>("lollipop", box.transform, typeof(SpriteRenderer), typeof(Animator));
            box.lollipop.sprender = box.lollipop.GetComponent<SpriteRenderer>();
            box.lollipop.Curanimator = box.lollipop.GetComponent<Animator>();
            box.lollipop.partilce = Host.Object("particle", box.lollipop.transform);
            ds.Boxs[a] = box;
            ds.Glasss[a] = Container<DessertGlass>("Glass", ds.view3.transform, a);
            ((DessertGlass)ds.Glasss[a]).machine = jm;
        }
        Shorten(root, 0.3f);
        Host.Wake(root);
    }

    // Waits for a deal, taps a container showing (or not) the spoken letter and waits for its click.
    void Pick(DessertContainerBase[] set, bool right)
    {
        Host.RunUntil(() => ds.B_wait);
        EngineHost.Tap(set.First(c => (c.CurLetterName == ds.RightName) == right).transform.position);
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
        Pick(ds.Boxs, false);
        Assert.Equal("error", EngineHost.Played.Last());
        Host.RunUntil(() => ds.B_wait);
        Assert.Equal(0, Host.Field<int>(ds, "curviewNum"));
        for (int n = 0; n < 4; n++) Pick(ds.Boxs, true);
        Host.RunUntil(() => ds.view3.activeSelf);
        Assert.Equal(4, EngineHost.Played.Count(c => c == "syrup"));
        for (int n = 0; n < 3; n++) Pick(ds.Glasss, true);
        CollectCrystal(() => Host.Field<bool>(ds, "b_ClickCrystal"), "DessertStation", "ClipBiscuits");
        Assert.Equal(3, EngineHost.Played.Count(c => c == "juice"));
        Assert.Equal(10, EngineHost.Played.Count(c => c == "right"));
    }

    // ---- ClipBiscuits ----

    ClipBiscuits cb;

    void OpenClipBiscuits()
    {
        Host.Open("ClipBiscuits");
        Host.SetStatic(typeof(ClipBiscuits), "b_dogvoice19", true);
        GameObject root = Host.Root("ClipBiscuits");
        cb = root.AddComponent<ClipBiscuits>();
        cb.CurcrystalPrefab = Controls(root.transform, out cb.buttonBack, out cb.buttonSkip, out cb.buttonVoice);
        cb.LetterSprites = Sprites("");
        cb.EnglishAudios = Clips("letter", 1f);
        cb.ChineseAudios = Clips("chinese", 1f);
        cb.dogVoice41 = Host.Clip("dogVoice41", 2.5f);
        cb.dogVoice19 = Host.Clip("dogVoice19");
        cb.dogVoice20 = Host.Clip("dogVoice20");
        cb.erroraudio1 = Host.Clip("error1");
        cb.erroraudio2 = Host.Clip("error2");
        cb.rightaudio = Host.Clip("right");
        cb.clickaudio = Host.Clip("click", 0.1f);
        cb.RightClickparticle = Host.Object("rightFx", root.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        cb.ErrorClickparticle = Host.Object("errorFx", root.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        EnglishWords word = cb.englishword = Add<EnglishWords>("Word", root.transform);
        word.transform.position = new Vector3(8, 0.63f, 0);
        word.shadownSprite = Host.Sprite("shadow");
        word.cookiesprite = Host.Sprite("cookie");
        word.englishLetters = new EnglishLetters[6];
        for (int i = 0; i < 6; i++)
        {
            EnglishLetters l = word.englishLetters[i] = Add<EnglishLetters>("Slot" + i, word.transform);
            l.CurLetter = Host.Object("letter", l.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            l.cookies = Host.Object("cookie", l.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            l.gameObject.SetActive(false);
        }
        word.lights = new[] { Add<LightMove>("Light", root.transform) };
        word.roats = new[] { Add<LoopRoationSelf>("Wheel", root.transform) };
        cb.Glove = Add<ClipBiscuitGlove>("Glove", root.transform);
        cb.Glove.transform.position = new Vector3(0, -6, 0);
        cb.Glove.englishWord = word;
        cb.Choices = new ChoiceLetter[3];
        for (int a = 0; a < 3; a++)
        {
            ChoiceLetter c = cb.Choices[a] = Add<ChoiceLetter>("Choice" + a, root.transform, typeof(BoxCollider2D), typeof(Animator));
            c.transform.position = new Vector3(a * 3 - 3, -3, 0);
            c.CurLetter = Host.Object("letter", c.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            c.curanimator = c.GetComponent<Animator>();
            c.gameObject.SetActive(false);
        }
        Shorten(root, 0.3f);
        Host.Wake(root);
    }

    // Waits for the three choices, then taps the one named after the word's first letter (or not).
    ChoiceLetter Choose(bool right)
    {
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
        Assert.Equal(10, Host.Field<int[]>(cb, "englishWordIndex").Distinct().Count());
        Assert.Equal(10, EngineHost.Played.Count(c => c == "right"));
        CollectCrystal(() => Host.Field<bool>(cb, "b_wait"), "ClipBiscuits", "ClassRoom");
    }

    [Fact]
    public void AWrongFirstLetterWobblesAndTheRightOneIsClippedIntoTheWord()
    {
        OpenClipBiscuits();
        ChoiceLetter wrong = Choose(false);
        Assert.Equal("error1", EngineHost.Played.Last());
        Assert.Equal(2, EngineHost.Triggers(wrong.curanimator).Count);
        EnglishLetters slot = cb.englishword.englishLetters[0];
        Assert.Same(cb.englishword.shadownSprite, slot.cookies.sprite);
        Host.Run(0.5f);
        Choose(false);
        Assert.Equal("error2", EngineHost.Played.Last());
        string first = Host.Field<string>(cb, "RightName");
        Choose(true);
        Assert.Equal("right", EngineHost.Played.Last());
        Host.RunUntil(() => slot.CurLetter.sprite != null);
        Assert.Equal(first, slot.CurLetter.sprite.name);
        Assert.Same(cb.englishword.cookiesprite, slot.cookies.sprite);
        Host.RunUntil(() => Host.Field<int>(cb, "CurenglishWordIndex") == 1);
        Assert.Equal(new[] { "letter" + first, "chinese" + first }, EngineHost.Played.Skip(EngineHost.Played.LastIndexOf("right") + 1));
        Host.NoErrors();
    }
}
