/*
 * Downloads AssetBundles from AssetPath.AssetBundleUrl and tracks them in assetBundleList, keyed
 * by bundle name, each entry with a state. The manifest bundle "assetbundles" is fetched lazily by
 * the first LoadAssetBundle call. It supplies the hash used for cache-or-download, so only bundles
 * the manifest lists are ever loaded. Bundles can be reserved with a size, started together by
 * LoadAllReserveAssetBundles and watched through DownLoadAssetBundleProgress. GetAsset reads only
 * from Loaded entries, and the unload methods release bundles and drop their entries, with
 * UnloadAllAssetBundle keeping permanent ones unless told otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cymemex.Framework
{
    public class AssetBundleManager : MonoBehaviour
    {
        public class AssetPath
        {
            /// <summary>
            /// Must be set before the first load; every URL is built as BaseUrl + "a/" + bundle
            /// name.
            /// </summary>
            public static string BaseUrl = string.Empty;
            public static string AssetBundleUrl
            {
                get
                {
                    return BaseUrl + "a/";
                }
            }
        }

        public class AssetBundleData
        {
            public enum State
            {
                Reserve,
                Loading,
                Loaded,
                Error,
            }

            public State state;

            public AssetBundle assetBundle;

            /// <summary>
            /// Given by the caller of ReserveAssetBundle; it is used only as a weight in
            /// DownLoadAssetBundleProgress.
            /// </summary>
            public int size;

            /// <summary>
            /// Set only while the download is running, so the progress calculation can read it.
            /// </summary>
            public WWW www;

            /// <summary>
            /// Entries marked permanent survive UnloadAllAssetBundle(false).
            /// </summary>
            public bool permanent;
        }

        public AssetBundleManifest assetBundleManifest { get; private set; }

        Dictionary<string, AssetBundleData> assetBundleList = new Dictionary<string, AssetBundleData>();
        /// <summary>
        /// Lets a second LoadAssetBundle call wait for the manifest download that is already
        /// running instead of starting another.
        /// </summary>
        bool IsLoadingManifest;

        public int CountAssetBundle(AssetBundleData.State state)
        {
            int count = 0;

            foreach (var item in assetBundleList)
            {
                if (item.Value.state == state)
                {
                    count++;
                }
            }

            return count;
        }

        public IEnumerator LoadAssetBundleManifest()
        {
            IsLoadingManifest = true;

            using (WWW www = new WWW(AssetPath.AssetBundleUrl + "assetbundles"))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    // The first asset name in the manifest bundle is loaded as the
                    // AssetBundleManifest.
                    var req = www.assetBundle.LoadAssetAsync<AssetBundleManifest>(www.assetBundle.GetAllAssetNames()[0]);

                    yield return new WaitWhile(() => !req.isDone);

                    assetBundleManifest = req.asset as AssetBundleManifest;

                    IsLoadingManifest = false;

                    // Unload(false) frees the bundle but keeps the manifest object already loaded
                    // from it.
                    www.assetBundle.Unload(false);
                }
                else
                {
                    // On failure the manifest stays null, and LoadAssetBundle gives up on it.
                    Debug.logger.LogError(GetType().FullName, www.url + " / " + www.error);

                    IsLoadingManifest = false;
                }
            }
        }

        public IEnumerator LoadAssetBundle(string assetName, bool permanent = false)
        {
            // The first caller fetches the manifest and any caller arriving meanwhile waits for
            // it; if it is still null afterwards, the load is abandoned.
            if (assetBundleManifest == null)
            {
                if (IsLoadingManifest == false)
                {
                    yield return LoadAssetBundleManifest();
                }
                else
                {
                    yield return new WaitWhile(() => IsLoadingManifest);
                }

                if (assetBundleManifest == null) yield break;
            }

            // The hash is invalid when the manifest does not list the name.
            var hash = assetBundleManifest.GetAssetBundleHash(assetName);

            if (!hash.isValid) yield break; // リストにないプレハブをダウンロードしようとしているケース、クライアントよりアセバンが進んでいるのでスルー

            Debug.Log("AssetBundle Load: " + assetName + " / " + hash);

            // Loaded returns at once, and Loading waits for the other coroutine to finish. Reserve
            // and Error entries fall through and download again, reusing the entry, so the
            // permanent argument is ignored for them.
            if (assetBundleList.ContainsKey(assetName))
            {
                var data = assetBundleList[assetName];

                switch (data.state)
                {
                    case AssetBundleData.State.Loaded:
                        yield break;

                    case AssetBundleData.State.Loading:
                        yield return new WaitWhile(() => data.state == AssetBundleData.State.Loading);
                        yield break;
                }
            }
            else
            {
                assetBundleList.Add(assetName, new AssetBundleData() { permanent = permanent });
            }

            // LoadFromCacheOrDownload needs the cache system to be ready first.
            while (!Caching.ready)
            {
                yield return null;
            }

            var assetBundleData = assetBundleList[assetName];

            assetBundleData.state = AssetBundleData.State.Loading;

            // With the manifest hash, a cached copy is reused only when its hash matches;
            // otherwise the bundle is downloaded again.
            using (WWW www = WWW.LoadFromCacheOrDownload(AssetPath.AssetBundleUrl + assetName, hash))
            {
                assetBundleData.www = www;

                yield return www;

                // Cleared once the download ends, because the using block disposes the WWW and
                // progress must not read it any more.
                assetBundleData.www = null;

                if (www.error == null)
                {
                    Debug.Log("AssetBndle Loaded:" + assetName);
                    assetBundleData.state = AssetBundleData.State.Loaded;

                    // The bundle stays loaded after the WWW is disposed, until UnloadAssetBundle
                    // releases it.
                    assetBundleData.assetBundle = www.assetBundle;
                }
                else
                {
                    Debug.logger.LogError(GetType().FullName, www.url + " / " + www.error);

                    assetBundleData.state = AssetBundleData.State.Error;
                }
            }
        }

        public IEnumerator LoadAllAssetBundles()
        {
            // Needs the manifest to be loaded already, since this method does not fetch it;
            // bundles are loaded one after another.
            var names = assetBundleManifest.GetAllAssetBundles();
            foreach (var name in names)
            {
                yield return LoadAssetBundle(name);
            }
        }

        /// <summary>
        /// Records a bundle to be loaded later; an entry that is Loaded or Loading is left
        /// untouched, and an Error entry is reset to Reserve.
        /// </summary>
        public void ReserveAssetBundle(string assetBundleName, int size, bool permanent = false)
        {
            Debug.Log("ReserveAssetBundle:" + assetBundleName);

            if (assetBundleList.ContainsKey(assetBundleName))
            {
                var data = assetBundleList[assetBundleName];

                // A Loaded or Loading bundle is left as it is, so reserving it again never triggers
                // another download.
                if (data.state == AssetBundleData.State.Loaded || data.state == AssetBundleData.State.Loading) return;

                data.state = AssetBundleData.State.Reserve;
                data.permanent = permanent;
                data.size = size;
            }
            else
            {
                assetBundleList.Add(assetBundleName, new AssetBundleData() { state = AssetBundleData.State.Reserve, permanent = permanent, size = size });
            }
        }

        public IEnumerator LoadAllReserveAssetBundles()
        {
            // Each reserved load starts as its own coroutine and this one returns at once, so the
            // loads run in parallel; callers follow them with DownLoadAssetBundleProgress or
            // CountAssetBundle.
            foreach (var item in assetBundleList)
            {
                if (item.Value.state == AssetBundleData.State.Reserve)
                {
                    StartCoroutine(LoadAssetBundle(item.Key, item.Value.permanent));
                }
            }

            yield break;
        }

        /// <summary>
        /// A Loaded entry counts its full size, and a Loading entry counts size × progress; Reserve
        /// and Error entries, and Loading ones with no WWW yet, count nothing. Example: A (100,
        /// Loaded) and B (300, half done) give (100 + 150) / 400 = 0.625. With nothing counted, 0/0
        /// returns NaN.
        /// </summary>
        public float DownLoadAssetBundleProgress()
        {
            float totalDownLoadSize = 0;
            float downLoadSize = 0;

            foreach (var item in assetBundleList)
            {
                if (item.Value.state == AssetBundleData.State.Loading || item.Value.state == AssetBundleData.State.Loaded)
                {
                    var size = (float)item.Value.size;

                    if (item.Value.state == AssetBundleData.State.Loaded)
                    {
                        totalDownLoadSize += size;
                        downLoadSize += size;
                    }
                    else if (item.Value.www != null)
                    {
                        totalDownLoadSize += size;
                        downLoadSize += size * item.Value.www.progress;
                    }
                }
            }

            return downLoadSize / totalDownLoadSize;
        }

        public T GetAsset<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
        {
            Debug.Log("GetAsset: " + assetBundleName + " / " + assetName);

            if (assetBundleList.ContainsKey(assetBundleName) == false)
            {
                Debug.logger.LogWarning(GetType().FullName, assetBundleName + " not loaded");
                return null;
            }

            var data = assetBundleList[assetBundleName];

            if (data.state != AssetBundleData.State.Loaded)
            {
                Debug.logger.LogWarning(GetType().FullName, assetBundleName + " not loaded [" + data.state + "]");
                return null;
            }

            // Returns the first asset found under the name, or null when none is found.
            var assets = data.assetBundle.LoadAssetWithSubAssets<T>(assetName);

            return (assets != null && assets.Length > 0) ? assets[0] : null;
        }

        public void UnloadAssetBundle(string assetBundleName)
        {
            if (!assetBundleList.ContainsKey(assetBundleName))
            {
                return;
            }

            if (assetBundleList[assetBundleName].assetBundle != null)
            {
                // Unload(true) also destroys the assets loaded from the bundle, so objects
                // returned by GetAsset become invalid.
                assetBundleList[assetBundleName].assetBundle.Unload(true);
            }

            assetBundleList.Remove(assetBundleName);
        }

        /// <summary>
        /// すべてのアセットバンドルを解放する
        /// </summary>
        public void UnloadAllAssetBundle(bool isPermanent = false)
        {
            // Names are collected first because UnloadAssetBundle removes dictionary entries,
            // which cannot happen while the dictionary is being enumerated.
            List<string> assetBundleNameList = new List<string>();

            foreach (var item in assetBundleList)
            {
                Debug.Log(item.Key + " : " + item.Value.state);
                // Only Loaded entries are released; Reserve, Loading and Error entries stay in the
                // list.
                if (item.Value.state == AssetBundleData.State.Loaded)
                {
                    if (isPermanent || !item.Value.permanent)
                    {
                        assetBundleNameList.Add(item.Key);
                    }
                }
            }

            foreach (var assetBundleName in assetBundleNameList)
            {
                Debug.Log(assetBundleName + "を解放しました。");
                UnloadAssetBundle(assetBundleName);
            }
        }
    }
}
