using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Cymemex.Framework;
using Xunit;
using State = Cymemex.Framework.AssetBundleManager.AssetBundleData.State;

public class FrameworkTests
{
    [Fact]
    public void TableFindsCountsSetsDeletesSortsAndGivesBackItsBytes()
    {
        using (var w = new GameWorld().Boot())
        {
            var db = Core.I.App.ItemDataDb; // id name description consumption_type price type ...
            var bytes = System.IO.File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/Db/mst_item.bytes"));
            Assert.Equal(bytes, db.getData());
            Assert.True(db.save(Path.Combine(w.Dir, "item.bytes")));
            Assert.Equal(bytes, System.IO.File.ReadAllBytes(Path.Combine(w.Dir, "item.bytes")));
            Assert.Equal(3, db.strStr(0, 1, "紅茶"));
            Assert.Equal(6, db.strInt(0, 4, 1000));
            Assert.Equal(4, db.countInt(0, 5, 2));
            Assert.Equal(4, db.strNotInt(0, 3, 1));
            Assert.True(db.setInt(3, 4, 900) && db.setStr(3, 1, "緑茶"));
            Assert.False(db.setStr(3, 4, "x"));
            Assert.Equal(1, db.countStr(0, 1, "緑茶"));
            db.deleteRecord(0, 2);
            Assert.Equal(8, db.count);
            Assert.Equal("文庫本", db.getStr(0, 1));
            db.sort(4, -1);
            Assert.Equal(new[] { 2000, 1000, 900, 500, 20, 10, 5, 3 }, Enumerable.Range(0, 8).Select(r => db.getInt(r, 4)));
            Assert.Equal("屋上の鍵", db.getStr(0, 1));
            db.sort(4, 1);
            Assert.Equal(new[] { 3, 5, 10, 20, 500, 900, 1000, 2000 }, Enumerable.Range(0, 8).Select(r => db.getInt(r, 4)));
            var copy = new Db(db.getData());
            Assert.Equal(8, copy.count);
            Assert.Equal("緑茶", copy.getStr(5, 1));
            Assert.Equal("ぬいぐるみ", copy.getStr(0, 1));
        }
    }

    [Fact]
    public void FilesCryptGuidAndSystemInfo()
    {
        using (var w = new GameWorld().Boot())
        {
            var file = Core.I.file;
            file.SaveText("memo.txt", "セーブ");
            Assert.Equal("セーブ", file.LoadText("memo.txt"));
            file.Save("data.bin", new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, file.Load("data.bin"));
            Assert.True(System.IO.File.Exists(Path.Combine(Application.persistentDataPath, "data.bin")));
            Assert.True(file.FileCheck("data.bin"));
            file.Delete("data.bin");
            Assert.Null(file.Load("data.bin"));
            var tmp = file.SaveTemporary("shot.png", new byte[] { 9 });
            Assert.Equal(Path.GetFullPath(Path.Combine(Application.temporaryCachePath, "shot.png")), Path.GetFullPath(tmp));
            Assert.Equal(new byte[] { 9 }, System.IO.File.ReadAllBytes(tmp));

            var crypt = new Crypt();
            var plain = Encoding.UTF8.GetBytes(new string('あ', 30)); // 90 bytes: several blocks and a padded tail
            var secret = crypt.Encrypt(plain);
            Assert.Equal(96, secret.Length);
            Assert.NotEqual(plain, secret.Take(90));
            Assert.Equal(plain.Concat(new byte[6]), crypt.Decrypt(secret));

            var id = Utility.CreateGUID();
            Assert.Matches("^[0-9a-f]{32}$", id);
            Assert.NotEqual(id, Utility.CreateGUID());
            Assert.Equal("1.0.0", Cymemex.Framework.SystemInfo.VersionName);
            Assert.Equal("1", Cymemex.Framework.SystemInfo.VersionCode);
        }
    }

    [Fact]
    public void HttpGetAndPostReachTheServerAndAMissingPageGetsTheError()
    {
        using (var w = new GameWorld().Boot())
        using (var server = new LocalServer((req, body) => req.Url.AbsolutePath == "/missing" ? null : Encoding.UTF8.GetBytes(req.HttpMethod + " " + req.Url.AbsolutePath + " " + req.Headers["Accept-Language"] + " " + req.ContentType + " " + body)))
        {
            string got = null, posted = null, missing = null;
            new Http().Connect(server.Url + "page", www => got = www.text);
            var form = new WWWForm();
            form.AddField("id", 7);
            new Http().Connect(server.Url + "post", form, www => posted = www.text);
            new Http().Connect(server.Url + "missing", www => missing = www.error);
            Assert.True(LocalServer.Wait(() => got != null && posted != null && missing != null));
            Assert.Equal("GET /page ja  ", got);
            Assert.Equal("POST /post ja application/x-www-form-urlencoded id=7", posted);
            Assert.StartsWith("404", missing);
            Assert.Contains("Success : " + server.Url + "page", w.Log);
        }
    }

    [Fact]
    public void BundlesDownloadFromTheManifestAndUnload()
    {
        var files = new System.Collections.Generic.Dictionary<string, byte[]>
        {
            { "/a/assetbundles", Zip("assetbundles", "chara 1a2b\nbg 3c4d\n") },
            { "/a/chara", Zip("assets/chara_000.txt", "キャラ") },
            { "/a/bg", Zip("assets/bg_000.txt", "背景") },
        };
        using (var w = new GameWorld().Boot())
        using (var server = new LocalServer((req, body) => { byte[] b; return files.TryGetValue(req.Url.AbsolutePath, out b) ? b : null; }))
        {
            var abm = Core.I.assetBundleManager;
            int ended = 0;
            System.Collections.IEnumerator Load(string name) { yield return abm.LoadAssetBundle(name); ended++; }
            AssetBundleManager.AssetPath.BaseUrl = server.Url + "none/";   // no manifest there: both loads end without it
            Core.I.StartCoroutine(Load("chara"));
            Core.I.StartCoroutine(Load("bg"));
            Assert.True(LocalServer.Wait(() => ended == 2));
            AssetBundleManager.AssetPath.BaseUrl = server.Url;
            Core.I.StartCoroutine(abm.LoadAssetBundleManifest());
            Assert.True(LocalServer.Wait(() => abm.assetBundleManifest != null));
            Assert.Equal(new[] { "chara", "bg" }, abm.assetBundleManifest.GetAllAssetBundles());
            abm.ReserveAssetBundle("chara", 100);
            abm.ReserveAssetBundle("bg", 300, true);
            Core.I.StartCoroutine(abm.LoadAllReserveAssetBundles());
            abm.ReserveAssetBundle("chara", 100);   // again while it downloads
            Assert.Equal(2, abm.CountAssetBundle(State.Loading));
            Assert.True(LocalServer.Wait(() => abm.CountAssetBundle(State.Loaded) == 2));
            Assert.Equal(1f, abm.DownLoadAssetBundleProgress());
            Assert.Equal("キャラ", abm.GetAsset<TextAsset>("chara", "chara_000").text);
            abm.UnloadAllAssetBundle();
            Assert.Null(abm.GetAsset<TextAsset>("chara", "chara_000"));
            Assert.Equal("背景", abm.GetAsset<TextAsset>("bg", "bg_000").text);
            abm.UnloadAllAssetBundle(true);
            Assert.Equal(0, abm.CountAssetBundle(State.Loaded));
            AssetBundleManager.AssetPath.BaseUrl = string.Empty;
        }
    }

    static byte[] Zip(string entry, string text)
    {
        var m = new MemoryStream();
        using (var zip = new ZipArchive(m, ZipArchiveMode.Create, true))
        using (var s = zip.CreateEntry(entry).Open()) { var b = Encoding.UTF8.GetBytes(text); s.Write(b, 0, b.Length); }
        return m.ToArray();
    }
}

/// <summary>A local HTTP server on 127.0.0.1 at a free port; answer(request, body) gives the page, null a 404.</summary>
sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string Url;

    public LocalServer(Func<HttpListenerRequest, string, byte[]> answer)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
                var page = answer(c.Request, new StreamReader(c.Request.InputStream).ReadToEnd());
                c.Response.StatusCode = page == null ? 404 : 200;
                if (page != null) c.Response.OutputStream.Write(page, 0, page.Length);
                c.Response.Close();
            }
        });
    }

    /// <summary>Runs frames, sleeping between them for the real HTTP, until done holds (5 s at most).</summary>
    public static bool Wait(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++) { Host.Frame(); Thread.Sleep(10); }
        return done();
    }

    public void Dispose() { listener.Close(); }
}
