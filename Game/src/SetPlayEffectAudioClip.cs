/*
 * Passes effectAudioClip to SoundManager.self.SetEffectAC each time the object is enabled.
 */
using UnityEngine;

public class SetPlayEffectAudioClip : MonoBehaviour
{
    public AudioClip effectAudioClip;

    void OnEnable()
    {
        SoundManager.self.SetEffectAC(effectAudioClip);
    }
}
