// Stand-in for the Unity engine: WWW does the real request for http(s) and file:// URLs on a
// background task, LoadFromCacheOrDownload keeps a copy per URL and version, and AssetBundle reads
// this stand-in's own bundle file: a zip of its assets, loaded by name without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        private byte[] data;
        private string failure;
        private AssetBundle bundle;
        private volatile bool done;

        public WWW(string url) : this(url, null) { }

        private WWW(string url, string cacheFile)
        {
            Host.Track(Task.Run(() => Fetch(url, cacheFile)));
        }

        /// <summary>The copy kept for this URL and version, else a download that is then kept.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string folder = Path.Combine(Application.persistentDataPath, "Caching");
            Directory.CreateDirectory(folder);
            string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            return new WWW(url, Path.Combine(folder, hash + "_" + version));
        }

        public bool isDone { get { return done; } }
        public float progress { get; private set; }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && data != null)
                {
                    try { bundle = new AssetBundle(data); }
                    catch (InvalidDataException) { Debug.LogError("The asset bundle can't be loaded: not a bundle file"); }
                }
                return bundle;
            }
        }

        private void Fetch(string url, string cacheFile)
        {
            try
            {
                bool cached = cacheFile != null && File.Exists(cacheFile);
                Stream stream;
                long length;
                if (cached || url.StartsWith("file://"))
                {
                    stream = File.OpenRead(cached ? cacheFile : new Uri(url).LocalPath);
                    length = stream.Length;
                }
                else
                {
                    HttpResponseMessage response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result;
                    response.EnsureSuccessStatusCode();
                    length = response.Content.Headers.ContentLength ?? 0;
                    stream = response.Content.ReadAsStreamAsync().Result;
                }
                using (stream)
                {
                    var memory = new MemoryStream();
                    byte[] buffer = new byte[16384];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memory.Write(buffer, 0, read);
                        if (length > 0) progress = Math.Min(1f, (float)memory.Length / length);
                    }
                    data = memory.ToArray();
                }
                if (cacheFile != null && !cached) File.WriteAllBytes(cacheFile, data);
            }
            catch (Exception e)
            {
                failure = (e.InnerException ?? e).Message;
            }
            progress = 1;
            done = true;
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();

        internal AssetBundle(byte[] zip)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip)))
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    var content = new MemoryStream();
                    using (Stream s = entry.Open()) s.CopyTo(content);
                    assets[Path.GetFileNameWithoutExtension(entry.Name)] = content.ToArray();
                }
        }

        /// <summary>The image asset of that name as a texture, or null.</summary>
        public Object Load(string name)
        {
            byte[] content;
            if (!assets.TryGetValue(name, out content)) return null;
            Texture2D texture = new Texture2D(2, 2) { name = name };
            texture.LoadImage(content);
            return texture;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
            destroyed = true;
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
