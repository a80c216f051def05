/*
 * Downloads and caches the app's data in the persistent data folder. GetBody and CheckVersion
 * fetch text and fall back to local files, while GetFile saves a download there and unpacks it as
 * a zip. The asset bundle methods use the Unity cache keyed by version. The coroutines report
 * through a callback and pass null on failure, while the Sync methods loop until the request is
 * done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;


using System;
using System.IO;
using LitJson;

public class CDownload{


    /// <summary>
    /// Returns the whole file from the persistent data folder, or null when it is missing, which
    /// GetBody and CheckVersion treat as the cue to download or to fail.
    /// </summary>
    public string ReadFile(string name)
    {
       
        string path = Application.persistentDataPath + "/" + name;
        if (File.Exists(path))
        {
            Debug.Log("LEGGO FILE " + path);
            StreamReader reader = new StreamReader(path);
            string content = reader.ReadToEnd();
            reader.Close();

            return content;
        }
        return null;
    }

    /// <summary>
    /// Overwrites any existing file, and WriteLine adds a line terminator after the content.
    /// </summary>
    public void WriteFile(string name, string content)
    {
        string path = Application.persistentDataPath + "/" + name;

        StreamWriter writer = File.CreateText(path);
        
        writer.WriteLine(content);
        
        writer.Close();
    }


    /// <summary>
    /// With cached set, a non-empty body.json is used and no request is made. Otherwise the URL is
    /// fetched, and a good reply replaces body.json. result gets null when the download fails and
    /// there is no usable cache.
    /// </summary>
    public IEnumerator GetBody(string url, bool cached, Action<string> result)
    {

        string body = null;
        if (cached)
        {
            body = ReadFile("body.json");
        }
        if (string.IsNullOrEmpty(body))
        {
            Debug.Log("SCARICO " + url);
        

            WWW www = new WWW(url);

            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                WriteFile("body.json", www.text);
                body = www.text;
            }
            else
            {
                Debug.LogError("ERRORE :" + www.error);
            }

        }

        // result is called once on every path, success or failure.
        result(body);
    }

    

    /// <summary>
    /// The saved file is named after the last segment of the URL path, so a path ending in
    /// /data/pack.zip is saved as pack.zip in the persistent folder. On error, result gets null.
    /// </summary>
    public IEnumerator GetFile(string url, Action<string> result)
    {

        Debug.Log("SCARICO " + url);

        WWW www = new WWW(url);

        yield return www;

        string path = null;
        if (string.IsNullOrEmpty(www.error))
        {
            path = Path.Combine(Application.persistentDataPath, Path.GetFileName(new Uri(url).LocalPath));
            File.WriteAllBytes(path, www.bytes);
            // The archive is extracted into the same persistent folder, beside the zip.
            ExtractZip(path);
        }
        else
        {
            Debug.LogError("ERRORE :" + www.error);
        }

        result(path);
    }





    /// <summary>
    /// The downloaded version file is parsed as JSON. If the download fails, the local version.txt
    /// is parsed instead, and if that is missing too the Error scene is loaded and result gets
    /// null.
    /// </summary>
    public IEnumerator CheckVersion(string url, Action<Version> result){


        Debug.Log("CHECK VERSIONE "+url);


        WWW www = new WWW(url);


        yield return www;

        Version version;

        if (string.IsNullOrEmpty(www.error))
        {
            version = JsonMapper.ToObject<Version>(www.text);

            Debug.Log("VERSIONE RESOURCE RILEVATA" + version.v);
            Debug.Log("VERSIONE BODY RILEVATA" + version.v_body);

        }
        else
        {
            Debug.LogWarning("Impossibile scaricare il file di versionamento. Provo a leggere il file da locale...");
            string versionJSON = ReadFile("version.txt");

            if (versionJSON != null)
            {
                version = JsonMapper.ToObject<Version>(versionJSON);
            }
            else {
                Application.LoadLevel("Error");
                version = null;

               
            }
        }

        result(version);

    }

    /// <summary>
    /// LoadFromCacheOrDownload reuses a cached bundle for the same URL and version, so raising the
    /// version number forces a new download. While loading, the optional progress widget's right
    /// anchor is set to the download fraction each frame, so at 0.5 its right edge sits halfway
    /// across its anchor target.
    /// </summary>
    public IEnumerator LoadAssetBundle(string url,int version,  Action<AssetBundle> result, UIWidget progress=null)
    {

        Debug.Log("SCARICO "+url+" version : "+version);
      

         WWW  www = WWW.LoadFromCacheOrDownload(url, version);
         while (!www.isDone)
        {
            if (progress != null)
            {
                
                progress.rightAnchor.Set(www.progress, 0);
                     
            }
            yield return null;
        }
        // The bar also shows the end of the download, which the loop above stops before.
        if (progress != null)
            progress.rightAnchor.Set(www.progress, 0);

         // On error result gets null; otherwise it gets the bundle from the request.
         if (!string.IsNullOrEmpty(www.error))
        {   
            Debug.Log(www.error); 
            result(null);
        }

        else 
        {
            result(www.assetBundle);
        }
            

    }
    public WWW  LoadAssetBundleSync(string url, int version)
    {
        Debug.Log("CHECK");

        while (!Caching.ready)
        {
        }

        Debug.Log("SCARICO "+url);
        
        
        var www = WWW.LoadFromCacheOrDownload(url, version); 
        
        while(!www.isDone){
        }
        
        if (!string.IsNullOrEmpty(www.error))
        {   
            Debug.Log(www.error); 
        }
        
        return www;
      
    }

    /// <summary>
    /// Blocks the same way for a plain request; the returned object carries any error.
    /// </summary>
    public WWW LoadWWWSync(string url)
    {
        Debug.Log(url);


        var www = new WWW(url);

        while (!www.isDone)
        {
        }

        return www;

    }



    public delegate void myCallback();


    /// <summary>
    /// Recreates each entry's folders under the persistent data folder and copies each file in
    /// 2048-byte chunks. Entries with an empty file name, which are folders, and the two .DS_Store
    /// names are skipped.
    /// </summary>
    private void ExtractZip(string docPath)
    {
        using (ZipInputStream s = new ZipInputStream(File.OpenRead(docPath)))
        {
            ZipEntry theEntry;
           
            while ((theEntry = s.GetNextEntry()) != null)
            {
                
                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);

                // Directory.CreateDirectory does nothing when the folder already exists, so many
                // entries in one folder do not fail here.
                if(directoryName.Length > 0){
                    Debug.Log(directoryName);
                    Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, directoryName));

                }
                if (fileName != String.Empty && fileName != "._.DS_Store" && fileName != ".DS_Store")
                {
                    Debug.Log("Unzipping: " + theEntry.Name);
                    using (FileStream streamWriter = File.Create(Path.Combine(Application.persistentDataPath, theEntry.Name)))
                    {

                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read returns 0 at the end of the current entry, which ends the copy
                            // for that file.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }


    }
    
}
