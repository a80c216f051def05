/*
 * Tests the navigation bar shared by the Map and Episode levels: pushing and popping views, the
 * back button and title, the description slide, the sound toggle and clip changes, the overlay,
 * point buttons and the Enable helper. Each test loads a level and fetches the NavigationView or
 * NavigationViewScena component from the scene. It then drives that component directly or through
 * Scene.Run commands, and checks both object state and the returned report. Pushes and pops less
 * than two tenths of a second apart are ignored, which is why many steps wait 0.3 seconds in
 * between.
 */
using UnityEngine;
using Xunit;

public class NavigationTests
{
    /// <summary>
    /// The colour the tests expect on the text and sound buttons while they are on. White means
    /// off.
    /// </summary>
    static readonly Color Red = new Color(0.83137256f, 0, 0, 1);

    [Fact]
    public void PushHidesTheViewsBelowAndPopShowsThemAgain()
    {
        Scene.Load("Map");
        NavigationViewScena nav = Scene.Find<NavigationViewScena>("NavigationView");
        GameObject map = GameObject.Find("Map");
        GameObject mill = GameObject.Find("Points").transform.Find("Mill").gameObject;

        // Pushing Mill hides the Map view below it, shows back and takes its title from the pushed
        // point.
        nav.PushDisableView(mill);
        Assert.False(map.activeSelf);
        Assert.True(mill.activeSelf);
        Assert.True(nav.backButton.activeSelf);
        Assert.Equal("The mill", nav.title.text);

        // The wait clears the two-tenths guard so the pop is accepted.
        Host.Wait(0.3f);
        nav.Pop();
        Assert.True(map.activeSelf);
        Assert.False(mill.activeSelf);
    }

    [Fact]
    public void PushOrPopWithinTwoTenthsOfASecondIsIgnored()
    {
        Scene.Load("Map");
        NavigationViewScena nav = Scene.Find<NavigationViewScena>("NavigationView");
        Transform points = GameObject.Find("Points").transform;
        GameObject mill = points.Find("Mill").gameObject, church = points.Find("Church").gameObject;

        nav.PushDisableView(mill);
        // Only 0.1 seconds after the first push, both the second push and the pop are dropped.
        // Mill stays shown and Church never appears.
        Host.Wait(0.1f);
        nav.PushDisableView(church);
        nav.Pop();
        Assert.True(mill.activeSelf);
        Assert.False(church.activeSelf);

        Host.Wait(1);
        // After a second the header tween rests at its end position, and the next pop is accepted.
        Assert.Equal(nav.header.GetComponent<TweenPosition>().to, nav.header.transform.localPosition);
        nav.Pop();
        Assert.False(mill.activeSelf);
        Assert.True(GameObject.Find("Map").activeSelf);
    }

    [Fact]
    public void BackAtTheBaseViewRestoresTheTitleAndHidesBackUnlessCredits()
    {
        Scene.Load("Map");
        NavigationView nav = Scene.Find<NavigationView>("NavigationView");
        GameObject mill = GameObject.Find("Points").transform.Find("Mill").gameObject;

        nav.PushDisableView(mill);
        Host.Wait(0.3f);
        nav.Pop();
        // Returning to the base view restores the title saved in titoloIniziale and hides back.
        // With credits set, back stays visible at the base.
        Assert.Equal(nav.titoloIniziale, nav.title.text);
        Assert.False(nav.backButton.activeSelf);

        nav.credits = true;
        Host.Wait(0.3f);
        nav.PushDisableView(mill);
        Host.Wait(0.3f);
        nav.Pop();
        Assert.True(nav.backButton.activeSelf);
    }

    [Fact]
    public void BackAtTheBaseOfAnEpisodeLoadsTheMenuAndUnloadsTheBundle()
    {
        // One second of Menu is enough to tap the first preview and enter an episode with its
        // bundle loaded.
        Scene.Load("Menu", 1);
        Scene.Run("tap Preview1");
        AssetBundle bundle = ObjectManager.Get().assetBundle;
        Assert.True(bundle);

        // Back at the base of an episode reports a load of Menu, and the bundle then tests false
        // because it has been unloaded.
        Assert.StartsWith("level Menu", Scene.Run("click back"));
        Assert.False(bundle);
    }

    [Fact]
    public void TextButtonSlidesTheDescriptionInAndOut()
    {
        Scene.Load("Episode");
        NavigationView nav = Scene.Find<NavigationView>("NavigationView");
        TweenPosition slide = nav.description.GetComponent<TweenPosition>();

        // Each slide lasts about a second, so the 1.1-second waits let the tween reach its end
        // before position and colour are checked.
        Assert.Contains("description shown \"What happens in Night 1\"", Scene.Run("click text", "wait 1.1"));
        Assert.Equal(slide.to, nav.description.transform.localPosition);
        Assert.Equal(Red, nav.textButton.GetComponent<UIWidget>().color);

        Assert.Contains("description hidden", Scene.Run("click text", "wait 1.1"));
        Assert.Equal(slide.from, nav.description.transform.localPosition);
        Assert.Equal(Color.white, nav.textButton.GetComponent<UIWidget>().color);
        // Flicking two frames on while the description is open leaves the button white. The next
        // click shows the description of Night 3, the current frame.
        Scene.Run("click text", "flick -300 0", "wait 2.5", "flick -300 0", "wait 2.5");
        Assert.Equal(Color.white, nav.textButton.GetComponent<UIWidget>().color);
        Assert.Contains("description shown \"What happens in Night 3\"", Scene.Run("click text"));
    }

    [Fact]
    public void EmptyDescriptionHidesTheButtonsAndAHideDetachesTheLastCallback()
    {
        Scene.Load("Episode");
        NavigationView nav = Scene.Find<NavigationView>("NavigationView");
        int calls = 0;

        nav.ShowHideDescription(true);
        Host.Wait(1.1f);
        // The callback given with the hide runs once, when that hide ends. A later show and hide
        // without a callback leave calls at 1, so the earlier callback is not run again.
        nav.ShowHideDescription(false, new EventDelegate(() => calls++));
        Host.Wait(1.1f);
        Assert.Equal(1, calls);
        nav.ShowHideDescription(true);
        nav.ShowHideDescription(false);
        Host.Wait(2.2f);
        Assert.Equal(1, calls);

        // An empty description hides both the text and sound buttons and leaves the label empty.
        nav.setDescription("");
        Assert.False(nav.textButton.activeSelf);
        Assert.False(nav.soundButton.activeSelf);
        Assert.True(string.IsNullOrEmpty(nav.description.GetComponent<UILabel>().text));
    }

    [Fact]
    public void SoundButtonTogglesAndResumeContinuesAfterPause()
    {
        Scene.Load("Episode");
        NavigationView nav = Scene.Find<NavigationView>("NavigationView");
        AudioSource audio = nav.GetComponent<AudioSource>();
        UIWidget button = nav.soundButton.GetComponent<UIWidget>();

        // Sound is on when the episode opens. The first click turns it off and the second plays
        // the current theme again.
        Assert.Contains("sound off", Scene.Run("click sound"));
        Assert.Equal(Color.white, button.color);
        Assert.Contains("sound playing Night theme 1", Scene.Run("click sound", "wait 1"));
        Assert.Equal(Red, button.color);

        // Resume after pause continues at the same time. After stop, time is 0 and resume does not
        // start playback.
        nav.pauseAudio();
        float time = audio.time;
        nav.resumeAudio();
        Assert.True(audio.isPlaying);
        Assert.Equal(time, audio.time);

        nav.stopAudio();
        nav.resumeAudio();
        Assert.False(audio.isPlaying);
        Assert.Equal(0, audio.time);
    }

    [Fact]
    public void NewClipPlaysSameNameKeepsPlayingAndNullStops()
    {
        Scene.Load("Episode");
        NavigationView nav = Scene.Find<NavigationView>("NavigationView");
        AudioSource audio = nav.GetComponent<AudioSource>();

        Host.Wait(1);
        // A clip with the name already playing is not restarted, so time stays past 0.9 after the
        // one-second wait. A different name switches clips.
        nav.setSourceSound(new AudioClip { name = "Night theme 1" });
        Assert.True(audio.isPlaying);
        Assert.True(audio.time > 0.9f);
        Assert.Equal(Red, nav.soundButton.GetComponent<UIWidget>().color);

        nav.setSourceSound(new AudioClip { name = "Night theme 2" });
        Assert.True(audio.isPlaying);
        Assert.Equal("Night theme 2", audio.clip.name);

        // A null clip stops the audio and hides the sound button. A clip set afterwards leaves the
        // button white.
        nav.setSourceSound(null);
        Assert.False(audio.isPlaying);
        Assert.False(nav.soundButton.activeSelf);
        nav.setSourceSound(new AudioClip { name = "Night theme 2" });
        Assert.Equal(Color.white, nav.soundButton.GetComponent<UIWidget>().color);
    }

    [Fact]
    public void OverlaySlidesInAndOutAndTakesANewImageWhenTheSlideEnds()
    {
        Scene.Load("Episode");
        Overlay overlay = Scene.Find<NavigationView>("NavigationView").overlay;
        TweenPosition slide = overlay.GetComponent<TweenPosition>();
        UITexture texture = overlay.GetComponent<UITexture>();
        Vector3 start = overlay.transform.localPosition;
        Assert.True(overlay.button.enabled);

        // An image set while the overlay is sliding in is applied only when the slide ends, after
        // the 2.1-second wait.
        Scene.Run("click overlay");
        Texture2D image = new Texture2D(1280, 643);
        overlay.Image = image;
        Assert.NotSame(image, texture.mainTexture);
        Host.Wait(2.1f);
        Assert.Same(image, texture.mainTexture);
        Assert.Equal(slide.to, overlay.transform.localPosition);

        Scene.Run("click overlay");
        // Sliding out uses animRev. After 0.7 seconds the overlay is back at its start, and the
        // tween duration equals overlay.duration.
        Assert.Same(overlay.animRev, slide.animationCurve);
        Host.Wait(0.7f);
        Assert.Equal(start, overlay.transform.localPosition);
        Assert.Equal(overlay.duration, slide.duration);

        Scene.Run("click overlay", "wait 2.1");
        // Hidden slides a shown overlay out and leaves it inactive at its starting position.
        overlay.Hidden();
        Host.Wait(0.7f);
        Assert.False(overlay.Active);
        Assert.Equal(start, overlay.transform.localPosition);

        // Without an overlay image the overlay button is disabled.
        Scene.Find<NavigationView>("NavigationView").setOverlay(null);
        Assert.False(overlay.button.enabled);
    }

    [Fact]
    public void PointButtonPushesItsPointWhoseViewFillsTheBar()
    {
        Scene.Load("Map");
        NavigationView nav = Scene.Find<NavigationView>("NavigationView");
        GameObject button = GameObject.Find("Mill");

        // Clicking a point pushes it: title, description and clip come from the point, and the
        // first child sprite of its button turns red.
        Assert.Contains("title \"The mill\"", Scene.Run("click Mill"));
        Assert.Equal(Color.red, button.transform.GetChild(0).GetComponent<UISprite>().color);
        Assert.Equal("Where the flour is made.", nav.description.GetComponent<UILabel>().text);
        Assert.Equal("mill", nav.GetComponent<AudioSource>().clip.name);
        Assert.True(nav.soundButton.activeSelf);

        // Sound is turned on at Mill, then back and Church follow with waits that clear the guard.
        // The report shows Church's title with the mill clip still playing.
        Assert.Contains("title \"The church\" | description hidden | buttons back | sound playing mill",
            Scene.Run("click sound", "wait 0.3", "click back", "wait 0.3", "click Church"));

        // Opening Tower leaves the Map view active.
        Scene.Run("wait 0.3", "click back", "wait 0.3", "click Tower");
        Assert.True(GameObject.Find("Map").activeSelf);
    }

    [Fact]
    public void PrefabPushIsCreatedUnderParentAndHidesTheViewsBelow()
    {
        Scene.Load("Map");
        GameObject points = GameObject.Find("Points");

        // The prefab is instantiated under Points while the views below are hidden, so
        // GameObject.Find no longer returns Map.
        Scene.Find<NavigationView>("NavigationView").Push_CreatePrefab_DisableView("DataDriven/Episode/Matrix/Cards/Label", points);
        Assert.False(GameObject.Find("Map"));
        Assert.True(points.transform.Find("Label(Clone)").GetComponent<UILabel>());
    }

    [Fact]
    public void EnableShowsHidesAndToggles()
    {
        Scene.Load("Map");
        GameObject points = GameObject.Find("Points");
        Enable enable = points.AddComponent<Enable>();

        // toogle flips the active state. disable and active set it directly whatever it was
        // before.
        enable.toogle();
        Assert.False(points.activeSelf);
        enable.toogle();
        Assert.True(points.activeSelf);
        enable.disable();
        Assert.False(points.activeSelf);
        enable.active();
        Assert.True(points.activeSelf);
    }
}
