/*
 * Runs the Menu level end to end against a private copy of the data folder. The constructor copies
 * every file from Levels.Data into a new temporary folder and points Levels.Data at the copy.
 * Tests can then delete, rewrite or move version.json, body.json and covers.bundle freely, and
 * Dispose restores the original path. The tests cover how previews and covers are built, when the
 * kept version and body are reused or fetched again, when the Error level loads, and the pan,
 * release and tap gestures on the cover flow.
 */
using System;
using System.IO;
using System.Linq;
using ca.NorsaVik.CoverFlow;
using LitJson;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so this holds the original folder
    /// before it is replaced.
    /// </summary>
    private readonly string data = Levels.Data;

    public MenuTests()
    {
        Levels.Data = Directory.CreateTempSubdirectory("data").FullName;
        foreach (string file in Directory.GetFiles(data))
            File.Copy(file, Path.Combine(Levels.Data, Path.GetFileName(file)));
    }

    public void Dispose()
    {
        Levels.Data = data;
    }

    [Fact]
    public void MenuBuildsAPreviewAndACoverPerEpisode()
    {
        Scene.Load("Menu");
        ObjectManager manager = ObjectManager.Get();
        string kept = File.ReadAllText(Path.Combine(Application.persistentDataPath, "version.txt"));
        // After a successful load, the fetched version is kept in version.txt as JSON readable as
        // a Version.
        Assert.Equal(1, JsonMapper.ToObject<Version>(kept).v_body);
        Assert.Equal(1, manager.version.v);
        Assert.NotNull(manager.assetBundle);
        Assert.Equal(1f, Scene.Find<CMenu>("Menu").progress.rightAnchor.relative);

        Assert.True(Scene.Find<CPreview>("Preview1"));
        CPreview preview = GameObject.Find("Previews").transform.Find("Preview2").GetComponent<CPreview>();
        // Only the first preview is active. Preview2 is reached through transform.Find because
        // GameObject.Find skips inactive objects.
        Assert.False(preview.gameObject.activeSelf);
        Assert.Equal("The village map", preview.title.text);
        Assert.Equal("Places to visit, point by point.", preview.description.text);
        CViewCover cover = Scene.Find<CViewCover>("Cover2");
        Assert.Equal("cover2", cover.Cover.texture.name);
        Assert.Equal(new Vector2(.5f, .5f), cover.Cover.pivot);
        Assert.Same(preview.gameObject, cover.Preview);
        // There is one cover per episode, in the asserted order.
        Assert.Equal(new[] { "Cover1", "Cover2", "Cover3" }, Singleton<FlowView>.Instance.Views.Select(v => v.name));
    }

    [Fact]
    public void WithoutTheVersionFileTheKeptOneBuildsTheMenuElseTheErrorLevelLoads()
    {
        Scene.Load("Menu");
        // The first load has kept a version and a body, so reloading level 0 without the served
        // files rebuilds the menu from the kept copy. A fresh Scene.Load starts with an empty
        // persistent folder, so nothing is kept and the Error level loads.
        File.Delete(Path.Combine(Levels.Data, "version.json"));
        File.Delete(Path.Combine(Levels.Data, "body.json"));
        Scene.Run("level 0", "wait 0.5");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("The first snow", Scene.Find<CPreview>("Preview1").title.text);
        Assert.Equal(3, Singleton<FlowView>.Instance.Views.Count);

        Scene.Load("Menu");
        Assert.Equal("Error", Application.loadedLevelName);
    }

    [Fact]
    public void TheKeptBodyIsReadUntilVBodyChanges()
    {
        Scene.Load("Menu");
        string body = Path.Combine(Levels.Data, "body.json");
        // The served body changes but its version does not, so the kept body is still used.
        // Raising v_body to 2 makes the new body get fetched.
        File.WriteAllText(body, File.ReadAllText(body).Replace("The first snow", "Snow"));
        Scene.Run("level 0", "wait 0.5");
        Assert.Equal("The first snow", Scene.Find<CPreview>("Preview1").title.text);

        File.WriteAllText(Path.Combine(Levels.Data, "version.json"), "{\"v\": 1, \"v_body\": 2}");
        Scene.Run("level 0", "wait 0.5");
        Assert.Equal("Snow", Scene.Find<CPreview>("Preview1").title.text);
    }

    [Fact]
    public void ABodyOrBundleThatCannotBeHadLoadsTheErrorLevelAndKeepsTheOldVersion()
    {
        Scene.Load("Menu");
        string kept = Path.Combine(Application.persistentDataPath, "version.txt");
        // v_body is raised but body.json is moved away. The Error level loads and version.txt
        // still says 1, so a failed update does not record the new version.
        File.WriteAllText(Path.Combine(Levels.Data, "version.json"), "{\"v\": 1, \"v_body\": 2}");
        File.Move(Path.Combine(Levels.Data, "body.json"), Path.Combine(Levels.Data, "body.bak"));
        Scene.Run("level 0", "wait 0.5");
        Assert.Equal("Error", Application.loadedLevelName);
        Assert.Equal(1, JsonMapper.ToObject<Version>(File.ReadAllText(kept)).v_body);

        File.Move(Path.Combine(Levels.Data, "body.bak"), Path.Combine(Levels.Data, "body.json"));
        // With the body back but the bundle deleted, a fresh load also ends on the Error level.
        File.Delete(Path.Combine(Levels.Data, "covers.bundle"));
        Scene.Load("Menu");
        Assert.Equal("Error", Application.loadedLevelName);
    }

    [Fact]
    public void PanMovesTheCoversAndAFastReleaseCarriesOnThenSettles()
    {
        Scene.Load("Menu");
        // Right after a fast pan of 300, Cover1 sits at x −3.15. Two seconds later the flow has
        // carried on and settled with Cover3 at 0.
        Scene.Run("pan -300");
        Assert.Equal(-3.15f, GameObject.Find("Cover1").transform.localPosition.x, 3);
        Scene.Run("wait 2");
        Assert.Equal(0f, GameObject.Find("Cover3").transform.localPosition.x, 3);
    }

    [Fact]
    public void ASlowReleaseSettlesAtOnce()
    {
        Scene.Load("Menu");
        // A shorter pan of 140 settles on the next cover with no wait.
        Scene.Run("pan -140");
        Assert.Equal(0f, GameObject.Find("Cover2").transform.localPosition.x, 3);
    }

    [Fact]
    public void TapOnAPreviewOpensItsEpisode()
    {
        Scene.Load("Menu");
        // The wait lets the flow settle on the second cover before the tap, which opens episode
        // "2" in the Map level.
        Scene.Run("pan -100", "wait 1", "tap");
        Assert.Equal("2", ObjectManager.Get().idepisodio);
        Assert.Equal("Map", Application.loadedLevelName);
    }

    [Fact]
    public void CoverFlowLogsAnErrorWithoutTheNavigationView()
    {
        Assert.DoesNotContain("Error:", Scene.Logged(() => Scene.Load("Menu")));
        Assert.Contains("Error: Navigationview non trovata", Scene.Logged(() =>
        {
            // Destroy takes effect at the end of the frame, so one frame runs before CoverFlow is
            // re-enabled and looks for the view.
            UnityEngine.Object.Destroy(Scene.Find<NavigationView>("NavigationView"));
            Host.Frame();
            GameObject flow = GameObject.Find("CoverFlow");
            flow.SetActive(false);
            flow.SetActive(true);
        }));
    }

    [Fact]
    public void GetFileKeepsAndUnpacksTheDownloadAndGivesNullOnError()
    {
        Scene.Load("Menu");
        ObjectManager manager = ObjectManager.Get();
        // The result starts as an empty string rather than null, so the final null check proves
        // the failing call wrote it.
        string result = "";
        manager.StartCoroutine(manager.cDownload.GetFile(Levels.Url("covers.bundle"), p => result = p));
        Host.Wait(0.1f);
        Assert.Equal(Path.Combine(Application.persistentDataPath, "covers.bundle"), result);
        // Besides keeping the downloaded file, GetFile unpacks its entries, such as cover2.png.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "cover2.png")));

        manager.StartCoroutine(manager.cDownload.GetFile(Levels.Url("missing.zip"), p => result = p));
        Host.Wait(0.1f);
        Assert.Null(result);
    }
}
