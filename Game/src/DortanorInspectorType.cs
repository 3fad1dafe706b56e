/// <summary>
/// Kind of DortanorInspector marker.
/// </summary>
public enum DortanorInspectorType
{
    HIDE,
    BOX_END
}
