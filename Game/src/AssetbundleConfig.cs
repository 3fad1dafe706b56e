/*
 * Holds the bundle list and version that AssetBundleManager.InitAssetbundleInfo stores.
 */
using System.Collections.Generic;

namespace AssetBundles
{
    /// <summary>
    /// AssetbundleConfig.xml：资源版本号和所有资源包
    /// </summary>
    public class AssetbundleConfig
    {
        public List<AssetbundleInfo> infos;
        public int version;
    }
}
