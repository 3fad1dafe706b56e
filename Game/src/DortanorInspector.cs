using System;

/// <summary>
/// Base of the inspector layout markers (DortanorInspectorHide, DortanorInspectorBoxEnd).
/// </summary>
public class DortanorInspector : Attribute
{
    public readonly DortanorInspectorType type;

    public DortanorInspector(DortanorInspectorType type)
    {
        this.type = type;
    }
}
