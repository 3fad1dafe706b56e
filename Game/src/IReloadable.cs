/// <summary>
/// Contract for types that load their data through a single LoadData call.
/// </summary>
public interface IReloadable
{
    void LoadData();
}
