/*
 * Drives the Episode level's frame pager, the PageScrollView on Frames, with flick commands and
 * checks its position and the report returned after each gesture. A horizontal flick moves between
 * frames and a mostly vertical one moves the strip inside a frame. Flicking past the last frame
 * opens the next story, and frames with a sleep time advance on their own. Morning loads the
 * episode, moves to the next story and returns that pager at index 0. On the default 1280-wide
 * screen, frame n rests at x = −1280 × n.
 */
using UnityEngine;
using Xunit;

public class SwipeTests
{
    private static PageScrollView Morning()
    {
        Scene.Load("Episode");
        Scene.Find<ControllerEpisode>("Episode").NextStory();
        Host.Wait(0.5f);
        return Scene.Find<PageScrollView>("Frames");
    }

    [Fact]
    public void LeftFlickShowsTheNextFrameAndRightFlickTheOneBefore()
    {
        Scene.Load("Episode");
        PageScrollView page = Scene.Find<PageScrollView>("Frames");
        GameObject snow = GameObject.Find("Snow");
        // A single factor and a half-second swipe let each slide end within the 0.6-second waits
        // below.
        page.factors = new float[] { 1 };
        page.duration_swipe = new float[] { 0.5f };
        // The overlay is opened first so the next flick can be seen to slide it out.
        Assert.Contains("overlay in", Scene.Run("click overlay", "wait 2.5"));

        string report = Scene.Run("flick -300 0");
        Assert.Contains("title \"Night 2\" | description hidden | buttons back,sound | sound playing Night theme 1 | overlay out", report);
        Assert.Contains("frame Night/Corner | dot 1", report);
        Assert.Equal(1, page.getIndex());
        Host.Wait(0.6f);
        // Once the slide ends, the frame left behind is deactivated and the pager rests at −1280,
        // one frame over.
        Assert.False(snow.activeSelf);
        Assert.Equal(-1280, page.transform.localPosition.x);

        report = Scene.Run("flick 300 0");
        Assert.Contains("title \"Night 1\" | description hidden | buttons back,sound,text,overlay", report);
        Assert.Contains("frame Night/Snow | dot 0", report);
        Host.Wait(0.6f);
        // Going back hides the second frame in the same way and returns the pager to 0.
        Assert.False(page.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(0, page.transform.localPosition.x);

        Assert.Contains("title \"Night 2\"", Scene.Run("flick -300 0"));
    }

    [Fact]
    public void HorizontalFlickGoesToTheFrameAnimationFirst()
    {
        Scene.Load("Episode");
        PageScrollView page = Scene.Find<PageScrollView>("Frames");
        // The first flick reaches the second frame. The next flick plays that frame's animation:
        // the title becomes Night 3 but the pager stays at index 1 and keeps its position. Only
        // the third flick turns to index 2.
        Scene.Run("flick -300 0", "wait 3");
        float x = page.transform.localPosition.x;

        string report = Scene.Run("flick -300 0");
        Assert.Contains("title \"Night 3\" | description hidden | buttons back,sound,text | sound playing Night theme 2", report);
        Assert.Contains("frame Night/Corner | dot 2", report);
        Host.Wait(3);
        Assert.Equal(x, page.transform.localPosition.x);
        Assert.Equal(1, page.getIndex());

        Assert.Contains("title \"Night 4\" | description hidden | buttons back,overlay | sound off", Scene.Run("flick -300 0"));
        Assert.Equal(2, page.getIndex());
    }

    [Fact]
    public void VerticalFlickMovesTheStripAndTheLastFrameOpensTheNextStory()
    {
        Scene.Load("Episode");
        // Seven flicks, each followed by three seconds, reach the eighth title.
        for (int i = 0; i < 7; i++)
            Scene.Run("flick -300 0", "wait 3");
        Assert.Contains("title \"Night 8\"", Scene.Run());
        Transform strip = GameObject.Find("Vertical").transform.Find("grid");
        // The vertical step comes from the width. For a width of 1280 it is 1280 / 1.99 − 1 ≈
        // 642.2.
        float step = ObjectManager.Get().getWidth() / 1.99f - 1;

        // A mostly vertical flick moves the strip by one step. A horizontal flick in that state
        // keeps Night 8, and the opposite vertical flick returns the strip to 0.
        Scene.Run("flick 100 -300", "wait 2");
        Assert.Equal(-step, strip.localPosition.y, 1);
        Assert.Contains("title \"Night 8\"", Scene.Run("flick -300 0"));
        Scene.Run("flick -100 300", "wait 2");
        Assert.Equal(0, strip.localPosition.y, 1);

        // At the last frame, a flick opens Morning at its first frame and hides Night. Flicking
        // back returns to Night's last frame, with dot 7 shown.
        string report = Scene.Run("flick -300 100");
        Assert.Contains("title \"Morning 1\"", report);
        Assert.Contains("frame Morning/Sun1 | dot 0", report);
        Assert.False(GameObject.Find("Episode").transform.Find("Night").gameObject.activeSelf);
        Assert.Contains("title \"Night 8\"", Scene.Run("flick 300 -100"));
        Assert.Contains("dot 7", Scene.Run());
        Assert.True(GameObject.FindGameObjectWithTag("NavigationDot").transform.GetChild(7).gameObject.activeSelf);
        Assert.False(GameObject.Find("Episode").transform.Find("Morning").gameObject.activeSelf);
    }

    [Fact]
    public void FramesWithSleepAdvanceByThemselvesUntilAFlickCancels()
    {
        Morning();
        // Morning 2 advances to Morning 3 on its own between 1.9 and 2.1 seconds, then to Morning
        // 4, where it stays.
        Assert.Contains("title \"Morning 2\"", Scene.Run("flick -300 0", "wait 1.9"));
        Assert.Contains("title \"Morning 3\"", Scene.Run("wait 0.2"));
        Assert.Contains("title \"Morning 4\"", Scene.Run("wait 2"));
        Assert.Contains("title \"Morning 4\"", Scene.Run("wait 3"));

        Morning();
        // A flick during a sleep restarts the timing from the new frame: Morning 3 has not moved
        // at 1.5 seconds but advances within another second.
        Scene.Run("flick -300 0", "wait 1");
        Assert.Contains("title \"Morning 3\"", Scene.Run("flick -300 0", "wait 1.5"));
        Assert.Contains("title \"Morning 4\"", Scene.Run("wait 1"));
    }

    [Fact]
    public void MoveGridJumpsNextPageStopsAtTheLastFrameAndResetGoesBack()
    {
        PageScrollView page = Morning();
        Assert.False(page.canPreviousPage());
        Assert.True(page.canNextPage());

        // MoveGrid(4) places the pager on the child at index 3 at once, showing it and hiding the
        // first. NextPage there keeps index 3.
        page.MoveGrid(4);
        Assert.Equal(-3 * 1280, page.transform.localPosition.x);
        Assert.True(page.transform.GetChild(3).gameObject.activeSelf);
        Assert.False(page.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(page.canNextPage());
        Assert.True(page.canPreviousPage());
        page.NextPage();
        Host.Wait(2);
        Assert.Equal(3, page.getIndex());
        Assert.True(page.getGameObjectActive().activeSelf);

        // Reset returns to index 0 with the first frame shown. PreviousPage at index 0 leaves it
        // there.
        page.Reset();
        Assert.Equal(0, page.getIndex());
        Assert.Equal(0, page.transform.localPosition.x);
        Assert.True(page.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(page.transform.GetChild(3).gameObject.activeSelf);
        page.PreviousPage();
        Assert.Equal(0, page.getIndex());
    }

    [Fact]
    public void WiderScreenWidensTheCellsAndTheStep()
    {
        PageScrollView page = Morning();
        try
        {
            // The next frame picks up the wider screen: the cell width and each child's x follow
            // it, and a flick moves by 1600.
            Screen.width = 1600;
            Host.Frame();
            Assert.Equal(1600, page.GetComponent<UIGrid>().cellWidth);
            Assert.Equal(1600, page.transform.GetChild(1).localPosition.x);
            Scene.Run("flick -300 0", "wait 1.6");
            Assert.Equal(-1600, page.transform.localPosition.x);
        }
        finally
        {
            Screen.width = 1280;
        }
    }

    [Fact]
    public void APageWithoutSwipeControllerOrCullingTurnsBothWays()
    {
        Scene.Load("Episode");
        GameObject go = new GameObject("Pages");
        // A bare pager with two empty pages, culling off and n set by hand, still turns forward
        // and back by 1280.
        go.transform.parent = GameObject.Find("Episode").transform.parent;
        new GameObject("Page1").transform.parent = go.transform;
        new GameObject("Page2").transform.parent = go.transform;
        PageScrollView page = go.AddComponent<PageScrollView>();
        page.occlusionCulling = false;
        page.n = 2;
        Host.Wait(0.1f);
        page.NextPage();
        Host.Wait(2);
        Assert.Equal(-1280, go.transform.localPosition.x);
        page.PreviousPage();
        Host.Wait(2);
        Assert.Equal(0, go.transform.localPosition.x);
    }

    [Fact]
    public void StopSwipeBlocksHorizontalFlicks()
    {
        Scene.Load("Episode");
        // After stopSwipe, the report after a flick still shows Night 1 at its first frame.
        Scene.Find<PageScrollView>("Frames").stopSwipe();
        Assert.Contains("title \"Night 1\" | description hidden | buttons back,sound,text,overlay | sound playing Night theme 1 | overlay out | frame Night/Snow | dot 0", Scene.Run("flick -300 0"));
    }
}
