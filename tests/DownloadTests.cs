/*
 * Tests CDownload and ObjectManager against local files and a one-shot HTTP listener. Each test
 * loads the Map level with a fresh persistent data folder and takes the download helper from the
 * manager. Await starts a coroutine on the manager, lets 0.1 seconds of engine time pass, and
 * returns what the coroutine passed to its callback. If the callback never ran, Await returns
 * null. Kept gives the path under the persistent data folder where written and downloaded files
 * are expected.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    private readonly ObjectManager manager;
    private readonly CDownload download;

    public DownloadTests()
    {
        Scene.Load("Map", 0.1f);
        manager = ObjectManager.Get();
        download = manager.cDownload;
    }

    private T Await<T>(System.Func<System.Action<T>, System.Collections.IEnumerator> routine) where T : class
    {
        // Null stays the result both when the routine reports failure and when it has not called
        // back yet.
        T result = null;
        manager.StartCoroutine(routine(r => result = r));
        Host.Wait(0.1f);
        return result;
    }

    private static string Kept(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    [Fact]
    public void WrittenFilesAreReadBackAndAMissingOneIsNull()
    {
        download.WriteFile("notes.txt", "page 3");
        Assert.Equal("page 3", download.ReadFile("notes.txt").TrimEnd());
        Assert.Null(download.ReadFile("missing.txt"));
    }

    [Fact]
    public void BodyIsDownloadedOverHttpAndKeptAndAFailureWithNothingKeptIsNull()
    {
        using HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:8765/");
        server.Start();
        // The listener answers exactly one request. It returns 200 for /body.json and 404 for
        // anything else, with the same body either way.
        Task.Run(() =>
        {
            HttpListenerContext context = server.GetContext();
            byte[] body = Encoding.UTF8.GetBytes("{\"episodes\": []}");
            context.Response.StatusCode = context.Request.Url.AbsolutePath == "/body.json" ? 200 : 404;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        });
        Assert.Equal("{\"episodes\": []}", Await<string>(r => download.GetBody("http://127.0.0.1:8765/body.json", false, r)));
        // GetBody also stores the body under the file name taken from the URL.
        Assert.Equal("{\"episodes\": []}", File.ReadAllText(Kept("body.json")).TrimEnd());

        // The kept copy is deleted first so there is no file to fall back on, and the missing URL
        // must give null.
        File.Delete(Kept("body.json"));
        Assert.Null(Await<string>(r => download.GetBody(Levels.Url("missing.json"), true, r)));
    }

    [Fact]
    public void BundleIsKeptPerVersionAndABadUrlIsNull()
    {
        // The bundle is copied to a temporary file so that it can be deleted later while its URL
        // stays the same.
        string source = Path.Combine(Directory.CreateTempSubdirectory("bundle").FullName, "covers.bundle");
        File.Copy(Path.Combine(Levels.Data, "covers.bundle"), source);
        string url = new System.Uri(source).AbsoluteUri;
        AssetBundle bundle = Await<AssetBundle>(r => download.LoadAssetBundle(url, 1, r));
        Assert.Equal("cover2", bundle.Load("cover2").name);

        File.Delete(source);
        // Version 1 still loads after the source is gone, so it was kept. Version 2 was never
        // fetched and fails in both forms: the coroutine gives null and the sync request carries
        // an error.
        Assert.NotNull(Await<AssetBundle>(r => download.LoadAssetBundle(url, 1, r)));
        Assert.True(download.LoadAssetBundleSync(url, 1).isDone);
        Assert.Null(Await<AssetBundle>(r => download.LoadAssetBundle(url, 2, r)));
        Assert.NotNull(download.LoadAssetBundleSync(url, 2).error);
    }

    [Fact]
    public void SyncRequestReturnsFinished()
    {
        // No wait is needed because the returned request is already done.
        WWW www = download.LoadWWWSync(Levels.Url("version.json"));
        Assert.True(www.isDone);
        Assert.Contains("v_body", www.text);
    }

    [Fact]
    public void GetFileMakesFoldersBeforeTheirFilesAndSkipsDsStore()
    {
        string zip = Path.Combine(Directory.CreateTempSubdirectory("zip").FullName, "pages.zip");
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            // The folder entry comes before its file. The two .DS_Store entries, one at the root
            // and one nested, must not be extracted.
            archive.CreateEntry("pages/");
            foreach (string name in new[] { "pages/night/one.txt", ".DS_Store", "pages/._.DS_Store" })
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open()))
                    writer.Write("one");
        }
        // The callback gets the path of the kept zip, and its entries are unpacked next to it.
        Assert.Equal(Kept("pages.zip"), Await<string>(r => download.GetFile(new System.Uri(zip).AbsoluteUri, r)));
        Assert.Equal("one", File.ReadAllText(Kept("pages/night/one.txt")));
        Assert.False(File.Exists(Kept(".DS_Store")));
        Assert.False(File.Exists(Kept("pages/._.DS_Store")));
    }

    [Fact]
    public void ManagerOutlivesTheLevelAndGetKeepsFindingIt()
    {
        // After another level loads, Get must return the same manager, and the manager must still
        // be alive as a Unity object.
        Application.LoadLevel("Episode");
        Host.Frame();
        Assert.Equal("Episode", Application.loadedLevelName);
        Assert.Same(manager, ObjectManager.Get());
        Assert.True((bool)manager);
    }

    [Fact]
    public void LocalFilesLoadAsRequestsAndAPngAsATextureOfItsSize()
    {
        byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 2, 128, 0, 0, 1, 104, 8, 6, 0, 0, 0, 1, 2, 3, 4 };
        File.WriteAllBytes(Kept("page.png"), png);
        // The same bytes load as a texture of 640 by 360 and come back unchanged from a sync
        // request. A missing file gives a request with an error.
        Texture2D texture = manager.LoadLocalFileSync("page.png");
        Assert.Equal(640, texture.width);
        Assert.Equal(360, texture.height);
        Assert.Equal(png, manager.LoadWWWLocalFileSync("page.png").bytes);
        Assert.NotNull(manager.LoadWWWLocalFileSync("missing.png").error);

        WWW loaded = null;
        // The asynchronous load hands over its finished request through the callback.
        manager.StartCoroutine(manager.LoadLocalFile("page.png", www => loaded = www));
        Host.Wait(0.1f);
        Assert.Equal(png, loaded.bytes);
    }

    [Fact]
    public void SizesAreTheScreenInUiRootUnitsRoundedUp()
    {
        try
        {
            Screen.width = 1081;
            Screen.height = 1440;
            // On a 1081 by 1440 screen the ratio is 0.5. The width becomes 1081 × 0.5 = 540.5,
            // rounded up to 541, and the height becomes 1440 × 0.5 = 720.
            Assert.Equal(.5f, manager.getRatio());
            Assert.Equal(541f, manager.getWidth());
            Assert.Equal(720f, manager.getHeight());
        }
        finally
        {
            // The default 1280 by 720 screen is restored for later tests.
            Screen.width = 1280;
            Screen.height = 720;
        }
    }
}
