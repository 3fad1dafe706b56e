// Stand-in for the Anti-Cheat Toolkit's storage namespace (CodeStage.AntiCheat.Storage; no ACTk here): imported by the game but unused, so it only has to exist.
namespace CodeStage.AntiCheat.Storage
{
    internal static class StoragePlaceholder { }
}
