using System.IO;
using System.Xml.Serialization;

namespace AssetBundles
{
    public static class VersionManager
    {
        /// <summary>
        /// Reads the XML file the URL names into a T. Android's "jar:file://APK!/assets/NAME" is the
        /// file NAME in the package's assets folder, i.e. APK/assets/NAME.
        /// </summary>
        public static T DownLoadXML<T>(string url)
        {
            string path = url.Replace("jar:file://", string.Empty).Replace("!/", "/");
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
