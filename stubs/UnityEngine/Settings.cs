// Stand-in for UnityEngine.SystemInfo and the immediate-mode GUI (no device or screen here): this machine's plain facts; GUI calls draw nothing but keep the texts drawn in the last frame.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string uid;

        public static string deviceModel { get { return "Linux"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// A fixed value in this stub, whatever the machine; Unity reports the real kind of device.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uid == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    uid = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return uid;
            }
        }

        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        /// <summary>
        /// Always 0 here; Unity gives the processor frequency in MHz.
        /// </summary>
        public static int processorFrequency { get { return 0; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static CopyTextureSupport copyTextureSupport { get { return CopyTextureSupport.None; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Null; } }
        public static string graphicsDeviceVendor { get { return "Unknown"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static bool graphicsMultiThreaded { get { return false; } }
        public static int supportedRenderTargetCount { get { return 1; } }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        // The texts of the boxes and labels the scripts' OnGUI drew in the last frame (cleared before each OnGUI pass).
        internal static readonly List<string> drawn = new List<string>();

        public static Color color { get; set; } = Color.white;
        public static void Box(Rect position, string text) { drawn.Add(text); }
        public static void Label(Rect position, string text) { drawn.Add(text); }
        /// <summary>
        /// Always false here, as there is no input; Unity's Button returns true in the frame it is
        /// clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.drawn.Add(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.drawn.Add(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("height", height); }
    }
}
