/*
 * Builds the three maths lessons (size comparison, addition and subtraction) as inactive scene
 * roots, then wakes them and plays them. Public fields are filled by reflection, and hand-made
 * rows, problems and buttons are added. Play reads the numbers off the sprites on screen: Value
 * maps a sprite to its digit by its index in NumSprites, and Round turns the digits into the right
 * and wrong objects. Answer and TapCrystal tap those objects once the lesson's private b_wait flag
 * is set. The tests then check played clip names, visible objects, saved LevelLock marks and
 * crystal totals, and the scene loaded next.
 */
using System;
using System.Linq;
using System.Reflection;
using BranoNex;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelvoNix;
using Xunit;

public class MathsLessonsTests
{
    // ---- the scenes, built as Unity loads them ----

    static GameObject Open(string scene)
    {
        Host.Open(scene);
        Host.Camera();
        GameObject root = Host.Root(scene);
        Host.Object("RayCast", root.transform, typeof(RayCast));
        return root;
    }

    // What the lessons share: clips named after their fields, particles, sources, back and skip
    // buttons, the number sprites 0-9 and the crystal prefab.
    static void Fill(MonoBehaviour lesson)
    {
        Transform root = lesson.transform;
        // Type.GetFields with no flags returns only public instance fields, so private fields are
        // left untouched.
        foreach (FieldInfo f in lesson.GetType().GetFields())
        {
            Type t = f.FieldType;
            // Clips are named after their fields, which is how later checks find "Trueaudio",
            // "rightaudio" or "erroraudio1" in EngineHost.Played.
            if (t == typeof(AudioClip)) f.SetValue(lesson, Host.Clip(f.Name));
            else if (t == typeof(ParticleSystem)) f.SetValue(lesson, Host.Object(f.Name, root, t).GetComponent(t));
            else if (t == typeof(AudioSource))
            {
                // Each source gets a looping clip but starts disabled, so it stays off until the
                // lesson enables it.
                AudioSource s = Host.Object(f.Name, root, t).GetComponent<AudioSource>();
                s.clip = Host.Clip(f.Name);
                s.loop = true;
                s.enabled = false;
                f.SetValue(lesson, s);
            }
            else if (t == typeof(ButtonBack) || t == typeof(ButtonSkip))
            {
                GameObject go = Host.Object(f.Name, root, typeof(Image), typeof(Button), typeof(Animator), t);
                go.GetComponent<Animator>().enabled = false;
                // Only the back button starts visible. The skip button's Image starts off,
                // matching the skip checks that expect it hidden after the first answer.
                go.GetComponent<Image>().enabled = t == typeof(ButtonBack);
                if (t == typeof(ButtonBack)) go.GetComponent<ButtonBack>().BackSceneName = "ClassRoom";
                f.SetValue(lesson, go.GetComponent(t));
            }
            else if (f.Name == "NumSprites") f.SetValue(lesson, Enumerable.Range(0, 10).Select(i => Host.Sprite("n" + i)).ToArray());
            else if (f.Name == "CurcrystalPrefab")
            {
                // Each lesson gets its own crystal template, kept inactive under its holder.
                f.SetValue(lesson, Host.Crystal());
            }
        }
    }

    static UnityArmatureComponent Armature(Transform parent)
    {
        return Host.Object("armature", parent, typeof(UnityArmatureComponent)).GetComponent<UnityArmatureComponent>();
    }

    static GameObject Character(string name, Transform parent, float x, float y)
    {
        // A named object placed at (x, y) in world space, with an armature child whose animations
        // can be played and read.
        GameObject go = Host.Object(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        Armature(go.transform);
        return go;
    }

    // n hidden sprites in a row from x, 1 apart; with colliders they are choice cards.
    static SpriteRenderer[] Row(string name, Transform parent, int n, float x, float y, bool collider)
    {
        // Choice cards are spaced 2 apart and other rows 1 apart, and all start inactive. For
        // example, Cards gives five cards at x -4, -2, 0, 2 and 4 on y -3.5.
        return Enumerable.Range(0, n).Select(i =>
        {
            GameObject go = Host.Object(name + i, parent, typeof(SpriteRenderer));
            if (collider) go.AddComponent<BoxCollider2D>();
            go.transform.position = new Vector3(x + i * (collider ? 2 : 1), y, 0);
            go.SetActive(false);
            return go.GetComponent<SpriteRenderer>();
        }).ToArray();
    }

    static SpriteRenderer[] Cards(Transform parent, int n) { return Row("num", parent, n, -4, -3.5f, true); }

    // A hidden equation: a, sign, b, equals, then the answer slot holding the answer.
    static GameObject Problem(Transform parent, out SpriteRenderer a, out SpriteRenderer b, out SpriteRenderer answer)
    {
        GameObject problem = Host.Object("problem", parent);
        // Parts sit at x -2 to 2 on y 2.5. parts[1] and parts[3] (sign and equals) are not handed
        // back.
        SpriteRenderer[] parts = Row("part", problem.transform, 5, -2, 2.5f, false);
        a = parts[0];
        b = parts[2];
        // The answer is a child of the last part, so it shows only when both it and that part are
        // active.
        answer = Host.Object("answer", parts[4].transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        return problem;
    }

    // Eight slots, each with its item (animated, tappable) and what is left once it is eaten.
    static GameObject Food(string item, Transform parent)
    {
        GameObject all = Host.Object("All" + item, parent);
        // Slots start inactive. Each holds the item as child 0 and its leftover as child 1, the
        // order the subtraction checks read with GetChild.
        foreach (SpriteRenderer slot in Row("slot", all.transform, 8, 0, 2, false))
        {
            Host.Object(item, slot.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
            Host.Object("left", slot.transform, typeof(SpriteRenderer)).SetActive(false);
        }
        return all;
    }

    static Image PanelButton(string name, Transform parent, UnityAction click)
    {
        GameObject go = Host.Object(name, parent, typeof(Image), typeof(Button));
        // The listener calls the lesson's own method directly.
        go.GetComponent<Button>().onClick.AddListener(click);
        return go.GetComponent<Image>();
    }

    static ThanSize BuildThanSize()
    {
        ThanSize than = Open("ThanSize").AddComponent<ThanSize>();
        Fill(than);
        Transform root = than.transform;
        than.NumSoldiers = new NumSoldierBase[10];
        for (int n = 0; n < 10; n++)
        {
            // The soldier type for digit n is looked up by name in the lesson's assembly and then
            // read back as NumSoldierBase.
            GameObject go = Host.Object("NumSoldier" + n, root, typeof(BoxCollider2D), typeof(ThanSize).Assembly.GetType("WelvoNix.NumSoldier" + n));
            NumSoldierBase soldier = than.NumSoldiers[n] = go.GetComponent<NumSoldierBase>();
            soldier.CurNum = n;
            soldier.CurArmature = Armature(go.transform);
            // Per-digit clip names let the bout checks tell which soldier attacked and which one
            // died.
            soldier.attackaudio = Host.Clip("attack" + n);
            soldier.NumSoliderDeath = Host.Clip("death" + n);
            go.SetActive(false);
        }
        than.vsPanel = Host.Object("vsPanel", root, typeof(Animator));
        // The vs panel's animator starts disabled.
        than.vsPanel.GetComponent<Animator>().enabled = false;
        than.NumL = PanelButton("NumL", than.vsPanel.transform, than.NumLFuc);
        than.NumR = PanelButton("NumR", than.vsPanel.transform, than.NumRFuc);
        than.bloodL = Host.Object("bloodL", than.vsPanel.transform, typeof(Image)).GetComponent<Image>();
        than.bloodR = Host.Object("bloodR", than.vsPanel.transform, typeof(Image)).GetComponent<Image>();
        than.NextReplayButton = Host.Object("NextReplay", root);
        // Next and Replay are named children, so Child can find them. Their holder stays hidden
        // until the lesson shows it.
        PanelButton("Next", than.NextReplayButton.transform, than.NextButtonFuc);
        PanelButton("Replay", than.NextReplayButton.transform, than.ReplayButtonFuc);
        than.NextReplayButton.SetActive(false);
        than.Hintpoint = Host.Object("Hintpoint", root);
        than.Hintpoint.SetActive(false);
        // One NumAudio clip per digit; a wrong pick expects the larger number's clip.
        than.NumAudios = Enumerable.Range(0, 10).Select(n => Host.Clip("NumAudio" + n)).ToArray();
        return than;
    }

    static LearnAddition BuildAddition()
    {
        LearnAddition add = Open("LearnAddition").AddComponent<LearnAddition>();
        Fill(add);
        // View1 is the egg problem: two nests of five eggs, a problem and five cards.
        Transform v1 = (add.View1 = Host.Object("View1", add.transform)).transform;
        add.chicken = Character("chicken", v1, -10, -0.35f);
        add.lNestEggs = Host.Object("lNest", v1);
        Row("egg", add.lNestEggs.transform, 5, -4, -1, false);
        add.rNestEggs = Host.Object("rNest", v1);
        Row("egg", add.rNestEggs.transform, 5, 1, -1, false);
        add.EggadditionProblem = Problem(v1, out add.NumL, out add.NumR, out add.NumAnswer);
        add.ChoiceNum = Cards(v1, 5);
        Transform v2 = (add.View2 = Host.Object("View2", add.transform)).transform;
        // View2 is the radish problem: five and four radishes, two radish sprites, a problem and
        // four cards.
        add.Rabbit = Character("Rabbit", v2, -8, 0);
        add.RadishsL = Host.Object("RadishsL", v2);
        Row("radish", add.RadishsL.transform, 5, -6, -1, false);
        add.RadishsR = Host.Object("RadishsR", v2);
        Row("radish", add.RadishsR.transform, 4, 1, -1, false);
        add.radishSprites = new[] { Host.Sprite("red"), Host.Sprite("white") };
        add.RabbitadditionProblem = Problem(v2, out add.RadishNumL, out add.RadishNumR, out add.RadishNumAnswer);
        add.RadishChoiceNum = Cards(v2, 4);
        return add;
    }

    static LearnSubtraction BuildSubtraction()
    {
        LearnSubtraction sub = Open("LearnSubtraction").AddComponent<LearnSubtraction>();
        Fill(sub);
        // Squirrel view with pinecones and five cards, then mouse view with cheese and four cards.
        // The mouse starts at y -0.22, the height checked in the mouse rounds.
        Transform v1 = (sub.View1 = Host.Object("View1", sub.transform)).transform;
        sub.Squirrel = Character("Squirrel", v1, -8, 0);
        sub.Allpinecones = Food("pinecone", v1);
        sub.SquirrelSubProblem = Problem(v1, out sub.SquirrelMinuend, out sub.SuqirrelReduction, out sub.SquirrelPoor);
        sub.SquirrelChoice = Cards(v1, 5);
        Transform v2 = (sub.View2 = Host.Object("View2", sub.transform)).transform;
        sub.Mouse = Character("Mouse", v2, -8, -0.22f);
        sub.AllCheese = Food("cheese", v2);
        sub.MouseSubProblem = Problem(v2, out sub.MouseMinuend, out sub.MouseReduction, out sub.MousePoor);
        sub.MouseChoice = Cards(v2, 4);
        return sub;
    }

    static MonoBehaviour Build(string scene)
    {
        // Any name other than the first two builds the subtraction lesson.
        return scene == "ThanSize" ? BuildThanSize() : scene == "LearnAddition" ? BuildAddition() : (MonoBehaviour)BuildSubtraction();
    }

    // ---- playing them ----

    static int Value(MonoBehaviour lesson, Sprite number) { return Array.IndexOf(Host.Field<Sprite[]>(lesson, "NumSprites"), number); }

    /// <summary>
    /// Steps up to 30 simulated seconds until the lesson's private b_wait flag is set.
    /// </summary>
    static void Ask(MonoBehaviour lesson) { Host.RunUntil(() => Host.Field<bool>(lesson, "b_wait"), 30); }

    // The object holding the open round's answer, read off the screen, and the others offered.
    static (GameObject right, GameObject[] wrong) Round(MonoBehaviour lesson)
    {
        SpriteRenderer[] cards;
        int answer;
        // The right soldier is the one with the larger panel number and the wrong one has the
        // smaller. For example, panels showing 3 and 7 make NumSoldiers[7] right and
        // NumSoldiers[3] wrong.
        if (lesson is ThanSize than)
        {
            int l = Value(than, than.NumL.sprite), r = Value(than, than.NumR.sprite);
            return (than.NumSoldiers[Math.Max(l, r)].gameObject, new[] { than.NumSoldiers[Math.Min(l, r)].gameObject });
        }
        if (lesson is LearnAddition add)
        {
            // The active view decides which problem and cards are read. For example, eggs 3 + 2
            // make the card showing sprite n5 the right one.
            cards = add.View1.activeSelf ? add.ChoiceNum : add.RadishChoiceNum;
            answer = add.View1.activeSelf ? Value(add, add.NumL.sprite) + Value(add, add.NumR.sprite)
                : Value(add, add.RadishNumL.sprite) + Value(add, add.RadishNumR.sprite);
        }
        else
        {
            LearnSubtraction sub = (LearnSubtraction)lesson;
            cards = sub.View1.activeSelf ? sub.SquirrelChoice : sub.MouseChoice;
            answer = sub.View1.activeSelf ? Value(sub, sub.SquirrelMinuend.sprite) - Value(sub, sub.SuqirrelReduction.sprite)
                : Value(sub, sub.MouseMinuend.sprite) - Value(sub, sub.MouseReduction.sprite);
        }
        // Every card must be showing, and Single fails unless exactly one card shows the answer.
        Assert.All(cards, c => Assert.True(c.gameObject.activeSelf));
        return (cards.Single(c => Value(lesson, c.sprite) == answer).gameObject,
            cards.Where(c => Value(lesson, c.sprite) != answer).Select(c => c.gameObject).ToArray());
    }

    static GameObject Answer(MonoBehaviour lesson)
    {
        Ask(lesson);
        GameObject right = Round(lesson).right;
        EngineHost.Tap(right.transform.position);
        return right;
    }

    // Taps the crystal given at the lesson's end; returns how many clips had played before.
    static int TapCrystal(MonoBehaviour lesson)
    {
        CurCryStal crystal = null;
        // FindObjectOfType skips inactive objects, so the template under its inactive holder is
        // never found, only a crystal the lesson has spawned.
        Host.RunUntil(() => (crystal = UnityEngine.Object.FindObjectOfType<CurCryStal>()) != null && Host.Field<bool>(lesson, "b_wait"), 20);
        // The count before the tap lets callers look only at clips the tap set off.
        int played = EngineHost.Played.Count;
        EngineHost.Tap(crystal.transform.position);
        return played;
    }

    static void AssertSaved(string lesson, int crystals)
    {
        SaveManager.GetInstance().LoadPermanentData();
        // The data is reloaded first, so both the finished mark and the total must have been
        // saved.
        Assert.True(SaveManager.GetInstance().PermanentData.LevelLock[lesson]);
        Assert.Equal(crystals, SaveManager.GetInstance().PermanentData.iAllcrystal);
    }

    static Button Child(GameObject parent, string name) { return parent.transform.Find(name).GetComponent<Button>(); }

    // ---- the jobs ----

    [Fact]
    public void ThanSizePlaysTenBoutsTwiceThenNextLoadsAddition()
    {
        ThanSize than = BuildThanSize();
        // Sets the lesson's static b_dogvoice19 flag by reflection before waking. The final check
        // then expects dogVoice19 and dogVoice20 once each, in that order.
        Host.SetStatic(typeof(ThanSize), "b_dogvoice19", true);
        Host.Wake(than.gameObject);
        for (int bout = 0; bout < 20; bout++)
        {
            Ask(than);
            (GameObject winner, GameObject[] loser) = Round(than);
            // The hint point is shown only in the first bout and is hidden by the tap.
            Assert.Equal(bout == 0, than.Hintpoint.activeSelf);
            int before = EngineHost.Played.Count;
            EngineHost.Tap(winner.transform.position);
            Assert.False(than.Hintpoint.activeSelf);
            // A bout ends when the loser is deactivated. The clips since the tap must include the
            // winner's attack and the loser's death.
            Host.RunUntil(() => !loser[0].activeSelf, 20);
            Assert.Contains("attack" + winner.GetComponent<NumSoldierBase>().CurNum, EngineHost.Played.Skip(before));
            Assert.Contains("death" + loser[0].GetComponent<NumSoldierBase>().CurNum, EngineHost.Played.Skip(before));
            // Bouts 9 and 19 close two games of ten, each giving a crystal, so the saved total is
            // 1 then 2, and dogVoice18 has played once per game.
            if (bout == 9 || bout == 19)
            {
                TapCrystal(than);
                Host.RunUntil(() => than.NextReplayButton.activeSelf, 5);
                AssertSaved("ThanSize", bout == 9 ? 1 : 2);
                // Replay after the first game starts the second one; Next after the second loads
                // LearnAddition.
                if (bout == 9) EngineHost.Click(Child(than.NextReplayButton, "Replay"));
                Assert.Equal(bout == 9 ? 1 : 2, EngineHost.Played.Count(c => c == "dogVoice18"));
            }
        }
        Assert.Equal(new[] { "dogVoice19", "dogVoice20" }, EngineHost.Played.Where(c => c == "dogVoice19" || c == "dogVoice20"));
        EngineHost.Click(Child(than.NextReplayButton, "Next"));
        Host.Run(0.1f);
        Assert.Equal("LearnAddition", Host.Scene);
        Host.NoErrors();
    }

    [Fact]
    public void AdditionPlaysEggAndRadishRoundsThenLoadsSubtraction()
    {
        LearnAddition add = BuildAddition();
        Host.Wake(add.gameObject);
        for (int round = 0; round < 10; round++)
        {
            Answer(add);
            // Five egg rounds in View1 come first, then five radish rounds. View1 is still active
            // right after the fifth egg answer.
            Assert.Equal(round < 5, add.View1.activeSelf);
            if (round == 0)
            {
                // The nests hold the two addends, and the right nest's eggs fade out as the left's do.
                Assert.Equal(Value(add, add.NumL.sprite), add.lNestEggs.GetComponentsInChildren<SpriteRenderer>().Length);
                // GetComponentsInChildren skips inactive objects, so both counts cover only the
                // eggs shown.
                Assert.Equal(Value(add, add.NumR.sprite), add.rNestEggs.GetComponentsInChildren<SpriteRenderer>().Length);
                GameObject egg = add.rNestEggs.transform.GetChild(0).gameObject;
                // The first egg of the right nest must reach alpha 0 and be deactivated within 10
                // s.
                Host.RunUntil(() => !egg.activeSelf, 10);
                Assert.Equal(0f, egg.GetComponent<SpriteRenderer>().color.a);
            }
        }
        // After the crystal tap, no radishSound plays on the way to LearnSubtraction, and
        // Trueaudio has played once per round.
        int before = TapCrystal(add);
        Host.RunUntil(() => Host.Scene == "LearnSubtraction", 5);
        Assert.DoesNotContain("radishSound", EngineHost.Played.Skip(before));
        Assert.Equal(10, EngineHost.Played.Count(c => c == "Trueaudio"));
        AssertSaved("LearnAddition", 1);
        Host.NoErrors();
    }

    [Fact]
    public void SubtractionPlaysSquirrelAndMouseRoundsThenLoadsClassRoom()
    {
        LearnSubtraction sub = BuildSubtraction();
        Host.Wake(sub.gameObject);
        for (int round = 0; round < 10; round++)
        {
            Ask(sub);
            // The animal has taken the subtrahend away, so the whole items left are the answer.
            bool squirrel = round < 5;
            int s = Value(sub, (squirrel ? sub.SuqirrelReduction : sub.MouseReduction).sprite);
            // The eight slots. activeInHierarchy also reflects each slot's own state, so items in
            // hidden slots are not counted.
            Transform[] items = (squirrel ? sub.Allpinecones : sub.AllCheese).transform.Cast<Transform>().ToArray();
            // For example, minuend 7 and subtrahend 3 leave four whole items and three leftovers.
            Assert.Equal(Value(sub, (squirrel ? sub.SquirrelMinuend : sub.MouseMinuend).sprite) - s, items.Count(t => t.GetChild(0).gameObject.activeInHierarchy));
            Assert.Equal(s, items.Count(t => t.GetChild(1).gameObject.activeInHierarchy));
            if (round >= 5)
            {
                // The mouse is back at its walking height, and the cheese row keeps its base.
                Assert.Equal(-0.22f, sub.Mouse.transform.position.y, 4);
                // For example, minuend 5 puts the cheese row at 0.37 + 3 × 0.84 = 2.89.
                Assert.Equal(0.37f + (8 - Value(sub, sub.MouseMinuend.sprite)) * 0.84f, sub.AllCheese.transform.localPosition.x, 4);
            }
            GameObject card = Answer(sub);
            // 0.9 s after a right answer the tapped card is still shown.
            Host.Run(0.9f);
            Assert.True(card.activeSelf);
        }
        TapCrystal(sub);
        Host.RunUntil(() => Host.Scene == "ClassRoom", 5);
        Assert.Equal(10, EngineHost.Played.Count(c => c == "Trueaudio"));
        AssertSaved("LearnSubtraction", 1);
        Host.NoErrors();
    }

    [Fact]
    public void TappingTheCharacterPausesTheLessonForItsClickAnimation()
    {
        LearnAddition add = BuildAddition();
        GameObject dog = Character("dog", add.transform, -6, 3);
        dog.AddComponent<BoxCollider2D>();
        CPlayClickAnima click = dog.AddComponent<CPlayClickAnima>();
        // The click component is linked to the lesson through CurManager.
        click.CurManager = add;
        click.curarmature = dog.GetComponentInChildren<UnityArmatureComponent>(true);
        click.clickName = "click";
        click.curarmature.animation.Play("idle");
        // The click animation is set to last 2 s. Host.Open clears these lengths, so the setting
        // holds for this run only.
        DragonBones.Animation.Lengths["click"] = 2f;
        Host.Wake(add.gameObject);

        Ask(add);
        EngineHost.Tap(dog.transform.position);
        Assert.Equal("click", click.curarmature.animation.lastAnimationName);
        // A right answer during the click plays rightaudio at once, but Trueaudio and the answer
        // slot wait for it. They are absent at 1.5 s and present at 2.1 s, once idle has resumed.
        EngineHost.Tap(Round(add).right.transform.position);
        Assert.Contains("rightaudio", EngineHost.Played);
        Host.Run(1.5f);
        Assert.DoesNotContain("Trueaudio", EngineHost.Played);
        Assert.False(add.NumAnswer.gameObject.activeInHierarchy);
        Host.Run(0.6f);
        Assert.Equal("idle", click.curarmature.animation.lastAnimationName);
        Assert.Contains("Trueaudio", EngineHost.Played);
        Assert.True(add.NumAnswer.gameObject.activeInHierarchy);
        Host.NoErrors();
    }

    // ---- the rules they rest on ----

    [Theory]
    [InlineData("LearnAddition")]
    [InlineData("LearnSubtraction")]
    public void OnlyTheResultCardIsRightAndMissesSoundByTheirCount(string scene)
    {
        MonoBehaviour lesson = Build(scene);
        Host.Wake(lesson.gameObject);
        Ask(lesson);
        (GameObject right, GameObject[] wrong) = Round(lesson);
        int before = EngineHost.Played.Count;
        // Six misses cycle over the wrong cards (four with five cards, three with four cards),
        // with no steps between them.
        for (int i = 0; i < 6; i++) EngineHost.Tap(wrong[i % wrong.Length].transform.position);
        Host.Run(1f);
        // Misses leave b_wait set, and the right tap clears it at once.
        Assert.True(Host.Field<bool>(lesson, "b_wait"));
        EngineHost.Tap(right.transform.position);
        Assert.False(Host.Field<bool>(lesson, "b_wait"));
        Ask(lesson);
        EngineHost.Tap(Round(lesson).wrong[0].transform.position);
        // The six misses give five miss clips, rising from erroraudio1 to erroraudio3. After the
        // right answer, the next round's first miss is erroraudio1 again.
        Assert.Equal(new[] { "erroraudio1", "erroraudio2", "erroraudio2", "erroraudio3", "erroraudio3", "rightaudio", "erroraudio1" },
            EngineHost.Played.Skip(before).Where(c => c.StartsWith("erroraudio") || c == "rightaudio"));
        Host.NoErrors();
    }

    [Fact]
    public void ThanSizeWrongPickPlaysTheMissVoicesAndBothSoldiersLeave()
    {
        ThanSize than = BuildThanSize();
        // Static b_dogVoice16 is set before waking. The wrong pick must then play exactly
        // clickaudio, dogVoice16, the larger number's NumAudio and dogVoice17.
        Host.SetStatic(typeof(ThanSize), "b_dogVoice16", true);
        Host.Wake(than.gameObject);
        Ask(than);
        (GameObject winner, GameObject[] loser) = Round(than);
        int big = winner.GetComponent<NumSoldierBase>().CurNum;
        int before = EngineHost.Played.Count;
        // Clicks the panel showing the smaller number: NumL if it matches the loser's CurNum,
        // otherwise NumR.
        EngineHost.Click((loser[0].GetComponent<NumSoldierBase>().CurNum == Value(than, than.NumL.sprite) ? than.NumL : than.NumR).GetComponent<Button>());
        Host.RunUntil(() => Host.Field<bool>(than, "b_wait"), 20);
        Assert.Equal(new[] { "clickaudio", "dogVoice16", "NumAudio" + big, "dogVoice17" }, EngineHost.Played.Skip(before));
        // Neither soldier is removed, and the vs panel receives an Exit trigger.
        Assert.True(winner.activeSelf && loser[0].activeSelf);
        Assert.Contains("Exit", EngineHost.Triggers(than.vsPanel.GetComponent<Animator>()));
        Host.NoErrors();
    }

    [Theory]
    [InlineData("ThanSize", false, null)]
    [InlineData("ThanSize", true, "LearnAddition")]
    [InlineData("LearnAddition", false, null)]
    [InlineData("LearnAddition", true, "LearnSubtraction")]
    [InlineData("LearnSubtraction", false, null)]
    [InlineData("LearnSubtraction", true, "ClassRoom")]
    public void SkipShowsAfterTheFirstRoundOnlyWhenTheLessonWasDoneBefore(string scene, bool done, string next)
    {
        MonoBehaviour lesson = Build(scene);
        // Marks the lesson as finished or not before waking it.
        SaveManager.GetInstance().PermanentData.LevelLock[scene] = done;
        Host.Wake(lesson.gameObject);
        ButtonSkip skip = Host.Field<ButtonSkip>(lesson, "buttonSkip");
        Answer(lesson);
        // Right after the first answer skip is hidden. By the next question it shows only when the
        // lesson was finished before.
        Assert.False(skip.GetComponent<Image>().enabled);
        Ask(lesson);
        Assert.Equal(done, skip.GetComponent<Image>().enabled);
        // A shown skip loads the next lesson. A hidden one changes nothing, so the scene stays.
        EngineHost.Click(skip.GetComponent<Button>());
        Host.Run(0.1f);
        Assert.Equal(next ?? scene, Host.Scene);
        Host.NoErrors();
    }
}
