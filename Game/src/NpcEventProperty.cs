/*
 * Serialized settings pair an NPC type with its event list; the done flag is never saved, so it
 * restarts false.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 剧情开始或结束时交给某类NPC的一组事件，只执行一次
/// </summary>
[Serializable]
public class NpcEventProperty
{
    public NpcType curNpcType;
    public bool isFinishDoNpcEvents;//剧情结束时执行
    [NonSerialized]
    public bool isAlreadDoNpcEvent;
    public List<NpcEventType> npcEvents = new List<NpcEventType>();
}
