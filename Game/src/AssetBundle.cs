/*
 * Wraps a Unity asset bundle so AssetBundleManager can keep it by bundle name.
 */
namespace AssetBundles
{
    /// <summary>
    /// 已加载的资源包
    /// </summary>
    public class AssetBundle
    {
        public UnityEngine.AssetBundle m_AssetBundle;

        public AssetBundle(UnityEngine.AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
        }
    }
}
