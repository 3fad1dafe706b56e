// Stand-in for the SDK namespaces TDSDK and HighlightingSystem (no SDK here): imported by the game but unused, so they only have to exist.
namespace TDSDK
{
    internal static class TDSDKPlaceholder { }
}

namespace HighlightingSystem
{
    internal static class HighlightingPlaceholder { }
}
