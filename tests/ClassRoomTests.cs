/*
 * Checks ClassRoom from the outside. Build creates the scene objects, assigns every inspector
 * field ClassRoom reads and wakes the root last. Tests then press buttons with EngineHost.Click,
 * advance time with Host.Run or Host.RunUntil, and check played clip names, Animator triggers, dog
 * animations, HintPoint, highlights and the scenes passed to sceneLoaded. Most tests go through
 * Open, which sets ClassRoom's static b_first and lets a callback edit the save before Build, so
 * both are in place when the scene wakes. The last test starts in a lesson scene and rebuilds
 * ClassRoom from its sceneLoaded handler.
 */
using System.Collections.Generic;
using System.Linq;
using BranoNex;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelvoNix;
using Xunit;

public class ClassRoomTests
{
    /// <summary>
    /// Expected closed-book label per subject, in the order of the Math, Pinyin and English
    /// buttons; AssertOpenOn indexes it by subject minus 1.
    /// </summary>
    static readonly string[] Labels = { "数  学", "拼  音", "English" };
    ClassRoom room;
    Button home, maskButton;
    Button[] subjects, tiles;
    Image[] choices;
    Animator book, mask;
    UnityArmatureComponent dogB;
    /// <summary>
    /// Scene names reported through sceneLoaded, appended by the handler that Open subscribes;
    /// because xUnit makes a new instance per test, it starts empty each time.
    /// </summary>
    readonly List<string> loaded = new List<string>();

    // Opens ClassRoom on a fresh save; firstRun is ClassRoom's "first entry in this run" flag.
    void Open(bool firstRun, System.Action<CCPermanentData> saved = null)
    {
        Host.Open("ClassRoom");
        // Set before Build so the flag is already in place when the scene wakes.
        Host.SetStatic(typeof(ClassRoom), "b_first", firstRun);
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
        // The callback edits the in-memory permanent data before the scene exists; for example,
        // the later-visits test clears b_firstClassRoom so the second greeting plays.
        if (saved != null) saved(SaveManager.GetInstance().PermanentData);
        Build();
        // The first test expects BGM and dogvoice1 to have played by the end of this 0.1 s step.
        Host.Run(0.1f);
    }

    static AudioClip[] Clips(string name, int n)
    {
        // Clip names are the prefix plus an index, each 1.5 s long: Clips("math", 4) gives math0
        // to math3. EachTileLoadsItsLesson checks that the last one played matches the tile.
        return Enumerable.Range(0, n).Select(i => Host.Clip(name + i, 1.5f)).ToArray();
    }

    static Sprite[] Sprites(string name, int n)
    {
        return Enumerable.Range(0, n).Select(i => Host.Sprite(name + i)).ToArray();
    }

    static T Child<T>(string name, Transform parent, params System.Type[] more) where T : Component
    {
        // The component type is put in front of the extra types. Child<Button>("ButtonHome", t,
        // typeof(AudioSource)) makes an object with a Button and an AudioSource and returns the
        // Button.
        return Host.Object(name, parent, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
    }

    // The ClassRoom scene's objects with the inspector fields ClassRoom reads.
    void Build()
    {
        Host.Camera();
        GameObject root = Host.Root("ClassRoom");
        Transform t = root.transform;
        room = root.AddComponent<ClassRoom>();
        room.BGM = Host.Clip("BGM", 60f);
        room.clickaudio = Host.Clip("click", 0.2f);
        room.dogvoice1 = Host.Clip("dogvoice1", 3f);
        room.dogvoice2 = Host.Clip("dogvoice2", 2f);
        room.mathtitle = Host.Clip("mathtitle");
        room.pyintitle = Host.Clip("pyintitle");
        room.englishtitle = Host.Clip("englishtitle");
        // Four math, four pinyin and three English clips, matching the tile sprite counts set
        // below.
        room.mathInTitles = Clips("math", 4);
        room.pyinInTitles = Clips("pyin", 4);
        room.englishInTitles = Clips("english", 3);

        home = Child<Button>("ButtonHome", t, typeof(AudioSource));
        // With playOnAwake off, homeclick plays only because of a press; the Home test expects
        // exactly one.
        home.GetComponent<AudioSource>().playOnAwake = false;
        home.GetComponent<AudioSource>().clip = Host.Clip("homeclick", 0.5f);
        room.buttonHome = home.gameObject.AddComponent<ButtonHome>();

        room.dog = Child<DogUGUI>("dog", t, typeof(Button));
        UnityArmatureComponent[] dogs = new[] { "4fen3", "b", "c", "z", "cRun" }
            .Select(n => Child<UnityArmatureComponent>("dog_" + n, room.dog.transform)).ToArray();
        room.dog.DogArmature_4fen3 = dogs[0];
        // dogB is kept because the greeting tests read its last animation name (talk2, then
        // stand1).
        room.dog.DogArmature_b = dogB = dogs[1];
        room.dog.DogArmature_c = dogs[2];
        room.dog.DogArmature_z = dogs[3];
        room.dog.DogArmature_cRun = dogs[4];

        subjects = new[] { "ButtonMath", "ButtonPinyin", "ButtonEnglish" }.Select(n => Child<Button>(n, t)).ToArray();
        choices = subjects.Select(b => Child<Image>("choice", b.transform)).ToArray();
        for (int i = 0; i < 3; i++)
        {
            // 3 * i - 3 puts the buttons at x = -3, 0 and 3 on y = -2. The positions are distinct,
            // so the HintPoint position tells which subject it points at.
            subjects[i].transform.position = new Vector3(3 * i - 3, -2, 0);
            // Every highlight starts empty, so AssertOpenOn can expect exactly one fill of 1.
            choices[i].fillAmount = 0;
        }
        room.ButtonMath = subjects[0];
        room.ButtonPinyin = subjects[1];
        room.ButtonEnglish = subjects[2];
        room.ButtonMath_choice = choices[0];
        room.ButtonPinyin_choice = choices[1];
        room.ButtonEnglish_choice = choices[2];

        room.Button_bookCloseing = Child<Button>("Button_bookCloseing", t, typeof(Image), typeof(Animator));
        book = room.Button_bookCloseing.GetComponent<Animator>();
        // One sprite per subject, looked up by subject minus 1 in AssertOpenOn and the close test.
        room.BookCloseingSprites = Sprites("closed", 3);
        room.BookOpeningSprites = Sprites("open", 3);
        room.BookCloseingText = Child<Text>("label", room.Button_bookCloseing.transform);

        maskButton = Child<Button>("Mask", t, typeof(Image), typeof(Animator));
        room.Mask = maskButton.gameObject;
        // The mask starts hidden; AssertOpenOn needs it active once a subject is open.
        room.Mask.SetActive(false);
        mask = room.Mask.GetComponent<Animator>();
        room.Button_bookOpening = Child<Button>("Button_bookOpening", room.Mask.transform, typeof(Image));
        // Each tile sits under its own slot object, so tests check the slot's localPosition
        // through tile.transform.parent.
        tiles = Enumerable.Range(0, 4).Select(i => Child<Button>("tile", Host.Object("slot" + i, room.Mask.transform).transform, typeof(Image))).ToArray();
        room.MaskButtonItems = tiles.Select(b => b.gameObject).ToArray();
        // Tiles start hidden. An open book must show exactly as many tiles as the subject has
        // sprites: four for math and pinyin, three for English.
        foreach (GameObject tile in room.MaskButtonItems) tile.SetActive(false);
        room.Button_LearDigital = tiles[0];
        room.Button_Thansize = tiles[1];
        room.Button_LearnAddition = tiles[2];
        room.Button_LearnSubtraction = tiles[3];
        room.MaskButtonSpriteMath = Sprites("mathtile", 4);
        room.MaskButtonSpritePinyin = Sprites("pyintile", 4);
        room.MaskButtonSpriteEnglish = Sprites("englishtile", 3);

        Button next = Child<Button>("ButtonNext", room.Mask.transform);
        Button last = Child<Button>("ButtonLast", room.Mask.transform);
        // The listeners are added by the test itself, so clicks on these buttons reach ClassRoom's
        // page methods.
        next.onClick.AddListener(room.ButtonNextFuc);
        last.onClick.AddListener(room.ButtonLastFuc);
        room.ButtonNext = next.gameObject;
        room.ButtonLast = last.gameObject;
        room.ButtonNext.SetActive(false);
        room.ButtonLast.SetActive(false);

        room.clickparicle = Child<ParticleSystem>("clickparticle", t);
        room.HintPoint = Host.Object("HintPoint", t);
        room.HintPoint.SetActive(false);
        // Wake comes only after every field above is assigned.
        Host.Wake(root);
    }

    Sprite[] TileSprites(int subject)
    {
        // Subject is 1-based here: subject 3 picks the three English sprites, so tile 3 must then
        // be hidden.
        return new[] { room.MaskButtonSpriteMath, room.MaskButtonSpritePinyin, room.MaskButtonSpriteEnglish }[subject - 1];
    }

    // The book stands open on the subject: its highlight, label, open-book sprite and tiles.
    void AssertOpenOn(int subject)
    {
        // For subject 2 the expected fills are 0, 1, 0 across math, pinyin and English.
        Assert.Equal(Enumerable.Range(1, 3).Select(i => i == subject ? 1f : 0f), choices.Select(c => c.fillAmount));
        Assert.Equal(Labels[subject - 1], room.BookCloseingText.text);
        Assert.True(room.Mask.activeSelf);
        Assert.Same(room.BookOpeningSprites[subject - 1], room.Button_bookOpening.GetComponent<Image>().sprite);
        Sprite[] sprites = TileSprites(subject);
        for (int i = 0; i < tiles.Length; i++)
        {
            // A tile is active exactly when its index is below the sprite count; with English
            // open, tiles 0 to 2 show and tile 3 stays hidden.
            Assert.Equal(i < sprites.Length, tiles[i].gameObject.activeSelf);
            if (i < sprites.Length) Assert.Same(sprites[i], tiles[i].GetComponent<Image>().sprite);
        }
        Assert.True(room.ButtonNext.activeSelf && room.ButtonLast.activeSelf);
    }

    [Fact]
    public void FirstVisitGreetsSavesTheFlagAndATileOfTheOpenBookLoadsItsLesson()
    {
        Open(firstRun: true);
        Assert.Equal(new[] { "BGM", "dogvoice1" }, EngineHost.Played);
        Assert.Equal("talk2", dogB.animation.lastAnimationName);
        Assert.True(room.HintPoint.activeSelf);
        // A first visit points at the math button, at (-3, -2, 0).
        Assert.Equal(subjects[0].transform.position, room.HintPoint.transform.position);
        SaveManager.GetInstance().LoadPermanentData();
        Assert.False(SaveManager.GetInstance().PermanentData.b_firstClassRoom);
        // 3 s matches the dogvoice1 clip length set in Build; after that the dog is expected back
        // on stand1.
        Host.Run(3f);
        Assert.Equal("stand1", dogB.animation.lastAnimationName);

        EngineHost.Click(subjects[0]);
        Assert.Equal(new[] { "play" }, EngineHost.Triggers(book));
        Assert.False(room.HintPoint.activeSelf);
        // Skip(2) drops BGM and dogvoice1, leaving only the clips caused by the click.
        Assert.Equal(new[] { "click", "mathtitle" }, EngineHost.Played.Skip(2));
        Host.Run(3f);
        AssertOpenOn(1);
        Assert.False(room.Button_bookCloseing.gameObject.activeSelf);

        EngineHost.Click(tiles[1]);
        // Math tile 1 plays math1, which is 1.5 s long.
        Assert.Equal("math1", EngineHost.Played.Last());
        // 1.4 s is just under the clip length, so the scene must not have changed yet.
        Host.Run(1.4f);
        Assert.Equal("ClassRoom", Host.Scene);
        Host.RunUntil(() => Host.Scene == "ThanSize", 0.2f);
        Host.NoErrors();
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 2)]
    public void LaterVisitsSayTheSecondGreetingAndPointAtTheFirstSubjectNotDone(bool firstRun, int done)
    {
        // With done = 1 only b_belvavel is saved true and the hint should point at pinyin; with
        // done = 2, b_xpy is also true and it points at English. firstRun varies to show that the
        // saved b_firstClassRoom decides the greeting.
        Open(firstRun, data =>
        {
            data.b_firstClassRoom = false;
            data.b_belvavel = true;
            data.b_xpy = done == 2;
        });
        Assert.Equal(new[] { "BGM", "dogvoice2" }, EngineHost.Played);
        Assert.True(room.HintPoint.activeSelf);
        Assert.Equal(subjects[done].transform.position, room.HintPoint.transform.position);
        EngineHost.Click(subjects[done]);
        // done - 1 maps 1 to pyintitle and 2 to englishtitle.
        Assert.Contains(new[] { "pyintitle", "englishtitle" }[done - 1], EngineHost.Played);
        Host.NoErrors();
    }

    [Fact]
    public void NextAndLastPageThroughTheSubjectsWithTitleHighlightAndLabel()
    {
        Open(firstRun: false);
        EngineHost.Click(subjects[2]);
        Host.Run(3f);
        AssertOpenOn(3);
        // English shows three tiles; the slot of tile 2 is expected at (380, 190, 0).
        Assert.Equal(new Vector3(380, 190, 0), tiles[2].transform.parent.localPosition);

        Button next = room.ButtonNext.GetComponent<Button>(), last = room.ButtonLast.GetComponent<Button>();
        EngineHost.Click(next);
        // The second click comes before the 0.6 s page turn ends and is expected to be ignored.
        // The book wraps from 3 to 1 and stops there, instead of going on to 2.
        EngineHost.Click(next);
        Host.Run(0.6f);
        AssertOpenOn(1);
        // Math shows all four tiles, and the fourth slot is then expected at (445, 215, 0).
        Assert.Equal(new Vector3(445, 215, 0), tiles[3].transform.parent.localPosition);
        EngineHost.Click(next);
        Host.Run(0.6f);
        AssertOpenOn(2);
        EngineHost.Click(last);
        Host.Run(0.6f);
        EngineHost.Click(last);
        Host.Run(0.6f);
        AssertOpenOn(3);
        // One title per page turn that counts: 3 to 1, 1 to 2, 2 to 1, 1 to 3.
        Assert.Equal(new[] { "mathtitle", "pyintitle", "mathtitle", "englishtitle" },
            EngineHost.Played.SkipWhile(c => c != "englishtitle").Skip(1).Where(c => c.EndsWith("title")));
        Host.NoErrors();
    }

    [Fact]
    public void TheOpenBookOrATapOnTheMaskClosesItAndTheClosedBookReopensIt()
    {
        Open(firstRun: false);
        EngineHost.Click(subjects[1]);
        Host.Run(3f);
        EngineHost.Click(subjects[0]);
        // While the book is open, pressing another subject must not change the label, which stays
        // on pinyin.
        Assert.Equal(Labels[1], room.BookCloseingText.text);

        EngineHost.Click(room.Button_bookOpening);
        // Next hides at once on closing, before the 2 s wait.
        Assert.False(room.ButtonNext.activeSelf);
        Host.Run(2f);
        Assert.Equal(new[] { "Exit" }, EngineHost.Triggers(mask));
        Assert.All(tiles, b => Assert.False(b.gameObject.activeSelf));
        Assert.True(room.Button_bookCloseing.gameObject.activeSelf);
        // Pinyin's closed-book sprite is index 1.
        Assert.Same(room.BookCloseingSprites[1], room.Button_bookCloseing.GetComponent<Image>().sprite);

        EngineHost.Click(room.Button_bookCloseing);
        Host.Run(3f);
        // Reopening triggers the book's play a second time and shows the mask again after its
        // earlier Exit.
        Assert.Equal(new[] { "play", "play" }, EngineHost.Triggers(book));
        Assert.Equal(new[] { "Exit", "Show" }, EngineHost.Triggers(mask));
        AssertOpenOn(2);

        EngineHost.Click(maskButton);
        // A double tap on the mask must give only one more Exit trigger.
        EngineHost.Click(maskButton);
        Host.Run(2f);
        Assert.Equal(new[] { "Exit", "Show", "Exit" }, EngineHost.Triggers(mask));
        EngineHost.Click(subjects[0]);
        Host.Run(3f);
        AssertOpenOn(1);
        Host.NoErrors();
    }

    [Theory]
    [InlineData(0, 0, "LearnDigital")]
    [InlineData(0, 2, "LearnAddition")]
    [InlineData(0, 3, "LearnSubtraction")]
    [InlineData(1, 0, "LearnFinals")]
    [InlineData(1, 1, "LearnInitials")]
    [InlineData(1, 2, "MonkeyMountain")]
    [InlineData(1, 3, "MonkeyRive")]
    [InlineData(2, 0, "LearnEnglish")]
    [InlineData(2, 1, "DessertStation")]
    [InlineData(2, 2, "ClipBiscuits")]
    public void EachTileLoadsItsLesson(int subject, int tile, string lesson)
    {
        Open(firstRun: false);
        EngineHost.Click(subjects[subject]);
        Host.Run(3f);
        EngineHost.Click(tiles[tile]);
        // The second click on the same tile must not load the lesson a second time; loaded must
        // hold exactly one name.
        EngineHost.Click(tiles[tile]);
        Host.Run(0.1f);
        Assert.Equal(new[] { lesson }, loaded);
        // The last clip is the subject prefix plus the tile index: subject 1, tile 3 gives pyin3
        // with MonkeyRive. Math tile 1 (ThanSize) is covered by the first test.
        Assert.Equal(new[] { "math", "pyin", "english" }[subject] + tile, EngineHost.Played.Last());
    }

    [Fact]
    public void HomeLoadsHomeOnceAfterItsSoundAndTilesAreIgnoredOnceItIsPressed()
    {
        Open(firstRun: false);
        EngineHost.Click(subjects[0]);
        Host.Run(3f);
        EngineHost.Click(home);
        // Read straight after the first press, the button's B_holdDown is expected false.
        Assert.False(room.buttonHome.B_holdDown);
        EngineHost.Click(home);
        EngineHost.Click(tiles[0]);
        // 0.4 s is under the 0.5 s homeclick clip, so Home must not be loaded yet. The second home
        // press and the tile press in between must leave no trace: one homeclick, no math0.
        Host.Run(0.4f);
        Assert.Equal("ClassRoom", Host.Scene);
        Host.RunUntil(() => Host.Scene == "Home", 0.3f);
        Assert.Equal(new[] { "Home" }, loaded);
        Assert.Equal(1, EngineHost.Played.Count(c => c == "homeclick"));
        Assert.DoesNotContain("math0", EngineHost.Played);
        Host.NoErrors();
    }

    [Theory]
    [InlineData("ThanSize", 1)]
    [InlineData("MonkeyRive", 2)]
    [InlineData("ClipBiscuits", 3)]
    public void BackFromALessonReopensItsSubject(string lesson, int subject)
    {
        Host.Open(lesson);
        // Open is not used here, so the save is left as is and loaded gets no handler.
        Host.SetStatic(typeof(ClassRoom), "b_first", false);
        GameObject root = Host.Root(lesson);
        Button back = Child<Button>("ButtonBack", root.transform, typeof(AudioSource));
        back.GetComponent<AudioSource>().playOnAwake = false;
        back.GetComponent<AudioSource>().clip = Host.Clip("back", 0.5f);
        // The back button's target is ClassRoom, so pressing it returns from the lesson.
        back.gameObject.AddComponent<ButtonBack>().BackSceneName = "ClassRoom";
        Host.Wake(root);
        // Rebuilding on load points every field at the new ClassRoom scene's objects before its
        // checks run.
        SceneManager.sceneLoaded += (scene, mode) => Build();
        Host.Run(0.1f);

        EngineHost.Click(back);
        Host.RunUntil(() => Host.Scene == "ClassRoom", 1f);
        Host.Run(3f);
        // Each lesson should reopen its own subject: ThanSize gives 1, MonkeyRive gives 2 and
        // ClipBiscuits gives 3, with no hint and no second greeting.
        AssertOpenOn(subject);
        Assert.False(room.HintPoint.activeSelf);
        Assert.DoesNotContain("dogvoice2", EngineHost.Played);
        Host.NoErrors();
    }
}
