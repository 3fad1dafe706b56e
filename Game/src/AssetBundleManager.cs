using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// 资源包管理：按配置加载资源包（从包内 assets 目录，立即加载），提供加载进度和错误。
    /// </summary>
    public static class AssetBundleManager
    {
        public static AssetbundleConfig AssetbundleConfigs;

        static Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
        static List<string> requestedBundles = new List<string>();
        static string error = string.Empty;

        public static void InitAssetbundleInfo(AssetbundleConfig config)
        {
            AssetbundleConfigs = config;
        }

        public static void LoadAssetBundle(string bundleName)
        {
            if (requestedBundles.Contains(bundleName))
            {
                return;
            }
            requestedBundles.Add(bundleName);
            UnityEngine.AssetBundle bundle = UnityEngine.AssetBundle.LoadFromFile(Path.Combine(Application.dataPath, "assets", bundleName));
            if (bundle == null)
            {
                error = "Failed to load asset bundle " + bundleName;
                return;
            }
            loadedBundles.Add(bundleName, new AssetBundle(bundle));
        }

        /// <summary>
        /// The loaded bundle, or null when it is not loaded; error holds the load error, "" if none.
        /// </summary>
        public static AssetBundle GetLoadedAssetBundle(string bundleName, out string error)
        {
            error = AssetBundleManager.error;
            AssetBundle bundle;
            loadedBundles.TryGetValue(bundleName, out bundle);
            return bundle;
        }

        /// <summary>
        /// Loaded bundles over requested ones, 1 when all are loaded.
        /// </summary>
        public static float GetAssertDownloadProcess()
        {
            return (float)loadedBundles.Count / requestedBundles.Count;
        }

        public static string downLoadError()
        {
            return error;
        }

        /// <summary>
        /// Unloads every bundle and forgets the requests and the error, so loading can start again.
        /// </summary>
        public static void ClearData()
        {
            foreach (AssetBundle bundle in loadedBundles.Values)
            {
                bundle.m_AssetBundle.Unload(false);
            }
            loadedBundles.Clear();
            requestedBundles.Clear();
            error = string.Empty;
        }
    }
}
