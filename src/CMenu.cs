using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Starts the menu: checks the version, loads the asset bundle, reads body.json (the copy kept
/// when v_body is unchanged) and builds a preview and a cover per episode into the cover flow.
/// </summary>
public class CMenu : BaseController
{
    public string urlCheckVersion = ObjectManager.URL_CHECK_VERSION;
    public string urlBody;
    public UIWidget progress;
    public CCoverflow coverflow;
    public GameObject previews;

    private IEnumerator Start()
    {
        ObjectManager objectManager = ObjectManager.Get();
        CDownload download = objectManager.cDownload;
        string kept = download.ReadFile("version.txt");
        Version version = null;
        yield return StartCoroutine(download.CheckVersion(urlCheckVersion, v => version = v));
        if (version == null)
            yield break;
        bool cached = kept != null && JsonMapper.ToObject<Version>(kept).v_body == version.v_body;
        objectManager.version = version;

        yield return StartCoroutine(download.LoadAssetBundle(objectManager.linkAssetBundleDownload, version.v, b => objectManager.assetBundle = b, progress));
        string body = null;
        if (objectManager.assetBundle)
            yield return StartCoroutine(download.GetBody(urlBody, cached, b => body = b));
        // Like CheckVersion, what cannot be had loads the Error level; the version is kept only
        // once the body has arrived.
        if (body == null)
        {
            Application.LoadLevel("Error");
            yield break;
        }
        download.WriteFile("version.txt", JsonMapper.ToJson(version));

        foreach (Entity.Episode episode in JsonMapper.ToObject<Entity.Episode[]>(body))
        {
            GameObject preview = new BPreview(episode.Title, episode.Description, episode.Cover, episode.Asset, episode.Idepisodio).CreatePrefab(previews, "Preview" + episode.Idepisodio);
            GameObject cover = new BViewCover(episode.Cover, preview).CreatePrefab(coverflow.gameObject, "Cover" + episode.Idepisodio);
            coverflow.AddReferenceViewCover(cover);
            cover.SetActive(true);
        }
    }
}
