/*
 * Tests three components on their own: a camera that turns toward a target, a texture sized to the
 * panel, and a video manager. The constructor loads the Error level so each test starts on a fresh
 * engine. Looker adds a Rigidbody before SmoothLookAt, because the test expects that rigidbody's
 * rotation to be frozen.
 */
using UnityEngine;
using Xunit;

public class ComponentTests
{
    public ComponentTests()
    {
        Scene.Load("Error", 0.1f);
    }

    private static SmoothLookAt Looker(Transform target, bool smooth)
    {
        GameObject go = new GameObject("Camera");
        go.AddComponent<Rigidbody>();
        SmoothLookAt look = go.AddComponent<SmoothLookAt>();
        look.Target = target;
        look.Smooth = smooth;
        return look;
    }

    [Fact]
    public void SmoothLookAtTurnsLevelByStepsOrAtOnceAndNotWithoutATarget()
    {
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(10, 5, 0);
        SmoothLookAt smooth = Looker(target, true);
        Host.Frame();
        Assert.True(smooth.rigidbody.freezeRotation);
        // After a single frame the smooth camera has turned only part of the way toward its final
        // 90 degrees of yaw.
        Assert.InRange(smooth.transform.eulerAngles.y, 1f, 80f);
        Host.Wait(3);
        Assert.Equal(90f, smooth.transform.eulerAngles.y, 1);
        Assert.Equal(0f, smooth.transform.eulerAngles.x, 3);

        SmoothLookAt atOnce = Looker(target, false);
        Host.Frame();
        Assert.Equal(90f, atOnce.transform.eulerAngles.y, 1);
        // The target is 10 along x and 5 up, so the camera pitches up by atan(5/10) ≈ 26.57
        // degrees. Unity reports that angle as 360 − 26.57.
        Assert.Equal(360f - 26.57f, atOnce.transform.eulerAngles.x, 1);

        SmoothLookAt idle = Looker(null, true);
        Host.Frame();
        // Without a target the camera keeps its starting identity rotation.
        Assert.Equal(Quaternion.identity, idle.transform.rotation);
    }

    [Fact]
    public void DimensionTextureFollowsThePanelWidthOnlyWhenItChanges()
    {
        GameObject go = NGUITools.AddChild(GameObject.Find("UIRoot"));
        UITexture texture = go.AddComponent<UITexture>();
        texture.pivot = UIWidget.Pivot.TopRight;
        go.AddComponent<OffsetPosition>();
        go.AddComponent<DimensionTexture>();
        // The offset is already applied when the components are added, before any frame runs.
        Assert.Equal(new Vector3(50, 25, 0), go.transform.localPosition);
        Host.Frame();
        Assert.Equal(1280, texture.width);
        Assert.Equal(643, texture.height);

        // A width set by hand survives the next frame because the screen width has not changed.
        texture.width = 300;
        Host.Frame();
        Assert.Equal(300, texture.width);
        try
        {
            Screen.width = 1600;
            Host.Frame();
            Assert.Equal(1600, texture.width);
        }
        finally
        {
            // The default width is restored so that later tests see 1280.
            Screen.width = 1280;
        }
    }

    [Fact]
    public void ManagerVideoPlaysItsVideoOnce()
    {
        GameObject go = new GameObject("Video");
        go.AddComponent<ManagerVideo>().nameVideo = "intro.mp4";
        Assert.Contains("Playing movie intro.mp4", Scene.Logged(() => Host.Run(3)));
        // Three seconds of running still leave only one PlayVideoDesktop, so the video starts
        // once.
        Assert.Single(go.GetComponents<PlayVideoDesktop>());
    }
}
