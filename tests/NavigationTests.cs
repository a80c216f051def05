using UnityEngine;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void PushHidesTheViewsBelowAndPopShowsThemAgain()
    {
        Scene.Load("Map");
        NavigationViewScena nav = Scene.Find<NavigationViewScena>("NavigationView");
        GameObject map = GameObject.Find("Map");
        GameObject mill = GameObject.Find("Points").transform.Find("Mill").gameObject;

        nav.PushDisableView(mill);
        Assert.False(map.activeSelf);
        Assert.True(mill.activeSelf);
        Assert.True(nav.backButton.activeSelf);
        Assert.Equal("The mill", nav.title.text);

        Host.Wait(0.3f);
        nav.Pop();
        Assert.True(map.activeSelf);
        Assert.False(mill.activeSelf);
    }
}
