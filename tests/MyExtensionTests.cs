/*
 * Tests the MyExtension helpers on the test host: axis setters on transforms, the MoveTo and
 * _ParabolicTo coroutines, colour and fill fades, particle placement, random picks, shuffles,
 * sub-range sorts and string parsing. Tests that need coroutines call Open and start them on the
 * returned Runner, then move time forward with Host.Run or a single EngineHost.Step and check
 * state at known times. Several tests end by calling Host.NoErrors.
 */
using System;
using System.Linq;
using BranoNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MyExtensionTests
{
    /// <summary>
    /// An empty behaviour, used here only as something to call StartCoroutine on.
    /// </summary>
    class Runner : MonoBehaviour { }

    static Runner Open()
    {
        // Opens the Game scene first; tests that start no coroutine still call Open just for the
        // scene and ignore the returned runner.
        Host.Open("Game");
        return Host.Object("runner", null, typeof(Runner)).GetComponent<Runner>();
    }

    [Fact]
    public void TransformSettersChangeOneAxisInWorldOrLocalSpace()
    {
        Open();
        Transform parent = Host.Object("parent").transform;
        parent.position = new Vector3(10, 0, 0);
        // The parent sits at x 10 and is turned 30 degrees about z, so the child's local and world
        // values differ on every checked axis.
        parent.eulerAngles = new Vector3(0, 0, 30);
        Transform t = Host.Object("child", parent).transform;
        t.localPosition = new Vector3(1, 2, 3);

        // A world-space setter: only the world x changes to 4, whatever the parent's rotation.
        t.SetPositionX(4);
        Assert.Equal(4f, t.position.x, 4);
        // Zeroing local x and y puts the child on the parent's origin. Local z 3 stays, and a turn
        // about z leaves z alone, so the world position is (10, 0, 3).
        t.SetLocalPositionXY(0, 0);
        Assert.True(t.position == new Vector3(10, 0, 3));
        // Each scale setter changes one axis, so the untouched y keeps its default of 1.
        t.SetLocalScaleX(2); t.SetLocalScaleZ(4);
        Assert.True(t.localScale == new Vector3(2, 1, 4));
        // Local z 15 plus the parent's 30 gives a world z of 45.
        t.SetlocalEulerAnglesZ(15);
        Assert.Equal(45f, t.eulerAngles.z, 3);
        // A world z of 90 minus the parent's 30 leaves a local z of 60.
        t.SetEulerAnglesZ(90);
        Assert.Equal(60f, t.localEulerAngles.z, 3);
    }

    [Fact]
    public void MoveToArrivesAtItsTargetInLocalOrWorldSpace()
    {
        Runner runner = Open();
        Transform parent = Host.Object("parent").transform;
        parent.position = new Vector3(5, 0, 0);
        Transform t = Host.Object("mover", parent).transform;

        // Without the flag the target is local. The test checks once midway and again after 1.6
        // seconds in all, when the mover must sit exactly on the target.
        runner.StartCoroutine(t.MoveTo(new Vector3(3, 0, 0), 2f));
        Host.Run(1f);
        Assert.InRange(t.localPosition.x, 1.9f, 2.1f);
        Host.Run(0.6f);
        Assert.True(t.localPosition == new Vector3(3, 0, 0));

        // Passing false makes the target a world position, so the parent's offset of 5 is not
        // added.
        runner.StartCoroutine(t.MoveTo(new Vector3(0, 1, 0), 4f, false));
        Host.Run(2f);
        Assert.True(t.position == new Vector3(0, 1, 0));
        Host.NoErrors();
    }

    [Fact]
    public void ParabolicToRisesAndLandsOnItsTargetAfterItsTime()
    {
        Runner runner = Open();
        Transform t = Host.Object("jumper").transform;
        t.position = new Vector3(0, 0, 2);
        // The 2D target sets only x and y, and z must stay at 2. With gravity -10 over 1 second, a
        // launch that lands on time rises at 5 units per second. At 0.5 seconds that gives a
        // height of 2.5 - 1.25 = 1.25 and x at half of 2, which is consistent with both ranges
        // below.
        runner.StartCoroutine(t._ParabolicTo(new Vector2(2, 0), 1f, -10f));
        Host.Run(0.5f);
        Assert.InRange(t.position.y, 1.1f, 1.3f);
        Assert.InRange(t.position.x, 0.9f, 1.1f);
        Host.Run(0.45f);
        // At 0.95 seconds it is still in the air. After 1.05 seconds it must rest exactly on the
        // target.
        Assert.True(t.position.y > 0.1f);
        Host.Run(0.1f);
        Assert.True(t.position == new Vector3(2, 0, 2));
        Host.NoErrors();
    }

    [Fact]
    public void ColorsClampAndFadeToTheirTarget()
    {
        Runner runner = Open();
        SpriteRenderer sprite = Host.Object("sprite", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sprite.color = new Color(0.2f, 0.4f, 0.6f, 0.5f);
        // Alpha is clamped into 0 to 1, and the other channels are left as they were.
        sprite.SetColorAlpha(1.5f);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), sprite.color);
        sprite.SetColorAlpha(-0.2f);
        Assert.Equal(0f, sprite.color.a);
        // SetColor clamps each channel on its own: 2 becomes 1, -1 becomes 0, 0.5 stays.
        sprite.SetColor(2, -1, 0.5f, 3);
        Assert.Equal(new Color(1, 0, 0.5f, 1), sprite.color);
        sprite.SetColor(-1, 2, -3, -4);
        Assert.Equal(new Color(0, 1, 0, 0), sprite.color);

        // The no-argument SetColor sets the starting colour for the fades below.
        sprite.SetColor();
        Image bar = Host.Object("bar", null, typeof(Image)).GetComponent<Image>();
        bar.fillAmount = 0;

        runner.StartCoroutine(sprite.SetColorAlphaTo(-1f, 0.4f));
        runner.StartCoroutine(bar.FillAmountLerp(1));
        EngineHost.Step();
        // One frame pins exact values for the first step of both fades.
        Assert.Equal(0.36f, sprite.color.a, 4);
        Assert.Equal(0.19f, bar.fillAmount, 4);
        Host.Run(2f);
        // A target below zero still ends at alpha 0, in line with the clamps above.
        Assert.Equal(0f, sprite.color.a);
        Assert.Equal(1f, bar.fillAmount);

        // The one-argument form is checked only for its end value after 2 seconds.
        runner.StartCoroutine(sprite.SetColorAlphaTo(1f));
        runner.StartCoroutine(bar.FillAmountLerp(0.25f));
        Host.Run(2f);
        Assert.Equal(1f, sprite.color.a);
        Assert.Equal(0.25f, bar.fillAmount);
        Host.NoErrors();
    }

    [Fact]
    public void PlayParticlePlaysAtThePointerOrAnAnchor()
    {
        Open();
        Host.Camera();
        ParticleSystem particle = Host.Object("particle", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        particle.Stop();
        // A camera is present, so the pointer position can be turned into a world point for the
        // particle.
        EngineHost.MouseMove(new Vector3(1.5f, -2, 0));
        particle.PlayParticle();
        Assert.True(particle.transform.position == new Vector3(1.5f, -2, 0));
        Assert.True(particle.isPlaying);

        Transform anchor = Host.Object("anchor").transform;
        anchor.position = new Vector3(-3, 1, 4);
        // With an anchor, the particle moves to the anchor instead of the pointer.
        particle.PlayParticle(anchor);
        Assert.True(particle.transform.position == anchor.position);
        // Called with a null particle. The test expects the call to return without throwing.
        MyExtension.PlayParticle(null, anchor);
        Host.NoErrors();
    }

    [Fact]
    public void GetRandomsGivesDistinctValuesInRangeHoldingTheGivenOnes()
    {
        for (int seed = 1; seed <= 20; seed++)
        {
            // Twenty seeds, so the checks do not hang on one random sequence.
            UnityEngine.Random.InitState(seed);
            // Asking for 10 values from 0 to 10 must give each of 0..9 exactly once, which shows
            // the upper bound is excluded.
            int[] all = MyExtension.GetRandoms(10, 0, 10);
            Assert.Equal(Enumerable.Range(0, 10), all.OrderBy(x => x));

            // Four distinct values from 1..9 that must include 7 and 3. With true, the result is
            // checked to come back in ascending order.
            int[] held = MyExtension.GetRandoms(4, 1, 10, true, 7, 3);
            Assert.Equal(4, held.Distinct().Count());
            Assert.Contains(7, held);
            Assert.Contains(3, held);
            Assert.All(held, x => Assert.InRange(x, 1, 9));
            Assert.Equal(held.OrderBy(x => x), held);
        }
    }

    [Fact]
    public void ShufflesPermuteTheArrayAndSwapPositionsWhenAsked()
    {
        Open();
        int[] numbers = { 1, 2, 3, 4, 5, 6 };
        // The shuffle must change this six-element order but keep the same elements.
        MyExtension.Out_of_orderInt32(numbers);
        Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6 }, numbers);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, numbers.OrderBy(x => x));

        Transform[] items = Enumerable.Range(0, 5).Select(i => Host.Object("item" + i).transform).ToArray();
        for (int i = 0; i < items.Length; i++) items[i].position = new Vector3(i, 0, 0);
        Transform[] before = (Transform[])items.Clone();
        // With true, the transforms also trade positions. Afterwards, slot i still holds an object
        // at x = i, even though the objects have moved between slots.
        MyExtension.Out_of_order(items, true);
        Assert.False(items.SequenceEqual(before));
        // Transforms have no natural order, so the two arrays are compared sorted by name.
        Assert.Equal(before.OrderBy(x => x.name), items.OrderBy(x => x.name));
        for (int i = 0; i < items.Length; i++) Assert.Equal((float)i, items[i].position.x);
    }

    [Fact]
    public void SortsOrderTheirSubRangeAndLeaveTheRestAlone()
    {
        int[] input = { 9, 8, 7, 3, 6, 1, 5, 0, 2 };
        // Bounds 2 and 6 are both included: elements 7, 3, 6, 1, 5 become 1, 3, 5, 6, 7, and the
        // elements outside that range stay where they were.
        int[] expected = { 9, 8, 1, 3, 5, 6, 7, 0, 2 };
        // sort_bubble is given greater and the others less, yet every one must give ascending
        // order. So the meaning of the comparison differs between these methods.
        Func<int, int, bool> greater = (a, b) => a > b, less = (a, b) => a < b;
        var sorts = new (Action<int[], int, int, Func<int, int, bool>> sort, Func<int, int, bool> order)[]
        {
            (MyExtension.sort_bubble, greater), (MyExtension.sort_select, less),
            (MyExtension.sort_insert, less), (MyExtension.sort_quick, less),
        };
        foreach (var s in sorts)
        {
            int[] a = (int[])input.Clone();
            s.sort(a, 2, 6, s.order);
            Assert.Equal(expected, a);
        }
        int[] whole = (int[])input.Clone();
        // The whole-array bubble sort with greater must also give ascending order.
        MyExtension.Sort_bubble(whole, greater);
        Assert.Equal(input.OrderBy(x => x), whole);
    }

    [Fact]
    public void ParsingHelpersGiveNumbersAndZeroForNonNumbers()
    {
        Open();
        Assert.Equal(42, "42".GetInt());
        Assert.Equal(7, '7'.GetInt());
        // Valid input logs no errors.
        Assert.Empty(EngineHost.Errors);
        Assert.Equal(0, "4x".GetInt());
        Assert.Equal(0, ((string)null).GetInt());
        Assert.Equal(0, 'a'.GetInt());
        // "4x", null and 'a' each return 0 and each logs one error, three in all.
        Assert.Equal(3, EngineHost.Errors.Count);
        // Returns the last character of the string.
        Assert.Equal('c', "abc".GetLastIndexofStr());
    }
}
