using UnityEngine;
using Xunit;
using static AnimationCornerHalf.STATUS;

public class AnimationTests
{
    const string Next = "flick -300 0", Back = "flick 300 0";
    static readonly string[] ToCornerHalf = { Next, "wait 2", Next, "wait 2.5", Next, "wait 2.5" };
    static readonly string[] CornerHalfToFade = { Next, "wait 1.5", Next, "wait 3" };

    static Transform T(string name) { return GameObject.Find(name).transform; }

    static Color C(string name) { return Scene.Find<UIWidget>(name).color; }

    [Fact]
    public void CornerTurnsThePairForwardAndBackThenLetsTheGridMoveOn()
    {
        Scene.Load("Episode");
        Scene.Run(Next, "wait 2", Next, "wait 1.2");
        Corner corner = Scene.Find<Corner>("Corner");
        Transform a = T("Corner1"), b = T("Corner2");
        Assert.True(corner.PlayForward());
        Assert.True(corner.PlayReverse());
        Assert.InRange(C("Corner1").r, 0.5f, 0.9f);

        Scene.Run("wait 1.5");
        Assert.Equal(-640f, a.localPosition.x, 0);
        Assert.Equal(64f, a.localEulerAngles.y, 0);
        Assert.Equal(0.478f, C("Corner1").r, 2);
        Assert.Equal(-640f, b.localPosition.x, 0);
        Assert.Equal(0f, b.localEulerAngles.y, 0);
        Assert.Equal(1f, C("Corner2").r, 2);

        Scene.Run(Back, "wait 2.5");
        Assert.Equal(640f, a.localPosition.x, 0);
        Assert.Equal(0f, a.localEulerAngles.y, 0);
        Assert.Equal(1f, C("Corner1").r, 2);
        Assert.Equal(640f, b.localPosition.x, 0);
        Assert.Equal(295f, b.localEulerAngles.y, 0);

        Scene.Run(Next, "wait 2.5");
        Assert.Equal(64f, a.localEulerAngles.y, 0);
        Assert.Contains("frame Night/CornerHalf", Scene.Run(Next, "wait 2.5"));
        Assert.Contains("frame Night/Corner ", Scene.Run(Back, "wait 2.5"));
        Assert.Equal(-640f, a.localPosition.x, 0);
    }

    [Fact]
    public void CornerHalfFoldsInTwoStepsTurnsThePageAndUnfolds()
    {
        Scene.Load("Episode");
        Scene.Run(ToCornerHalf);
        CornerHalf half = Scene.Find<CornerHalf>("CornerHalf");
        Assert.False(half.PlayReverse());
        Assert.Equal(S0, Scene.Find<AnimationCornerHalf>("CornerHalf1").now);

        Scene.Run(Next, "wait 1.2");
        AnimationCornerHalf a = Scene.Find<AnimationCornerHalf>("CornerHalf1");
        Assert.Equal(S1, a.now);
        Assert.Equal(S1, Scene.Find<AnimationCornerHalf>("CornerHalf2").now);
        Assert.Equal(0f, a.transform.localPosition.x, 0);
        half.ReadyForward();
        half.ReadyBack();
        Assert.Equal(S1, a.now);
        a.PlayForward();
        a.PlayReverse();
        Assert.Contains("frame Night/CornerHalf", Scene.Run("wait 1.2"));

        Assert.Contains("frame Night/CornerHalf", Scene.Run(Next));
        Assert.Equal(S2, a.now);
        Assert.Contains("frame Night/Fade", Scene.Run("wait 3"));
        Assert.False(half.PlayForward());

        Assert.Contains("frame Night/CornerHalf", Scene.Run(Back, "wait 2"));
        half.ReadyBack();
        Assert.Equal(S1, a.now);
        Scene.Run("wait 1.2", "key f");
        Assert.Equal(S0, a.now);
        Assert.Contains("frame Night/Corner", Scene.Run("wait 3"));
    }

    [Fact]
    public void FadeCrossFadesToTheNextFrameAndBackWithinItsEnds()
    {
        Scene.Load("Episode");
        Scene.Run(ToCornerHalf);
        Scene.Run(CornerHalfToFade);
        Fade fade = Scene.Find<Fade>("Fade");
        Assert.Equal(1f, C("Fade1").a, 2);
        Assert.Equal(0f, C("Fade2").a, 2);
        Assert.False(fade.PlayReverse());

        Scene.Run(Next, "wait 0.5");
        Assert.True(fade.PlayForward());
        Scene.Run("wait 1");
        Assert.Equal(0f, C("Fade1").a, 2);
        Assert.Equal(1f, C("Fade2").a, 2);
        Assert.False(fade.PlayForward());

        Scene.Run("key f", "wait 1.5");
        Assert.Equal(1f, C("Fade1").a, 2);
        Assert.Equal(0f, C("Fade2").a, 2);
    }

    [Fact]
    public void VerticalSpringsTheStackOneFrameAFlickBetweenItsEnds()
    {
        Scene.Load("Episode");
        Scene.Run(ToCornerHalf);
        Scene.Run(CornerHalfToFade);
        Scene.Run(Next, "wait 1.5", Next, "wait 2");
        Vertical vertical = Scene.Find<Vertical>("Vertical");
        Transform grid = vertical.transform.GetChild(0);
        float h = 1280 / 1.99f - 1;
        Assert.Equal(2 * h, T("Vertical3").localPosition.y, 1);
        Assert.False(vertical.PlayForward());

        Scene.Run("flick 0 -300", "wait 2", "flick 0 -300", "wait 2", "flick 0 -300", "wait 2");
        Assert.Equal(-2 * h, grid.localPosition.y, 1);
        Assert.True(vertical.PlayForward());

        Scene.Run("flick 0 300", "wait 2", "flick 0 300", "wait 2", "flick 0 300", "wait 2");
        Assert.Equal(0f, grid.localPosition.y, 1);
        Scene.Run("key f", "wait 0.2", "key f", "wait 2");
        Assert.Equal(-2 * h, grid.localPosition.y, 1);

        GameObject empty = new GameObject("Empty");
        empty.AddComponent<Vertical>();
        Host.Wait(0.1f);
        Assert.Equal(0, empty.transform.Find("grid").childCount);
    }

    [Fact]
    public void MapFlicksTurnItsPagesAndMoveTheDotUpToTheLastPage()
    {
        Scene.Load("Map");
        Assert.Equal(640f, T("Area1").localPosition.x, 0);
        Assert.Equal(1280f, T("Area3").localPosition.x, 0);
        Assert.Contains("dot 0", Scene.Run(Back, "wait 0.5"));
        Assert.Contains("dot 1", Scene.Run(Next, Next, "wait 2.5"));
        Assert.Equal(64f, T("Area1").localEulerAngles.y, 0);
        Assert.Equal(-640f, T("Area2").localPosition.x, 0);

        Assert.Contains("dot 3", Scene.Run(Next, "wait 2.5", Next, "wait 2.5", Next, "wait 2.5"));
        Assert.Equal(1280f, T("Legend").localPosition.x, 0);
        Assert.Contains("dot 2", Scene.Run(Back, "wait 2.5"));
        Assert.Equal(640f, T("Area3").localPosition.x, 0);
        Assert.Equal(0f, T("Area3").localEulerAngles.y, 0);
    }

    [Fact]
    public void MapPressScalesItUpReleaseBackAndTapPushesThePreview()
    {
        Scene.Load("Map");
        Transform map = T("Map");
        Scene.Run("press", "wait 0.5");
        Assert.Equal(new Vector3(1.1f, 1.1f, 1f), map.localScale);
        Assert.Contains("dot 1", Scene.Run(Next, "wait 2.5"));
        Assert.Equal(Vector3.one, map.localScale);

        Assert.Contains("title \"Area 2\"", Scene.Run("tap", "wait 0.5"));
        Assert.Contains("view Map x1.00", Scene.Run("click back", "wait 0.5"));
        Assert.Equal(-640f, T("Area1").localPosition.x, 0);
    }
}
