/*
 * A pooled audio player: a pool calls Register so the unit can hand itself back, then
 * PlayAudioClip or MusicFadeIn starts a clip on the attached AudioSource. Non-looping clips return
 * to the pool once their length has elapsed, via a coroutine. Looping clips stay out until FadeOut
 * is called with backPoolAfter set. Fades are DOTween tweens on the source volume.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class AudioUnit : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;
    private AudioUnitPool _audioPool;
    public AudioSource Source => _audioSource;

    public void Register(AudioUnitPool pool)
    {
        this._audioPool = pool;
    }

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// script에서 audio 실행/
    /// </summary>
    public void PlayAudioClip(AudioClip clip, bool hasToLoop)
    {
        _audioSource.clip = clip;
        _audioSource.loop = hasToLoop;
        // Resetting time makes a reused unit start the new clip from its beginning.
        _audioSource.time = 0f;

        //Set position to remove any possiblity of it hearing poorly while not playing at the spacer location
        transform.localPosition = Vector3.zero;
        _audioSource.Play();

        if (hasToLoop)
        {
            // No return is scheduled for looping clips.
            return;
        }

        StartCoroutine(FinishedPlaying(clip.length));
    }


    private IEnumerator FinishedPlaying(float clipLength)
    {
        yield return new WaitForSeconds(clipLength);
        // Register must already have been called, or _audioPool is null here.
        _audioPool.BackPool(this);
    }
    #region BGM
    public void MusicFadeIn(AudioClip musicClip, bool isLoop, float duration, float startTime = 0f)
    {
        // Starting from zero makes the tween fade up from silence while the clip plays.
        _audioSource.volume = 0f;
        FadeIn(duration);

        PlayAudioClip(musicClip, isLoop);

        // A startTime past the clip's end is ignored, so playback starts at 0 (for example, 5 on a
        // 3-second clip).
        if (startTime <= _audioSource.clip.length)
        {
            _audioSource.time = startTime;
        }
    }
    #endregion

    public async void FadeIn(float duration)
    {
        await _audioSource.DOFade(1f, duration).AsyncWaitForCompletion();
    }

    public async void FadeOut(float duration,bool backPoolAfter=false)
    {
        await _audioSource.DOFade(0f, duration).AsyncWaitForCompletion();
        if (backPoolAfter)
            OnFadeOutComplete();
    }

    // pool 비활성화
    private void OnFadeOutComplete()
    {
        _audioPool.BackPool(this);
    }

}
