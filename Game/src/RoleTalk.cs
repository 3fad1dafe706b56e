using System;

/// <summary>
/// 剧情对话的一句：说话的角色和语言表的key
/// </summary>
[Serializable]
public class RoleTalk
{
    public RoleTalkType curRoleTalkType;
    /// <summary>
    /// Holds the key, not the shown text, so the line follows the chosen language.
    /// </summary>
    public string talkStr;//对话语言key
}
