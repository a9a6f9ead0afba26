using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays music and sound effects from the pool; each type's volume is kept in PlayerPrefs.
/// </summary>
public class AudioManager : MonoSingle<AudioManager>
{
    [SerializeField] private AudioClip _buttonClickClip;

    [SerializeField] private AudioUnitPool _pool;

    private readonly Dictionary<AudioUnit, AudioType> _unitTypes = new Dictionary<AudioUnit, AudioType>();

    public void PlayButtonClickSfx()
    {
        PlaySFXAudioEvent(AudioType.UISFX, _buttonClickClip);
    }

    /// <summary>
    /// Fades the music in from silence to the music volume; the panel that plays it fades it out.
    /// </summary>
    public static AudioUnit PlayMusicAudioEvent(AudioClip clip, bool loop, float fadeIn, float fadeOut)
    {
        AudioUnit unit = GetUnit(AudioType.Music);
        unit.PlayAudioClip(clip, loop);
        unit.Source.volume = 0;
        unit.Source.DOFade(GetSoundSet(AudioType.Music), fadeIn);
        return unit;
    }

    public static void PlaySFXAudioEvent(AudioType type, AudioClip clip)
    {
        AudioUnit unit = GetUnit(type);
        unit.Source.volume = GetSoundSet(type);
        unit.PlayAudioClip(clip, false);
    }

    public static float GetSoundSet(AudioType type)
    {
        return PlayerPrefs.GetFloat("Volume" + type, 1);
    }

    public static void SetAudioEvent(AudioType type, float volume)
    {
        PlayerPrefs.SetFloat("Volume" + type, volume);
        foreach (var pair in Instance._unitTypes)
        {
            if (pair.Value == type && pair.Key.gameObject.activeSelf)
            {
                pair.Key.Source.volume = volume;
            }
        }
    }

    private static AudioUnit GetUnit(AudioType type)
    {
        AudioUnit unit = Instance._pool.GetChild();
        // A panel may have taken a music unit as its child; it comes back under the pool.
        unit.transform.SetParent(Instance._pool.transform);
        Instance._unitTypes[unit] = type;
        return unit;
    }
}
