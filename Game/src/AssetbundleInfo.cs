namespace AssetBundles
{
    /// <summary>
    /// 资源包配置中的一个资源包
    /// </summary>
    public class AssetbundleInfo
    {
        public string BundleName;
    }
}
