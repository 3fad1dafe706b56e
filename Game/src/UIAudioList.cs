/*
 * Serializable pairing of a UI sound type with its clip.
 */
using System;
using UnityEngine;

[Serializable]
public class UIAudioList
{
    [CNNameAttribute("音效类型")]
    public UIAudioType curAudioType;

    [CNNameAttribute("音效文件")]
    public AudioClip uiBtnAudioClip;
}
